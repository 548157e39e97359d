/*
 * Menu-wide settings read by EventGUIMenuData.DoButtonClick. preservedStates makes items
 * exclusive, deselectableStates lets a click toggle an item, and the submenu preservedStates
 * collapses other items' submenus.
 */
using UnityEngine;

[System.Serializable]
public class EventGUIMenuSettingsData{
	/// @cond
	// Add to ignore
       public	bool preservedStates;
       public	bool deselectableStates;
       public	bool resetAtStart;
       public	bool resetAtMenuChange;
       public	bool actionAtStart;
       public	bool actionAtMenuChange;
       public	string menuHandlerFunction	=	string.Empty;
       public	GameObject menuHandlerObject;
       public	int minimumWidth		=	150;
       public	bool minimizeWidth		=	true;
       public	HorizontalAlign horizontalAlign	=	HorizontalAlign.None;
       public	bool horizontalAlignRTLMirror;
       
       public	bool useSeparator				=	true;
       public	int buttonGap					=	6;
       public	EventGUIMenuSubmenuSettingsData subMenuSettings	=	new EventGUIMenuSubmenuSettingsData();
    /// @endcond
}
