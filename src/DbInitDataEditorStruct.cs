/*
 * Serializable wrapper holding one TextAsset reference, letting Unity serialize it as a nested
 * field.
 */
using UnityEngine;

[System.Serializable]
public class DbInitDataEditorStruct {
	public TextAsset passedDbinit;
}
