using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The settings that the pages, bars and tools set: each keeps its state in kGlobals and tells the
/// managers it concerns. SetLanguage loads the language's data (dbinit, service JSON, data.xml and
/// flags from languages/&lt;id&gt;/ of the data folder) and raises OnLanguageChanged(previous, new)
/// when it is there; the other languages of the dbinit list load after the first one.
/// </summary>
public class kControl : kAsset {
	public const string LANGUAGE_FOLDER = "languages/";
	public const string FILENAME_LANGUAGE_DBINIT = "dbinit.json";
	public const string FILENAME_LANGUAGE_SERVICE = "service.json";
	public const string FILENAME_LANGUAGE_DATA_XML = "data/data.xml";
	public const string FILENAME_FLAG_LARGE = "flag_large.png";
	public const string FILENAME_FLAG_SMALL = "flag_small.png";
	public const string FILENAME_FLAG_ICON = "flag_icon.png";

	public ControlAutomatedStruct automated = new ControlAutomatedStruct();

	private List<PendingLanguageDataLoad> pendingLanguages = new List<PendingLanguageDataLoad>();
	private bool otherLanguagesRequested = false;
	private bool loadingLanguages = false;
	private string requestedLanguageId = string.Empty;
	private int listedLanguages = 0;

	/// <summary>
	/// The settings page and the popup menu list each language as it loads: before they read their
	/// configuration (which takes the languages listed so far) or into the group and menu item built from it.
	/// </summary>
	public virtual void Update() {
		if (listedLanguages >= kData.languages.Length) return;
		for (; listedLanguages < kData.languages.Length; listedLanguages++) {
			if (k.settingsPage) k.settingsPage.AddSettingsPageLanguageItem(kData.languages[listedLanguages].id);
			if (k.popupMenu) k.popupMenu.AddPopupMenuLanguageItem(kData.languages[listedLanguages].id);
		}
	}

	// ---- language ----

	/// <summary>
	/// A loaded language is switched to at once; another is loaded first (ahead of the languages
	/// still waiting).
	/// </summary>
	public virtual void SetLanguage(string languageId) {
		if (kUtils.StringEmpty(languageId)) return;
		requestedLanguageId = languageId.Trim().ToLower();
		LanguageStruct language = GetLoadedLanguage(requestedLanguageId);
		if (language != null) {
			ApplyLanguage(language);
			return;
		}
		QueueLanguage(requestedLanguageId, true);
		if (!otherLanguagesRequested && kJson.JsonContainsKey(kData.dbinit, "settings/languages")) {
			otherLanguagesRequested = true;
			JsonData list = kData.dbinit["settings"]["languages"];
			for (int i = 0; i < list.Count; i++) QueueLanguage(kJson.JsonToString(list[i]), false);
		}
		if (!loadingLanguages) StartCoroutine(LoadLanguages());
	}

	protected virtual LanguageStruct GetLoadedLanguage(string languageId) {
		for (int i = 0; i < kData.languages.Length; i++) {
			if (kUtils.StringsEqual(kData.languages[i].id, languageId)) return kData.languages[i];
		}
		return null;
	}

	protected virtual void QueueLanguage(string languageId, bool first) {
		PendingLanguageDataLoad pending = new PendingLanguageDataLoad(languageId);
		if (GetLoadedLanguage(pending.langId) != null) return;
		for (int i = 0; i < pendingLanguages.Count; i++) {
			if (pendingLanguages[i].langId == pending.langId) {
				if (!first) return;
				pending = pendingLanguages[i];
				pendingLanguages.RemoveAt(i);
				break;
			}
		}
		pendingLanguages.Insert(first ? 0 : pendingLanguages.Count, pending);
	}

	/// <summary>
	/// One language at a time, in queue order; each loaded language is listed in kData.languages,
	/// and the requested one becomes the current language.
	/// </summary>
	protected virtual IEnumerator LoadLanguages() {
		loadingLanguages = true;
		while (pendingLanguages.Count > 0) {
			PendingLanguageDataLoad pending = pendingLanguages[0];
			LanguageStruct language = new LanguageStruct();
			yield return StartCoroutine(LoadLanguage(pending, language));
			pendingLanguages.RemoveAt(0);
			if (GetLoadedLanguage(language.id) == null) {
				kData.languages = (LanguageStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LanguageStruct), kData.languages, new LanguageStruct[] { language });
			}
			if (language.id == requestedLanguageId) ApplyLanguage(language);
		}
		loadingLanguages = false;
	}

	protected virtual IEnumerator LoadLanguage(PendingLanguageDataLoad pending, LanguageStruct language) {
		string folder = LANGUAGE_FOLDER + pending.langId + "/";
		language.id = pending.langId;
		language.caption = pending.langId;
		language.order = kData.languages.Length;
		if (kJson.JsonContainsKey(kData.dbinit, "settings/allowedLanguages")) language.visible = kData.ListContains(kData.dbinit["settings"]["allowedLanguages"], pending.langId);

		yield return StartCoroutine(Load(pending.dbinitData, folder + FILENAME_LANGUAGE_DBINIT, true));
		language.dbinit = ToJson(pending.dbinitData, kLogMessages.ERR_DATA_FORMATERROR_DBINIT);
		yield return StartCoroutine(Load(pending.serviceData, folder + FILENAME_LANGUAGE_SERVICE, true));
		language.service = ToJson(pending.serviceData, kLogMessages.ERR_DATA_MISSINGKEY_SERVICE);
		yield return StartCoroutine(Load(pending.xmlData, folder + FILENAME_LANGUAGE_DATA_XML, false));
		if (pending.xmlData.loaded) {
			try { language.dataXML = kXML.Parse(pending.xmlData.GetDownload().text); }
			catch (System.Exception e) { k.events.DoDataLoadError(folder + FILENAME_LANGUAGE_DATA_XML, e.Message); }
		}
		if (language.dataXML == null) language.dataXML = new XMLNode();
		if (kJson.JsonContainsKey(language.service, "caption")) language.caption = kJson.JsonToString(language.service["caption"]);

		yield return StartCoroutine(Load(pending.flagLargeData, folder + FILENAME_FLAG_LARGE, false));
		if (pending.flagLargeData.loaded) language.flags.large = pending.flagLargeData.GetDownload().texture;
		yield return StartCoroutine(Load(pending.flagSmallData, folder + FILENAME_FLAG_SMALL, false));
		if (pending.flagSmallData.loaded) language.flags.small = pending.flagSmallData.GetDownload().texture;
		yield return StartCoroutine(Load(pending.flagIconData, folder + FILENAME_FLAG_ICON, false));
		if (pending.flagIconData.loaded) language.flags.icon = pending.flagIconData.GetDownload().texture;
	}

	/// <summary>
	/// A failed required file is reported with DoDataLoadError; a missing optional one (data.xml,
	/// flags) is left out.
	/// </summary>
	protected virtual IEnumerator Load(PendingLanguageData data, string path, bool required) {
		string url = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(path));
		data.SetDownload(k.downloadManager.CreateDownload(url));
		yield return StartCoroutine(data.GetDownload().WaitForDownload());
		data.progress = 1f;
		data.loaded = string.IsNullOrEmpty(data.GetDownload().error);
		if (!data.loaded && required) {
			k.events.DoDataLoadError(url, data.GetDownload().error);
			k.dataSource.SetLoadingState(DataLoadingState.Error);
			Debug.LogError(kLogMessages.ERR_DATA_LOADERROR_LANGUAGE + " (" + url + ")", this);
		}
	}

	private JsonData ToJson(PendingLanguageData data, string formatError) {
		if (!data.loaded) return null;
		try {
			return JsonMapper.ToObject(kJson.CleanJsonDataString(data.GetDownload().text));
		} catch (System.Exception) {
			Debug.LogError(formatError, this);
			return null;
		}
	}

	protected virtual void ApplyLanguage(LanguageStruct language) {
		string previous = kData.language != null ? kData.language.id : string.Empty;
		kData.language = language;
		kData.service = language.service;
		kGlobals.languageId = language.id;
		if (kData.secondaryLanguage == null) kData.secondaryLanguage = GetLoadedLanguage(kGlobals.secondaryLanguageId);
		MarkSetting(kConstants.SETTING_GROUP_ID_LANGUAGES, kConstants.SETTING_PREFIX_LANGUAGES + language.id);
		if (previous != language.id) k.events.DoCustomEvent("OnLanguageChanged", previous, language.id);
		// The tool bar slides out and back in with the new language's title.
		if (previous != language.id && k.toolBar) k.toolBar.Change();
	}

	/// <summary>
	/// The language that the labels' flags swap to (a loaded one): OnSecondaryLanguageChanged(previous, new).
	/// </summary>
	public virtual void SetSecondaryLanguage(string languageId) {
		LanguageStruct language = GetLoadedLanguage(languageId);
		if (language == null || language == kData.secondaryLanguage) return;
		string previous = kData.secondaryLanguage != null ? kData.secondaryLanguage.id : string.Empty;
		kData.secondaryLanguage = language;
		kGlobals.secondaryLanguageId = language.id;
		k.events.DoCustomEvent("OnSecondaryLanguageChanged", previous, language.id);
	}

	/// <summary>
	/// A settings-page language item (Languages_&lt;id&gt;) switches to that language, a font-size
	/// item (FontSize_&lt;percent&gt;) sets the labels' font size; on the OnGUI path a skin item
	/// (Skins_&lt;id&gt;) and a skin-size item (SkinSize_&lt;percent&gt;) switch the skin (the uGUI
	/// layout switches its own).
	/// </summary>
	public virtual void OnSettingClick(object[] @params) {
		SettingStruct setting = @params[1] as SettingStruct;
		if (setting == null || setting.id == null) return;
		if (setting.id.StartsWith(kConstants.SETTING_PREFIX_LANGUAGES)) SetLanguage(setting.id.Substring(kConstants.SETTING_PREFIX_LANGUAGES.Length));
		// A font-size item (FontSize_<percent>) sizes the labels' texts.
		else if (setting.id.StartsWith(kConstants.SETTING_PREFIX_FONTSIZE) && k.textManager) k.textManager.SetRelativeFontSize(System.Convert.ToSingle(setting.data));
		else if (setting.id.StartsWith(kConstants.SETTING_PREFIX_SKINS) && k.service.UsingOnGUI()) k.skinManager.SetSkin((string)setting.data, kGlobals.skinSize);
		else if (setting.id.StartsWith(kConstants.SETTING_PREFIX_SKINSIZE) && k.service.UsingOnGUI()) k.skinManager.SetSkin(kGlobals.skinId, System.Convert.ToSingle(setting.data) / 100f);
	}

	/// <summary>
	/// Marks the skin, the skin size and the text size (which the skin size scales) on the settings
	/// page: at start (when the skin has loaded) and on a skin change.
	/// </summary>
	public virtual void MarkSkinSettings() {
		MarkSetting(kConstants.SETTING_GROUP_ID_SKINS, kConstants.SETTING_PREFIX_SKINS + kGlobals.skinId);
		MarkSetting(kConstants.SETTING_GROUP_ID_SKINSIZE, kConstants.SETTING_PREFIX_SKINSIZE + Mathf.RoundToInt(kGlobals.skinSize * 100));
		MarkSetting(kConstants.SETTING_GROUP_ID_FONTSIZE, kConstants.SETTING_PREFIX_FONTSIZE + Mathf.RoundToInt(kGlobals.fontSize));
	}

	/// <summary>
	/// The settings page marks the item of a setting's current value alone in its group; before the
	/// page has built that item (at start) the page queues the mark and applies it when it has.
	/// </summary>
	protected virtual void MarkSetting(string groupId, string settingId) {
		if (!k.settingsPage) return;
		k.settingsPage.ResetSettingStates(groupId);
		k.settingsPage.SetSettingState(groupId, settingId, true);
	}

	/// <summary>
	/// The popup menu's language submenu (Languages_&lt;id&gt;) switches the language, or with its
	/// right icon (the secondary flag) the secondary language; its text-size submenu (Texts_&lt;percent&gt;)
	/// sizes the labels' texts; its text-mode submenu (the mode's name) sets the text mode.
	/// </summary>
	public virtual void OnSubmenuItemClick(object[] @params) {
		PopupMenuItemStruct item = @params[0] as PopupMenuItemStruct;
		SubmenuItemStruct submenuItem = @params[1] as SubmenuItemStruct;
		if (submenuItem == null || submenuItem.id == null) return;
		if (submenuItem.id.StartsWith(kConstants.SMI_PREFIX_LANGUAGES) && @params.Length > 2 && @params[2] is SubmenuItemRegion && (SubmenuItemRegion)@params[2] == SubmenuItemRegion.IconRight) SetSecondaryLanguage(submenuItem.id.Substring(kConstants.SMI_PREFIX_LANGUAGES.Length));
		else if (submenuItem.id.StartsWith(kConstants.SMI_PREFIX_LANGUAGES)) SetLanguage(submenuItem.id.Substring(kConstants.SMI_PREFIX_LANGUAGES.Length));
		else if (submenuItem.id.StartsWith(kConstants.SMI_PREFIX_TEXTS) && k.textManager) k.textManager.SetRelativeFontSize(System.Convert.ToSingle(submenuItem.data));
		else if (item != null && item.id == kConstants.PMI_ID_TEXTMODE && k.textManager) k.textManager.SetTextMode(k.textManager.TextModeStringToEnum(submenuItem.id));
	}

	// ---- the other settings ----

	public virtual void SetTextMode(TextMode textMode, SenderType sender) {
		kGlobals.textMode = textMode;
		UpdatePopupMenuTextMode(textMode);
	}

	/// <summary>
	/// Marks the popup menu's text-mode submenu item of this mode (its id is the mode's name).
	/// </summary>
	public virtual void UpdatePopupMenuTextMode(TextMode textMode) {
		if (!k.popupMenu || !k.textManager) return;
		PopupMenuItemStruct item = k.popupMenu.GetItem(kConstants.PMI_ID_TEXTMODE);
		if (item == null) return;
		string modeId = k.textManager.TextModeEnumToString(textMode);
		for (int i = 0; i < item.submenu.Length; i++) {
			if (item.submenu[i] != null) item.submenu[i].SetState(kUtils.StringsEqual(item.submenu[i].id, modeId));
		}
	}

	public virtual void SetFontSize(float fontSize, SenderType sender) {
		kGlobals.fontSize = fontSize;
		MarkSetting(kConstants.SETTING_GROUP_ID_FONTSIZE, kConstants.SETTING_PREFIX_FONTSIZE + Mathf.RoundToInt(fontSize));
	}

	/// <summary>
	/// Opens or closes a page through the page manager; the page id follows.
	/// </summary>
	public virtual void SetPage(string pageId, bool open) {
		if (k.pageManager) {
			kPage page = k.pageManager.GetPage(pageId);
			if (open && page) k.pageManager.ShowPage(page);
			else if (!open && page) k.pageManager.HidePage(page);
		}
		SetPage(pageId, open, SenderType.Value);
	}

	/// <summary>
	/// Records a page change that the page manager made.
	/// </summary>
	public virtual void SetPage(string pageId, bool open, SenderType sender) {
		if (open) kGlobals.pageId = pageId;
		else if (kGlobals.pageId == pageId) kGlobals.pageId = string.Empty;
	}

	public virtual void SetFullScreen(bool fullScreen) {
		if (kGlobals.fullScreen == fullScreen) return;
		kGlobals.fullScreen = fullScreen;
		// On the OnGUI path the tool bar slides out and back here (the control bar follows kGlobals.fullScreen,
		// the uGUI layout hides its own bars).
		if (k.service.UsingOnGUI() && k.toolBar) {
			if (fullScreen) k.toolBar.Hide();
			else StartCoroutine(k.toolBar.Show());
		}
		k.events.DoFullScreen(fullScreen);
	}

	/// <summary>
	/// Drawing opens the draw tool (its toolbar, and draw mode in full screen) or closes it.
	/// </summary>
	public virtual void SetDrawing(bool drawing) {
		if (kGlobals.drawing == drawing) return;
		kGlobals.drawing = drawing;
		if (drawing) k.drawTool.Show();
		else k.drawTool.Hide();
	}

	/// <summary>
	/// Screenshot mode: the screenshot tool shows or hides its panel (the take-screenshot button);
	/// leaving it restores the label colours, which raises OnScreenshotModeDisabled.
	/// OnScreenshotModeEnabled has already gone out (kTextManager.SetScreenshotColors) when the tool
	/// turns the mode on, so it is not sent again here.
	/// </summary>
	public virtual void SetScreenshot(bool screenshot) {
		if (kGlobals.screenshot == screenshot) return;
		kGlobals.screenshot = screenshot;
		k.screenshotTool.SetScreenshotMode(screenshot);
	}

	public virtual void SetTexts(bool texts) {
		kGlobals.texts = texts;
	}

	public virtual void SetVolume(float volume) {
		kGlobals.volume = volume;
		AudioListener.volume = volume;
	}

	public virtual void SetRotating(bool rotating) {
		kGlobals.rotating = rotating;
	}

	public virtual void SetPopupMenuVisible(bool visible, SenderType sender) {
		kGlobals.popupMenuVisible = visible;
	}

	/// <summary>
	/// A quiz window is in the scene.
	/// </summary>
	public virtual bool IsQuizAvailable() {
		return FindObjectOfType(typeof(WindowQuiz)) != null;
	}
}
