/// <summary>
/// A rect of the virtual screen given by its four edges, in pixels.
/// </summary>
[System.Serializable]
public class VirtualScreenRect {
	public float left;
	public float right;
	public float top;
	public float bottom;
}
