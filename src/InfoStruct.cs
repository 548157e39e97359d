/*
 * Holds an item's id and its label text, and fills the id from JSON data; subclasses can override
 * the JSON loading and text methods.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class InfoStruct{
	public string					id;					// Item identifier.
	public GUITextData				label;

	private bool initialized;
	public InfoStruct () {
		if (!initialized) {
			id = string.Empty;
			initialized = true;
		}
		id = string.Empty;
		label = new GUITextData();
	}
	public InfoStruct (InfoStruct _infoStruct) {
		if (!initialized) {
			id = string.Empty;
			initialized = true;
		}
		
		id = _infoStruct.id;
		label = _infoStruct.label;
	}

	/// <summary>
	/// The id comes from _id, not from jsonData, and is set only when jsonData is non-null; the
	/// JSON contents themselves are not read here.
	/// </summary>
	public virtual void JsonToObject (string _id, JsonData jsonData) {
		if (jsonData != null) {
			try{
				id = _id;
			} catch(Exception) {
				UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
			}
		}
	}
	public virtual void SetText(string _text) {
		label.SetText(_text);
	}
	/// <summary>
	/// Reports whether the label currently holds non-empty text.
	/// </summary>
	public virtual bool HasText() {
		return !kUtils.StringEmpty(label.GetText());
	}
}
