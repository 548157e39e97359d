using UnityEngine;

/// <summary>
/// One menu button: its state, label, events, settings and any extra icon actions.
/// </summary>
[System.Serializable]
public class EventGUIMenuItemData{
	
	/// @cond
	// Add to ignore
		 public		string id			=	string.Empty;
		 public		bool active;							// is the button active
	
	[HideInInspector] public		string name			=	string.Empty;
	[HideInInspector] public		string rawName		=	string.Empty;

	private							string linkId		=	string.Empty;

	[HideInInspector] public		bool lastActive;
	[HideInInspector] public		bool buttonClick;
	/// <summary>
	/// Set to Time.time by DoButtonClick on each click.
	/// </summary>
	[HideInInspector] public		float activeChanged;								// when was the active state changed
	 					protected	GUITextData label	=	new GUITextData();
	 				protected		EventGUIMenuItemSecondaryFunctionData[] secondaryFunctions	=	new EventGUIMenuItemSecondaryFunctionData[0];
	
	 public		TemplateEvent[] onEnable		=	new TemplateEvent[0];
	 public		TemplateEvent[] onDisable		=	new TemplateEvent[0];
	 [HideInInspector] public		TemplateEvent[] onDisbale		=	new TemplateEvent[0];
	
	public		EventGUIMenuItemSettingsData settings		=	new EventGUIMenuItemSettingsData();
	
	public EventGUIMenuItemData(){
		settings		=	new EventGUIMenuItemSettingsData();
	}
	
	/// <summary>
	/// Label and settings are rebuilt, but onEnable and onDisable keep the source's arrays.
	/// secondaryFunctions and linkId are not copied, so the copy starts with none and an empty
	/// linkId.
	/// </summary>
	public EventGUIMenuItemData(EventGUIMenuItemData eventGUIMenuItemData){
		
		id              =	eventGUIMenuItemData.id;
		active          =	eventGUIMenuItemData.active;
		onEnable        =	eventGUIMenuItemData.onEnable;
		onDisable		=	eventGUIMenuItemData.onDisable;
	    
	name            =	eventGUIMenuItemData.name;
    rawName         =	eventGUIMenuItemData.rawName;
    lastActive      =	eventGUIMenuItemData.lastActive;
    buttonClick     =	eventGUIMenuItemData.buttonClick;
    activeChanged   =	eventGUIMenuItemData.activeChanged;
    
    label			=	new GUITextData();
	label.SetText(eventGUIMenuItemData.label.GetText());
	
	settings = new EventGUIMenuItemSettingsData();
	settings.activeByDefault          =	eventGUIMenuItemData.settings.activeByDefault;
	settings.buttonStyle              =	eventGUIMenuItemData.settings.buttonStyle;                
	settings.icon                     =	eventGUIMenuItemData.settings.icon;
	settings.hidden				      =	eventGUIMenuItemData.settings.hidden;               
	settings.horizontalAlign          =	eventGUIMenuItemData.settings.horizontalAlign;
	settings.subMenuSettings	 = new EventGUIMenuItemSubmenuSettingsData();
	settings.subMenuSettings.enabled  =	eventGUIMenuItemData.settings.subMenuSettings.enabled;
	settings.subMenuSettings.index    =	eventGUIMenuItemData.settings.subMenuSettings.index;
	settings.subMenuSettings.expanded =	eventGUIMenuItemData.settings.subMenuSettings.expanded;
	settings.subMenuSettings.depth    =	eventGUIMenuItemData.settings.subMenuSettings.depth;
	}

	public virtual string GetLinkId(){
		return linkId;
	}
	
	public virtual void SetLinkId(string _linkId){
		linkId	=	_linkId;
	}
	
	/**
	 * Gets the GUITextData object for the label of this menu item.
	 * @memberof EventGUIMenuItemData
	 * @return {GUITextData}		A GUITextData object.
	 */
	public virtual GUITextData GetLabel(){
		return label;
	}
	
	/**
	 * Sets the button label to the provided text.
	 * @memberof EventGUIMenuItemData
	 * @param {string} _labelText	The text to set the label to.
	 */
	public virtual void SetLabelText(string _labelText){
		label.SetText(_labelText);
	}
	
	
	
	/**
	 * Sets the active state of the button.
	 * @memberof EventGUIMenuItemData
	 * @param {boolean} _active true (enable) or false (disable).
	 */
	public virtual void SetActive(bool _active){
		active	=	_active;
	}
	
	/**
	 * Gets the number of secondary functions for this menu item.
	 * @memberof EventGUIMenuItemData
	 * @return {int}		The number of secondary functions of this menu item.
	 */
	public virtual int GetSecondaryFunctionsLength(){
		return secondaryFunctions.Length;
	}
	
	// Add to ignore
	public virtual EventGUIMenuItemSecondaryFunctionData GetSecondaryFunction(int index){
		// There is no range check; an index outside 0..length-1 throws IndexOutOfRangeException.
		return secondaryFunctions[index];
	}
	
	/**
	 * Adds a secondary function to the menu item.
	 * @memberof EventGUIMenuItemData
	 * @param {Texture2D} enabledIcon	The icon texture to display when enabled. ~ 36px x 36px works well.
	 * @param {Texture2D} disabledIcon 	The icon texture to display when disabled. ~ 36px x 36px works well.
	 * @param {HorizontalAlign} align 	The alignment of the icon. Should be either HorizontalAlign.Left or HorizontalAlign.Right.
	 * @param {int} targetMenuIndex		The index of the submenu to push to at the top of the menu stack.
	 */
	public virtual void AddSecondaryFunction(Texture2D enabledIcon, Texture2D disabledIcon, HorizontalAlign align, int targetMenuIndex){
		// Grows the array by one on every call, copying it each time; functions keep the order
		// they were added in.
		System.Array.Resize(ref secondaryFunctions, secondaryFunctions.Length + 1);
		secondaryFunctions[secondaryFunctions.Length - 1]	=	new EventGUIMenuItemSecondaryFunctionData(enabledIcon, disabledIcon, align, targetMenuIndex);
	}
	/// @endcond
}
