/*
 * Holds one submenu entry's identity, labels, type, layout order, visibility flags and the
 * textures for its left and right icons. JsonToObject fills an item from a JSON node, turning the
 * type text into the enum before loading icons, because icon asset paths depend on both id and
 * type. Text and state setters clear the cached rect back to the NULLRECT marker after each
 * change. Set copies another item's values, and the icon loaders fall back to a default icon id
 * when an item-specific texture is missing.
 */
using UnityEngine;
using System;
using LitJson;


[System.Serializable]
public class SubmenuItemStruct
{
	public string					id				= null;
	public GUITextData				label			= null;
	public GUITextData				altLabel		= null;

	/// <summary>
	/// Not serialized, so the value exists only at runtime and Set copies it only when the source
	/// has one.
	/// </summary>
	[System.NonSerialized]
	public object					data			= null;

	public SubmenuItemType			type			= SubmenuItemType.None;

	public int						order			= default(int);
	public bool						visible			= false;
	public bool						enabled			= true;
	public bool						state			= false;
	public bool						iconLeftState	= false;
	public Texture2D				iconLeftDisabled= null;
	public Texture2D				iconLeftEnabled	= null;
	public bool						iconRightState	= false;
	public Texture2D				iconRightDisabled= null;
	public Texture2D				iconRightEnabled= null;

	/// <summary>
	/// Runtime-only link to the owning popup item; Set keeps the current parent when the source's
	/// is null.
	/// </summary>
	[System.NonSerialized]
	public PopupMenuItemStruct		parent			= null;
	/// <summary>
	/// kConstants.NULLRECT marks a rect that has not been set; ResetRect restores it and Set skips
	/// copying it.
	/// </summary>
	[System.NonSerialized]
	public Rect						rect 			= kConstants.NULLRECT;

	/// <summary>
	/// Receives the raw string from the most recent SetText or SetAltText call; both methods share
	/// it.
	/// </summary>
	string							tempText		= null;

public			SubmenuItemStruct		()
{
	id				= string.Empty;

	// Both labels start non-null because SetText and SetAltText call methods on them without a
	// null check.
	label			= new GUITextData();
	altLabel		= new GUITextData();

	type			= SubmenuItemType.None;

	enabled 		= true;

	rect			= kConstants.NULLRECT;
}

/// <summary>
/// Value fields are always overwritten, while reference fields (labels, data, textures, parent) and
/// the rect are copied only when the source holds something. Labels are assigned by reference, so
/// both items then share one GUITextData.
/// </summary>
public virtual	void					Set				(SubmenuItemStruct			_struct)
{
	id				= _struct.id;

	if (_struct.label != null)
		label		= _struct.label;
	if (_struct.altLabel != null)
		altLabel	= _struct.altLabel;

	if (_struct.data != null)
		data = _struct.data;

	type			= _struct.type;

	order			= _struct.order;
	visible			= _struct.visible;
	enabled			= _struct.enabled;
	state			= _struct.state;

	iconLeftState	= _struct.iconLeftState;
	iconRightState	= _struct.iconRightState;

	if (_struct.iconLeftDisabled!= null)
		iconLeftDisabled = _struct.iconLeftDisabled;
	if (_struct.iconLeftEnabled	!= null)
		iconLeftEnabled = _struct.iconLeftEnabled;
	if (_struct.iconRightDisabled!= null)
		iconRightDisabled = _struct.iconRightDisabled;
	if (_struct.iconRightEnabled != null)
		iconRightEnabled = _struct.iconRightEnabled;

	if (_struct.parent != null)
		parent = _struct.parent;

	if (_struct.rect != kConstants.NULLRECT)
		rect = _struct.rect;
}

/// <summary>
/// Any exception, such as a missing "type", "order" or "visible" key, is logged once and stops the
/// rest, so fields already assigned keep their new values while later ones keep their old values.
/// </summary>
public virtual	void					JsonToObject	(string					_id,
													JsonData				jsonData)
{
	SubmenuItemStruct instance = this;
	if(jsonData != null)
	{
		try
		{
			id			= _id;
			// Type is set before LoadIcons runs because a DoubleIcon item uses left/right
			// postfixed paths and also loads right icons.
			type		= instance.ItemTypeToEnum(kJson.JsonToString(jsonData["type"]));

			order		= kJson.JsonToInt(jsonData["order"]);
			visible		= kJson.JsonToBoolean(jsonData["visible"]);

			instance.LoadIcons();

			// The optional minVersion only ever turns enabled off; an item whose installed version
			// compares below it stays listed but disabled.
			if(kJson.JsonContainsKey(jsonData, "minVersion"))
			{
				string minVersion = kJson.JsonToString(jsonData["minVersion"]);
				if(kService.self.GetVersionInfo().CompareTo(minVersion) < 0)
					enabled = false;
			}
		}
		catch(Exception)
		{
			UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE);
		}
	}
}

public virtual	void					SetIconLeft		(Texture2D				texture,
														bool					_state)
{
	if(_state)
		iconLeftEnabled		= texture;
	else
		iconLeftDisabled	= texture;
}

public virtual	void					SetIconRight	(Texture2D					texture,
														bool					_state)
{
	if(_state)
		iconRightEnabled	= texture;
	else
		iconRightDisabled	= texture;
}

/// <summary>
/// Unlike LoadIcons, this ignores the item id and loads the default icon textures directly.
/// </summary>
public virtual void						SetDefaultIcons	()
{
	string			assetPath			= string.Empty;
	SkinStruct		skin				= kSkinManager.skin;
	string			narratedPostifx		= string.Empty;

	// For an id that contains the languages prefix, the prefix is stripped to get the language id.
	// When audio narration exists for that language, a narrated suffix is added, but only to the
	// left disabled texture's name.
	if(id.IndexOf(kConstants.SETTING_PREFIX_LANGUAGES) > -1)
	{
		string				langId		= id.Replace(kConstants.SETTING_PREFIX_LANGUAGES, string.Empty);
		if(k.audioListener.HasNarration(langId))
			narratedPostifx = " " + kConstants.SETTING_TOGGLE_IMAGE_NARRATED;
	}

	try
	{
		if(kService.skinManager.developmentSkin)
		{
			assetPath			= kConstants.SKIN_GUI_SUBMENU_ICONS + "/" + kService.skinManager.developmentSkinPrefix + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
			iconLeftDisabled	= Resources.Load(assetPath + " " + kConstants.DISABLED + narratedPostifx, typeof(Texture2D)) as Texture2D;
			iconLeftEnabled		= Resources.Load(assetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;

			if(type == SubmenuItemType.DoubleIcon)
			{
				iconRightDisabled	= Resources.Load(assetPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
				iconRightEnabled	= Resources.Load(assetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
			}
		}
		else
		{
			assetPath			= skin.prefix + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
			iconLeftDisabled	= k.skinManager.LoadAsset(assetPath + " " + kConstants.DISABLED + narratedPostifx, typeof(Texture2D)) as Texture2D;
			iconLeftEnabled		= k.skinManager.LoadAsset(assetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;

			if(type == SubmenuItemType.DoubleIcon)
			{
				iconRightDisabled	= k.skinManager.LoadAsset(assetPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
				iconRightEnabled	= k.skinManager.LoadAsset(assetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
			}
		}
	}
	catch(Exception)
	{
	}
}

public virtual string		GetText					()
{
	return label == null ? string.Empty : label.GetText();
}

/// <summary>
/// The unconverted text is stored as raw text first. For right-to-left data it is converted using
/// the fixed width of the "Submenu Item" style, and if that lookup or conversion throws, the text
/// is kept unconverted.
/// </summary>
public virtual void			SetText					(string				_text)
{
	tempText = _text;

	label.SetRawText(tempText);

	if(kService.data.IsRightToLeft() && !kUtils.StringEmpty(_text))
	{
		try
		{
			GUIStyle	refStyle = kService.skinManager.GetCurrentGUISkin().GetStyle("Submenu Item");
			_text			= kConverter.TextToRTL(_text, refStyle.fixedWidth, refStyle, this);
		}
		catch(Exception)
		{
		}
	}

	label.SetText(_text);
	ResetRect();
}

public virtual string		GetAltText				()
{
	return altLabel == null ? string.Empty : altLabel.GetText();
}

public virtual void			SetAltText				(string				_altText)
{
	tempText = _altText;

	altLabel.SetRawText(tempText);

	// Unlike SetText, this converts without a style width, and it is not wrapped in a try block.
	if(kService.data.IsRightToLeft() && !kUtils.StringEmpty(_altText))
		_altText		= kConverter.TextToRTL(_altText);

	altLabel.SetText(_altText);
	ResetRect();
}

/// <summary>
/// Visibility can only be switched on for an enabled item. For example, SetVisible(true) on an item
/// with enabled false leaves visible false, and SetVisible(false) always gives false.
/// </summary>
public virtual void					SetVisible				(bool				_visible)
{
	visible		= _visible ? enabled : _visible;
	ResetRect();
}

public virtual void					SetState 				(bool				_state)
{
	state		= _state;
	ResetRect();
}

public virtual void					SetIconLeftState		(bool				_state)
{
	iconLeftState = _state;
	ResetRect();
}

public virtual void					SetIconRightState		(bool				_state)
{
	iconRightState = _state;
	ResetRect();
}

public virtual void					SetRect					(Rect				_rect)
{
	rect = _rect;
}

public virtual void					ResetRect				()
{
	rect = kConstants.NULLRECT;
}

public virtual	void				ReloadIcons				()
{
	LoadIcons();
}

/// <summary>
/// Input is trimmed and lower-cased before comparison. Any unmatched text maps to Common, so this
/// never returns None, and a null string throws, which the try block in JsonToObject catches.
/// </summary>
private		SubmenuItemType			ItemTypeToEnum			(string				typeString)
{
	SubmenuItemType	type			= SubmenuItemType.None;
	string			typeStringLower = typeString.Trim().ToLower();
	
	if(typeStringLower == kConstants.SMI_TYPE_COMMON)
		type = SubmenuItemType.Common;
	else if(typeStringLower == kConstants.SMI_TYPE_DOUBLEICON)
		type = SubmenuItemType.DoubleIcon;
	else if(typeStringLower == kConstants.SMI_TYPE_DOUBLESIZEDICON)
		type = SubmenuItemType.DoubleSizedIcon;
	else
		type = SubmenuItemType.Common;
	
	return type;
}

/// <summary>
/// The left pair is always loaded, while the right pair is loaded only for DoubleIcon items.
/// </summary>
private		void					LoadIcons				()
{
	LoadIconsLeft();
	
	if(type == SubmenuItemType.DoubleIcon)
		LoadIconsRight();
}

/// <summary>
/// Textures are looked up by name as prefix + SMI_IMAGE_PREFIX + " " + id, then " " plus the left
/// postfix for DoubleIcon, then " " plus DISABLED or ENABLED. A development skin loads these from
/// Resources under the submenu icons folder, and otherwise they go through the skin manager with
/// the current skin's prefix.
/// </summary>
private		void					LoadIconsLeft			()
{
	try
	{
		string	assetPath			= string.Empty;
		string	defaultAssetPath	= string.Empty;
		SkinStruct skin				= kSkinManager.skin;
		
		if(kService.skinManager.developmentSkin)
		{
			assetPath			= kConstants.SKIN_GUI_SUBMENU_ICONS + "/" + kService.skinManager.developmentSkinPrefix;
			defaultAssetPath	= assetPath + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
			
			if(type == SubmenuItemType.DoubleIcon)
				assetPath		+= kConstants.SMI_IMAGE_PREFIX + " " + id + " " + kConstants.SMI_IMAGE_POSTFIX_LEFT;
			else
				assetPath		+= kConstants.SMI_IMAGE_PREFIX + " " + id;
			
			iconLeftDisabled	= Resources.Load(assetPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
			
			// Unity's Object-to-bool conversion is false for a null or destroyed texture, so a
			// missing item-specific texture falls back to the default icon id with the same
			// suffix.
			if(!iconLeftDisabled)
				iconLeftDisabled = Resources.Load(defaultAssetPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
			
			iconLeftEnabled		= Resources.Load(assetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
			
			if(!iconLeftEnabled)
				iconLeftEnabled = Resources.Load(defaultAssetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
		}
		else
		{
			assetPath			= skin.prefix;
			defaultAssetPath	= assetPath + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
			
			if(type == SubmenuItemType.DoubleIcon)
				assetPath		+= kConstants.SMI_IMAGE_PREFIX + " " + id + " " + kConstants.SMI_IMAGE_POSTFIX_LEFT;
			else
				assetPath		+= kConstants.SMI_IMAGE_PREFIX + " " + id;
			
			// Each texture falls back on its own, so an item can end up with a specific enabled
			// icon and a default disabled one. Any exception leaves the textures already assigned
			// in place.
			iconLeftDisabled	= k.skinManager.LoadAsset(assetPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
			
			if(!iconLeftDisabled)
				iconLeftDisabled = k.skinManager.LoadAsset(defaultAssetPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
			
			iconLeftEnabled		= k.skinManager.LoadAsset(assetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
			
			if(!iconLeftEnabled)
				iconLeftEnabled = k.skinManager.LoadAsset(defaultAssetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
		}
	}
	catch(Exception)
	{
	}
}

/// <summary>
/// Mirrors LoadIconsLeft with the right postfix and fills the right texture pair, with the same
/// per-texture fallback to the default icon id.
/// </summary>
private		void					LoadIconsRight			()
{
	try
	{
		string	assetPath			= string.Empty;
		string	defaultAssetPath	= string.Empty;
		SkinStruct skin				= kSkinManager.skin;
		
		if(kService.skinManager.developmentSkin)
		{
			assetPath			= kConstants.SKIN_GUI_SUBMENU_ICONS + "/" + kService.skinManager.developmentSkinPrefix;
			defaultAssetPath	= assetPath + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
			
			if(type == SubmenuItemType.DoubleIcon)
				assetPath		+= kConstants.SMI_IMAGE_PREFIX + " " + id + " " + kConstants.SMI_IMAGE_POSTFIX_RIGHT;
			else
				assetPath		+= kConstants.SMI_IMAGE_PREFIX + " " + id;
			
			iconRightDisabled	= Resources.Load(assetPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
			
			if(!iconRightDisabled)
				iconRightDisabled = Resources.Load(defaultAssetPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
			
			iconRightEnabled	= Resources.Load(assetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
			
			if(!iconRightEnabled)
				iconRightEnabled = Resources.Load(defaultAssetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
		}
		else
		{
			assetPath			= skin.prefix;
			defaultAssetPath	= assetPath + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
			
			if(type == SubmenuItemType.DoubleIcon)
				assetPath		+= kConstants.SMI_IMAGE_PREFIX + " " + id + " " + kConstants.SMI_IMAGE_POSTFIX_RIGHT;
			else
				assetPath		+= kConstants.SMI_IMAGE_PREFIX + " " + id;
			
			iconRightDisabled	= k.skinManager.LoadAsset(assetPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
			
			if(!iconRightDisabled)
				iconRightDisabled = k.skinManager.LoadAsset(defaultAssetPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
			
			iconRightEnabled	= k.skinManager.LoadAsset(assetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
			
			if(!iconRightEnabled)
				iconRightEnabled = k.skinManager.LoadAsset(defaultAssetPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
		}
	}
	catch(Exception)
	{
	}
}
}
