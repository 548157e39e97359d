namespace CompilerGenerated {
	/// <summary>
	/// The compiled UnityScript callable type function(Object, Object): int, a sort comparer.
	/// </summary>
	public delegate int gk(object item1, object item2);
}
