/*
 * Represents one control-bar entry: a text button, an image button or a separator. JsonToObject
 * fills the entry from JSON and builds its popup children recursively. It also stores the type,
 * style and visibility it loaded, so that UpdateType and UpdateStyle can fall back to those values
 * when later JSON leaves a key out. LoadIcons and LoadThumbnail pick textures based on type, style
 * and id. CalcButtonFixed measures the label with the current GUI skin to decide isFixed, and
 * every setter clears rect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// Every public field except label and origSeparatorStyle is marked NonSerialized, so serializers
/// that honour the attribute only see those two public fields.
/// </summary>
[System.Serializable]
public class ControlButtonStruct
{
	[System.NonSerialized]
	public string id;
	/// <summary>
	/// Holds both the raw text and the display text, which is RTL-reordered when needed; SetVisible
	/// and CalcButtonFixed read the display text through GetText.
	/// </summary>
	public GUITextData label;
	[System.NonSerialized]
	public ControlButtonType type;
	[System.NonSerialized]
	public ControlButtonStyle style;
	[System.NonSerialized]
	public ControlButtonImageStyle imageStyle;
	[System.NonSerialized]
	public ControlSeparatorStyle separatorStyle;
	[System.NonSerialized]
	public int order;
	[System.NonSerialized]
	public bool toggle;
	[System.NonSerialized]
	public bool visible;
	[System.NonSerialized]
	public bool state;
	[System.NonSerialized]
	public string infoId;
	[System.NonSerialized]
	public ControlButtonStruct parent;
	[System.NonSerialized]
	public ControlButtonStruct[] popupButtons;
	[System.NonSerialized]
	public bool isPopupButton;
	[System.NonSerialized]
	public bool isFixed;
	[System.NonSerialized]
	public bool hasIcon;
	[System.NonSerialized]
	public bool hasPopupButtons;
	[System.NonSerialized]
	public Texture2D iconDisabled;
	[System.NonSerialized]
	public Texture2D iconEnabled;
	[System.NonSerialized]
	public Texture2D iconExpand;
	[System.NonSerialized]
	public Texture2D iconCollapse;
	[System.NonSerialized]
	public Texture2D thumbnail;
	/// <summary>
	/// SetText, SetVisible and SetState all set this back to kConstants.NULLRECT through ResetRect
	/// whenever something affecting layout changes.
	/// </summary>
	[System.NonSerialized]
	public Rect rect;
	[System.NonSerialized]
	public bool expandable;
	[System.NonSerialized]
	public bool expanded;
	[System.NonSerialized]
	public string serviceLangId;
	// Store internal button type & style after service data have been loaded
	private ControlButtonType origType;
	private ControlButtonStyle origStyle;
	private ControlButtonImageStyle origImageStyle;
	/// <summary>
	/// Unlike the other orig values this one is public; it is recorded by the constructors and by
	/// JsonToObject for separators, and none of the shown Update methods read it.
	/// </summary>
	public ControlSeparatorStyle origSeparatorStyle;
	private bool origVisible;
	[System.NonSerialized]
	public bool forceHidden;
	
	/// <summary>
	/// The orig fields mirror the initial values, so UpdateType and UpdateStyle have something to
	/// revert to before any JSON has been loaded; imageStyle always starts as None here.
	/// </summary>
	public ControlButtonStruct(string _id, string _text, ControlButtonType _type, ControlButtonStyle _style, ControlSeparatorStyle _separatorStyle, int _order, bool _toggle, bool _visible, bool _state, string _infoId) 
	{  
		id = _id;
		type = _type;
		style = _style;
		imageStyle = ControlButtonImageStyle.None;
		separatorStyle = _separatorStyle;
		order = _order;
		toggle = _toggle;
		visible = _visible;
		state = _state;
		infoId = _infoId;
		popupButtons = new ControlButtonStruct[0];
		rect = kConstants.NULLRECT;
		serviceLangId = string.Empty; 
		
		origType = _type;
		origStyle = _style;
		origImageStyle = ControlButtonImageStyle.None;
		origSeparatorStyle = _separatorStyle;
		origVisible = _visible;
	}
	
	/// <summary>
	/// Used for popup children before JsonToObject fills them; origVisible starts true even though
	/// visible itself keeps its default false until JSON sets it.
	/// </summary>
	public ControlButtonStruct() 
	{  
		id = string.Empty;
		type = ControlButtonType.None;
		style = ControlButtonStyle.None;
		imageStyle = ControlButtonImageStyle.None;
		separatorStyle = ControlSeparatorStyle.None;
		infoId = string.Empty;
		popupButtons = new ControlButtonStruct[0];
		rect = kConstants.NULLRECT;
		serviceLangId = string.Empty; 
		
		// Remember default values, because when updating from remote, we need the default values filled in!!
		origType = ControlButtonType.None;
		origStyle = ControlButtonStyle.None;
		origImageStyle = ControlButtonImageStyle.None;
		origSeparatorStyle = ControlSeparatorStyle.None;
		origVisible = true;
	}
	
	/// <summary>
	/// Type is read first because it decides how the rest is parsed. A separator reads "style" as a
	/// separator style, while any other type parses the same string both as an image style and as a
	/// button style. If a required key such as order is missing, the indexer throws and the catch
	/// logs ERR_DATA_MISSINGKEY_DBINIT. Fields assigned before the throw keep their new values, and
	/// origVisible is not updated.
	/// </summary>
	public virtual void JsonToObject(string _id, JsonData jsonData)
	{
		if(jsonData != null)
		{
			try {
				// Fetch default first
				id = _id;
				type = ButtonTypeToEnum(kJson.JsonToString(jsonData["type"]));
				// Memorize value
				origType = type; // Remember default value
				// If separator
				if(type == ControlButtonType.Separator) {
					// Example: {"type":"separator","style":"line"} gives Separator with Line; any
					// unrecognised style falls back to Space.
					separatorStyle = SeparatorStyleToEnum(kJson.JsonToString(jsonData["style"]));
					// Memorize value
					origSeparatorStyle = separatorStyle; // Remember default value
					order = kJson.JsonToInt(jsonData["order"]);
					visible = kJson.JsonToBoolean(jsonData["visible"]);
				} else {
					// One style string feeds both parsers; a string matching an image style name
					// yields ControlButtonStyle.None, and a button style name yields
					// ControlButtonImageStyle.None.
					imageStyle = ButtonImageStyleToEnum(kJson.JsonToString(jsonData["style"]));
					style = ButtonStyleToEnum(kJson.JsonToString(jsonData["style"]));
					// Memorize value
					origStyle = style; // Remember default value
					origImageStyle = imageStyle; // Remember default value
					// A Related button is always a toggle, and its JSON toggle key is not even
					// read.
					toggle = (style == ControlButtonStyle.Related) ? true : kJson.JsonToBoolean(jsonData["toggle"]);
					// Every field LoadIcons depends on (type, style, id, expandable) is assigned
					// before LoadIcons is called below; moving expandable after it would skip
					// loading the expand and collapse icons.
					order = kJson.JsonToInt(jsonData["order"]);
					visible = kJson.JsonToBoolean(jsonData["visible"]);
					// Info ID
					try { infoId = kJson.JsonToString(jsonData["infoId"]); } catch(System.Exception) {}
					// Expandable
					if(kJson.JsonContainsKey(jsonData, "expandable")) expandable = kJson.JsonToBoolean(jsonData["expandable"]);
					// Service Language ID
					if(kJson.JsonContainsKey(jsonData, "serviceLangId")) serviceLangId = kJson.JsonToString(jsonData["serviceLangId"]);
					// Load icons & thumbnail
					LoadIcons();
					LoadThumbnail();
					// Popup buttons
					if(kJson.JsonContainsKey(jsonData, "popupButtons")) {
						// Each child is parsed recursively with its key as id, so nesting can go
						// any depth. A child whose JSON is incomplete logs its own error and is
						// still appended. Concat builds a new array for every child.
						foreach(KeyValuePair<string, JsonData> popupButtonJson in jsonData["popupButtons"]) {
							ControlButtonStruct popupButton = new ControlButtonStruct();;
							popupButton.JsonToObject(popupButtonJson.Key, popupButtonJson.Value);
							popupButton.isPopupButton = true;
							popupButton.parent = this;
							// Add new popup button
							popupButtons = popupButtons.Concat(new ControlButtonStruct[] { popupButton }).ToArray();
						}
						// Because we have popupbuttons, do some magix
						if(popupButtons.Length > 0) hasPopupButtons = true;
					}
				}
				// Memorize value
				origVisible = visible; // Remember default value
			}
			catch(System.Exception) {
				// DB data from array not complete
				UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT);
			}
		}
	}
	
	// Use only for custom buttons
	public virtual void SetText(string _text)
	{
		// Only button and image types accept text; for separators and None the call does nothing.
		// The raw text is stored before RTL reordering, and CalcButtonFixed runs after
		// label.SetText because it measures the display text.
		if(IsButton()) 
		{
			label.SetRawText(_text);
				
			// Reorder RTL string
			if(k.data.IsRightToLeft()) _text = kConverter.TextToRTL(_text, this);
			
			label.SetText(_text);
			CalcButtonFixed();
			ResetRect();
			
			// Force hide "..." button when active
			if(kUtils.StringsEqual(_text, kConstants.STRING_TRIPLE_DOTS) && type != ControlButtonType.Image) {
				forceHidden = true;
				SetVisible(false);
			}
		}
	}
	
	/// <summary>
	/// For text buttons whose current label is the triple-dots string, the argument is ignored and
	/// visible is forced false; separators and images always take the argument.
	/// </summary>
	public virtual void SetVisible(bool _visible)
	{
		// Force hide "..." button
		if(type != ControlButtonType.Separator && type != ControlButtonType.Image && kUtils.StringsEqual(label.GetText(), kConstants.STRING_TRIPLE_DOTS)) visible = false;
		else visible = _visible;
		
		ResetRect();
	}
	
	public virtual void SetState(bool _state)
	{
		// State changes are ignored for separators and None, so the rect is not reset for them
		// either.
		if(IsButton()) 
		{
			state = _state;
			ResetRect();
		}
	}
	
	public virtual void ResetRect()
	{
		rect = kConstants.NULLRECT;
	}
	
	public virtual void ReloadIcons()
	{
		LoadIcons();
	}
	
	public virtual bool IsButton()
	{
		// Returns false only for None and Separator, because those are the two ControlButtonType
		// values missing from this list.
		return new ControlButtonType[] {ControlButtonType.Button, ControlButtonType.ButtonFixed, ControlButtonType.ButtonStretched, ControlButtonType.Image}.Contains(type);	
	}
	
	public virtual bool IsSeparator()
	{
		return type == ControlButtonType.Separator;
	}
	
	/// <summary>
	/// A missing key restores origType; unlike JsonToObject, this never overwrites origType, so the
	/// loaded default survives repeated updates.
	/// </summary>
	public virtual void UpdateType(JsonData jsonData)
	{
		// IF no data force to original default values!!
		if(kJson.JsonContainsKey(jsonData, "type")) type = ButtonTypeToEnum(kJson.JsonToString(jsonData["type"]));
		else type = origType;
	}
	
	public virtual void UpdateStyle(JsonData jsonData)
	{
		// An empty style string leaves style as it is but still re-parses imageStyle from it. A
		// missing key restores both originals. Icons are always reloaded because their paths
		// depend on style.
		if(kJson.JsonContainsKey(jsonData, "style")) {
			// IF no data force to original default values!!
			if(kJson.JsonToString(jsonData["style"]) != string.Empty) style = ButtonStyleToEnum(kJson.JsonToString(jsonData["style"]));
			imageStyle = ButtonImageStyleToEnum(kJson.JsonToString(jsonData["style"]));
		} else {
			style = origStyle;
			imageStyle = origImageStyle;
		}
		
		ReloadIcons();
	}
	
	/// <summary>
	/// Without a visible key, both visible and forceHidden keep their current values. With the key,
	/// forceHidden is cleared. A QuizGame button is still hidden when the quiz is unavailable or
	/// siteLock is hijacked, and an OtherGame button is hidden when hijacked.
	/// </summary>
	public virtual void UpdateVisible(JsonData jsonData, string id)
	{
		// IF no data keep current
		if(kJson.JsonContainsKey(jsonData, "visible")) {
			forceHidden = false;
			if((style == ControlButtonStyle.QuizGame && (!k.control.IsQuizAvailable() || k.siteLock.hijacked)) || (style == ControlButtonStyle.OtherGame && k.siteLock.hijacked)) visible = false;
			else visible = kJson.JsonToBoolean(jsonData["visible"]);
		}
	}
	
	public virtual ControlButtonType ButtonTypeToEnum(string typeString)
	{
		ControlButtonType typeEnum = ControlButtonType.None;
		// Input is trimmed and lower-cased before comparison, so "  Image " is compared as
		// "image". Unknown text maps to Button, so this never returns None.
		string type = typeString.Trim().ToLower();

		if(type == kConstants.CB_TYPE_BUTTON) typeEnum = ControlButtonType.Button;
		else if(type == kConstants.CB_TYPE_BUTTON_FIXED) typeEnum = ControlButtonType.ButtonFixed;
		else if(type == kConstants.CB_TYPE_BUTTON_STRETCHED) typeEnum = ControlButtonType.ButtonStretched;
		else if(type == kConstants.CB_TYPE_SEPARATOR) typeEnum = ControlButtonType.Separator;
		else if(type == kConstants.CB_TYPE_IMAGE) typeEnum = ControlButtonType.Image;
		else typeEnum = ControlButtonType.Button;

		return typeEnum;
	}

	/// <summary>
	/// Any value without its own case, including None, maps to the button constant, so this never
	/// returns an empty string.
	/// </summary>
	public virtual string ButtonTypeToString(ControlButtonType typeEnum)
	{
		string type = string.Empty;

		switch(typeEnum)
		{
			case ControlButtonType.Button:
				type = kConstants.CB_TYPE_BUTTON;
				break;
			case ControlButtonType.ButtonFixed:
				type = kConstants.CB_TYPE_BUTTON_FIXED;
				break;
			case ControlButtonType.ButtonStretched:
				type = kConstants.CB_TYPE_BUTTON_STRETCHED;
				break;
			case ControlButtonType.Separator:
				type = kConstants.CB_TYPE_SEPARATOR;
				break;
			case ControlButtonType.Image:
				type = kConstants.CB_TYPE_IMAGE;
				break;
			default:
				type = kConstants.CB_TYPE_BUTTON;
				break;
		}

		return type;
	}

	/// <summary>
	/// Unknown text yields None, which makes LoadIcons skip icon loading for the entry.
	/// </summary>
	public virtual ControlButtonStyle ButtonStyleToEnum(string styleString)
	{
		ControlButtonStyle styleEnum = ControlButtonStyle.None;
		string style = styleString.Trim().ToLower();

		if(style == kConstants.CB_STYLE_NARRANIM) styleEnum = ControlButtonStyle.NarrAnim;
		else if(style == kConstants.CB_STYLE_NARRATION) styleEnum = ControlButtonStyle.Narration;
		else if(style == kConstants.CB_STYLE_ANIMATION) styleEnum = ControlButtonStyle.Animation;
		else if(style == kConstants.CB_STYLE_QUIZGAME) styleEnum = ControlButtonStyle.QuizGame;
		else if(style == kConstants.CB_STYLE_OTHERGAME) styleEnum = ControlButtonStyle.OtherGame;
		else if(style == kConstants.CB_STYLE_TIMELINE) styleEnum = ControlButtonStyle.Timeline;
		else if(style == kConstants.CB_STYLE_WALKING) styleEnum = ControlButtonStyle.Walking;
		else if(style == kConstants.CB_STYLE_GLOBE) styleEnum = ControlButtonStyle.Globe;
		else if(style == kConstants.CB_STYLE_RELATED) styleEnum = ControlButtonStyle.Related;
		else if(style == kConstants.CB_STYLE_CUSTOM) styleEnum = ControlButtonStyle.Custom;

		return styleEnum;
	}

	/// <summary>
	/// None and any value without a case return string.Empty.
	/// </summary>
	public virtual string ButtonStyleToString(ControlButtonStyle styleEnum)
	{
		string style = string.Empty;

		switch(styleEnum)
		{
			case ControlButtonStyle.NarrAnim:
				style = kConstants.CB_STYLE_NARRANIM;
				break;
			case ControlButtonStyle.Narration:
				style = kConstants.CB_STYLE_NARRATION;
				break;
			case ControlButtonStyle.Animation:
				style = kConstants.CB_STYLE_ANIMATION;
				break;
			case ControlButtonStyle.QuizGame:
				style = kConstants.CB_STYLE_QUIZGAME;
				break;
			case ControlButtonStyle.OtherGame:
				style = kConstants.CB_STYLE_OTHERGAME;
				break;
			case ControlButtonStyle.Timeline:
				style = kConstants.CB_STYLE_TIMELINE;
				break;
			case ControlButtonStyle.Walking:
				style = kConstants.CB_STYLE_WALKING;
				break;
			case ControlButtonStyle.Globe:
				style = kConstants.CB_STYLE_GLOBE;
				break;
			case ControlButtonStyle.Related:
				style = kConstants.CB_STYLE_RELATED;
				break;
			case ControlButtonStyle.Custom:
				style = kConstants.CB_STYLE_CUSTOM;
				break;
		}

		return style;
	}

	/// <summary>
	/// Only two image styles are recognised; everything else, including button style names, yields
	/// None.
	/// </summary>
	public virtual ControlButtonImageStyle ButtonImageStyleToEnum(string styleString)
	{
		ControlButtonImageStyle styleEnum = ControlButtonImageStyle.None;
		string style = styleString.Trim().ToLower();

		if(style == kConstants.CB_IMAGE_STYLE_NORMAL) styleEnum = ControlButtonImageStyle.Normal;
		else if(style == kConstants.CB_IMAGE_STYLE_SEPARATED) styleEnum = ControlButtonImageStyle.Separated;

		return styleEnum;
	}
	
	public virtual string ButtonImageStyleToString(ControlButtonImageStyle styleEnum)
	{
		string style = string.Empty;

		switch(styleEnum)
		{
			case ControlButtonImageStyle.Normal:
				style = kConstants.CB_IMAGE_STYLE_NORMAL;
				break;
			case ControlButtonImageStyle.Separated:
				style = kConstants.CB_IMAGE_STYLE_SEPARATED;
				break;
		}

		return style;
	}

	/// <summary>
	/// Unknown text falls back to Space, so a separator never ends up with style None.
	/// </summary>
	public virtual ControlSeparatorStyle SeparatorStyleToEnum(string styleString)
	{
		ControlSeparatorStyle styleEnum = ControlSeparatorStyle.None;
		string style = styleString.Trim().ToLower();
		
		if(style == kConstants.CB_SEPARATOR_STYLE_SPACE) styleEnum = ControlSeparatorStyle.Space;
		else if(style == kConstants.CB_SEPARATOR_STYLE_LINE) styleEnum = ControlSeparatorStyle.Line;
		else styleEnum = ControlSeparatorStyle.Space;
		
		return styleEnum;
	}
	
	/// <summary>
	/// None maps to the Space constant, matching the fallback in SeparatorStyleToEnum.
	/// </summary>
	public virtual string SeparatorStyleToString(ControlSeparatorStyle styleEnum)
	{
		string style = string.Empty;
		
		switch(styleEnum)
		{
			case ControlSeparatorStyle.Space:
				style = kConstants.CB_SEPARATOR_STYLE_SPACE;
				break;
			case ControlSeparatorStyle.Line:
				style = kConstants.CB_SEPARATOR_STYLE_LINE;
				break;
			default:
				style = kConstants.CB_SEPARATOR_STYLE_SPACE;
				break;
		}
		
		return style;
	}
	
	/// <summary>
	/// For non-image entries, the icon source depends on style. Custom uses the entry id under
	/// Resources. A development skin uses its prefix plus the enum name under Resources. Otherwise
	/// the current skin's asset loader is used. Exceptions are swallowed, so a failed load keeps
	/// whatever icons were set before. With style None, icons and hasIcon are left untouched.
	/// </summary>
	private void LoadIcons()
	{
		string path = string.Empty;		
		SkinStruct currentSkin = kSkinManager.skin;
		
		// Check if type Image
		if(type != ControlButtonType.Image) {
			// If no Style available, not Icons to display
			if(style != ControlButtonStyle.None) {
				try{
					// Fix use id is style is custom
					if(style == ControlButtonStyle.Custom) {
						path = kConstants.SKIN_GUI_CONTROL_BUTTON_ICONS + "/" + kConstants.CB_IMAGE_PREFIX + " " + id;
						iconDisabled = (Texture2D)Resources.Load(path + " " + kConstants.DISABLED, typeof(Texture2D));
						iconEnabled = (Texture2D)Resources.Load(path + " " + kConstants.ENABLED, typeof(Texture2D));
					} else if(kService.skinManager.developmentSkin) {
						path = kConstants.SKIN_GUI_CONTROL_BUTTON_ICONS + "/" + kService.skinManager.developmentSkinPrefix + kConstants.CB_IMAGE_PREFIX + " " + style.ToString();
						iconDisabled = (Texture2D)Resources.Load(path + " " + kConstants.DISABLED, typeof(Texture2D));
						iconEnabled = (Texture2D)Resources.Load(path + " " + kConstants.ENABLED, typeof(Texture2D));
					} else {
						path = currentSkin.prefix + kConstants.CB_IMAGE_PREFIX + " " + style.ToString();
						iconDisabled = k.skinManager.LoadAsset(path + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
						iconEnabled = k.skinManager.LoadAsset(path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
					}
				}catch(System.Exception) {}
				
				// Both icons must load; a single missing texture leaves the entry without icons,
				// which also removes the icon width from CalcButtonFixed.
				hasIcon = (iconDisabled != null && iconEnabled != null);
			}
			
			// Icons to show menu expansion
			if(expandable) {
				iconExpand = k.skinManager.LoadTextureFromSkin("GUI Text Game Window Button Compact");
				iconCollapse = k.skinManager.LoadTextureFromSkin("GUI Text Game Window Button Full");
			}
		} else {
			try {
				// Image entries first try a size-specific folder named by baseId directly followed
				// by the size number, then fall back to the plain folder. Outside OnGUI the size
				// is forced to 200.
				path = kConstants.SKIN_GUI_CONTROL_BUTTON_IMAGES + "/" + kConstants.CB_ICON_PREFIX + " " + id;
				string baseId = k.skinManager.GetCurrentSkinBaseId();
				int size = k.skinManager.GetCurrentSkinSize();
				if(!k.service.UsingOnGUI()) size = 200;
				iconDisabled = (Texture2D)Resources.Load(kConstants.SKIN_GUI_CONTROL_BUTTON_IMAGES + "/" + baseId + size + "/" + kConstants.CB_ICON_PREFIX + " " + id + " " + kConstants.DISABLED, typeof(Texture2D));
				if(!iconDisabled) iconDisabled = (Texture2D)Resources.Load(path + " " + kConstants.DISABLED, typeof(Texture2D));
				iconEnabled = (Texture2D)Resources.Load(kConstants.SKIN_GUI_CONTROL_BUTTON_IMAGES + "/" + baseId + size + "/" + kConstants.CB_ICON_PREFIX + " " + id + " " + kConstants.ENABLED, typeof(Texture2D));
				if(!iconEnabled) iconEnabled = (Texture2D)Resources.Load(path + " " + kConstants.ENABLED, typeof(Texture2D));
			} catch(System.Exception e){UnityEngine.Debug.Log(e);}			
			            
			hasIcon = (iconDisabled != null && iconEnabled != null);
		}
	}
	
	/// <summary>
	/// Nothing happens for an empty id. In a bundle scene the texture comes from the scene's
	/// ThumbnailImageData; if no such object exists, the call on null throws and thumbnail ends up
	/// null. A found texture is handed to AsyncScaleThumbnail at the thumbnail size multiplied by
	/// skinSize.
	/// </summary>
	public virtual void LoadThumbnail()
	{
		// If Bundle Scene, use the scene's ThumbnailImageData
		if(!kUtils.StringEmpty(id)) {
			
			try{
				if(k.dataSource.IsBundleScene()) thumbnail = ((ThumbnailImageData)GameObject.FindObjectOfType(typeof(ThumbnailImageData))).GetThumbnailById(id);	// If none found, error and use NULL texture
				else thumbnail = (Texture2D)Resources.Load(kConstants.SKIN_GUI_CONTROL_BUTTON_THUMBNAILS + "/" + kConstants.THUMBNAIL_PREFIX + " " + id, typeof(Texture2D));
				if(thumbnail)k.screen.AsyncScaleThumbnail(this, (int)(kConstants.THUMBNAIL_WIDTH*kGlobals.skinSize), (int)(kConstants.THUMBNAIL_HEIGHT*kGlobals.skinSize));
			} catch(System.Exception) {
				thumbnail = null;	// default to nULL to Always register new thumbnail		
			}
		}	
	}
	
	/// <summary>
	/// ButtonFixed and Image/ButtonStretched are decided directly; other types are measured.
	/// Example: padding 10+10, label margins 4+4 and text width 80 give 108, and with fixedWidth
	/// 120 isFixed becomes true. Without a current skin, isFixed is left unchanged.
	/// </summary>
	private void CalcButtonFixed()
	{
		ControlButtonType type = this.type;
		
		if(type == ControlButtonType.ButtonFixed) isFixed = true;
		else if(type == ControlButtonType.Image || type == ControlButtonType.ButtonStretched) isFixed = false;
		else {
			GUISkin controlSkin = k.skinManager.GetCurrentGUISkin();
			if(controlSkin) {
				GUIStyle controlStyle = controlSkin.GetStyle("Control Button Fixed Disabled");
				GUIStyle labelStyle = controlSkin.GetStyle("Control Button Label");
				GUIStyle iconStyle = controlSkin.GetStyle("Control Button Icon");
				GUIStyle expandIconStyle = controlSkin.GetStyle("Control Button Expand Icon");
				
				// Galaxy languages have quite large fonts
				int originalFontSize = labelStyle.fontSize;
				if(kData.language.id == kConstants.LANGUAGE_JA || kData.language.id == kConstants.LANGUAGE_ZH || kData.language.id == kConstants.LANGUAGE_KO) {
					labelStyle.fontSize = (int)Mathf.Round(kUtils.IncreaseByPercent(labelStyle.fontSize, 20));
					labelStyle.fontStyle = FontStyle.Normal;
				}
				
				// Calc width
				int neededWidth = controlStyle.padding.left + controlStyle.padding.right;
				neededWidth += (int)(labelStyle.margin.left + labelStyle.margin.right + labelStyle.CalcSize(new GUIContent(label.GetText())).x);
				// The icon width follows state: the disabled icon when off and the enabled icon
				// when on, so SetText should run after state changes that affect width.
				if(hasIcon) neededWidth += iconStyle.margin.left + iconStyle.margin.right + ((!state)?iconDisabled.width:iconEnabled.width);
				if(expandable) {
					neededWidth += (!expanded)?iconExpand.width:iconCollapse.width;
					neededWidth += expandIconStyle.padding.horizontal;
					neededWidth += expandIconStyle.margin.horizontal;
				}
				// Compare widths
				isFixed = (neededWidth > controlStyle.fixedWidth)?false:true;
				// Restore original font size
				labelStyle.fontSize = originalFontSize;
			}
		}
	}
}
