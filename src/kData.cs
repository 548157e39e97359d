using LitJson;

/// <summary>
/// The project's data: the dbinit and service JSON, the languages with their loaded data (the
/// current, the secondary and the default one) and the scene id.
/// </summary>
public class kData : kAsset {
	public static JsonData dbinit;
	public static JsonData service;
	public static LanguageStruct language;
	public static LanguageStruct secondaryLanguage;
	public static LanguageStruct[] languages = new LanguageStruct[0];
	public static string defaultLanguage = string.Empty;
	public static string sceneId = string.Empty;
	public static ConfigStruct config = new ConfigStruct();

	public string languageId {
		get { return language != null ? language.id : string.Empty; }
	}

	public string secondaryLanguageId {
		get { return secondaryLanguage != null ? secondaryLanguage.id : string.Empty; }
	}

	public virtual void SetSceneId(string id) {
		sceneId = id;
	}

	/// <summary>
	/// The default language is the requested one (kGlobals.languageId) when the dbinit lists it
	/// and it is allowed, else the first allowed language of the list.
	/// </summary>
	public virtual void SetupDefaultLanguage() {
		if (!kJson.JsonContainsKey(dbinit, "settings/languages")) return;
		JsonData list = dbinit["settings"]["languages"];
		JsonData allowed = null;
		if (kJson.JsonContainsKey(dbinit, "settings/allowedLanguages")) allowed = dbinit["settings"]["allowedLanguages"];
		else if (kJson.JsonContainsKey(service, "settings/allowedLanguages")) allowed = service["settings"]["allowedLanguages"];
		defaultLanguage = string.Empty;
		for (int i = 0; i < list.Count; i++) {
			string id = kJson.JsonToString(list[i]);
			if (allowed != null && allowed.IsArray && !ListContains(allowed, id)) continue;
			if (defaultLanguage == string.Empty || id == kGlobals.languageId) defaultLanguage = id;
			if (id == kGlobals.languageId) break;
		}
	}

	public virtual bool IsRightToLeft() {
		return IsRightToLeft(TextLanguageMode.Primary);
	}

	/// <summary>
	/// The languages written right to left are listed in the dbinit settings
	/// ("settings/rightToLeftLanguages").
	/// </summary>
	public virtual bool IsRightToLeft(TextLanguageMode mode) {
		LanguageStruct lang = mode == TextLanguageMode.Secondary ? secondaryLanguage : language;
		return lang != null && kJson.JsonContainsKey(dbinit, "settings/rightToLeftLanguages") && ListContains(dbinit["settings"]["rightToLeftLanguages"], lang.id);
	}

	/// <summary>
	/// The current language is written in Latin letters: its caption (its own name) has no letter
	/// of another script.
	/// </summary>
	public virtual bool IsLatin() {
		if (language == null || language.caption == null) return true;
		foreach (char c in language.caption) {
			if (char.IsLetter(c) && c > '\u024F') return false;
		}
		return true;
	}

	public static bool ListContains(JsonData list, string id) {
		if (list == null || !list.IsArray) return false;
		for (int i = 0; i < list.Count; i++) {
			if (kUtils.StringsEqual(kJson.JsonToString(list[i]), id)) return true;
		}
		return false;
	}
}
