// The frame loop of the Unity stand-in, and the host's handle on it (UnityStandIn.Engine):
// scenes, prefabs, input, the screen OnGUI drew, output. Not Unity: a plain stand-in that
// does what Unity does for the game's scripts (see ENGINE.md), no more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30;
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<(MonoBehaviour b, string m, float at, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<string, int> sceneIndex = new Dictionary<string, int>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static bool buildingAsset;
		internal static object pendingLevel;
		internal static MonoBehaviour current;

		/// <summary>Where Debug.Log, sounds and script exceptions go (standard output by default).</summary>
		public static Action<string> Output = Console.WriteLine;
		public static bool QuitRequested { get; internal set; }
		public static int LoadedLevel { get; private set; }
		public static List<GuiRecord> Screen { get; internal set; } = new List<GuiRecord>();

		public static void Print(string line) { Output(line); }

		/// <summary>Clears the scene, time, input and assets; PlayerPrefs are read from prefsFile.
		/// A seed makes UnityEngine.Random repeat itself (tests).</summary>
		public static void Reset(string prefsFile, int? seed = null)
		{
			UnityEngine.Random.rng = seed.HasValue ? new System.Random(seed.Value) : new System.Random();
			scene.Clear(); coroutines.Clear(); toDestroy.Clear(); invokes.Clear(); touching.Clear();
			prefabs.Clear(); scenes.Clear(); sceneIndex.Clear(); Resources.cache.Clear();
			pendingLevel = null; QuitRequested = false; Screen = new List<GuiRecord>();
			Time.Reset(); Input.Clear();
			PlayerPrefs.Open(prefsFile);
		}

		public static void RegisterScene(int index, string name, Action build) { scenes[index] = build; if (name != null) sceneIndex[name] = index; }
		public static void RegisterPrefab(string resourcePath, Object prefab) { prefabs[resourcePath] = prefab; }

		/// <summary>Builds a prefab: objects made inside are assets (no Awake, not in the scene).</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			bool was = buildingAsset; buildingAsset = true;
			try { return build(); } finally { buildingAsset = was; }
		}

		public static void Load(object level)
		{
			foreach (var g in scene.ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			scene.Clear(); coroutines.Clear(); invokes.Clear(); touching.Clear();
			int index = level is string s ? (sceneIndex.TryGetValue(s, out var i) ? i : -1) : (int)level;
			if (!scenes.TryGetValue(index, out var build)) { Print($"Level '{level}' couldn't be loaded: it is not in the build settings."); return; }
			LoadedLevel = index;
			loading = true;
			try { build(); } finally { loading = false; }
			foreach (var g in scene.ToList()) if (g.activeInHierarchy) foreach (var c in g.components.ToList()) AwakeNow(c);
		}

		public static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed); }

		internal static void Register(GameObject g) { if (!g.isAsset) scene.Add(g); }

		internal static Component CreateComponent(GameObject g, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			g.Attach(c);
			if (c is MonoBehaviour) SerializationDefaults(c);
			return c;
		}

		// Unity's inspector leaves no public GUIStyle or string null.
		static void SerializationDefaults(object c)
		{
			foreach (var f in Cloner.SerializedFields(c.GetType()))
			{
				if (f.FieldType == typeof(GUIStyle) && f.GetValue(c) == null) f.SetValue(c, new GUIStyle());
				else if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
				else if ((f.FieldType == typeof(GUIStyle[]) || f.FieldType == typeof(string[])) && f.GetValue(c) is System.Array a)
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) == null) a.SetValue(f.FieldType == typeof(string[]) ? (object)"" : new GUIStyle(), i);
			}
		}

		internal static HashSet<GameObject> ActiveSet(GameObject root)
		{
			return new HashSet<GameObject>(root.transform.SelfAndDescendants().Select(t => t.gameObject).Where(g => g.activeInHierarchy));
		}

		internal static void ActivationChanged(GameObject root, HashSet<GameObject> before)
		{
			if (root.isAsset) return;
			foreach (var t in root.transform.SelfAndDescendants().ToList())
			{
				var g = t.gameObject;
				if (g.activeInHierarchy && !before.Contains(g)) foreach (var c in g.components.ToList()) AwakeNow(c);
				if (!g.activeInHierarchy && before.Contains(g)) coroutines.RemoveAll(r => r.owner.gameObject == g);
			}
		}

		internal static void AwakeNow(Component c)
		{
			if (loading || c.destroyed || c.gameObject.isAsset || !c.gameObject.activeInHierarchy) return;
			if (c is MonoBehaviour b)
			{
				if (b.awoken) return;
				b.awoken = true;
				// Only Awake is sent; Unity follows it with OnEnable, which is not sent here.
				Message(b, "Awake");
			}
			else c.OnAwakeBuiltIn();
		}
		static bool loading;

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type t, string name)
		{
			if (!methods.TryGetValue((t, name), out var m))
			{
				for (var k = t; k != null && m == null; k = k.BaseType)
					m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null)
						?? k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				methods[(t, name)] = m;
			}
			return m;
		}

		internal static void Message(MonoBehaviour b, string name, params object[] args)
		{
			var m = Method(b.GetType(), name);
			if (m != null) Call(b, m, m.GetParameters().Length == 0 ? null : args);
		}

		internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			var was = current; current = b;
			try
			{
				var r = m.Invoke(b, args);
				// Any message method returning an IEnumerator runs as a coroutine here, Update
				// included; Unity runs Start and some event messages as coroutines, but not
				// Update.
				if (r is IEnumerator e && m.Name != "StartCoroutine") return StartCoroutine(b, e);
				return r;
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			catch (Exception ex) { Report(ex); }
			finally { current = was; }
			return null;
		}

		internal static void Report(Exception ex)
		{
			var frame = ex.StackTrace?.Split('\n').FirstOrDefault(l => !l.Contains("UnityStandIn") && !l.Contains("System."))?.Trim();
			var text = $"{ex.GetType().Name}: {ex.Message}\n  {frame}";
			if (text != lastReport) Print(text); // a repeat of the last one is collapsed, as Unity's console can
			lastReport = text;
		}
		static string lastReport;

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy) { Print($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!"); return co; }
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waitFor)
			{
				case null: return true;
				case WaitForSeconds _: return Time.time >= co.resumeAt;
				case WWW w: return w.isDone;
				default: return true;
			}
		}

		static void Step(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			var was = current; current = co.owner;
			try
			{
				while (co.stack.Count > 0)
				{
					var e = co.stack.Peek();
					if (!e.MoveNext()) { co.stack.Pop(); continue; }
					co.waitFor = e.Current;
					if (e.Current is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
					if (e.Current is IEnumerator inner) { co.stack.Push(inner); co.waitFor = null; continue; }
					return;
				}
				co.done = true;
			}
			catch (Exception ex) { Report(ex); co.done = true; }
			finally { current = was; if (co.done) coroutines.Remove(co); }
		}

		internal static void AddInvoke(MonoBehaviour b, string m, float time, float rate) { invokes.Add((b, m, Time.time + time, rate)); }

		internal static void DestroyLater(Object o) { if (!ReferenceEquals(o, null)) toDestroy.Add(o); }

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return scene.ToList().Where(g => !g.destroyed && g.activeInHierarchy)
				.SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().Where(b => !b.destroyed && b.enabled);
		}

		/// <summary>One frame: Start, Update, coroutines and invokes, physics, OnGUI, destroys, level load.</summary>
		public static void Step()
		{
			Time.Advance();
			foreach (var b in Behaviours())
				if (!b.started && b.gameObject.activeInHierarchy && b.enabled && !b.destroyed) { b.started = true; Message(b, "Start"); }
			foreach (var b in Behaviours()) if (b.started && b.enabled && b.gameObject.activeInHierarchy) Message(b, "Update");
			foreach (var co in coroutines.ToList())
				if (coroutines.Contains(co) && co.steppedFrame != Time.frameCount && !co.owner.destroyed && co.owner.gameObject.activeInHierarchy && Ready(co)) Step(co);
			foreach (var inv in invokes.ToList())
			{
				if (inv.b.destroyed || Time.time < inv.at || !invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				if (inv.rate >= 0) invokes.Add((inv.b, inv.m, inv.at + Math.Max(inv.rate, 0.0001f), inv.rate));
				Message(inv.b, inv.m);
			}
			// Physics and trigger messages run after Update and coroutines here; Unity runs its
			// physics step and OnTriggerEnter/Exit before Update within a frame.
			PhysicsStep();
			GUI.BeginPass(Input.guiClick);
			// OnGUI is called once a frame here; Unity calls it several times a frame, once for
			// each GUI event such as layout, repaint and input.
			foreach (var b in Behaviours()) if (b.started && b.enabled && b.gameObject.activeInHierarchy) Message(b, "OnGUI");
			Screen = GUI.records;
			foreach (var o in toDestroy.ToList()) Kill(o);
			toDestroy.Clear();
			if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; Load(l); }
			Input.Clear();
		}

		/// <summary>
		/// No OnDisable or OnDestroy is sent to the destroyed scripts; Unity sends them to scripts
		/// on objects that were active.
		/// </summary>
		internal static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (var t in g.transform.SelfAndDescendants().ToList())
				{
					t.gameObject.destroyed = true;
					foreach (var c in t.gameObject.components) c.destroyed = true;
					scene.Remove(t.gameObject);
				}
				g.transform.parent = null;
			}
			else
			{
				o.destroyed = true;
				if (o is Component c) c.gameObject.components.Remove(c);
			}
			coroutines.RemoveAll(r => r.owner.destroyed);
			invokes.RemoveAll(i => i.b.destroyed);
		}

		static void PhysicsStep()
		{
			// Bodies move by velocity alone, with no gravity or collision response; Unity's
			// Rigidbody falls under gravity by default.
			foreach (var rb in scene.ToList().Where(g => !g.destroyed && g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r))
				rb.transform.position = rb.transform.position + rb.velocity * Time.deltaTime;
			var cols = Physics.ActiveColliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			// Any two overlapping active colliders under different roots count as touching; Unity
			// sends trigger messages only when one of them is a trigger and at least one has a
			// Rigidbody.
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
					if (cols[i].transform.root != cols[j].transform.root && cols[i].Overlaps(cols[j])) now.Add((cols[i], cols[j]));
			foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Trigger(p, "OnTriggerEnter");
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) if (p.Item1 && p.Item2) Trigger(p, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Trigger((Collider a, Collider b) p, string message)
		{
			foreach (var b in p.a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!b.destroyed && b.enabled) Message(b, message, p.b);
			foreach (var b in p.b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!b.destroyed && b.enabled) Message(b, message, p.a);
		}

		/// <summary>Runs frames for the given seconds of unscaled time, or until the application quits.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		/// <summary>A mouse click for one frame, at fractions of the screen from the top left.</summary>
		public static void Click(float fx, float fy)
		{
			Input.mouseDown = true;
			Input.mousePosition = new Vector3(fx * UnityEngine.Screen.width, (1 - fy) * UnityEngine.Screen.height, 0);
			Input.guiClick = new Vector2(fx * UnityEngine.Screen.width, fy * UnityEngine.Screen.height);
			Step();
		}

		/// <summary>Touches for one frame.</summary>
		public static void Touches(params Touch[] touches) { Input.touches = touches; Step(); }

		/// <summary>Clicks where a scene object shows through the main camera; false when it isn't there.</summary>
		public static bool Tap(string objectName)
		{
			var g = GameObject.Find(objectName);
			var cam = Camera.main;
			if (!g || !cam) return false;
			var p = cam.WorldToScreenPoint(g.transform.position);
			Click(p.x / UnityEngine.Screen.width, 1 - p.y / UnityEngine.Screen.height);
			return true;
		}
	}

	/// <summary>What OnGUI drew: a kind (texture, button, label, slider), where, and a texture name or text.</summary>
	public class GuiRecord
	{
		public string Kind, Text;
		public Rect Rect;
		public override string ToString()
		{
			float w = UnityEngine.Screen.width, h = UnityEngine.Screen.height;
			return $"{Kind,-7} x={Rect.x / w:0.000} y={Rect.y / h:0.000} w={Rect.width / w:0.000} h={Rect.height / h:0.000} {Text}";
		}
	}

	static class Cloner
	{
		/// <summary>
		/// Only public fields count; Unity also serializes private fields marked SerializeField and
		/// copies them on Instantiate.
		/// </summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (var k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly) yield return f;
		}

		static IEnumerable<FieldInfo> BuiltInFields(Type t)
		{
			for (var k = t; k != typeof(Component) && k != null; k = k.BaseType)
				foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) yield return f;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var rootSrc = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(rootSrc, map);
			copy.name = rootSrc.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (var pair in map.ToList())
			{
				if (!(pair.Key is Component src) || src is Transform) continue;
				var dst = pair.Value;
				var fields = src is MonoBehaviour ? SerializedFields(src.GetType()) : BuiltInFields(src.GetType());
				foreach (var f in fields) f.SetValue(dst, CopyValue(f.GetValue(src), map));
				if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
			}
			if (copy.activeInHierarchy)
				foreach (var t in copy.transform.SelfAndDescendants().ToList())
					if (t.gameObject.activeInHierarchy) foreach (var c in t.gameObject.components.ToList()) Engine.AwakeNow(c);
			return original is Component ? map[original] : copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			bool was = Engine.buildingAsset; Engine.buildingAsset = false;
			var g = new GameObject(src.name) { tag = src.tag, activeSelf = src.activeSelf };
			Engine.buildingAsset = was;
			map[src] = g; map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
			}
			foreach (var child in src.transform.children.ToList())
			{
				var cg = CloneTree(child.gameObject, map);
				cg.transform.parent = g.transform;
				cg.transform.localPosition = child.localPosition;
				cg.transform.localRotation = child.localRotation;
			}
			return g;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Material m: return new Material(m);
				case Object o: return map.TryGetValue(o, out var c) ? c : o;
				case System.Array a:
					var n = System.Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
					return n;
				case GUIStyle s: return s.Clone();
				// Other reference values, such as lists or plain serializable classes, are shared
				// with the original here; Unity's Instantiate gives the copy its own.
				default: return v;
			}
		}
	}
}
