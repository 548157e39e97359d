using UnityEngine;

[System.Serializable]
public class TemplateEventSetVisibilitySettings {
	public TemplateEventSetVisibilityType type = TemplateEventSetVisibilityType.GameObject;
	public TemplateEventSetVisibilityMode mode = TemplateEventSetVisibilityMode.Visible;
	public GameObject[] objects = new GameObject[0];
	public TemplateEventSetVisibilityRendererSettings rendererSettings = new TemplateEventSetVisibilityRendererSettings();
	/// <summary>
	/// The listed objects and their children, filled in Awake.
	/// </summary>
	[HideInInspector]
	public GameObject[] allObjectsChildren = new GameObject[0];
}
