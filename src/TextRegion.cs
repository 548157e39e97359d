/// <summary>
/// Clicked part of a text, carried by DoText2DClick and DoText3DClick.
/// </summary>
public enum TextRegion {
	None,
	Text,
	Flag,
	Hint,
	Link,
}
