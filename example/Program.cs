// The host's part: builds the scenes (Scenes.cs), starts scene 0 and plays a player's input,
// one command a line, from the file named as the first argument or from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;

public static class Program
{

	public static int Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		// The prefs file comes from the TD_PREFS environment variable, or playerprefs.txt in the
		// working directory when it is unset.
		Engine.Reset(Environment.GetEnvironmentVariable("TD_PREFS") ?? "playerprefs.txt");
		Scenes.Register();
		Engine.Load(0);
		// One frame runs before any input is read, so scene 0 has started before the first
		// command.
		Engine.Step();
		var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		// Reading stops as soon as the scene asks to quit, even with lines left in the input.
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with '#' are skipped and not echoed.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// Only bad numbers and missing arguments are reported; any other exception ends the
			// program.
			try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + e.Message); }
		}
		return 0;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Run(string[] c)
	{
		float w = UnityEngine.Screen.width, h = UnityEngine.Screen.height;
		switch (c[0])
		{
			case "load":
				// A numeric argument loads a scene by index, anything else loads it by name.
				Engine.Load(int.TryParse(c[1], out var n) ? (object)n : c[1]);
				Engine.Step();
				break;
			// a click (or a tap on where an object shows) is one frame; the next frame shows its result
			case "click": Engine.Click(F(c[1]), F(c[2])); Engine.Step(); break;
			// The frame is only stepped when an object matched the name.
			case "tap": if (Engine.Tap(string.Join(" ", c.Skip(1)))) Engine.Step(); else Console.WriteLine($"? no object '{string.Join(" ", c.Skip(1))}' shows"); break;
			case "swipe":
				// Swipe amounts are fractions of the screen, and y is negated: "swipe 0.1 0.2" on
				// 800x480 gives a delta of (80, -96).
				Engine.Touches(new Touch { phase = TouchPhase.Moved, position = new Vector2(w / 2, h / 2), deltaPosition = new Vector2(F(c[1]) * w, -F(c[2]) * h) });
				break;
			case "pinch":
				// two fingers put down, then moved the next frame: 'out' spreads them (zoom in), 'in' closes them (zoom out)
				float[] spreads = c[1] == "out" ? new[] { 0.2f, 0.6f } : new[] { 0.6f, 0.2f };
				foreach (var s in spreads)
				{
					// The first spread is Began and the second is Moved. On a width of 800, 'out'
					// puts the fingers at 320/480, then 160/640.
					var phase = s == spreads[0] ? TouchPhase.Began : TouchPhase.Moved;
					Engine.Touches(
						new Touch { phase = phase, position = new Vector2(w / 2 - s * w / 2, h / 2) },
						new Touch { phase = phase, position = new Vector2(w / 2 + s * w / 2, h / 2) });
				}
				break;
			case "wait": Engine.Run(F(c[1])); break;
			case "screen": foreach (var r in Engine.Screen) Console.WriteLine("  " + r); break;
			case "objects":
				foreach (var g in Engine.SceneObjects().Where(g => g.activeInHierarchy))
				{
					var r = g.GetComponent<Renderer>();
					var tex = r && r.enabled && r.material.mainTexture ? " shows " + r.material.mainTexture.name : "";
					// Lists root objects, plus children that show a texture or carry a tag;
					// children are indented.
					if (g.transform.parent == null || tex != "" || g.tag != "Untagged")
						Console.WriteLine($"  {(g.transform.parent == null ? "" : "  ")}{g.name} [{g.tag}] at {g.transform.position}{tex}");
				}
				break;
			case "prefs": foreach (var p in PlayerPrefs.All) Console.WriteLine($"  {p.Key} = {Convert.ToString(p.Value, CultureInfo.InvariantCulture)}"); break;
			default: Console.WriteLine("? unknown command " + c[0]); break;
		}
	}
}
