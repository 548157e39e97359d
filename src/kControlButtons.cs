using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// The control bar's buttons, built from the dbinit "controlButtons" (in "order"), with their labels
/// from the language's dbinit ("controlButtons/&lt;id&gt;/text") or, for a button with a serviceLangId,
/// from the language's service data. A click (OnControlButtonClick) flips a toggle button, or makes
/// any other button the current one: the only non-toggle button in the on state.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlButtons")]
public class kControlButtons : kAsset {
	public static ControlButtonStruct[] buttons = new ControlButtonStruct[0];
	private ControlButtonStruct currentButton;

	public override void Initialize() {
		base.Initialize();
		buttons = new ControlButtonStruct[0];
		currentButton = null;
		if (kJson.JsonContainsKey(kData.dbinit, "controlButtons")) {
			foreach (KeyValuePair<string, JsonData> buttonJson in kData.dbinit["controlButtons"]) {
				ControlButtonStruct button = new ControlButtonStruct();
				button.JsonToObject(buttonJson.Key, buttonJson.Value);
				buttons = buttons.AddArrays(new ControlButtonStruct[] { button });
			}
		}
		// A stable sort, so buttons of the same order keep their JSON order.
		buttons = buttons.OrderBy(b => b.order).ToArray();
		foreach (ControlButtonStruct button in buttons) {
			AddLabel(button);
			foreach (ControlButtonStruct popupButton in button.popupButtons) AddLabel(popupButton);
		}
		UpdateTexts();
		// The start button is the current one from the beginning; its action is the scene's.
		if (kJson.JsonContainsKey(kData.dbinit, "settings/startButton")) {
			ControlButtonStruct startButton = GetButton(kJson.JsonToString(kJson.JsonGetData(kData.dbinit, "settings/startButton")));
			if (startButton != null && !startButton.toggle) SetCurrentButton(startButton);
		}
		EndInitialization();
	}

	public virtual ControlButtonStruct GetCurrentButton() {
		return currentButton;
	}

	/// <summary>The button or popup button of that id, or null.</summary>
	public virtual ControlButtonStruct GetButton(string id) {
		foreach (ControlButtonStruct button in buttons) {
			if (button.id == id) return button;
			foreach (ControlButtonStruct popupButton in button.popupButtons) if (popupButton.id == id) return popupButton;
		}
		return null;
	}

	/// <summary>A toggle takes the state; another button turned on becomes the current one.</summary>
	public virtual void SetState(string id, bool state) {
		ControlButtonStruct button = GetButton(id);
		if (button == null) return;
		if (state && !button.toggle) SetCurrentButton(button);
		else {
			button.SetState(state);
			if (!state && button == currentButton) currentButton = null;
		}
	}

	public virtual void UpdateTexts() {
		foreach (ControlButtonStruct button in buttons) {
			UpdateText(button);
			foreach (ControlButtonStruct popupButton in button.popupButtons) UpdateText(popupButton);
		}
	}

	public virtual void OnControlButtonClick(object[] @params) {
		ControlButtonStruct button = @params[0] as ControlButtonStruct;
		if (button == null || !button.IsButton()) return;
		if (button.toggle) button.SetState(!button.state);
		else SetCurrentButton(button);
	}

	public virtual void OnLanguageChanged(object[] @params) {
		if (initialized) UpdateTexts();
	}

	public virtual void OnSkinChanged(object[] @params) {
		foreach (ControlButtonStruct button in buttons) {
			button.ReloadIcons();
			button.ResetRect();
			foreach (ControlButtonStruct popupButton in button.popupButtons) popupButton.ReloadIcons();
		}
	}

	private void SetCurrentButton(ControlButtonStruct button) {
		foreach (ControlButtonStruct other in buttons) {
			if (!other.toggle && other != button && other.state) other.SetState(false);
			foreach (ControlButtonStruct popupButton in other.popupButtons) if (popupButton != button && popupButton.state) popupButton.SetState(false);
		}
		button.SetState(true);
		currentButton = button;
		kGlobals.currentButtonId = button.id;
		// The info page follows the current button's info.
		if (k.infoPage != null && k.infoPage.initialized && !kUtils.StringEmpty(button.infoId) && k.infos.GetInfo(button.infoId) != null) k.infoPage.SetInfo(k.infos.GetInfo(button.infoId));
	}

	private void AddLabel(ControlButtonStruct button) {
		if (k.guiTextDataManager != null) k.guiTextDataManager.controlBar.AddControlButtonStruct(button);
		if (button.label == null) button.label = new GUITextData();
	}

	private void UpdateText(ControlButtonStruct button) {
		if (!button.IsButton()) return;
		string text = string.Empty;
		if (!kUtils.StringEmpty(button.serviceLangId) && kJson.JsonContainsKey(kData.language.service, button.serviceLangId)) {
			JsonData data = kJson.JsonGetData(kData.language.service, button.serviceLangId);
			text = kJson.JsonContainsKey(data, "text") ? kJson.JsonToString(data["text"]) : kJson.JsonToString(data);
		} else if (kJson.JsonContainsKey(kData.language.dbinit, "controlButtons/" + button.id + "/text")) {
			text = kJson.JsonToString(kJson.JsonGetData(kData.language.dbinit, "controlButtons/" + button.id + "/text"));
		}
		button.SetText(text);
	}
}
