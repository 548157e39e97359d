/*
 * Builds a settings page of grouped toggle and slider settings and draws it with Unity IMGUI. On
 * the first Initialize, CreateGroupsArray fills the static groups array from service JSON, sorts
 * groups and settings by order, and pulls their texts from the language JSON. Each frame, Update
 * applies queued state changes and Content draws every visible group, turning mouse input into
 * setting click and change events. Language items can arrive before or after the groups are built:
 * they collect in languagesGroup, which is merged into the JSON-defined languages group when one
 * exists.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections;
using System.Collections.Generic;

[Serializable]
[AddComponentMenu ("Teltatix Assets NG/Service/GUI/SettingsPage")]


public class kSettingsPage : kPage
{
	/// <summary>
	/// Set in Content to the last toggle the pointer was over. Leaving a setting does not clear it;
	/// only OnDisable does.
	/// </summary>
	private SettingStruct settingUnder;
	/// <summary>
	/// Toggle that got a left mouse-down. A click fires only if the left mouse-up lands on this
	/// same setting. It is cleared when the rect is not captured yet, while scrolling, or while the
	/// page is not opened.
	/// </summary>
	private SettingStruct clickedSetting;
	/// <summary>
	/// Content resets this at the start of each pass, so a pass raises at most one DoSettingChange
	/// even when GUI.changed stays true for later sliders.
	/// </summary>
	private bool guiChangeHandled;
	/// <summary>
	/// Holds state requests made while the setting did not exist or the component was disabled.
	/// UpdatePendingSettings drains it each frame.
	/// </summary>
	private PendingSettingsStruct[] pendingSettings = new PendingSettingsStruct[0];
	private float storedScrollPosition;
	[NonSerialized]
	public static SettingsGroupStruct[] groups = new SettingsGroupStruct[0];
	/// <summary>
	/// Languages group built from AddSettingsPageLanguageItem calls. After CreateGroupsArray merges
	/// it, it points at the group stored in groups.
	/// </summary>
	private SettingsGroupStruct languagesGroup = null;
	/// <summary>
	/// Ascending order for kUtils.SelectionSort: a lower order sorts first, and equal orders
	/// compare as 0.
	/// </summary>
	private Comparison<object> CompareGroupOrders = delegate (object item1, object item2)
	{
		if ((item1 as SettingsGroupStruct).order < (item2 as SettingsGroupStruct).order)
			return -1;
		else
		{
			if ((item1 as SettingsGroupStruct).order > (item2 as SettingsGroupStruct).order)
				return 1;
			else
				return 0;
		}
	};
	private Comparison<object> CompareSettingOrders = delegate (object item1, object item2)
	{
		if ((item1 as SettingStruct).order < (item2 as SettingStruct).order)
			return -1;
		else
		{
			if ((item1 as SettingStruct).order > (item2 as SettingStruct).order)
				return 1;
			else
				return 0;
		}
	};

	/// <summary>
	/// Returns a new array one element longer, with the old items copied first. A null array counts
	/// as empty. Example: Push([a,b], c) gives [a,b,c], and the caller must keep the returned
	/// array.
	/// </summary>
	private static T[] Push<T> (T[] array, T item)
	{
		int length = (array == null) ? 0 : array.Length;
		T[] result = new T[length + 1];
		if (length > 0)
			Array.Copy (array, result, length);
		result [length] = item;
		return result;
	}
	
	public override void Awake ()
	{
		base.Awake ();
		// Set after base.Awake so this id is the one kept.
		id = kConstants.PAGE_ID_SETTINGS;
	}

	public virtual void Reset ()
	{
		style = PageStyle.Dark;
	}

	public override void Initialize ()
	{
		// Groups are built only while initialized is still false, and before base.Initialize runs.
		// The title GUITextData is recreated on every call.
		if (!initialized)
			CreateGroupsArray ();
		base.Initialize ();
		k.guiTextDataManager.settingsPage.title = new GUITextData ();
		title = k.guiTextDataManager.settingsPage.title;
		title.SetText (GetPageTitle ());
	}

	public override IEnumerator Show ()
	{
		// The base Show runs as its own coroutine. The returned empty enumerator ends at once, so
		// callers do not wait for the base animation.
		StartCoroutine (base.Show ());
		UpdateIcons ();
		return new object [0].GetEnumerator ();
	}

	public override void Update ()
	{
		base.Update ();
		// Pending states are applied before resources are checked each frame.
		UpdatePendingSettings ();
		CheckSettingsResources ();
	}

	/// <summary>
	/// Returns the first child of jsonData["settings"] whose key matches id through
	/// kUtils.StringsEqual, or null. Any exception while iterating, such as "settings" not being an
	/// object, is swallowed and leaves the result null. Example: {"settings":{"audio":{…}}} with id
	/// "audio" returns the audio object.
	/// </summary>
	public virtual JsonData GetGroupData (JsonData jsonData, string id)
	{
		JsonData result = null;
		if (kJson.JsonContainsKey (jsonData, "settings"))
		{
			try
			{
				foreach (KeyValuePair <string, JsonData> keyValuePair in jsonData ["settings"])
				{
					if (kUtils.StringsEqual (id, keyValuePair.Key, true))
					{
						result = keyValuePair.Value;
						break;
					}
				}
			}
			catch (Exception)
			{
			}
		}
		return result;
	}

	/// <summary>
	/// Two-level lookup: root.settings[groupId].settings[id]. Returns null when either level is
	/// missing.
	/// </summary>
	public virtual JsonData GetSettingData (JsonData jsonData, string groupId, string id)
	{
		JsonData result = null;
		JsonData groupData = GetGroupData (jsonData, groupId);
		if (groupData != null && kJson.JsonContainsKey (groupData, "settings"))
		{
			try
			{
				foreach (KeyValuePair <string, JsonData> keyValuePair in groupData ["settings"])
				{
					if (kUtils.StringsEqual (id, keyValuePair.Key, true))
					{
						result = keyValuePair.Value;
						break;
					}
				}
			}
			catch (Exception)
			{
			}
		}
		return result;
	}

	public virtual SettingStruct GetSettingUnder ()
	{
		return settingUnder;
	}

	/// <summary>
	/// Linear scan of groups. The first match wins, and null comes back when none matches.
	/// </summary>
	public virtual SettingsGroupStruct GetGroup (String groupId)
	{
		SettingsGroupStruct result = null;
		foreach (SettingsGroupStruct group in groups)
		{
			if (kUtils.StringsEqual (groupId, group.id, true))
			{
				result = group;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Null when the group or the setting is missing.
	/// </summary>
	public virtual SettingStruct GetSetting (String groupId, String id)
	{
		SettingStruct result = null;
		SettingsGroupStruct group = GetGroup (groupId);
		if (group != null)
		{
			foreach (SettingStruct setting in group.settings)
			{
				if (kUtils.StringsEqual (id, setting.id, true))
				{
					result = setting;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Rects are reset so Content captures fresh positions after the visibility change. An unknown
	/// id does nothing.
	/// </summary>
	public virtual void SetGroupVisible (String id, bool visible)
	{
		SettingsGroupStruct group = GetGroup (id);
		if (group != null)
		{
			group.SetVisible (visible);
			UpdateRects ();
		}
	}

	public virtual bool GetGroupVisible (String id)
	{
		bool visible = false;
		SettingsGroupStruct group = GetGroup (id);
		if (group != null)
			visible = group.visible;
		return visible;
	}

	public virtual void SetSettingVisible (String groupId, String id, bool visible)
	{
		SettingStruct setting = GetSetting (groupId, id);
		if (setting != null)
		{
			setting.SetVisible (visible);
			UpdateRects ();
		}
	}

	public virtual bool GetSettingVisible (String groupId, String id)
	{
		bool visible = false;
		SettingStruct setting = GetSetting (groupId, id);
		if (setting != null)
			visible = setting.visible;
		return visible;
	}

	/// <summary>
	/// Applies the state at once only when the setting exists and the component is enabled;
	/// otherwise it is queued. The direct path leaves sibling states alone. The queued path, for a
	/// true state, first switches the whole group off.
	/// </summary>
	public virtual void SetSettingState (String groupId, String id, bool state)
	{
		SettingStruct setting = GetSetting (groupId, id);
		if (setting != null && enabled)
			setting.SetState (state);
		else
			pendingSettings = Push (pendingSettings, new PendingSettingsStruct (groupId, id, state));
	}
	
	public virtual bool GetSettingState (String groupId, String id)
	{
		bool state = false;
		SettingStruct setting = GetSetting (groupId, id);
		if (setting != null)
			state = setting.state;
		return state;
	}

	/// <summary>
	/// Sets the value together with a new range.
	/// </summary>
	public virtual void SetSettingSliderValue (String groupId, String id, float value, float minimum, float maximum)
	{
		SettingStruct setting = GetSetting (groupId, id);
		if (setting != null)
			setting.SetSliderValue (value, minimum, maximum);
	}
	
	/// <summary>
	/// Converts the value with Convert.ToSingle and keeps the existing range.
	/// </summary>
	public virtual void SetSettingSliderValue (String groupId, String id, object value)
	{
		SettingStruct setting = GetSetting (groupId, id);
		if (setting != null)
			setting.SetSliderValue (Convert.ToSingle (value));
	}

	public virtual float GetSettingSliderValue (String groupId, String id)
	{
		float value = 0.0f;
		SettingStruct setting = GetSetting (groupId, id);
		if (setting != null)
			value = setting.sliderValue;
		return value;
	}

	/// <summary>
	/// Switches every setting in the group off. An unknown group id does nothing.
	/// </summary>
	public virtual void ResetSettingStates (String groupId)
	{
		SettingsGroupStruct group = GetGroup (groupId);
		if (group != null)
		{
			foreach (SettingStruct setting in group.settings)
			{
				setting.SetState (false);
			}
		}
	}

	public override void UpdateTexts ()
	{
		foreach (SettingsGroupStruct group in groups)
			UpdateTexts (group);
	}

	/// <summary>
	/// If the language JSON has no entry for the group, it shows the triple-dots placeholder and
	/// its settings' texts are left unchanged.
	/// </summary>
	public override void UpdateTexts (SettingsGroupStruct group)
	{
		JsonData groupData = GetGroupData (kData.language.service, group.id);
		if (groupData != null)
		{
			group.SetText (kJson.JsonToString (groupData ["text"]), GetContentMaxWidth ());
			foreach (SettingStruct setting in group.settings)
				UpdateTexts (setting);
		}
		else
			group.SetText (kConstants.STRING_TRIPLE_DOTS, GetContentMaxWidth ());
	}

	public override void UpdateTexts (SettingStruct setting)
	{
		// Finds the group that owns the setting by scanning every group with Equals.
		SettingsGroupStruct group = null;
		foreach (SettingsGroupStruct group_ in groups)
		{
			foreach (SettingStruct setting_ in group_.settings)
			{
				if (setting_.Equals (setting))
				{
					group = group_;
					break;
				}
			}
			if (group != null)
				break;
		}
		// A skin setting's data holds the skin name, so its text is read from skins/<name>/text
		// rather than from the group's settings. In both branches the label stays unchanged when
		// no text is found.
		if (kUtils.StringsEqual (group.id, kConstants.SETTING_GROUP_ID_SKINS, true))
		{
			if (kJson.JsonContainsKey (kData.language.service, "skins/" + setting.data + "/text"))
			{
				String text = kJson.JsonToString (kData.language.service ["skins"] [setting.data as String] ["text"]);
				setting.SetText (text, GetContentMaxWidth ());
			}
		}
		else
		{
			JsonData settingData = GetSettingData (kData.language.service, group.id, setting.id);
			if (settingData != null)
				setting.SetText (kJson.JsonToString (settingData ["text"]), GetContentMaxWidth ());
		}
	}

	/// <summary>
	/// Refreshes the icons of every setting in every group.
	/// </summary>
	public virtual void UpdateIcons ()
	{
		foreach (SettingsGroupStruct group in groups)
		{
			foreach (SettingStruct setting in group.settings)
				UpdateIcons (setting);
		}
	}

	public virtual void UpdateIcons (SettingStruct setting)
	{
		// Finds the group that owns the setting by scanning every group with Equals.
		SettingsGroupStruct group = null;
		foreach (SettingsGroupStruct group_ in groups)
		{
			foreach (SettingStruct setting_ in group_.settings)
			{
				if (setting_.Equals (setting))
				{
					group = group_;
					break;
				}
			}
			if (group != null)
				break;
		}
		int index = 0;
		// Only toggles get icons. Font-size toggles use the default icons. Language toggles also
		// get the flag of the language whose id is the setting id with the prefix removed. Any
		// other toggle reloads its icons.
		if (setting.type == SettingType.Toggle)
		{
			if (kUtils.StringsEqual (group.id, kConstants.SETTING_GROUP_ID_FONTSIZE, true))
				setting.SetDefaultIcons ();
			else if (kUtils.StringsEqual (group.id, kConstants.SETTING_GROUP_ID_LANGUAGES, true))
			{
				setting.SetDefaultIcons ();
				String languageId = setting.id.Replace (kConstants.SETTING_PREFIX_LANGUAGES, String.Empty);
				index = 0;
				while (index < kData.languages.Length)
				{
					if (kData.languages [index].id == languageId)
					{
						setting.SetAdditionalIcon (kData.languages [index].flags.icon);
						break;
					}
					index++;
				}
			}
			else
				setting.ReloadIcons ();
		}
	}

	/// <summary>
	/// Resetting each setting's rect makes Content capture it again on the next Repaint.
	/// </summary>
	public override void UpdateRects ()
	{
		base.UpdateRects ();
		foreach (SettingsGroupStruct group in groups)
		{
			foreach (SettingStruct setting in group.settings)
				setting.ResetRect ();
		}
	}
	
	private void CreateGroupsArray ()
	{
		int index = 0;
		int index_ = 0;
		// Cleared first so a repeated call rebuilds the array instead of appending to it.
		groups = new SettingsGroupStruct[0];
		// Without a settingsGroups key, groups stays empty and no texts or rects are updated.
		if (kJson.JsonContainsKey (kData.service, "settingsGroups"))
		{
			JsonData settingsGroups = kData.service ["settingsGroups"];
			if (settingsGroups != null)
			{
				foreach (KeyValuePair <string, JsonData> keyValuePair in settingsGroups)
				{
					SettingsGroupStruct group = new SettingsGroupStruct ();
					group.settingsPage = this;
					// For groups handled by the final else branch, the settings already come from
					// this call and are only registered below.
					group.JsonToObject (keyValuePair.Key, keyValuePair.Value);
					k.guiTextDataManager.settingsPage.AddSettingsGroupStruct (group);
					// Creates one toggle per entry in settings/fontSizes, with order equal to the
					// entry's position. The label is the plain number when k.data is null,
					// otherwise it is passed through kConverter.TextToRTL, and the measure suffix
					// is appended.
					if (kUtils.StringsEqual (group.id, kConstants.SETTING_GROUP_ID_FONTSIZE, true))
					{
						if (kJson.JsonContainsKey (kData.service, "settings/fontSizes"))
						{
							JsonData fontSizes = kData.service ["settings"] ["fontSizes"];
							for (index = 0; index < fontSizes.Count; index++)
							{
								int fontSize = kJson.JsonToInt (fontSizes [index]);
								SettingStruct setting = new SettingStruct ();
								setting.id = kConstants.SETTING_PREFIX_FONTSIZE + fontSize;
								k.guiTextDataManager.settingsPage.AddSettingsStruct (group, setting);
								setting.label.SetText ((k.data == null ? fontSize.ToString () : kConverter.TextToRTL ("" + fontSize)) + kConstants.SETTING_FONTSIZE_MEASURE);
								setting.data = fontSize;
								setting.type = SettingType.Toggle;
								setting.order = index;
								setting.visible = true;
								setting.group = group;
								setting.SetDefaultIcons ();
								group.settings = Push (group.settings, setting);
							}
						}
					}
					else if (kUtils.StringsEqual (group.id, kConstants.SETTING_GROUP_ID_SKINSIZE, true))
					{
						if (kJson.JsonContainsKey (kData.service, "settings/skinSizes"))
						{
							JsonData skinSizes = kData.service ["settings"] ["skinSizes"];
							for (index = 0; index < skinSizes.Count; index++)
							{
								int skinSize = kJson.JsonToInt (skinSizes [index]);
								SettingStruct setting = new SettingStruct ();
								setting.id = kConstants.SETTING_PREFIX_SKINSIZE + skinSize;
								k.guiTextDataManager.settingsPage.AddSettingsStruct (group, setting);
								setting.label.SetText ((k.data == null ? skinSize.ToString () : kConverter.TextToRTL ("" + skinSize)) + kConstants.SETTING_SKINSIZE_MEASURE);
								setting.data = skinSize;
								setting.type = SettingType.Toggle;
								setting.order = index;
								int [] availableSkinSizes = k.skinManager.GetAvailableSkinSizes ();
								for (index_ = 0; index_ < availableSkinSizes.Length; index_++)
								{
									if (skinSize == availableSkinSizes [index_])
									{
										setting.visible = true;
										break;
									}
									else
										setting.visible = false;
								}
								setting.group = group;
								setting.SetDefaultIcons ();
								group.settings = Push (group.settings, setting);
							}
						}
					}
					else if (kUtils.StringsEqual (group.id, kConstants.SETTING_GROUP_ID_SKINS, true))
					{
						// Creates one toggle per available skin that has localized text. Order
						// comes from service skins/<name>/order when present. The toggle is
						// visible only when its label text is not empty.
						String [] availableSkins = k.skinManager.GetAvailableSkins ();
						for (index = 0; index < availableSkins.Length; index++)
						{
							if (kJson.JsonContainsKey (kData.language.service, "skins/" + availableSkins [index] + "/text"))	// we require a skin to have a localization to be shown in Settings
							{
								String text = kJson.JsonToString (kData.language.service ["skins"] [availableSkins [index]] ["text"]);
								SettingStruct setting = new SettingStruct ();
								setting.id = kConstants.SETTING_PREFIX_SKINS + availableSkins [index];
								k.guiTextDataManager.settingsPage.AddSettingsStruct (group, setting);
								setting.label.SetText (text);
								setting.data = availableSkins [index];
								setting.type = SettingType.Toggle;
								if (kJson.JsonContainsKey (kData.service, "skins/" + availableSkins [index] + "/order"))
									setting.order = kJson.JsonToInt (kData.service ["skins"] [availableSkins [index]] ["order"]);
								setting.visible = (setting.label.GetText () != String.Empty);
								setting.group = group;
								setting.SetDefaultIcons ();
								group.settings = Push (group.settings, setting);
							}
						}
					}
					else if (kUtils.StringsEqual (group.id, kConstants.SETTING_GROUP_ID_LANGUAGES, true))
					{
						// Language items added before this point are moved into the JSON-defined
						// group, which takes their label. languagesGroup then points at that
						// group, so later additions appear on the page. If nothing was added
						// earlier, the group keeps its JSON content.
						if (languagesGroup != null)
						{
							group.label = languagesGroup.label;
							foreach (SettingStruct setting in languagesGroup.settings)
								group.settings = Push (group.settings, setting);
							languagesGroup = group;
						}
					}
					else
					{
						foreach (SettingStruct setting in group.settings)
							k.guiTextDataManager.settingsPage.AddSettingsStruct (group, setting);
					}
					// Settings are sorted within each group, and the groups are sorted once all
					// are pushed.
					if (group.settings.Length > 0)
						kUtils.SelectionSort (group.settings, CompareSettingOrders);
					groups = Push (groups, group);
				}
			}
			if (groups.Length > 0)
				kUtils.SelectionSort (groups, CompareGroupOrders);

			// Texts are set before rects are reset.
			UpdateTexts ();
			UpdateRects ();
		}
	}
	
	/// <summary>
	/// Looks up the language by exact id. An unknown id adds nothing.
	/// </summary>
	public virtual void AddSettingsPageLanguageItem (String languageId)
	{
		int index = 0;
		for (index = 0; index < kData.languages.Length; index++)
		{
			if (kData.languages [index].id == languageId)
			{
				AddSettingsPageLanguageItem (kData.languages [index]);
				break;
			}
		}
	}

	public virtual SettingsGroupStruct GetLanguagesGroup ()
	{
		return languagesGroup;
	}

	/// <summary>
	/// Rebuilds the numeric labels of the font-size and skin-size toggles with the same formula
	/// CreateGroupsArray uses, matching each size to its setting by prefix plus number. The
	/// skin-size loop has no break, so every matching setting is relabelled.
	/// </summary>
	public virtual void UpdateNumericalSettings ()
	{
		int index = 0;
		int index_ = 0;
		for (index = 0; index < groups.Length; index++)
		{
			if (kUtils.StringsEqual (groups [index].id, kConstants.SETTING_GROUP_ID_FONTSIZE, true) && kJson.JsonContainsKey (kData.service, "settings/fontSizes"))
			{
				JsonData fontSizes = kData.service ["settings"] ["fontSizes"];
				for (index_ = 0; index_ < fontSizes.Count; index_++)
				{
					int fontSize = kJson.JsonToInt (fontSizes [index_]);
					for (int index__ = 0; index__ < groups [index].settings.Length; index__++)
					{
						if (groups [index].settings [index__].id == kConstants.SETTING_PREFIX_FONTSIZE + fontSize)
						{
							groups [index].settings [index__].label.SetText ((k.data == null ? fontSize.ToString () : kConverter.TextToRTL ("" + fontSize)) + kConstants.SETTING_FONTSIZE_MEASURE);
							break;
						}
					}
				}
			}
			if (kUtils.StringsEqual (groups [index].id, kConstants.SETTING_GROUP_ID_SKINSIZE, true) && kJson.JsonContainsKey (kData.service, "settings/skinSizes"))
			{
				JsonData skinSizes = kData.service ["settings"] ["skinSizes"];
				for (index_ = 0; index_ < skinSizes.Count; index_++)
				{
					int skinSize = kJson.JsonToInt (skinSizes [index_]);
					for (int index__ = 0; index__ < groups [index].settings.Length; index__++)
					{
						if (groups [index].settings [index__].id == kConstants.SETTING_PREFIX_SKINSIZE + skinSize)
							groups [index].settings [index__].label.SetText ((k.data == null ? skinSize.ToString () : kConverter.TextToRTL ("" + skinSize)) + kConstants.SETTING_SKINSIZE_MEASURE);
					}
				}
			}
		}
	}

	/// <summary>
	/// The group gets only an id and registration. It is not put in groups until CreateGroupsArray
	/// merges it.
	/// </summary>
	protected virtual void CreateLanguagesGroup ()
	{
		languagesGroup = new SettingsGroupStruct ();
		languagesGroup.id = kConstants.SETTING_GROUP_ID_LANGUAGES;
		k.guiTextDataManager.settingsPage.AddSettingsGroupStruct (languagesGroup);
	}
	
	public virtual void AddSettingsPageLanguageItem (LanguageStruct language)
	{
		int index = 0;
		if (languagesGroup == null)
			CreateLanguagesGroup ();
		// The language icon is updated and all icons are refreshed before the new setting exists.
		k.skinManager.UpdateLanguageIcon (language.id);
		UpdateIcons ();
		if (languagesGroup != null)
		{
			SettingStruct setting = new SettingStruct ();
			setting.id = kConstants.SETTING_PREFIX_LANGUAGES + language.id;
			k.guiTextDataManager.settingsPage.AddSettingsStruct (languagesGroup, setting);
			setting.label.SetText (language.caption);
			setting.data = language;
			setting.type = SettingType.Toggle;
			setting.order = language.order;
			// The default language is shown even when it is not marked visible.
			setting.visible = (language.visible || kUtils.StringsEqual (language.id, kData.defaultLanguage));
			setting.group = languagesGroup;
			setting.SetDefaultIcons ();
			setting.SetAdditionalIcon (language.flags.icon);
			Boolean settingFound = false;
			index = 0;
			// If a setting with the same id is already in the group, the new one is not pushed, so
			// a repeated call adds no duplicate row.
			while (index < languagesGroup.settings.Length)
			{
				if (kUtils.StringsEqual (languagesGroup.settings [index].id, setting.id))
				{
					settingFound = true;
					break;
				}
				index++;
			}
			if (settingFound == false)
				languagesGroup.settings = Push (languagesGroup.settings, setting);
		}
	}

	/// <summary>
	/// Applies each queued entry not yet set, once its setting exists. A true state first switches
	/// the whole group off, so one toggle ends up on. The array is emptied only when every entry is
	/// applied in the same pass. An entry marked as set in an earlier pass also keeps the array.
	/// </summary>
	public virtual void UpdatePendingSettings ()
	{
		int index = 0;
		Boolean allSettingsSet = true;
		for (index = 0; index < pendingSettings.Length; index++)
		{
			if (pendingSettings [index].hasBeenSet == false)
			{
				SettingStruct setting = GetSetting (pendingSettings [index].groupId, pendingSettings [index].id);
				if (setting != null)
				{
					if (pendingSettings [index].state == true)
						ResetSettingStates (pendingSettings [index].groupId);
					setting.SetState (pendingSettings [index].state);
					pendingSettings [index].hasBeenSet = true;
				}
				else
					allSettingsSet = false;
			}
			else
				allSettingsSet = false;
		}
		if (allSettingsSet)
			pendingSettings = new PendingSettingsStruct[0];
	}

	private void CheckSettingsResources ()
	{
		foreach (SettingsGroupStruct group in groups)
			group.CheckResources ();
	}

	protected override void Content (Boolean isRTL, Event @event)
	{
		base.Content (isRTL, @event);
		
		// A copy of the skin style, so setting fixedHeight at the end does not change the shared
		// separator style.
		GUIStyle groupSeparator = new GUIStyle (GUI.skin.GetStyle ("Settings Group Separator"));
		bool separatorDrawn = false;
		guiChangeHandled = false;

		for (int index = 0; index < groups.Length; index++)
		{
			SettingsGroupStruct group = groups [index];
			if (group.visible)
			{
				// A separator goes between visible groups, never before the first one.
				if (separatorDrawn)
					GUILayout.Box (String.Empty, GUI.skin.GetStyle ("Settings Group Separator"));
				separatorDrawn = true;
				GUILayout.BeginHorizontal ();
				// In right-to-left mode, flexible space comes first and the label is pushed to the
				// right. The toggle rows below mirror their element order the same way.
				if (isRTL)
				{
					GUILayout.FlexibleSpace ();
					GUILayout.Label (group.label.GetText (), GUI.skin.GetStyle ("Settings Group Title"));
				}
				else
				{
					GUILayout.Label(group.label.GetText(), GUI.skin.GetStyle ("Settings Group Title"));
					GUILayout.FlexibleSpace ();
				}
				GUILayout.EndHorizontal ();
				for (int index_ = 0; index_ < group.settings.Length; index_++)
				{
					SettingStruct setting = group.settings [index_];
					if (setting.visible)
					{
						if (setting.type == SettingType.Toggle)
						{
							GUILayout.BeginHorizontal (String.Empty, GUI.skin.GetStyle ("Settings Setting"));
							if (isRTL)
							{
								GUILayout.FlexibleSpace ();
								GUILayout.Label (setting.label.GetText (), GUI.skin.GetStyle ("Settings Toggle Label"));
								if (setting.iconAdditional)
									GUILayout.Box (setting.iconAdditional, GUI.skin.GetStyle ("Settings Toggle Additional Icon"));
								GUILayout.Box (setting.state ? setting.iconEnabled : setting.iconDisabled, GUI.skin.GetStyle ("Settings Toggle Icon"));
							}
							else
							{
								GUILayout.Box (setting.state ? setting.iconEnabled : setting.iconDisabled, GUI.skin.GetStyle ("Settings Toggle Icon"));
								if (setting.iconAdditional)
									GUILayout.Box (setting.iconAdditional, GUI.skin.GetStyle ("Settings Toggle Additional Icon"));
								GUILayout.Label(setting.label.GetText(), GUI.skin.GetStyle ("Settings Toggle Label"));
								GUILayout.FlexibleSpace ();
							}
							GUILayout.EndHorizontal ();
							// The rect is captured only on Repaint, where
							// GUILayoutUtility.GetLastRect returns the real layout position.
							if (setting.rect == kConstants.NULLRECT && @event.type == EventType.Repaint)
								setting.rect = GUILayoutUtility.GetLastRect ();
							// A click counts only on the captured rect, while not scrolling and
							// with the page opened. The mouse-down and mouse-up must both land on
							// the same enabled setting.
							if (setting.rect != kConstants.NULLRECT && !isScrolling && pageState == PageState.Opened)
							{
								if (setting.rect.Contains (@event.mousePosition))
								{
									settingUnder = setting;
									if (@event.type == EventType.MouseDown && @event.button == 0)
										clickedSetting = setting;
									else if (@event.type == EventType.MouseUp && @event.button == 0)
									{
										if (clickedSetting == setting && setting.enabled)
										{
											k.events.DoSettingClick (group, setting);
											clickedSetting = null;
										}
									}
								}
							}
							else
							{
								clickedSetting = null;
							}
						}
						else if (setting.type == SettingType.Slider)
						{
							GUILayout.BeginHorizontal (string.Empty, GUI.skin.GetStyle ("Settings Setting"));
							// IMGUI returns the dragged value, which is stored back each pass.
							setting.sliderValue = (float)GUILayout.HorizontalSlider (setting.sliderValue, setting.sliderMin, setting.sliderMax, GUI.skin.GetStyle ("Settings Slider"), GUI.skin.GetStyle ("Settings Slider Thumb"));
							GUILayout.EndHorizontal ();
							if (!guiChangeHandled && GUI.changed)
							{
								k.events.DoSettingChange (group, setting, setting.sliderValue);
								guiChangeHandled = true;
							}
							if (setting.rect == kConstants.NULLRECT && @event.type == EventType.Repaint)
								setting.rect = GUILayoutUtility.GetLastRect ();
							// The flag turns on when the slider consumed an event inside its rect.
							// It turns off on a later event that is neither Layout, Repaint nor
							// Used.
							if (!isMouseOverSlider)
								isMouseOverSlider = (setting.rect.Contains (@event.mousePosition) && @event.type == EventType.Used);
							else
								if (@event.type != EventType.Layout && @event.type != EventType.Repaint && @event.type != EventType.Used)
									isMouseOverSlider = false;
							// canScroll can only be cleared here, never set. Any input event used
							// by the slider blocks scrolling.
							if (@event.type != EventType.Layout && @event.type != EventType.Repaint)
								canScroll &= !(@event.type == EventType.Used);
						}
					}
				}
			}
		}
		groupSeparator.fixedHeight = 0;
		// A zero-height trailing box that uses the copied separator style.
		GUILayout.Box (String.Empty, groupSeparator, new GUILayoutOption [] {GUILayout.Height (0)});
	}

	public override void OnDisable ()
	{
		base.OnDisable ();
		// Clears the mouse references so a stale press cannot fire a click after the page is
		// re-enabled.
		clickedSetting = null;
		settingUnder = null;
	}

	public virtual void OnScreenResize (object[] @params)
	{
		// Rects are reset only after initialization, when groups exist.
		if (initialized)
			UpdateRects ();
	}

	public virtual void OnScreenOrientationChanged (object[] @params)
	{
		if (initialized)
			UpdateRects ();
	}

	public virtual void OnCameraChanged (System.Object[] @params)
	{
		// The camera control is read from @params[1]. The joystick group is shown only when that
		// camera has the JoystickNavigated flag and kGlobals.joystickAlignVisible is true. Rects
		// are not reset here.
		SettingsGroupStruct group = GetGroup (kConstants.SETTING_GROUP_ID_JOYSTICK);
		kCameraControl cameraControl = @params [1] as kCameraControl;
		if ((group != null) && (cameraControl))
			group.SetVisible (cameraControl.HasFlag (CameraFlag.JoystickNavigated) && kGlobals.joystickAlignVisible);
	}
	
	public override void OnLanguageChanged (System.Object[] @params)
	{
		// Numeric labels are rebuilt before the base language handling runs.
		UpdateNumericalSettings ();
		base.OnLanguageChanged (@params);
	}

	public override void OnSkinChanged (System.Object[] @params)
	{
		// Icons are refreshed after the base skin handling.
		base.OnSkinChanged (@params);
		UpdateIcons ();
	}

	public virtual void OnNarrationLanguagesChecked (System.Object[] @params)
	{
		UpdateIcons ();
	}

	public virtual void OnReady ()
	{
		UpdateIcons ();
	}
}
