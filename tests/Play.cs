// Test helper: a fresh engine, fresh script statics and the example's scenes, as the example runs them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test class. xUnit creates it once per test and disposes it afterwards.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly List<string> Output = new List<string>();
	/// <summary>
	/// Each instance gets its own prefs file under a new GUID in the temp folder, and Dispose
	/// deletes it.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), "td-test-" + Guid.NewGuid() + ".prefs");

	static Dictionary<FieldInfo, object> initialStatics; // the scripts' statics as a fresh start has them

	protected Play()
	{
		// On the first construction, runs the static constructor of every non-generic type in the
		// game's assembly. It then records each static field that is neither const nor readonly,
		// with its value.
		if (initialStatics == null)
		{
			var types = typeof(Game).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
			foreach (var t in types) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			initialStatics = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
		}
		// Writes the recorded values back, so no test sees statics changed by an earlier one.
		foreach (var f in initialStatics) f.Key.SetValue(null, f.Value);
		Engine.Reset(prefs, 7);
		// Sends engine output into Output, where Heard and the tests search it. Dispose points it
		// back at the console.
		Engine.Output = Output.Add;
		Scenes.Register();
	}

	public virtual void Dispose() { Engine.Output = Console.WriteLine; File.Delete(prefs); }

	/// <summary>
	/// Each helper that acts on the game also steps one frame, so its result can be checked
	/// straight away.
	/// </summary>
	protected static void Load(object level) { Engine.Load(level); Engine.Step(); }
	protected static void Click(float x, float y) { Engine.Click(x, y); Engine.Step(); }
	protected static void Wait(float seconds) { Engine.Run(seconds); }
	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	protected static bool Shows(string texture) { return Engine.Screen.Any(r => r.Text.StartsWith(texture)); }
	protected static Game Game { get { return Get<Game>("game"); } }

	// a tower button, then a tap on the stone; the tower starts the frame after
	protected static void Build(float buttonX, params string[] stones)
	{
		foreach (var stone in stones)
		{
			Click(buttonX, 0.9f);
			Engine.Tap(stone);
			Engine.Step();
		}
	}

	/// <summary>
	/// Steps frame by frame until the condition holds or the seconds of game time run out. It then
	/// asserts the condition, so a timeout fails the test.
	/// </summary>
	protected static void WaitFor(Func<bool> done, float seconds = 60)
	{
		float end = Time.time + seconds;
		while (!done() && Time.time < end) Engine.Step();
		Assert.True(done());
	}

	/// <summary>
	/// The space after the name keeps "plane" from matching a longer sound name that starts with
	/// it.
	/// </summary>
	protected bool Heard(string sound) { return Output.Any(l => l.StartsWith("[sound] " + sound + " ")); }
}
