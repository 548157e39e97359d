/// <summary>
/// Array helpers: each returns a new array with the element appended (a null array counts as empty).
/// </summary>
public static class KTools {
	public static string[] AddStringElement(string element, string[] array) {
		return array.AddArrays(new string[] { element });
	}

	public static XMLNode[] AddXMLNodeElement(XMLNode element, XMLNode[] array) {
		return array.AddArrays(new XMLNode[] { element });
	}

	public static GUIHierarchyAnchorSettings[] AddGUIHierarchyAnchorSettingsElement(GUIHierarchyAnchorSettings element, GUIHierarchyAnchorSettings[] array) {
		return array.AddArrays(new GUIHierarchyAnchorSettings[] { element });
	}

	public static GUIHierarchyAnchorLinkData[] AddGUIHierarchyAnchorLinkDataElement(GUIHierarchyAnchorLinkData element, GUIHierarchyAnchorLinkData[] array) {
		return array.AddArrays(new GUIHierarchyAnchorLinkData[] { element });
	}

	/// <summary>The two arrays one after the other, as a new array.</summary>
	public static T[] AddArrays<T>(this T[] array, T[] other) {
		if (array == null) array = new T[0];
		if (other == null) other = new T[0];
		T[] result = new T[array.Length + other.Length];
		System.Array.Copy(array, result, array.Length);
		System.Array.Copy(other, 0, result, array.Length, other.Length);
		return result;
	}
}
