using UnityEngine;

/// <summary>
/// An extra icon action on a menu item. activeState is never set by the constructor, so each new
/// one starts toggled off.
/// </summary>
[System.Serializable]
public class EventGUIMenuItemSecondaryFunctionData{
	/// @cond
	// Add to ignore
	 public		Texture2D enabledIcon;											// Overides the skin icon enabled
	 public		Texture2D disabledIcon;											// Overides the skin icon disabled
	 public		HorizontalAlign align;
	 public		int targetMenuIndex;												// if the secondary function is an additive menu which menu Index does the submenu target
	
	 public			bool activeState;											// the toggle state of the secondary function
	
	public EventGUIMenuItemSecondaryFunctionData(Texture2D _enabledIcon, Texture2D _disabledIcon, HorizontalAlign _align, int _targetMenuIndex){
		enabledIcon		=	_enabledIcon;
		disabledIcon	=	_disabledIcon;
		align			=	_align;
		targetMenuIndex	=	_targetMenuIndex;
	}
	/// @endcond
}
