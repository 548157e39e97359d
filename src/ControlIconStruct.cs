using UnityEngine;

/// <summary>
/// An icon of the control bar: its id, place, image style, visibility and on/off state; a Custom
/// style brings its own images.
/// </summary>
[System.Serializable]
public class ControlIconStruct {
	public string id = string.Empty;
	public int order;
	public ControlIconStyle style;
	public bool visible;
	public bool state;
	public Texture2D iconEnabled;
	public Texture2D iconDisabled;
}
