namespace ExtendedActionscriptLib {
	/// <summary>
	/// ActionScript-style array helper.
	/// </summary>
	public static class ArrayExtensions {
		/// <summary>A new array with item appended; the given array stays as it was.</summary>
		public static T[] AddItem<T>(this T[] array, T item) {
			return array.AddArrays(new T[] { item });
		}
	}
}
