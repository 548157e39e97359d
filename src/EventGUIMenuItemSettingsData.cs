/*
 * Per-item menu settings: default active state, style name, icon, submenu settings, hidden flag
 * and label alignment, which defaults to centred.
 */
using UnityEngine;

[System.Serializable]
public class EventGUIMenuItemSettingsData{
	/// @cond
	// Add to ignore
        public	bool activeByDefault;
        public	string buttonStyle		=	string.Empty;
        public	Texture2D icon;
        public	EventGUIMenuItemSubmenuSettingsData subMenuSettings = new EventGUIMenuItemSubmenuSettingsData();
        public	bool hidden;
        public	HorizontalAlign horizontalAlign	=	HorizontalAlign.Center;
    /// @endcond
}
