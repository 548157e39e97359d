namespace CompilerGenerated {
	/// <summary>
	/// The compiled UnityScript callable type function(Object, Object): int, a sort comparer.
	/// </summary>
	public delegate int ItemComparer(object item1, object item2);
}
