// Stand-in of the parts of Unity's script runtime the game uses: UnityScript.Lang.Array and
// the (here empty) Boo.Lang namespace. Plain C#, not Unity's.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly List<object> items;
		public Array() { items = new List<object>(); }
		public Array(object[] values) { items = new List<object>(values); }
		public static explicit operator Array(string[] values) { return new Array(values); }
		/// <summary>
		/// Read-only here; UnityScript's Array also lets length be set.
		/// </summary>
		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public void push(object value) { items.Add(value); }
		public void Push(object value) { items.Add(value); }
		public object Pop() { var v = items[items.Count - 1]; items.RemoveAt(items.Count - 1); return v; }
		public void clear() { items.Clear(); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}
}

namespace Boo.Lang
{
	/// <summary>Nothing of Boo's runtime is used; the namespace is here for Game.cs's using.</summary>
	public static class Builtins { }
}
