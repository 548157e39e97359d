using UnityEngine;

/// <summary>
/// Tells whether the pointer is over one of the OnGUI bars or menus (control bar, tool bar, popup
/// menu and its submenu); kInput asks it when no uGUI input interface is there.
/// </summary>
public class kGUIManager : kAsset {
	public virtual bool IsMouseOverAnyGUI() {
		return (k.controlBar && k.controlBar.IsMouseOverBar()) ||
			(k.toolBar && k.toolBar.IsMouseOverBar()) ||
			(k.popupMenu && k.popupMenu.IsMouseOverMenu()) ||
			(k.submenu && k.submenu.IsMouseOverMenu());
	}

	public virtual bool IsTouchOverAnyGUI() {
		return (k.controlBar && k.controlBar.IsTouchOverBar()) ||
			(k.toolBar && k.toolBar.IsTouchOverBar()) ||
			(k.popupMenu && k.popupMenu.IsTouchOverMenu());
	}
}
