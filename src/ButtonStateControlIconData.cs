/*
 * Serializable record of one control icon's id, state and visibility, copied from a
 * ControlIconStruct or given directly.
 */
using UnityEngine;

[System.Serializable]
public class ButtonStateControlIconData
{
	public string id = string.Empty;
	public bool visible;
	public bool state;
	
	public ButtonStateControlIconData (ControlIconStruct controlIconStruct)
	{
		id = controlIconStruct.id;
		visible = controlIconStruct.visible;
		state = controlIconStruct.state;
	}
	
	/// <summary>
	/// Without a visibility argument the icon always starts visible.
	/// </summary>
	public ButtonStateControlIconData (string id, bool state)
	{
		this.id = id;
		this.state = state;
		this.visible = true;
	}
	
	public ButtonStateControlIconData (string id, bool state, bool visible)
	{
		this.id = id;
		this.state = state;
		this.visible = visible;
	}
} //class
