/*
 * Plain size record for a label: width and height values computed by GUIHierarchyLabel, a one-shot
 * size request flag, and a reused TextGenerator.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchyLabelLayoutElement{
	public float maxWidth;
	public float minWidth;
	public float minHeight;
	public float preferredWidth;
	public float preferredHeight;
	public float flexibleWidth;
	public float flexibleHeight;
	public bool calculateSize;
	public TextGenerator textGenerator;
}
