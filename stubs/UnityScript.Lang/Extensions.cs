// Stand-in for UnityScript.Lang.Extensions (UnityScript runtime): the .length property of arrays.
namespace UnityScript.Lang {
	public static class Extensions {
		public static int get_length(this System.Array a) { return a.Length; }
	}
}
