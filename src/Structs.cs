/*
 * Serializable data holders: one queues a SkinStruct change with a set flag, one pairs a language
 * entry with an icon texture name, and SkinStruct holds a skin's bundle, GUI skins, fonts and
 * settings, which Reset releases.
 */
#pragma warning disable 0649

using System;
using UnityEngine;

[Serializable]
public class PendingSkinChangeStruct {
	public SkinStruct skinStruct;
	public bool hasBeenSet = false;
	
	public PendingSkinChangeStruct(SkinStruct _skinStruct) {
		this.skinStruct = _skinStruct;
	}
}

[Serializable]
public class PendingIconLoadStruct {
	public LanguageStruct langStruct;
	public string iconTextureName;
	
	public PendingIconLoadStruct(LanguageStruct _langStruct, string _iconTextureName) {
		this.langStruct = _langStruct;
		this.iconTextureName = _iconTextureName;
	}
}

[Serializable]
public class SkinStruct {
	public string id;
	public string prefix;
	public string text;
	
	public int order;
	
	public AssetBundle assetBundle;
	public GUISkin skinLTR;
	public GUISkin skinRTL;
	public Font fontRegular;
	public Font fontBold;
	public LitJson.JsonData settings;
	
	public bool hasLoaded = false;
	public bool isDevelopment = false;
	
	public SkinStruct() {
		this.id = String.Empty;
		this.prefix = String.Empty;
		this.text = String.Empty;
	}
	
	public virtual void Reset() {
		this.skinLTR = null;
		this.skinRTL = null;
		this.fontRegular = null;
		this.fontBold = null;
		
		// Unity's bool conversion skips a null or destroyed bundle; Unload(false) frees the bundle
		// but keeps assets already loaded from it.
		if (this.assetBundle) {
			this.assetBundle.Unload(false);
		}
		this.assetBundle = null;
		
		// Only id is cleared; prefix, text, order and settings keep their values.
		this.id = String.Empty;
		this.hasLoaded = false;
		this.isDevelopment = false;
	}
}
