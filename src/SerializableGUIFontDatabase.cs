/*
 * Copies a GUIFontDatabase into serializable form, turning each font entry and each text-style
 * item into a plain serializable object that holds the same values. Setup walks the database's
 * fonts and items and appends one snapshot per entry to arrays that the constructor starts empty.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]

public class SerializableGUIFontDatabaseFont
{
	public FontStyle fontStyle;
	public Font font = null;
	
	/// <summary>
	/// The snapshot keeps a reference to the same Font asset as the source entry.
	/// </summary>
	public SerializableGUIFontDatabaseFont (GUIFontDatabaseFont guiFontDatabaseFont)
	{
		fontStyle = guiFontDatabaseFont.fontStyle;
		font = guiFontDatabaseFont.font;
	}
}

[System.Serializable]

public class SerializableGUIFontDatabaseItem
{
	public string id;
	public Font font = null;
	public int fontSize = 14;
	public Color color = Color.white;
	public FontStyle fontStyle;
	public HorizontalWrapMode horizontalOverflow;
	public VerticalWrapMode verticalOverflow;
	public bool supportRichText;
	public TextAnchor alignment;
	public float lineSpacing = 1;
	public bool resizeTextForBestFit;
	
	public SerializableGUIFontDatabaseItem (GUIFontDatabaseItem guiFontDatabaseItem)
	{
		id = guiFontDatabaseItem.id;
		font = guiFontDatabaseItem.font;
		fontSize = guiFontDatabaseItem.fontSize;
		color = guiFontDatabaseItem.color;
		fontStyle = guiFontDatabaseItem.fontStyle;
		horizontalOverflow = guiFontDatabaseItem.horizontalOverflow;
		verticalOverflow = guiFontDatabaseItem.verticalOverflow;
		supportRichText = guiFontDatabaseItem.supportRichText;
		alignment = guiFontDatabaseItem.alignment;
		lineSpacing = guiFontDatabaseItem.lineSpacing;
		resizeTextForBestFit = guiFontDatabaseItem.resizeTextForBestFit;
	}
}

[System.Serializable]

public class SerializableGUIFontDatabase : SerializableData
{
	public SerializableGUIFontDatabaseFont[] fonts;
	public SerializableGUIFontDatabaseItem[] items;

	/// <summary>
	/// Empty arrays let Setup append without a null check.
	/// </summary>
	public SerializableGUIFontDatabase ()
	{
		fonts = new SerializableGUIFontDatabaseFont[0];
		items = new SerializableGUIFontDatabaseItem[0];
	}
	
	public virtual void Setup (GUIFontDatabase _object)
	{
		for (int i = 0; i < _object.fonts.Length; i++) {
			// AddArrays returns a new array with the single new entry concatenated, so each pass
			// reallocates. Entries accumulate across calls because fonts is not cleared first; for
			// example, three fonts give a three-entry array after one Setup.
			fonts = (SerializableGUIFontDatabaseFont[])RuntimeServices.AddArrays (typeof(SerializableGUIFontDatabaseFont), fonts, new SerializableGUIFontDatabaseFont[]{new SerializableGUIFontDatabaseFont (_object.fonts [i])});
		}		
		
		// Items are collected the same way, in source order.
		for (int i = 0; i < _object.items.Length; i++) {
			items = (SerializableGUIFontDatabaseItem[])RuntimeServices.AddArrays (typeof(SerializableGUIFontDatabaseItem), items, new SerializableGUIFontDatabaseItem[]{new SerializableGUIFontDatabaseItem (_object.items [i])});
		}		
	}
	
	public virtual void Apply (GUIFontDatabase _object)
	{
	}
	
	public override void ResetTransformList ()
	{
	}
}
