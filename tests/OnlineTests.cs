using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityStandIn;
using Xunit;

// The leaderboard and the paid items, against the ranking server stand-in on a loopback port of its own.
public class OnlineTests : Play
{
	readonly RankingServer server;
	readonly string address;
	readonly string savedServer = WWW.Server;

	public OnlineTests()
	{
		// The port depends on the process id: process 4321 uses 16321. It always lies between
		// 16000 and 16999.
		int port = 16000 + System.Environment.ProcessId % 1000;
		address = "127.0.0.1:" + port;
		server = new RankingServer(port);
		server.Start();
		WWW.Server = address;
		AndroidJavaObject.Calls.Clear();
	}

	public override void Dispose() { server.Stop(); WWW.Server = savedServer; base.Dispose(); }

	/// <summary>
	/// The ranking rows are the texts of the records of kind "label", in drawing order.
	/// </summary>
	static string[] Labels() { return Engine.Screen.Where(r => r.Kind == "label").Select(r => r.Text).ToArray(); }

	[Fact]
	public async System.Threading.Tasks.Task LeaderboardShowsTheRankingAndRefreshesIt()
	{
		// The leaderboard names this device by the first ten characters of its id.
		string me = SystemInfo.deviceUniqueIdentifier.Substring(0, 10);
		PlayerPrefs.SetInt("positionScore", 600);
		Load(0);
		Click(0.5f, 0.68f);
		Wait(0.1f);
		Assert.Equal(new[] { me, "600", me, "600" }, Labels());
		Assert.True(Shows("rank0"));
		// Sends a score of 900 for another device straight to the server, so the refresh has
		// something new to show.
		await new HttpClient().GetStringAsync($"http://{address}/testWWW/GetIMENUM?imei=otherdevice&score=900");
		Click(0.28f, 0.84f);
		Wait(0.1f);
		// After the refresh button the other device leads, and the last texture drawn changes from
		// "rank0" to "rank1".
		Assert.Equal(new[] { "otherdevice", "900", me, "600", me, "600" }, Labels());
		Assert.Equal("rank1", Engine.Screen.Last(r => r.Kind == "texture").Text);
		Click(0.7f, 0.84f);
		Assert.Equal(0, Engine.LoadedLevel);
	}

	[Fact]
	public void LeaderboardWithTheServerDownShowsNoRows()
	{
		// With the server stopped the ranking shows no rows. Only "[www]" lines are logged, with
		// no exception text, and the back button still leads to scene 0.
		server.Stop();
		Load(Scenes.Ranking);
		Engine.Step();
		Assert.Empty(Labels());
		Assert.Contains(Output, l => l.StartsWith("[www]"));
		Assert.DoesNotContain(Output, l => l.Contains("Exception"));
		Click(0.7f, 0.84f);
		Assert.Equal(0, Engine.LoadedLevel);
	}

	[Fact]
	public void BuyButtonsAskThePayActivityAndOnlyAPaidAnswerAddsBombs()
	{
		Load(0);
		Click(0.5f, 0.58f);
		// Opens the buy menu from level select. Each of the three buy buttons starts its own pay
		// activity, and nothing is paid until an answer comes.
		Click(0.24f, 0.82f);
		Click(0.47f, 0.66f);
		Click(0.59f, 0.66f);
		Click(0.71f, 0.66f);
		Assert.Equal(new[] { "StartPayActivity", "StartPayActivity1", "StartPayActivity2" }, AndroidJavaObject.Calls);
		Assert.Equal(0, PlayerPrefs.GetInt("currentTotalBombPlane"));
		Assert.Empty(server.Payments);
		// The answer "isPayTure" sent to "messgae" pays for the pending item: 30 bombs for the
		// first, then 4 for the second. Each payment is recorded on the server, whose entries
		// carry 6 and then 2 as their second field.
		Find("Message").SendMessage("messgae", "isPayTure");
		Assert.Equal(30, PlayerPrefs.GetInt("currentTotalBombPlane"));
		Click(0.47f, 0.66f);
		Find("Message").SendMessage("messgae", "isPayTure");
		Assert.Equal(34, PlayerPrefs.GetInt("currentTotalBombPlane"));
		Assert.Equal(new[] { "6", "2" }, server.Payments.Select(p => p.Split(' ')[1]));
		// "NotPay" sent to "messgae2" starts the level pay activity. "PayDone" sent to "messgae3"
		// is stored under "LevelPay".
		Find("Message").SendMessage("messgae2", "NotPay");
		Assert.Equal("StartLevelPayActivity", AndroidJavaObject.Calls.Last());
		Find("Message").SendMessage("messgae3", "PayDone");
		Assert.Equal("PayDone", PlayerPrefs.GetString("LevelPay"));
	}
}
