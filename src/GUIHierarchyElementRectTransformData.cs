/*
 * Serializable bundle of RectTransform values for one element: alignment, size, and the anchor,
 * offset, pivot, position, rotation and scale fields. Only the constructors set the private
 * initialized flag, which IsInitialized reports. The two-argument form leaves pivotAlignment at
 * TextAnchor's default, UpperLeft.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchyElementRectTransformData
{

	public TextAnchor alignment;
	public TextAnchor pivotAlignment;
	public Vector2 size;
	public Vector2 anchorMin;
	public Vector2 anchorMax;
	public Vector2 offsetMin;
	public Vector2 offsetMax;
	public Vector2 pivot;
	public Vector2 sizeDelta;
	public Vector2 anchoredPosition;
	public Vector3 anchoredPosition3D;
	public Vector3 localEulerAngles;
	public Vector3 localScale;
	bool initialized;

	public GUIHierarchyElementRectTransformData(TextAnchor alignment, Vector2 size)
	{
		this.alignment = alignment;
		this.size = size;
		initialized = true;
	}

	public GUIHierarchyElementRectTransformData(TextAnchor alignment, TextAnchor pivotAlignment, Vector2 size)
	{
		this.alignment = alignment;
		this.pivotAlignment = pivotAlignment;
		this.size = size;
		this.initialized = true;
	}

	public virtual bool IsInitialized()
	{
		return initialized;
	}
	
}
