// Stand-in for UnityScript.Lang.UnityRuntimeServices (UnityScript runtime): for-in enumeration with write-back.
using System.Collections;

namespace UnityScript.Lang {
	public static class UnityRuntimeServices {
		// Enumerates an object the way a UnityScript for-in does: arrays of values give an enumerator
		// that can write the loop variable back, other enumerables their own enumerator, null nothing.
		public static IEnumerator GetEnumerator(object obj) {
			if (obj == null) return new object[0].GetEnumerator();
			if (obj is System.Array a && a.Rank == 1 && a.GetType().GetElementType().IsValueType) return new ListUpdateableEnumerator(a);
			if (obj is IEnumerator e) return e;
			if (obj is IEnumerable enumerable) return enumerable.GetEnumerator();
			throw new System.ArgumentException("Cannot enumerate " + obj.GetType().FullName);
		}

		// Writes the (possibly changed) loop variable back into the list being enumerated.
		public static void Update(IEnumerator e, object newValue) {
			if (e is ListUpdateableEnumerator u) u.Update(newValue);
		}

		class ListUpdateableEnumerator : IEnumerator {
			readonly IList list;
			int index = -1;
			public ListUpdateableEnumerator(IList list) { this.list = list; }
			public object Current { get { return list[index]; } }
			public bool MoveNext() { return ++index < list.Count; }
			public void Reset() { index = -1; }
			public void Update(object newValue) {
				if (index >= 0 && index < list.Count && !Equals(list[index], newValue)) list[index] = newValue;
			}
		}
	}
}
