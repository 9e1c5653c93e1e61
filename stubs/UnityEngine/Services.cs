// Stand-in of Unity's static services (Time, Screen, Input, GUI, Application, Debug,
// PlayerPrefs, WWW, SystemInfo) and of the Android pay activity reached through
// AndroidJavaClass. Plain C#, not Unity. The pay activity is a billing stand-in: it records
// each call and always answers unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityStandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1;
		public static int frameCount { get; private set; }
		internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1; frameCount = 0; }
		/// <summary>
		/// Each frame adds a fixed Engine.FrameTime scaled by timeScale, so timing repeats exactly;
		/// Unity's deltaTime follows the real frame duration.
		/// </summary>
		internal static void Advance() { frameCount++; deltaTime = Engine.FrameTime * timeScale; time += deltaTime; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 800 by 480 screen that code can overwrite; Unity reads the real display, and
		/// these are read-only there.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
		public static int sleepTimeout;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static bool mouseDown;
		internal static Vector2? guiClick;
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Only button 0 can report a press; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		internal static void Clear() { mouseDown = false; guiClick = null; touches = new Touch[0]; }
	}

	public class GUIStyleState { public Texture2D background; }
	public class RectOffset { public int left, right, top, bottom; }

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public RectOffset border = new RectOffset(), padding = new RectOffset(), margin = new RectOffset(), overflow = new RectOffset();
		public float fixedHeight;
		internal GUIStyle Clone()
		{
			return new GUIStyle
			{
				normal = new GUIStyleState { background = normal.background }, hover = new GUIStyleState { background = hover.background },
				active = new GUIStyleState { background = active.background }, fixedHeight = fixedHeight
			};
		}
	}

	public static class GUI
	{
		public static int depth;
		static Vector2? click;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static readonly HashSet<string> warned = new HashSet<string>();
		internal static List<GuiRecord> records = new List<GuiRecord>();

		internal static void BeginPass(Vector2? c) { click = c; groups.Clear(); records = new List<GuiRecord>(); }

		static Rect Abs(Rect r)
		{
			var o = groups.Count > 0 ? groups.Peek() : new Vector2(0, 0);
			return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
		}
		static void Record(string kind, Rect r, string text) { records.Add(new GuiRecord { Kind = kind, Rect = Abs(r), Text = text }); }
		static bool Clicked(Rect r)
		{
			if (click == null || !Abs(r).Contains(click.Value)) return false;
			click = null;
			return true;
		}

		public static void BeginGroup(Rect position) { BeginGroup(position, null); }
		/// <summary>
		/// Later controls are offset by the group's position but nothing is clipped and the style
		/// is not drawn, unlike Unity, which clips to the group.
		/// </summary>
		public static void BeginGroup(Rect position, GUIStyle style) { var a = Abs(position); groups.Push(new Vector2(a.x, a.y)); }
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }

		public static void DrawTexture(Rect position, Texture image)
		{
			if (!image)
			{
				string who = Engine.current ? Engine.current.GetType().Name : "?";
				if (warned.Add(who)) Engine.Print($"[warning] GUI.DrawTexture: texture is null (in {who}.OnGUI); skipped");
				return;
			}
			Record("texture", position, image.name);
		}

		public static void Label(Rect position, string text) { Record("label", position, text); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			var bg = style?.normal.background;
			Record("button", position, (bg ? bg.name : "") + (string.IsNullOrWhiteSpace(text) ? "" : $" '{text}'"));
			return Clicked(position);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Record("slider", position, value.ToString("0.00", CultureInfo.InvariantCulture));
			var a = Abs(position);
			if (click != null && a.Contains(click.Value))
			{
				value = leftValue + (click.Value.x - a.x) / a.width * (rightValue - leftValue);
				click = null;
			}
			return value;
		}
	}

	public static class Application
	{
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.Print("[application] Quit"); Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message?.ToString() ?? "Null"); }
		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>PlayerPrefs kept in a file (TD_PREFS, or the host's choice); written on Save.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, object> values = new Dictionary<string, object>();

		internal static void Open(string path)
		{
			file = path;
			values = new Dictionary<string, object>();
			if (!File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path))
			{
				var p = line.Split('\t');
				if (p.Length < 3) continue;
				values[p[1]] = p[0] == "int" ? int.Parse(p[2]) : p[0] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
			}
		}

		public static IEnumerable<KeyValuePair<string, object>> All { get { return values.OrderBy(v => v.Key); } }

		public static int GetInt(string key) { return values.TryGetValue(key, out var v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out var v) && v is float f ? f : 0; }
		public static string GetString(string key) { return values.TryGetValue(key, out var v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void Save()
		{
			if (file == null) return;
			File.WriteAllLines(file, values.Select(v => $"{(v.Value is int ? "int" : v.Value is float ? "float" : "string")}\t{v.Key}\t{Convert.ToString(v.Value, CultureInfo.InvariantCulture)}"));
		}
	}

	/// <summary>A real HTTP GET of the URL's path and query, sent to the server that TD_SERVER names
	/// (127.0.0.1:6666 by default), never to the host written in the URL.</summary>
	public class WWW
	{
		public static string Server = Environment.GetEnvironmentVariable("TD_SERVER") ?? "127.0.0.1:6666";
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public bool isDone { get; private set; }

		public WWW(string url)
		{
			var target = "http://" + Server + new Uri(url).PathAndQuery;
			// The request finishes inside the constructor, blocking for up to the 5-second
			// timeout, so isDone is already true on return; Unity's WWW downloads in the
			// background.
			try { text = client.GetStringAsync(target).GetAwaiter().GetResult(); }
			catch (Exception e) { error = e.Message; Engine.Print($"[www] {target}: {error}"); }
			isDone = true;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = Environment.GetEnvironmentVariable("TD_DEVICE_ID")
			?? Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
	}

	public class AndroidJavaObject
	{
		/// <summary>Every call made on the pay activity stand-in, in order.</summary>
		public static readonly List<string> Calls = new List<string>();
		internal readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			Calls.Add(methodName);
			Engine.Print($"[pay activity stand-in] {methodName}: not paid");
			var receiver = GameObject.Find("Message");
			if (receiver) receiver.SendMessage("messgae", "payFail");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			return (T)new AndroidJavaObject(className + "." + fieldName);
		}
	}
}
