/*
 * Serializable record of one control button's id, toggle flag, current state and visibility,
 * filled either from a ControlButtonStruct or from explicit values.
 */
using UnityEngine;

[System.Serializable]
public class ButtonStateControlButtonData
{
	public string id = string.Empty;
	public bool toggle = false;
	public bool state = false;
	public bool visible = true;
	
	public ButtonStateControlButtonData (ControlButtonStruct controlButtonStruct)
	{
		id = controlButtonStruct.id;
		toggle = controlButtonStruct.toggle;
		visible = controlButtonStruct.visible;
		state = controlButtonStruct.state;
	}
	
	/// <summary>
	/// This overload is for callers without a visibility value; the button always starts visible.
	/// </summary>
	public ButtonStateControlButtonData (string id, bool state, bool toggle)
	{
		this.id = id;
		this.state = state;
		this.toggle = toggle;
		this.visible = true;
	}
	
	public ButtonStateControlButtonData (string id, bool state, bool toggle, bool visible)
	{
		this.id = id;
		this.state = state;
		this.toggle = toggle;
		this.visible = visible;
	}
} //class
