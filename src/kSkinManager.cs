using UnityEngine;

/// <summary>
/// Loads the skin: its GUISkins (left-to-right and right-to-left), fonts and images, from the
/// skin's folder under Resources (skinsFolder/&lt;skin id&gt;/, where a folder named after the size,
/// such as "200", holds the images drawn for that size). The development skin takes its images
/// from the plain Resources folders with developmentSkinPrefix instead.
/// </summary>
public class kSkinManager : kAsset {
	public static SkinStruct skin = new SkinStruct();
	public static string skinId = kConstants.SKIN_DEFAULT_ID;

	public string skinsFolder = "Skins";
	/// <summary>
	/// The skins offered in the settings.
	/// </summary>
	public string[] skins = new string[] { kConstants.SKIN_DEFAULT_ID };
	/// <summary>
	/// The sizes offered in the settings, in percent.
	/// </summary>
	public int[] skinSizes = new int[] { 100, 150, 200 };
	public bool developmentSkin = false;
	public string developmentSkinPrefix = string.Empty;

	/// <summary>
	/// Loads the skin that kGlobals.skinId names.
	/// </summary>
	public override void Initialize() {
		base.Initialize();
		SetSkin(kGlobals.skinId, kGlobals.skinSize);
		EndInitialization();
	}

	/// <summary>
	/// A skin and size (kGlobals.skinSize 1.5 for 150 %): its assets are loaded, the managers
	/// rescale and take its icons and styles on OnSkinChanged, and the settings page marks both.
	/// </summary>
	public virtual void SetSkin(string id, float size) {
		kGlobals.skinId = id;
		kGlobals.skinSize = size;
		LoadSkin(id);
		k.events.DoCustomEvent("OnSkinChanged");
		if (k.control) k.control.MarkSkinSettings();
	}

	public virtual void LoadSkin(string id) {
		skin.Reset();
		skin.id = id;
		skinId = id;
		skin.isDevelopment = developmentSkin;
		if (kJson.JsonContainsKey(kData.service, "skins/" + id + "/text")) skin.text = kJson.JsonToString(kData.service["skins"][id]["text"]);
		skin.skinLTR = LoadAsset("GUISkin", typeof(GUISkin)) as GUISkin;
		if (skin.skinLTR == null) skin.skinLTR = new GUISkin();
		skin.skinRTL = LoadAsset("GUISkin RTL", typeof(GUISkin)) as GUISkin;
		if (skin.skinRTL == null) skin.skinRTL = skin.skinLTR;
		skin.fontRegular = LoadAsset("Font Regular", typeof(Font)) as Font;
		skin.fontBold = LoadAsset("Font Bold", typeof(Font)) as Font;
		if (skin.fontRegular == null) skin.fontRegular = skin.skinLTR.font;
		if (skin.fontBold == null) skin.fontBold = skin.fontRegular;
		skin.hasLoaded = true;
		k.skin = GetCurrentGUISkin();
	}

	/// <summary>
	/// An asset of the current skin: from its folder for the current size first, then from the
	/// skin's folder; null if neither has it.
	/// </summary>
	public virtual Object LoadAsset(string name, System.Type type) {
		string folder = skinsFolder + "/" + skin.id + "/";
		Object asset = Resources.Load(folder + GetCurrentSkinSize() + "/" + name, type);
		if (asset == null) asset = Resources.Load(folder + name, type);
		return asset;
	}

	public virtual Texture2D LoadTextureFromSkin(string name) {
		if (developmentSkin) return Resources.Load(kConstants.SKIN_GUI_MISC + "/" + developmentSkinPrefix + name, typeof(Texture2D)) as Texture2D;
		return LoadAsset(skin.prefix + name, typeof(Texture2D)) as Texture2D;
	}

	/// <summary>
	/// The GUISkin for the direction of the current language.
	/// </summary>
	public virtual GUISkin GetCurrentGUISkin() {
		return k.data != null && k.data.IsRightToLeft() ? skin.skinRTL : skin.skinLTR;
	}

	public virtual string GetCurrentSkinBaseId() {
		return skin.id;
	}

	/// <summary>
	/// The current size in percent (kGlobals.skinSize 1.5 gives 150).
	/// </summary>
	public virtual int GetCurrentSkinSize() {
		return Mathf.RoundToInt(kGlobals.skinSize * 100);
	}

	public virtual string[] GetAvailableSkins() {
		return skins;
	}

	public virtual int[] GetAvailableSkinSizes() {
		return skinSizes;
	}

	/// <summary>
	/// A language that has no icon yet takes the skin's flag icon ("Icon flag_&lt;id&gt;").
	/// </summary>
	public virtual void UpdateLanguageIcon(string languageId) {
		for (int i = 0; i < kData.languages.Length; i++) {
			LanguageStruct language = kData.languages[i];
			if (language.id != languageId || language.flags.icon != null) continue;
			language.flags.icon = LoadAsset(skin.prefix + "Icon flag_" + languageId, typeof(Texture2D)) as Texture2D;
		}
	}

	/// <summary>
	/// k.skin follows the direction of the language.
	/// </summary>
	public virtual void OnLanguageChanged(object[] @params) {
		if (skin.hasLoaded) k.skin = GetCurrentGUISkin();
	}
}
