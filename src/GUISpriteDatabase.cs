/*
 * Holds inspector settings for a sprite database: the collected items, one-shot flags, LTR and RTL
 * GUISkins, directory paths and an image data manager. The only method shown is an empty Main.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
[ExecuteInEditMode]
public class GUISpriteDatabase : MonoBehaviour {
//variables

	public GUISpriteDatabaseItem[] items = new GUISpriteDatabaseItem[0];
	public bool updateItemData;
	public bool loadAllSprites;
	public SpriteManager spriteManager;
	public GUISkin skinLTR;
	public GUISkin skinRTL;
	public string[] dirPaths;
	public bool updateSpriteBorders;
	public GUIHierarchyImageDataManager imageDataManager;
	public bool updateImageDataManager;
	
	private Hashtable idTable;
	private string skinId = "Default";
	public string[] strippedIds = new string[0];
	
	/// <summary>
	/// These are the state and direction words that also appear, with a leading space, among the
	/// suffixes removed by TrimImageName.
	/// </summary>
	private string[] keyWords = new string[]{
		"Disabled",
		"Enabled",
		"Active",
		"Normal",
		"LTR",
		"RTL",
		"Hover",
	};

//functions

	public virtual void Main(){}
}
