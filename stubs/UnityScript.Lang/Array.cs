// Stand-in for UnityScript.Lang.Array (UnityScript runtime): the dynamic JavaScript array (length, indexer, from a .NET array).
using System.Collections.Generic;

namespace UnityScript.Lang {
	public class Array {
		readonly List<object> items = new List<object>();

		public Array() { }

		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public static implicit operator Array(System.Array a) {
			if (a == null) return null;
			Array result = new Array();
			foreach (object v in a) result.items.Add(v);
			return result;
		}
	}
}
