/*
 * Adds hover queries to the input base class. Both return false here, so a subclass that does not
 * override them is never reported as under the mouse or a touch; Main is an empty override.
 */
using Boo.Lang;
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/GUIBase")]
public class kGUIBase : kModifiedInput
{
	//----------------------------------------------------------------------
	//-- Methods -----------------------------------------------------------
	//----------------------------------------------------------------------
	// PUBLIC
	//----------------------------------------------------------------------
	public virtual bool IsMouseOver() {
		return false;
	}

	public virtual bool IsTouchOver() {
		return false;
	}

	public override void Main() {
	}

	//----------------------------------------------------------------------
	// PRIVATE
	//----------------------------------------------------------------------
}
