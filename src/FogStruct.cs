using UnityEngine;

/// <summary>
/// A camera's fog, in the terms of RenderSettings and with its defaults.
/// </summary>
[System.Serializable]
public class FogStruct {
	public bool fog = false;
	public Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public float fogDensity = 0.01f;
}
