using UnityEngine;

/// <summary>
/// One end of a kLine: the object it sticks to and how that end looks.
/// </summary>
[System.Serializable]
public class LineEndStruct {
	public GameObject @object;
	public float offset;
	public Color color;
	public float lineWidth;
	public LineEndSymbol symbol = LineEndSymbol.None;
	public Vector3 symbolScale;
}
