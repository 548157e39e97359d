using UnityEngine;

/// <summary>
/// The tool bar's buttons: the volume slider and the buttons of the info, related, help and settings
/// pages, each shown unless the dbinit "controls/&lt;id in lower case&gt;" ("controls/volumeSlider" for the slider) turns it off. A page button opens its page, or closes it when it is open;
/// the slider sets the volume.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ToolButtons")]
public class kToolButtons : kAsset {
	public static ToolButtonStruct[] buttons = new ToolButtonStruct[0];
	private const string VOLUME_ID = "Volume";

	public override void Initialize() {
		base.Initialize();
		buttons = new ToolButtonStruct[0];
		AddButton(VOLUME_ID, ToolButtonType.Slider, "controls/volumeSlider");
		AddButton(kConstants.TB_ID_INFO, ToolButtonType.Button, "controls/info");
		AddButton(kConstants.TB_ID_RELATED, ToolButtonType.Button, "controls/related");
		AddButton(kConstants.TB_ID_HELP, ToolButtonType.Button, "controls/help");
		AddButton(kConstants.TB_ID_SETTINGS, ToolButtonType.Button, "controls/settings");
		LoadIcons();
		EndInitialization();
	}

	/// <summary>The rects are measured again on the next draw.</summary>
	public virtual void UpdateRects() {
		foreach (ToolButtonStruct button in buttons) button.rect = kConstants.NULLRECT;
	}

	public virtual void OnToolButtonClick(object[] @params) {
		ToolButtonStruct button = @params[0] as ToolButtonStruct;
		if (button == null || button.type == ToolButtonType.Slider) return;
		string pageId = button.id.ToLower();
		if (k.pageManager == null || !k.pageManager.PageExists(pageId)) return;
		if (!button.GetState()) k.pageManager.ShowPage(pageId);
		else if (k.service.UsingOnGUI()) k.pageManager.HidePage(k.pageManager.GetPage(pageId));
		else k.control.SetPage(pageId, false);
	}

	public virtual void OnToolButtonChange(object[] @params) {
		ToolButtonStruct button = @params[0] as ToolButtonStruct;
		if (button != null && button.id == VOLUME_ID) k.control.SetVolume((float)@params[1]);
	}

	/// <summary>In the OnGUI path a page's button is on while its page is shown.</summary>
	public virtual void OnPageShow(object[] @params) {
		SetPageButtonState(@params[0] as kPage, true);
	}

	public virtual void OnPageHide(object[] @params) {
		SetPageButtonState(@params[0] as kPage, false);
	}

	public virtual void OnSkinChanged(object[] @params) {
		if (!initialized) return;
		LoadIcons();
		UpdateRects();
	}

	private void SetPageButtonState(kPage page, bool state) {
		if (page == null) return;
		foreach (ToolButtonStruct button in buttons) if (button.id.ToLower() == page.GetId().ToLower()) button.SetState(state);
	}

	private void AddButton(string id, ToolButtonType type, string visibleKey) {
		ToolButtonStruct button = new ToolButtonStruct();
		button.id = id;
		button.type = type;
		button.order = buttons.Length;
		button.visible = !kJson.JsonContainsKey(kData.dbinit, visibleKey) || kJson.JsonToBool(kJson.JsonGetData(kData.dbinit, visibleKey));
		if (type == ToolButtonType.Slider) button.sliderValue = kGlobals.volume;
		buttons = buttons.AddArrays(new ToolButtonStruct[] { button });
	}

	/// <summary>"GUI Tool Button Icon &lt;id&gt; Enabled/Disabled"; the slider also has RTL icons.</summary>
	private void LoadIcons() {
		foreach (ToolButtonStruct button in buttons) {
			string path = kConstants.TB_IMAGE_PREFIX + " " + button.id + " ";
			button.iconEnabled = k.skinManager.LoadTextureFromSkin(path + kConstants.ENABLED);
			button.iconDisabled = k.skinManager.LoadTextureFromSkin(path + kConstants.DISABLED);
			if (button.type == ToolButtonType.Slider) {
				button.iconEnabledRTL = k.skinManager.LoadTextureFromSkin(path + kConstants.ENABLED + " RTL");
				button.iconDisabledRTL = k.skinManager.LoadTextureFromSkin(path + kConstants.DISABLED + " RTL");
			}
		}
	}
}
