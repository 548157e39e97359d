/// <summary>
/// Holds settings data parsed from JSON. Each group reads its order, visibility and a nested object
/// of settings, and each setting reads its type, order and visibility, plus a slider range for
/// sliders or skin icons for toggles. A `minVersion` key above the running version clears
/// `enabled`, and `SetVisible` ANDs with `enabled`, so such entries stay hidden. `CheckResources`
/// runs from a group down to each of its settings and asks the group's `settingsPage` to refill
/// missing icons or placeholder texts. `PendingSettingsStruct` records a group id, a setting id and
/// a state.
/// </summary>
[System.Serializable]
public class PendingSettingsStruct 
{
	public string groupId;
	public string id;
	public bool state;
	public bool hasBeenSet;
	
	/// <summary>
	/// `hasBeenSet` is not assigned here and keeps its default of false.
	/// </summary>
	public PendingSettingsStruct( string _groupId, string _id, bool _state )
	{
		groupId = _groupId;
		id = _id;
		state = _state;
	}
}

[System.Serializable]
public class SettingStruct 
{
	public string id;
	public SettingType type;
	public GUITextData label;
	public object data;
	public UnityEngine.Texture2D iconEnabled;
	public UnityEngine.Texture2D iconDisabled;
	public UnityEngine.Texture2D iconAdditional;
	public int order;
	public bool visible;
	public bool enabled;
	public bool state;
	
	public float sliderMin;
	public float sliderMax;
	public float sliderValue;
	
	public UnityEngine.Rect rect;
	
	/// <summary>
	/// This field is not serialized because the group also holds this setting in its `settings`
	/// array, which would make a cycle.
	/// </summary>
	[System.NonSerialized]
	public SettingsGroupStruct group;
	
	public SettingStruct()
	{
		id = string.Empty;
		type = SettingType.None;
		enabled = true;
		sliderMax = 1f;
		// `NULLRECT` marks that no layout rect has been stored yet; `ResetRect` puts this marker
		// back.
		rect = kConstants.NULLRECT;
	}
	
	public virtual void JsonToObject( string _id, LitJson.JsonData jsonData )
	{
		// A null `jsonData` leaves the constructor defaults as they are.
		if( jsonData != null )
		{
			// A missing key throws and is logged as one error, so fields read before the failing
			// key keep their new values.
			try
			{
				this.id = _id;
				this.type = SettingTypeToEnum( kJson.JsonToString( jsonData["type"] ) );
				this.order = kJson.JsonToInt( jsonData["order"] );
				this.visible = kJson.JsonToBoolean( jsonData["visible"] );
				
				// Only sliders read range values; toggles load their icons instead.
				if( this.type == SettingType.Slider )
				{
					this.sliderMin = kJson.JsonToFloat( jsonData["sliderMin"] );
					this.sliderMax = kJson.JsonToFloat( jsonData["sliderMax"] );
					this.sliderValue = kJson.JsonToFloat( jsonData["sliderValue"] );
				}
				else
				if( this.type == SettingType.Toggle )
					LoadIcons();
					
				// When the running version compares lower than `minVersion`, the setting is
				// disabled and later `SetVisible` calls cannot show it.
				if( kJson.JsonContainsKey( jsonData, "minVersion" ) )
				{
					string minVersion = kJson.JsonToString( jsonData["minVersion"] );
					if( kService.self.GetVersionInfo().CompareTo( minVersion ) < 0 )
					{
						enabled = false;
					}
				}
			}
			catch( System.Exception )
			{
				UnityEngine.Debug.LogError( kLogMessages.ERR_DATA_MISSINGKEY_SERVICE );
			}
		}
	}
	
	public virtual void SetText( string _text, int contentWidth )
	{
		if ( kService.data.IsRightToLeft() && ! kUtils.StringEmpty ( _text ) )
		{
			_text = kConverter.TextToRTL( _text );
		}
		if( label != null )
			label.SetText( _text );
		else
			UnityEngine.Debug.Log( "!label - " + id );
		
		// Any text change clears the cached rect so the layout is measured again.
		ResetRect();
	}
	
	public virtual string GetText() { return label.GetText(); }
	
	/// <summary>
	/// For example, `SetVisible(true)` on a setting disabled by `minVersion` still leaves `visible`
	/// false.
	/// </summary>
	public virtual void SetVisible( bool _visible ) { this.visible = _visible && enabled; ResetRect(); }
	public virtual void SetState( bool _state ) { this.state = _state; ResetRect(); }
	public virtual void SetAdditionalIcon( UnityEngine.Texture2D _icon ) { this.iconAdditional = _icon; ResetRect(); }
	/// <summary>
	/// Both slider setters do nothing unless the type is `Slider`.
	/// </summary>
	public virtual void SetSliderValue( float _value, float _minimum, float _maximum ) { if( this.type == SettingType.Slider ) { this.sliderValue = _value; this.sliderMin = _minimum; this.sliderMax = _maximum; } }
	public virtual void SetSliderValue( float _value ) { if( this.type == SettingType.Slider ) this.sliderValue = _value; }
	
	public virtual void SetRect( UnityEngine.Rect _rect ) { rect = _rect; }
	public virtual void ResetRect() { rect = kConstants.NULLRECT; }
	
	public virtual void SetDefaultIcons() { this.LoadIcons(); }
	public virtual void ReloadIcons() { this.LoadIcons(); }
	
	/// <summary>
	/// The input is trimmed and lower-cased before matching. A string that matches neither constant
	/// maps to `Toggle`, so this never returns `None`.
	/// </summary>
	private SettingType SettingTypeToEnum( string typeString )
	{
		SettingType result = SettingType.None;
		string ts = typeString.Trim().ToLower();
		
		if(  ts == kConstants.SETTING_TYPE_TOGGLE )
			result = SettingType.Toggle;
		else
		if(  ts == kConstants.SETTING_TYPE_SLIDER )
			result = SettingType.Slider;
		else
			result = SettingType.Toggle;
			
		return result;
	}
	
	private void LoadIcons()
	{
		// Any exception while loading is swallowed, which leaves whatever icons were already
		// assigned.
		try
		{
			string skinPath = string.Empty;
			SkinStruct skin = kSkinManager.skin;
			
			string narratedIndicator = string.Empty;
			// For language settings, removing the prefix from the id gives the language id. If
			// that language has narration, a narrated suffix is added to the icon names.
			if( this.id.IndexOf ( kConstants.SETTING_PREFIX_LANGUAGES ) > -1 )
			{
				string langId = this.id.Replace ( kConstants.SETTING_PREFIX_LANGUAGES, string.Empty );
				if( k.audioListener.HasNarration( langId ) )
					narratedIndicator = " " + kConstants.SETTING_TOGGLE_IMAGE_NARRATED;
			}
			
			// The development skin loads from `Resources`, and only the disabled icon name gets
			// the narrated suffix.
			if( kService.skinManager.developmentSkin )
			{
				skinPath = kConstants.SKIN_GUI_SETTINGS + "/" + kService.skinManager.developmentSkinPrefix + kConstants.SETTING_TOGGLE_IMAGE_PREFIX;
				iconDisabled = (UnityEngine.Resources.Load( skinPath + " " + kConstants.DISABLED + narratedIndicator, typeof(UnityEngine.Texture2D) )) as UnityEngine.Texture2D;
				iconEnabled =  (UnityEngine.Resources.Load( skinPath + " " + kConstants.ENABLED, typeof(UnityEngine.Texture2D) )) as UnityEngine.Texture2D;
			}
			else
			{
				skinPath = skin.prefix + kConstants.SETTING_TOGGLE_IMAGE_PREFIX;
				iconDisabled = k.skinManager.LoadAsset( skinPath + " " + kConstants.DISABLED, typeof(UnityEngine.Texture2D) ) as UnityEngine.Texture2D;
				// Base icons are loaded first so they stay in use when no narrated variant exists.
				// Without narration, the two loads below request the same names as the base icons,
				// and their results are not used.
				iconEnabled = k.skinManager.LoadAsset( skinPath + " " + kConstants.ENABLED, typeof(UnityEngine.Texture2D) ) as UnityEngine.Texture2D;
				
				// Load narrated icon overrides
				UnityEngine.Texture2D iDisabledNarrated = k.skinManager.LoadAsset( skinPath + " " + kConstants.DISABLED + narratedIndicator, typeof(UnityEngine.Texture2D) ) as UnityEngine.Texture2D;
				UnityEngine.Texture2D iEnabledNarrated = k.skinManager.LoadAsset( skinPath + " " + kConstants.ENABLED + narratedIndicator, typeof(UnityEngine.Texture2D) ) as UnityEngine.Texture2D;
				if( narratedIndicator != string.Empty )
				{					
					// A Unity object converts to false when it is null or destroyed, so an
					// override only happens when the asset loaded.
					if( iDisabledNarrated )
						iconDisabled = iDisabledNarrated;
					
					if( iEnabledNarrated )
						iconEnabled = iEnabledNarrated;
				}
			}
		}
		catch( System.Exception ) {}
	}
	
	/// <summary>
	/// This overload uses the stored `group` back-reference.
	/// </summary>
	public virtual void CheckResources() { CheckResources( group ); }
	public virtual void CheckResources( SettingsGroupStruct group )
	{
		// Only toggles with a group are checked. A missing icon triggers `UpdateIcons`, and a
		// label still showing the triple-dot placeholder triggers `UpdateTexts`.
		if( type == SettingType.Toggle && group != null )
		{
			if( iconDisabled == null || iconEnabled == null )
				if( group.settingsPage ) group.settingsPage.UpdateIcons( this );
			
			if( label != null )
			{
				if( label.GetText() == kConstants.STRING_TRIPLE_DOTS )
					if( group.settingsPage ) group.settingsPage.UpdateTexts( this );
			}
			else
				UnityEngine.Debug.Log( "!label - " + id );
		}
	}
}

[System.Serializable]
public class SettingsGroupStruct 
{
	public string id;
	public int order;
	public GUITextData label;
	public bool visible;
	public bool enabled;
	public SettingStruct[] settings;
	
	public kSettingsPage settingsPage;
	
	public SettingsGroupStruct()
	{
		id = string.Empty;
		enabled = true;
		// Starting with an empty array lets `Concat` and `foreach` work before any JSON has been
		// loaded.
		settings = new SettingStruct[0];
	}
	
	public virtual void JsonToObject( string _id, LitJson.JsonData jsonData )
	{
		if( jsonData != null )
		{	
			try
			{
				this.id = _id;
				this.order = kJson.JsonToInt( jsonData["order"] );
				this.visible = kJson.JsonToBoolean( jsonData["visible"] );
				
				//optional settings data
				if( kJson.JsonContainsKey( jsonData, "settings" ) )
				{
					// Each key of the `settings` object becomes a setting id, and each setting
					// gets this group as its back-reference.
					foreach( System.Collections.Generic.KeyValuePair<string, LitJson.JsonData> setting in jsonData["settings"] )
					{
						SettingStruct settingStruct = new SettingStruct();
						settingStruct.JsonToObject( setting.Key, setting.Value );
						settingStruct.group = this;
						
						// The array is rebuilt one element longer for each setting, so three
						// settings mean three copies.
						this.settings = System.Linq.Enumerable.ToArray( System.Linq.Enumerable.Concat( this.settings, new SettingStruct[] { settingStruct } ) );
					}
				}
				
				//minimum version
				if( kJson.JsonContainsKey( jsonData, "minVersion" ) )
				{
					string minVersion = kJson.JsonToString( jsonData["minVersion"] );
					// The same version rule applies at group level. It disables the group but does
					// not touch its settings.
					if( kService.self.GetVersionInfo().CompareTo( minVersion ) < 0 )
					{
						enabled = false;
					}
				}
			}
			catch( System.Exception )
			{
				UnityEngine.Debug.LogError( kLogMessages.ERR_DATA_MISSINGKEY_SERVICE );
			}
		}
	}
	
	public virtual void SetText( string _text, int contentWidth )
	{
		if ( kService.data.IsRightToLeft() && ! kUtils.StringEmpty ( _text ) )
		{
			_text = kConverter.TextToRTL( _text );
		}
		if( label != null )
			label.SetText( _text );
		else
			UnityEngine.Debug.Log( "!label - " + id );
	}
	
	/// <summary>
	/// This uses the same rule as a setting: `visible` can only be true while `enabled` is true.
	/// </summary>
	public virtual void SetVisible( bool _visible ) { this.visible = _visible && enabled; }
	
	/// <summary>
	/// The group's own placeholder label is checked first, then each setting.
	/// </summary>
	public virtual void CheckResources()
	{
		if( label != null )
		{
			if( label.GetText() == kConstants.STRING_TRIPLE_DOTS )
				if( settingsPage ) settingsPage.UpdateTexts( this );
		}
		else
			UnityEngine.Debug.Log( "!label - " + id );
			
		foreach( SettingStruct setting in settings )
		{
			// This passes the group explicitly, so the check does not rely on the setting's stored
			// `group` field.
			setting.CheckResources( this );
		}
	}
}
