/*
 * Holds one layout row: a display id and one item per child of the XML node, each given the row's
 * index path plus its own position.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable()]
public class WindowLayoutDataRowStruct
{
	[HideInInspector()]
	public string id;
	public WindowLayoutDataItemStruct[] items;
	
	public WindowLayoutDataRowStruct(XMLNode contentNode, int[] indexList, WindowBase windowBase)
	{
		Setup(contentNode, indexList, windowBase);
	}
	
	public virtual void Setup(XMLNode contentNode, int[] indexList, WindowBase windowBase)
	{
		int i;
		
		// The id is the last index plus one; for example, the index path {0,2} gives "row #3".
		id = "row #" + (indexList[indexList.Length-1] + 1);
		// Every Setup starts from an empty array, so the items are rebuilt from the current
		// children.
		items = new WindowLayoutDataItemStruct[0];
		
		for(i=0; i<contentNode.children.Length; i++)
		{
			if(i < items.Length)
				items[i].Setup(contentNode.children[i], new List<int>(indexList){i}.ToArray(), windowBase);
			else
				items = new List<WindowLayoutDataItemStruct>(items){new WindowLayoutDataItemStruct(contentNode.children[i], new List<int>(indexList){i}.ToArray(), windowBase)}.ToArray();
		}
	}
}
