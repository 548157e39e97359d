/*
 * Keeps an ordered list of hierarchy elements without duplicates. AddElement scans the array and
 * appends an element only if it is not already there, so the order of first insertion is kept.
 */
using UnityEngine;
using System;
using System.Linq;

[Serializable]
public class GUIHierarchyElementRectTransformOrder
{

	public GUIHierarchyElement[] elements;

	public GUIHierarchyElementRectTransformOrder()
	{
		elements = (new GUIHierarchyElement[]{});
	}

	public virtual void AddElement(GUIHierarchyElement element)
	{
		var alreadyExists = false;
		for (var i = 0; (i < elements.Length); i++)
		{
			if (elements[i] == element)
			{
				alreadyExists = true;
			}
		}
		if (!alreadyExists)
		{
			elements = elements.Concat(new []{element}).ToArray();
		}
	}
}
