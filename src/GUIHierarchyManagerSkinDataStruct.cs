/*
 * Groups a named skin with its image data manager and font database.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIHierarchyManagerSkinDataStruct{
	public String name;
	public GUIHierarchyImageDataManager imageDataManager;
	public GUIFontDatabase guiFontDatabase;
}
