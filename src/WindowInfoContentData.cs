/*
 * Holds one page of the info window: an optional title and its items, built from one XML node with
 * one item per child node. Setup can run again on the same object: existing items are re-set up in
 * place, extra children are appended, and itemOrder goes back to natural order.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable()]
public class WindowInfoContentData
{
	public TextRenderData title;
	public WindowInfoItemData[] items;
	public int[] itemOrder;
	
	protected string[] ATTR_CONTENT_TITLE;
	
	protected TextRenderData tempTextData;
	
	public WindowInfoContentData(XMLNode contentNode, int[] indexList, WindowBase windowBase)
	{
		title = new TextRenderData();
		items = new WindowInfoItemData[0];
		itemOrder = new int[0];
		
		ATTR_CONTENT_TITLE = new string[]{"title", "cim"};
		
		Setup(contentNode, indexList, windowBase);
	}
	
	public virtual void Setup(XMLNode contentNode, int[] indexList, WindowBase windowBase)
	{
		int i;
		
		// The result is the name of the first listed attribute present on the node ("title" before
		// "cim"), or empty if neither is present. That name goes to AddText together with the
		// index path.
		string titleText = GetAppropriateAttribute(ATTR_CONTENT_TITLE, contentNode);
		if(titleText != string.Empty)
		{
			tempTextData = windowBase.AddText(titleText, indexList);
			if(tempTextData != null)
				title.Setup(tempTextData.text, tempTextData.multiLanguage);
		}
		
		for(i=0; i<contentNode.children.Length; i++)
		{
			// Items that already exist are reused and keep their position. Items are never removed
			// when there are fewer children.
			if(i < items.Length)
			{
				items[i].Setup(contentNode.children[i], new List<int>(indexList){i}.ToArray(), windowBase);
				itemOrder[i] = i;
			}
			else
			{
				items = new List<WindowInfoItemData>(items){new WindowInfoItemData(contentNode.children[i], new List<int>(indexList){i}.ToArray(), windowBase)}.ToArray();
				itemOrder = new List<int>(itemOrder){i}.ToArray();
			}
		}
	}
	
	public virtual string GetAppropriateAttribute(string[] attributes, XMLNode contentNode)
	{
		foreach(string attributeId in attributes)
			if(contentNode.HasAttribute(attributeId))
				return attributeId;
		return string.Empty;
	}
}
