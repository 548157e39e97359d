/*
 * Serializable record of a tool button's id, state and visibility, copied from a ToolButtonStruct
 * or given directly.
 */
using UnityEngine;

[System.Serializable]
public class ButtonStateToolButtonData
{
	public string id = string.Empty;
	/// <summary>
	/// Defaults to hidden for serialization, while the two-argument constructor sets it visible.
	/// </summary>
	public bool visible = false;
	public bool state = false;
	
	public ButtonStateToolButtonData (ToolButtonStruct toolButtonStruct)
	{
		id = toolButtonStruct.id;
		visible = toolButtonStruct.visible;
		state = toolButtonStruct.state;
	}
	
	public ButtonStateToolButtonData (string id, bool state)
	{
		this.id = id;
		this.state = state;
		this.visible = true;
	}
	
	public ButtonStateToolButtonData (string id, bool state, bool visible)
	{
		this.id = id;
		this.state = state;
		this.visible = visible;
	}
} //class
