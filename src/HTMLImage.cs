using UnityEngine;

/// <summary>
/// An img tag. width and height are 0 when the tag gives none; image is filled in once the file is loaded.
/// </summary>
[System.Serializable]
public class HTMLImage : HTMLBlock {
	public string src = string.Empty;
	public int width;
	public int height;
	public Texture2D image;
}
