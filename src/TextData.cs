/*
 * Holds a display text and an optional hint, filled from either a JSON object or the attributes of
 * an XML node. Values absent from the input keep their earlier values, and read failures are
 * logged instead of thrown.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using LitJson;
using Object = UnityEngine.Object;
using String = System.String;

[System.Serializable]
public class TextData{
	public string text;
	public string hint;
	public TextData (){
		this.text = kConstants.STRING_TRIPLE_DOTS;
		this.hint = kConstants.STRING_EMPTY;
	}
	public virtual void JsonToObject (JsonData jsonData){
		if ((object)jsonData != null) {
			try {
				text = kJson.JsonToString (jsonData ["text"]);
				// Turns literal backslash-n sequences from the source into real line breaks.
				text = text.Replace ("\\n", "\n");
			} catch (Exception){
				UnityEngine.Debug.LogError (kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
			}
			if (kJson.JsonContainsKey (jsonData, "hint")) {
				try {
					hint = kJson.JsonToString (jsonData ["hint"]);
					hint = hint.Replace ("\\n", "\n");
					int i = 0;
					// Each entry of HTML_TAGS is replaced by the entry at the same index in
					// HTML_UNITY_TAGS, so the two arrays must be ordered alike and the second must
					// be at least as long.
					for(;i< kConstants.HTML_TAGS.Length; i++)
						hint = hint.Replace (kConstants.HTML_TAGS [i], kConstants.HTML_UNITY_TAGS [i]);
				} catch (Exception){
					UnityEngine.Debug.LogError (kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
				}
			}
		}
	}
	/// <summary>
	/// Unlike the JSON path, XML values are stored as they are, with no line-break or tag
	/// replacement.
	/// </summary>
	public virtual void XMLToObject (XMLNode xmlNode){
		if (xmlNode != null) {
			if (xmlNode.HasAttribute ("text")) {
				try {
					text = xmlNode.attributes ["text"];
				} catch (Exception){
					UnityEngine.Debug.LogError (kLogMessages.ERR_DATA_MISSINGATTR_DATA_XML);
				}
			}
			if (xmlNode.HasAttribute ("hint")) {
				try {
					hint = xmlNode.attributes ["hint"];
				} catch (Exception){
					UnityEngine.Debug.LogError (kLogMessages.ERR_DATA_MISSINGATTR_DATA_XML);
				}
			}
		}
	}
}
