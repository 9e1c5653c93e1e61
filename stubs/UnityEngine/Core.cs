// Stand-in of Unity's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): plain C# that lets the game's scripts run on the frame loop in Engine.cs.
// Not Unity: only the members the scripts call, doing what Unity does with them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && !Alive(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }
		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
		public static void DestroyObject(Object obj) { Engine.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { Engine.Kill(obj); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isAsset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.buildingAsset;
			transform = new Transform();
			Attach(transform);
			Engine.Register(this);
		}

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}
		public void SetActive(bool value)
		{
			var before = Engine.ActiveSet(this);
			activeSelf = value;
			Engine.ActivationChanged(this, before);
		}
		public void SetActiveRecursively(bool value)
		{
			var before = Engine.ActiveSet(this);
			foreach (var t in transform.SelfAndDescendants()) t.gameObject.activeSelf = value;
			Engine.ActivationChanged(this, before);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			foreach (var t in transform.SelfAndDescendants())
				if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent(type); if (c) return c; }
			return null;
		}
		public Component AddComponent(Type type)
		{
			var c = Engine.CreateComponent(this, type);
			if (activeInHierarchy && !isAsset) Engine.AwakeNow(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Matches the whole name only; Unity's GameObject.Find also accepts a path such as
		/// "parent/child".
		/// </summary>
		public static GameObject Find(string name) { return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		/// <summary>
		/// An undefined tag gives an empty array here, and null from FindGameObjectWithTag; Unity
		/// throws when the tag is not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		/// <summary>
		/// A missing method is skipped without a word here; Unity's default SendMessage logs an
		/// error when no component has the method.
		/// </summary>
		public void SendMessage(string method, object value)
		{
			foreach (var c in components.OfType<MonoBehaviour>().ToList())
			{
				var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null) Engine.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Animation animation { get { return gameObject.animation; } }
		internal virtual void OnAwakeBuiltIn() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object waitFor;
		internal float resumeAt;
		internal int steppedFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A name with no such method leaves m null and throws a NullReferenceException here;
			// Unity logs that the coroutine couldn't be started.
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentT; }
			set
			{
				// World position and rotation are kept, but localScale is left as it was; Unity's
				// parent setter also changes localScale to keep the world scale.
				Vector3 p = position; Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				if (value != null && value.gameObject.isAsset) gameObject.isAsset = true;
				position = p; rotation = r;
			}
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public Transform GetChild(int index) { return children[index]; }
		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (var c in children.ToList()) foreach (var d in c.SelfAndDescendants()) yield return d;
		}

		Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set
			{
				if (parentT == null) { localPosition = value; return; }
				Vector3 d = parentT.rotation.inverse * (value - parentT.position), s = parentT.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : parentT.rotation.inverse * value; }
		}
		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void DetachChildren() { foreach (var c in children.ToList()) c.parent = null; }
	}
}
