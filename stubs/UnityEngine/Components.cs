// Stand-in of Unity's built-in components and assets (physics, camera, rendering, audio,
// animation, GUITexture, textures, Resources): plain C# that does what the game's scripts
// ask of them. Not Unity; nothing is drawn or heard: what would be is recorded and printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Bounds ignore rotation, so the box stays aligned to the world axes; Unity's BoxCollider
		/// turns with its transform.
		/// </summary>
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.localScale, c = transform.position + center;
			for (var p = transform.parent; p != null; p = p.parent) s = Vector3.Scale(s, p.localScale);
			Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
			min = c - half; max = c + half;
		}

		internal bool Overlaps(Collider o)
		{
			Bounds(out var a0, out var a1); o.Bounds(out var b0, out var b1);
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
		}

		internal bool Raycast(Ray ray, out float distance)
		{
			Bounds(out var min, out var max);
			float t0 = 0, t1 = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				t0 = Math.Max(t0, Math.Min(a, b)); t1 = Math.Min(t1, Math.Max(a, b));
				if (t0 > t1) return false;
			}
			// A ray whose origin is inside the box hits at distance 0 here; Unity's
			// Physics.Raycast does not report colliders that contain the ray's origin.
			distance = t0;
			return true;
		}
	}

	public class BoxCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public static class Physics
	{
		internal static IEnumerable<Collider> ActiveColliders()
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			bool found = false;
			foreach (var c in ActiveColliders().ToList())
				if (c.Raycast(ray, out float d) && d <= best)
				{
					best = d; found = true;
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				}
			return found;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public static Camera main { get { var g = GameObject.FindGameObjectWithTag("MainCamera"); return g ? g.GetComponent<Camera>() : null; } }
		public static Camera mainCamera { get { return main; } }

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// The ray is always orthographic, whatever the orthographic field holds; Unity casts a
		/// perspective ray from the camera when orthographic is false.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float vx = p.x / Screen.width * 2 - 1, vy = p.y / Screen.height * 2 - 1;
			var r = transform.rotation;
			Vector3 origin = transform.position + r * Vector3.right * (vx * orthographicSize * Aspect) + r * Vector3.up * (vy * orthographicSize);
			return new Ray(origin, r * Vector3.forward);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = transform.rotation.inverse * (p - transform.position);
			return new Vector3(local.x / (orthographicSize * Aspect) / 2 + 0.5f, local.y / orthographicSize / 2 + 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class TextAsset : Object { public string text = ""; }
	public class AudioClip : Object { }
	public class AnimationClip : Object { public float length; }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat = new Material();
		/// <summary>
		/// The getter returns the held Material itself; Unity's renderer.material makes a copy for
		/// this renderer the first time it is read.
		/// </summary>
		public Material material { get { return mat; } set { mat = value; } }
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute, loop;
		public bool playOnAwake = true;
		bool playing;
		/// <summary>
		/// isPlaying stays true from Play until Stop; Unity's turns false once a non-looping clip
		/// has finished.
		/// </summary>
		public bool isPlaying { get { return playing; } }
		internal override void OnAwakeBuiltIn() { if (playOnAwake && clip) Play(); }
		public void Play() { playing = true; Played(clip); }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip oneShot) { Played(oneShot); }
		void Played(AudioClip c)
		{
			if (!enabled) return;
			Engine.Print($"[sound] {(c ? c.name : "(no clip)")} from {name}, volume {volume:0.00}{(mute ? ", muted" : "")}");
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		/// <summary>
		/// Both do nothing here; Unity plays the clip or fades to the named animation.
		/// </summary>
		public void Play() { }
		public void CrossFade(string animation) { }
	}

	public class AsyncOperation
	{
		public float progress = 1;
	}

	public class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>The project's Resources folder (placeholder art), found above the running program.</summary>
		public static string Root = Environment.GetEnvironmentVariable("TD_RESOURCES") ?? FindRoot();

		static string FindRoot()
		{
			for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				var r = Path.Combine(d.FullName, "src", "Assets", "Resources");
				if (Directory.Exists(r)) return r;
			}
			return "Resources";
		}

		public static Object Load(string path)
		{
			if (Engine.prefabs.TryGetValue(path, out var prefab)) return prefab;
			if (cache.TryGetValue(path, out var hit)) return hit;
			string dir = Path.GetDirectoryName(Path.Combine(Root, path)), file = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			var found = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file);
			if (found == null) return null;
			Object asset;
			switch (Path.GetExtension(found).ToLowerInvariant())
			{
				case ".png": case ".jpg": asset = new Texture2D(); break;
				case ".ogg": case ".wav": case ".mp3": asset = new AudioClip(); break;
				case ".txt": asset = new TextAsset { text = File.ReadAllText(found) }; break;
				default: return null;
			}
			asset.name = file;
			return cache[path] = asset;
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
