// Stand-in of the game's ranking server, which can't be had: a small HTTP program on loopback,
// own code. testWWW/GetIMENUM?imei=..&score=.. keeps each device's latest score and answers
// "id#score#...#rank" (the top ten by score, then this device's 1-based rank);
// payWWW/GetPAYNUM?imm=..&payrmb=.. records a payment report.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class RankingServer
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, int> scores = new Dictionary<string, int>();
	public readonly List<string> Payments = new List<string>();

	public RankingServer(int port) { listener.Prefixes.Add($"http://127.0.0.1:{port}/"); }

	public void Start()
	{
		listener.Start();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
				string reply;
				lock (scores) reply = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString);
				var body = Encoding.UTF8.GetBytes(reply ?? "");
				context.Response.StatusCode = reply == null ? 404 : 200;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
	}

	public void Stop() { listener.Stop(); }

	string Answer(string path, System.Collections.Specialized.NameValueCollection query)
	{
		if (path.EndsWith("/testWWW/GetIMENUM"))
		{
			string id = query["imei"];
			scores[id] = int.TryParse(query["score"], out var score) ? score : 0;
			var ranking = scores.OrderByDescending(s => s.Value).ThenBy(s => s.Key, StringComparer.Ordinal).ToList();
			int rank = ranking.FindIndex(s => s.Key == id) + 1;
			Console.WriteLine($"score {id} {scores[id]}: rank {rank}");
			return string.Concat(ranking.Take(10).Select(s => s.Key + "#" + s.Value + "#")) + rank;
		}
		if (path.EndsWith("/payWWW/GetPAYNUM"))
		{
			Payments.Add(query["imm"] + " " + query["payrmb"]);
			Console.WriteLine($"payment report: device {query["imm"]}, {query["payrmb"]} yuan");
			return "ok";
		}
		return null;
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 6666;
		new RankingServer(port).Start();
		Console.WriteLine($"ranking server stand-in on http://127.0.0.1:{port}/");
		Thread.Sleep(Timeout.Infinite);
	}
}
