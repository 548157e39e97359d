using UnityEngine;

/// <summary>
/// The flag images of a language: large, small (beside a label) and icon (menus, settings).
/// </summary>
[System.Serializable]
public class LanguageFlagsStruct {
	public Texture2D large;
	public Texture2D small;
	public Texture2D icon;
}
