/*
 * Holds a canvas together with the GraphicRaycaster and CanvasScaler found on it, an id, two
 * virtual-screen elements and an initially empty array of transferred elements, and can reorder
 * hierarchy elements.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchyCanvasData{
	public String id;
	public Canvas canvas;
	public bool usePixelPerfect;
	public bool adjustAnchoredPosition;
	public GraphicRaycaster graphicRaycaster;
	public CanvasScaler canvasScaler;
	public GUIHierarchyElement virtualScreenBase;
	public GUIHierarchyElement virtualScreen;
	public GUIHierarchyElement[] transferedElements;
	public GUIHierarchyCanvasData(Canvas _canvas, String _id, GUIHierarchyElement _virtualScreenBase, GUIHierarchyElement _virtualScreen){
		transferedElements = new GUIHierarchyElement[System.Convert.ToInt32(0)];
		id = _id;
		canvas = _canvas;
		graphicRaycaster = (GraphicRaycaster)_canvas.GetComponent(typeof(GraphicRaycaster));
		canvasScaler = (CanvasScaler)_canvas.GetComponent(typeof(CanvasScaler));
		virtualScreenBase = _virtualScreenBase;
		virtualScreen = _virtualScreen;
		adjustAnchoredPosition = System.Convert.ToBoolean(1);
	}
	/// <summary>
	/// Gives element i sibling index i, so the array order becomes the sibling order; for example,
	/// an array of three elements ends with indices 0, 1 and 2.
	/// </summary>
	virtual public void SetOrder(GUIHierarchyElement[] hierarchyElements){
		int i;
		i = System.Convert.ToInt32(0);
		while (i < (hierarchyElements).Length){
			hierarchyElements[i].SetSiblingIndex(i);
			i++;
		}
	}
}
