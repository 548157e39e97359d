/*
 * Initialize rebuilds the static icons array from the dbinit "controlIcons" object, sorts it by
 * order, and loads each icon's two textures from the current skin before marking itself
 * initialised. GetIcon, GetState and SetState search that array by id; unknown ids give null or
 * false, and SetState ignores them. The click handler flips the clicked icon's state, and a skin
 * change reloads the textures once the component is initialised. kControlBar reads the same static
 * array every OnGUI call, so it sees the changes made here.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// The control bar's icons, built from the dbinit "controlIcons" (keys order, visible, state, style),
/// in "order". A click (OnControlIconClick) flips the icon's state; what it does is up to the
/// receivers of the event.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlIcons")]
public class kControlIcons : kAsset {
	/// <summary>
	/// Static, so every reader shares the one array; Initialize replaces it rather than editing it.
	/// </summary>
	public static ControlIconStruct[] icons = new ControlIconStruct[0];

	public override void Initialize() {
		base.Initialize();
		// Starting empty keeps a second Initialize from duplicating icons, and leaves no icons
		// when dbinit has no "controlIcons" key.
		icons = new ControlIconStruct[0];
		if (kJson.JsonContainsKey(kData.dbinit, "controlIcons")) {
			foreach (KeyValuePair<string, JsonData> iconJson in kData.dbinit["controlIcons"]) {
				ControlIconStruct icon = new ControlIconStruct();
				// The JSON key is the icon's id and also names its textures and its own click
				// message.
				icon.id = iconJson.Key;
				icon.style = ControlIconStyle.Custom;
				icon.visible = true;
				// An icon without "order" keeps ControlIconStruct's default order.
				if (kJson.JsonContainsKey(iconJson.Value, "order")) icon.order = kJson.JsonToInt(iconJson.Value["order"]);
				if (kJson.JsonContainsKey(iconJson.Value, "visible")) icon.visible = kJson.JsonToBoolean(iconJson.Value["visible"]);
				if (kJson.JsonContainsKey(iconJson.Value, "state")) icon.state = kJson.JsonToBoolean(iconJson.Value["state"]);
				icons = icons.AddArrays(new ControlIconStruct[] { icon });
			}
		}
		// OrderBy is a stable sort, so icons with equal order keep their dbinit sequence.
		icons = icons.OrderBy(i => i.order).ToArray();
		// Textures are loaded before EndInitialization, so once initialised, every icon has had
		// its two loads attempted.
		LoadIcons();
		EndInitialization();
	}

	public virtual ControlIconStruct GetIcon(string id) {
		// Linear search that returns the first icon with a matching id.
		foreach (ControlIconStruct icon in icons) if (icon.id == id) return icon;
		return null;
	}

	public virtual bool GetState(string id) {
		ControlIconStruct icon = GetIcon(id);
		return icon != null && icon.state;
	}

	public virtual void SetState(string id, bool state) {
		ControlIconStruct icon = GetIcon(id);
		if (icon != null) icon.state = state;
	}

	public virtual void OnControlIconClick(object[] @params) {
		ControlIconStruct icon = @params[0] as ControlIconStruct;
		// This flip happens while OnControlIconClick is delivered. The per-id message that kEvents
		// sends next therefore sees the new state.
		if (icon != null) icon.state = !icon.state;
	}

	public virtual void OnSkinChanged(object[] @params) {
		// A skin change before initialisation is ignored, because Initialize loads the textures
		// anyway.
		if (initialized) LoadIcons();
	}

	/// <summary>"GUI Control Icon &lt;id&gt; Enabled/Disabled" from the current skin.</summary>
	private void LoadIcons() {
		foreach (ControlIconStruct icon in icons) {
			// For a Custom icon with id Sound, the path is CI_IMAGE_PREFIX + " Sound", and each
			// load then appends " " + ENABLED or " " + DISABLED.
			string path = kConstants.CI_IMAGE_PREFIX + " " + (icon.style == ControlIconStyle.Custom ? icon.id : icon.style.ToString());
			icon.iconEnabled = k.skinManager.LoadTextureFromSkin(path + " " + kConstants.ENABLED);
			icon.iconDisabled = k.skinManager.LoadTextureFromSkin(path + " " + kConstants.DISABLED);
		}
	}
}
