/*
 * Describes one popup menu entry, with its label and alternate label, slider settings, visibility,
 * on/off state and four state-specific icons, plus a nested submenu. An item is filled either by
 * copying another item with Set or from JSON with JsonToObject, which also loads the icons from
 * the current skin. The text setters convert text for right-to-left layouts and discard the stored
 * rect, because it belongs to the old text. The state change is two-step: SetState records a
 * desired value that takes effect only on the next Update call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class PopupMenuItemStruct
{
	public string id;
	public GUITextData label;
	public GUITextData altLabel;
	[System.NonSerialized]
	public string altText;
	[System.NonSerialized]
	public object data;
	[System.NonSerialized]
	public PopupMenuItemType type;
	[System.NonSerialized]
	public bool hasSubmenu;
	[System.NonSerialized]
	public int order;
	[System.NonSerialized]
	public float sliderMin;
	[System.NonSerialized]
	public float sliderMax;
	[System.NonSerialized]
	public float sliderValue;
	[System.NonSerialized]
	public bool visible;
	[System.NonSerialized]
	public bool enabled;
	/// <summary>
	/// The value GetState reports. SetState never writes it directly; Update copies desiredState
	/// here.
	/// </summary>
	public bool state;
	public Texture2D iconDisabled;
	public Texture2D iconEnabled;
	public Texture2D iconDisabledRTL;
	public Texture2D iconEnabledRTL;
	[System.NonSerialized]
	public Rect rect;
	public SubmenuItemStruct[] submenu;
	/// <summary>
	/// Scratch buffer used by SetText and SetAltText. No method reads it after the call that wrote
	/// it.
	/// </summary>
	private string tempText;
	private bool desiredState;
	
	/// <summary>
	/// sliderMin stays 0 and sliderMax becomes 1, so a new slider spans 0..1. visible starts false
	/// while enabled starts true. rect holds the NULLRECT marker that Set and ResetRect treat as
	/// "no rect".
	/// </summary>
	public PopupMenuItemStruct()
	{
		id = string.Empty;
		label = new GUITextData();
		altLabel = new GUITextData();
		altText = kConstants.STRING_TRIPLE_DOTS;
		type = PopupMenuItemType.None;
		sliderMax = 1f;
		enabled = true;
		rect = kConstants.NULLRECT;
		submenu = new SubmenuItemStruct[0];
	}
	
	public virtual bool GetState()
	{
		return state;
	}

	/// <summary>
	/// Value fields are always copied. Reference fields (labels, altText, data, icons) and rect are
	/// copied only when the source has one, so a null or NULLRECT in the source keeps this item's
	/// current value.
	/// </summary>
	public virtual void Set(PopupMenuItemStruct @struct)
	{
		id = @struct.id;
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(@struct.label, null))
		{
			label = @struct.label;
		}
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(@struct.altLabel, null))
		{
			altLabel = @struct.altLabel;
		}
		if (@struct.altText != null)
		{
			altText = @struct.altText;
		}
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(@struct.data, null))
		{
			data = @struct.data;
		}
		type = @struct.type;
		hasSubmenu = @struct.hasSubmenu;
		order = @struct.order;
		sliderMin = @struct.sliderMin;
		sliderMax = @struct.sliderMax;
		sliderValue = @struct.sliderValue;
		visible = @struct.visible;
		enabled = @struct.enabled;
		state = @struct.state;
		if (@struct.iconDisabled != null)
		{
			iconDisabled = @struct.iconDisabled;
		}
		if (@struct.iconEnabled != null)
		{
			iconEnabled = @struct.iconEnabled;
		}
		if (@struct.iconDisabledRTL != null)
		{
			iconDisabledRTL = @struct.iconDisabledRTL;
		}
		if (@struct.iconEnabledRTL != null)
		{
			iconEnabledRTL = @struct.iconEnabledRTL;
		}
		if (@struct.rect != kConstants.NULLRECT)
		{
			rect = (Rect)@struct.rect;
		}
		// The submenu only grows and never shrinks. Example: with 2 local entries and 3 in the
		// source, one new entry is appended and entries 0..2 are Set. With 4 local and 2 in the
		// source, entries 2 and 3 keep their old contents.
		while (@struct.submenu.Length > submenu.Length)
		{
			submenu = (SubmenuItemStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SubmenuItemStruct), submenu, new SubmenuItemStruct[] {new SubmenuItemStruct()});
		}
		int i = default(int);
		i = 0;
		while (i < @struct.submenu.Length)
		{
			submenu[i].Set(@struct.submenu[i]);
			i++;
		}
	}

	/// <summary>
	/// A null jsonData leaves the item untouched. The keys are read in order, so if a read throws,
	/// the fields assigned before it keep their new values and the rest keep their old ones.
	/// </summary>
	public virtual void JsonToObject(string _id, LitJson.JsonData jsonData)
	{
		if (jsonData != null)
		{
			try
			{
				id = _id;
				type = ItemTypeToEnum(kJson.JsonToString(jsonData["type"]));
				order = kJson.JsonToInt(jsonData["order"]);
				visible = kJson.JsonToBoolean(jsonData["visible"]);
				// Slider bounds and value are read only for slider items. Other types keep
				// whatever range they already had.
				if (type == PopupMenuItemType.Slider)
				{
					sliderMin = kJson.JsonToFloat(jsonData["sliderMin"]);
					sliderMax = kJson.JsonToFloat(jsonData["sliderMax"]);
					sliderValue = kJson.JsonToFloat(jsonData["sliderValue"]);
				}
				// Must follow the id assignment above, because the icon asset paths are built from
				// id.
				LoadIcons();
				if (kJson.JsonContainsKey(jsonData, "minVersion"))
				{
					string text = kJson.JsonToString(jsonData["minVersion"]);
					// An item is disabled when the running version orders before minVersion. This
					// only ever sets enabled to false; it never restores it to true.
					if (kService.self.GetVersionInfo().CompareTo(text) < 0)
					{
						enabled = false;
					}
				}
			}
			catch (System.Exception)
			{
				UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE);
			}
		}
	}

	public virtual string GetText()
	{
		return Boo.Lang.Runtime.RuntimeServices.EqualityOperator(label, null) ? string.Empty : label.GetText();
	}

	public virtual void SetText(string _text)
	{
		tempText = _text;
		label.SetRawText(tempText);
		// Right-to-left conversion runs only for non-empty text. The raw text was already stored
		// on the label before this point.
		if (kService.data.IsRightToLeft() && !kUtils.StringEmpty(tempText))
		{
			try
			{
				// The conversion wraps to the fixed width of the "Popup Menu Item" style. If the
				// lookup or the conversion throws, the unconverted text is used.
				GUIStyle style = kService.skinManager.GetCurrentGUISkin().GetStyle("Popup Menu Item");
				tempText = kConverter.TextToRTL(tempText, style.fixedWidth, style, this);
			}
			catch (System.Exception)
			{
			}
		}
		label.SetText(tempText);
		// Discards the stored rect, since it was measured for the previous text.
		ResetRect();
	}

	public virtual string GetAltText()
	{
		return altLabel != null ? altLabel.GetText() : string.Empty;
	}

	public virtual void SetRawText(string _rawText)
	{
		if (this.label != null)
		{
			this.label.SetRawText(_rawText);
		}
	}

	public virtual void SetAltText(string _altText)
	{
		tempText = _altText;
		altLabel.SetRawText(tempText);
		if (kService.data.IsRightToLeft() && !kUtils.StringEmpty(tempText))
		{
			tempText = kConverter.TextToRTL(tempText);
		}
		altLabel.SetText(tempText);
		ResetRect();
	}

	public virtual void SetVisible(bool _visible)
	{
		// A disabled item cannot be shown. SetVisible(true) copies enabled, so an item disabled by
		// minVersion stays hidden, while SetVisible(false) always hides it.
		visible = _visible ? enabled : _visible;
		ResetRect();
	}

	public virtual void SetState(bool _state)
	{
		// Deferred: GetState keeps returning the old value until Update runs.
		desiredState = _state;
		ResetRect();
	}

	public virtual void SetSliderValue(float _value)
	{
		if (this.type == PopupMenuItemType.Slider)
		{
			this.sliderValue = _value;
		}
	}

	public virtual void SetIcon(Texture2D texture, bool _state)
	{
		if (_state)
		{
			iconEnabled = texture;
		}
		else
		{
			iconDisabled = texture;
		}
	}

	public virtual void SetRect(Rect _rect)
	{
		rect = (Rect)_rect;
	}

	public virtual void ResetRect()
	{
		rect = kConstants.NULLRECT;
	}

	public virtual void ReloadIcons()
	{
		LoadIcons();
	}

	public virtual void Update()
	{
		state = desiredState;
	}
	
	/// <summary>
	/// Overwrites all four icons. A missing asset can set an icon to null, since Resources.Load
	/// returns null when nothing is found at the path.
	/// </summary>
	private void LoadIcons()
	{
		try
		{
			string path = string.Empty;
			SkinStruct skin = kSkinManager.skin;
			// A development skin loads from Resources under the development prefix. Otherwise the
			// path uses the active skin's prefix and goes through the skin manager's loader.
			if (kService.skinManager.developmentSkin)
			{
				path = (string)kConstants.SKIN_GUI_POPUP_MENU_ICONS + "/" + kService.skinManager.developmentSkinPrefix + kConstants.PMI_IMAGE_PREFIX + " " + id;
				this.iconDisabled = (Texture2D)Resources.Load(path + " " + kConstants.DISABLED, typeof(Texture2D));
				this.iconEnabled = (Texture2D)Resources.Load(path + " " + kConstants.ENABLED, typeof(Texture2D));
				this.iconDisabledRTL = (Texture2D)Resources.Load(path + " " + kConstants.DISABLED + " " + kConstants.PMI_IMAGE_POSTFIX_RTL, typeof(Texture2D));
				this.iconEnabledRTL = (Texture2D)Resources.Load(path + " " + kConstants.ENABLED + " " + kConstants.PMI_IMAGE_POSTFIX_RTL, typeof(Texture2D));
			}
			else
			{
				path = skin.prefix + kConstants.PMI_IMAGE_PREFIX + " " + id;
				this.iconDisabled = k.skinManager.LoadAsset(path + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
				this.iconEnabled = k.skinManager.LoadAsset(path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
				this.iconDisabledRTL = k.skinManager.LoadAsset(path + " " + kConstants.DISABLED + " " + kConstants.PMI_IMAGE_POSTFIX_RTL, typeof(Texture2D)) as Texture2D;
				this.iconEnabledRTL = k.skinManager.LoadAsset(path + " " + kConstants.ENABLED + " " + kConstants.PMI_IMAGE_POSTFIX_RTL, typeof(Texture2D)) as Texture2D;
			}
		}
		catch (System.Exception)
		{
		}
	}

	private PopupMenuItemType ItemTypeToEnum(string typeString)
	{
		PopupMenuItemType result = default(PopupMenuItemType);
		result = PopupMenuItemType.None;
		// Matching ignores surrounding spaces and letter case, so " Slider " behaves like "slider"
		// when that is the constant.
		string normalized = typeString.Trim().ToLower();
		if (normalized == kConstants.PMI_TYPE_COMMON)
		{
			result = PopupMenuItemType.Common;
		}
		else if (normalized == kConstants.PMI_TYPE_SLIDER)
		{
			result = PopupMenuItemType.Slider;
		}
		else
		{
			result = PopupMenuItemType.Common;
		}
		return result;
	}
} // class PopupMenuItemStruct
