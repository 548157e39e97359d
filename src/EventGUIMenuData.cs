using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Holds a menu's items, settings and title; DoButtonClick applies the selection rules from
/// settings to menuItems.
/// </summary>
[System.Serializable]
public class EventGUIMenuData
{
	/// @cond
	// Add to ignore
	public	string name			=	string.Empty;
	
	[HideInInspector] 
	public	string rawName		=	string.Empty;
	
	public	EventGUIMenuItemData[] menuItems	=	new EventGUIMenuItemData[0];
	
	public	EventGUIMenuSettingsData settings	=	new EventGUIMenuSettingsData();
	
	public	int xmlChildNum;
	
	[HideInInspector] 
	public	int[] menuItemsOrder	=	new int[0];
	
	[HideInInspector]
	public bool started;
	
	protected GUITextData title	=	new GUITextData();
	
	/// <summary>
	/// While true, DoButtonClick returns without changing anything.
	/// </summary>
	protected bool buttonsLocked;
	/// @endcond
	
	/**
	 * Sets the title text of the menu.
	 * @memberof EventGUIMenuData 
	 * @param {string} _titleText The string to set the title text to
	 */
	public virtual void SetTitleText(string _titleText){
		title.SetText(_titleText);
	}
	
	/**
	 * Gets the title GUITextData object of the menu.
	 * @memberof EventGUIMenuData 
	 * @return {GUITextData} Returns the GUITextData object of the menu title text.
	 */
	public virtual GUITextData GetTitle(){
		return title;
	}
	
	public virtual void DoSubMenuButtonClick(EventGUIMenuItemData thisMenuItem){
		Debug.Log("DoSubMenuButtonClick");
	}
	
	/**
	 * Disables GUI Elements (buttons and text) of the menu or if locked equal to false enables them. 
	 * @memberof EventGUIMenuData 
	 * @param {string} _buttonsLocked	This should be boolean. True locks the buttons (disables the GUI). 
	 * 									False unlocks the buttons (enables the GUI).
	 */
	public virtual void LockButtons(bool _buttonsLocked){
		buttonsLocked	=	_buttonsLocked;
	}
	
	/**
	 * Gets the primary menu item (EventGUIMenuItemData) tied to the supplied index number.
	 * @memberof EventGUIMenuData  
	 * @param {string} _id	This should be a valid id set for a menu item in the inspector. If there is no menu item by that id, null will be returned.
	 * @return {EventGUIMenuItemData} Returns the EventGUIMenuItemData of the found menu item, or a null if no menu item was found with the specified id.
	 */
	public virtual EventGUIMenuItemData GetMenuItem(string _id){
		// Returns the first match. An item with an empty id matches an empty _id.
		for(int i = 0; i < menuItems.Length; i++){
			if(menuItems[i].id == _id){
				return menuItems[i];
			}
		}
		return null;
	}
	
	/**
	 * A function that determines the actions performed based on which button is clicked; primary, submenu, or secondary.
	 * @memberof EventGUIMenuData
	 * @param {EventGUIMenuItemData} thisMenuItem	The clicked button whose data object was passed to this function. This will determine how to handle the event accordingly.
	 */
	public virtual void DoButtonClick(EventGUIMenuItemData thisMenuItem){
		
		if(buttonsLocked)
		return;
		
		int i;
		
		// if the provided EventGUIMenuItemData wasn't the correct data, attempt to find it by it's id.
		if(thisMenuItem.id != string.Empty){
			for(i = 0; i < menuItems.Length; i++){
				if(menuItems[i].id == thisMenuItem.id){
					thisMenuItem		=	menuItems[i];
					break;
				}
			}
		}
		
		// deselectableStates is checked first; when it is set, preservedStates has no say in
		// whether the click toggles.
		if(settings.deselectableStates){
			// if deselectable set it to the reverse of what it was
			thisMenuItem.SetActive( !thisMenuItem.active );
		}else{
			// Set the targeted menu item's state to true;
			thisMenuItem.SetActive(true);
			
			// if not preservedStates (radio buttons) then the last active is basically ignored
			if(!settings.preservedStates){
				thisMenuItem.lastActive	=	false;
			}
		}
		
		// Collapses every other item's submenu by writing expanded directly, which does not raise
		// IsExpandedSet.
		if(settings.subMenuSettings.preservedStates){
			for(i = 0; i < menuItems.Length; i++){
				if(menuItems[i] != thisMenuItem){
					menuItems[i].settings.subMenuSettings.expanded	=	false;
				}
			}
		}
		
		thisMenuItem.activeChanged	=	Time.time;
		
		// Radio behaviour: only when the clicked item ends up active are all the others switched
		// off.
		if(settings.preservedStates && thisMenuItem.active){
			for(i = 0; i < menuItems.Length; i++){
				if(menuItems[i] != thisMenuItem){
					menuItems[i].SetActive(false);
				}
			}
		}
		
		thisMenuItem.buttonClick	=	false;
	}

	/**
	 * Adds a secondary function to a existing menu item, similar to the one set in the inspector but at runtime.
	 * @memberof EventGUIMenuData
	 * @param {int} itemIndex 			The index of the menu item to which to add the secondary function to.
	 * @param {Texture2D} enabledIcon	The icon texture to display when enabled. ~ 36px x 36px works well.
	 * @param {Texture2D} disabledIcon 	The icon texture to display when disabled. ~ 36px x 36px works well.
	 * @param {HorizontalAlign} align 	The alignment of the icon. Should be either HorizontalAlign.Left or HorizontalAlign.Right.
	 * @param {int} targetMenuIndex		The index of the submenu to push to at the top of the menu stack.
	 */
	public virtual void AddSecondaryFunction(int itemIndex, Texture2D enabledIcon, Texture2D disabledIcon, HorizontalAlign align, int targetMenuIndex){
		// An out-of-range index is ignored without error.
		if(itemIndex > -1 && itemIndex < menuItems.Length){
			menuItems[itemIndex].AddSecondaryFunction(enabledIcon, disabledIcon, align, targetMenuIndex);
		}
	}
}
