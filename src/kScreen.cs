using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps kScreen.rect, the area that the GUI uses: between the OnGUI tool bar and control bar, or the
/// virtual screen that the uGUI layout reports between its bars. Also scales control button thumbnails.
/// </summary>
public class kScreen : kAsset {
	public static kScreenRect rect = new kScreenRect(0, 0, Screen.width, Screen.height);

	private bool hasVirtualScreenRect;

	public virtual void Update() {
		if (!hasVirtualScreenRect) rect.Set(0, k.toolBar ? (int)k.toolBar.GetRect().yMax : 0, Screen.width, k.controlBar ? k.controlBar.GetTop() : Screen.height);
	}

	/// <summary>
	/// The offset holds the edges of the virtual screen in screen pixels, top-origin.
	/// </summary>
	public virtual void SetVirtualScreenRect(RectOffset offset) {
		hasVirtualScreenRect = true;
		rect.Set(offset.left, offset.top, offset.right, offset.bottom);
	}

	/// <summary>
	/// Replaces the button's thumbnail with a copy scaled to width x height, on the next frame.
	/// </summary>
	public virtual void AsyncScaleThumbnail(ControlButtonStruct button, int width, int height) {
		StartCoroutine(ScaleThumbnail(button, width, height));
	}

	protected virtual IEnumerator ScaleThumbnail(ControlButtonStruct button, int width, int height) {
		yield return null;
		Texture2D source = button.thumbnail;
		if (source == null || width <= 0 || height <= 0) yield break;
		Texture2D scaled = new Texture2D(width, height);
		scaled.name = source.name;
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				scaled.SetPixel(x, y, source.GetPixel(x * source.width / width, y * source.height / height));
			}
		}
		scaled.Apply();
		button.thumbnail = scaled;
	}
}
