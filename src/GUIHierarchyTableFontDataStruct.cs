/*
 * Table text style: id, size, color, style and alignment, plus a cached font database item.
 */
using System;

[Serializable]
public class GUIHierarchyTableFontDataStruct
{	
	public string id;
	
	public int fontSize = 14;
	public UnityEngine.Color color = UnityEngine.Color.white;
	public UnityEngine.FontStyle fontStyle;
	public UnityEngine.TextAnchor alignment;
	
	public GUIFontDatabaseItem fontDatabaseItem;
	
	public GUIHierarchyTableFontDataStruct()
	{
	
	}
	
	/// <summary>
	/// The copy shares the same fontDatabaseItem reference as its source.
	/// </summary>
	public GUIHierarchyTableFontDataStruct(GUIHierarchyTableFontDataStruct fontData)
	{
		id = fontData.id;
		fontSize = fontData.fontSize;
		color = fontData.color;
		fontStyle = fontData.fontStyle;
		alignment = fontData.alignment;
		fontDatabaseItem = fontData.fontDatabaseItem;
	}
	
	/// <summary>
	/// Drafts carry no fontDatabaseItem, so the cached item is kept even when the style changes.
	/// </summary>
	public virtual void UseDraft(GUIHierarchyTableFontDataDraftStruct draft)
	{
		id = draft.id;
		fontSize = draft.fontSize;
		color = draft.color;
		fontStyle = draft.fontStyle;
		alignment = draft.alignment;
	}
	
	public virtual GUIHierarchyTableFontDataDraftStruct GetDraft()
	{
		GUIHierarchyTableFontDataDraftStruct result = new GUIHierarchyTableFontDataDraftStruct();
		
		result.id = id;
		result.fontSize = fontSize;
		result.color = color;
		result.fontStyle = fontStyle;
		result.alignment = alignment;
		
		return result;
	}
	
	/// <summary>
	/// Builds a new item on each call, with overflow enabled in both directions, no rich text, line
	/// spacing 1 and no best-fit resizing. The font is looked up by fontStyle alone and stays unset
	/// when manager is null.
	/// </summary>
	public virtual GUIFontDatabaseItem GetGUIFontDatabaseItem(GUIHierarchyManager manager)
	{
		GUIFontDatabaseItem result = new GUIFontDatabaseItem();
		
		result.id = id;
		if(manager != null)
		result.font = manager.guiFontDatabase.GetFont(fontStyle);
		result.fontSize = fontSize;
		result.color = color;
		result.fontStyle = fontStyle;
		result.horizontalOverflow = UnityEngine.HorizontalWrapMode.Overflow;
		result.verticalOverflow = UnityEngine.VerticalWrapMode.Overflow;
		result.supportRichText = false;
		result.alignment = alignment;
		result.lineSpacing = 1; 
		result.resizeTextForBestFit = false;
		
		return result;
	}
}
