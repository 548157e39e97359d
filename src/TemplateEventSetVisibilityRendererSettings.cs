using UnityEngine;
using System.Collections;

/// <summary>
/// Materials that Set puts on the renderers, and the originals (Material[] by object path) that Reset restores.
/// </summary>
[System.Serializable]
public class TemplateEventSetVisibilityRendererSettings {
	public Material[] materials = new Material[0];
	[System.NonSerialized]
	public Hashtable defaultMaterials = new Hashtable();
}
