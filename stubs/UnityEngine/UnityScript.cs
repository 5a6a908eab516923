// Stand-in of the UnityScript runtime that the converted scripts call.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();
		public int length => items.Count;
		public object this[int index] { get => items[index]; set => items[index] = value; }
		public int push(object value) { items.Add(value); return items.Count; }
		public object pop() { var v = items[items.Count - 1]; items.RemoveAt(items.Count - 1); return v; }
		public void RemoveAt(int index) => items.RemoveAt(index);
		public void clear() => items.Clear();
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.Parse(value);
		public static int parseInt(float value) => (int)value;
	}
}
