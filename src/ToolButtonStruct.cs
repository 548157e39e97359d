using UnityEngine;

/// <summary>
/// A tool bar button: its icons, toggle state and, for a Slider, the slider value and range.
/// </summary>
[System.Serializable]
public class ToolButtonStruct {
	public string id = string.Empty;
	public int order;
	public ToolButtonType type = ToolButtonType.Button;
	public bool visible;
	public bool enabled = true;
	public bool state;
	public float sliderValue;
	public float sliderMin = 0;
	public float sliderMax = 1;
	public Texture2D iconEnabled;
	public Texture2D iconDisabled;
	public Texture2D iconEnabledRTL;
	public Texture2D iconDisabledRTL;
	public Rect rect = kConstants.NULLRECT;

	public virtual bool GetState() {
		return state;
	}

	public virtual void SetState(bool _state) {
		state = _state;
	}
}
