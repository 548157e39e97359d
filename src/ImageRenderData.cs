/*
 * Holds one image plus its size settings and draws it with GUILayout, aligned inside the caller's
 * layout area. The constructors set path, scale and multiLanguage. Render reads image and scale,
 * writes imageSize and usedImageRect, and returns the space it used. Alignment comes from the
 * inherited helpers: the caller's style anchor is first mirrored for the reading direction and
 * then decides where flexible space goes.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class ImageRenderData : GUIElementRenderData
{
	public UnityEngine.Texture image;

	public string path;

	public float scale;

	public bool multiLanguage;

	public UnityEngine.Vector2 imageSize;

	public UnityEngine.Rect usedImageRect;

	/// <summary>
	/// Every constructor checks this flag and sets scale to 1 before its own assignments. On a new
	/// object it is still false, so the block runs.
	/// </summary>
	private bool initialized;

	public ImageRenderData()
	{
		if (initialized)
			return;
		scale = 1.0f;
		initialized = true;
	}

	public ImageRenderData(string path)
	{
		if (!initialized)
		{
			scale = 1.0f;
			initialized = true;
		}
		this.path = path;
		this.scale = 1f;
		this.multiLanguage = false;
	}

	public ImageRenderData(string path, float scale)
	{
		if (!initialized)
		{
			this.scale = 1.0f;
			initialized = true;
		}
		this.path = path;
		// A zero or negative scale falls back to 1, so 0 and -2 both give 1.
		this.scale = scale <= 0 ? 1.0f : scale;
		this.multiLanguage = false;
	}

	public ImageRenderData(string path, bool multiLanguage)
	{
		if (!initialized)
		{
			scale = 1.0f;
			initialized = true;
		}
		this.path = path;
		this.scale = 1f;
		this.multiLanguage = multiLanguage;
	}

	public ImageRenderData(string path, float scale, bool multiLanguage)
	{
		if (!initialized)
		{
			this.scale = 1.0f;
			initialized = true;
		}
		this.path = path;
		this.scale = scale <= 0 ? 1.0f : scale;
		this.multiLanguage = multiLanguage;
	}

	public virtual UnityEngine.Rect Render(UnityEngine.GUIStyle imageStyle, UnityEngine.GUILayoutOption[] layoutOptions, bool isRTL)
	{
		return Render(imageStyle, layoutOptions, isRTL, UnityEngine.Vector2.zero, 0);
	}

	public virtual UnityEngine.Rect Render(UnityEngine.GUIStyle imageStyle, UnityEngine.GUILayoutOption[] layoutOptions, bool isRTL, UnityEngine.Vector2 paddingSize)
	{
		return Render(imageStyle, layoutOptions, isRTL, paddingSize, 0);
	}

	/// <summary>
	/// Writes the converted alignment back into imageStyle, which changes the caller's style
	/// object. Draws nothing and returns an empty rect when image is not set.
	/// </summary>
	public virtual UnityEngine.Rect Render(UnityEngine.GUIStyle imageStyle, UnityEngine.GUILayoutOption[] layoutOptions, bool isRTL, UnityEngine.Vector2 paddingSize, int maxImageWidth)
	{
		imageStyle.alignment = ConvertGUIElementAlignment(imageStyle.alignment, isRTL);
		if (image)
		{
			bool isRenderTexture = RuntimeServices.EqualityOperator(image.GetType(), (typeof(RenderTexture)));
			UnityEngine.GUIStyle style = new UnityEngine.GUIStyle();
			if (!isRenderTexture)
			{
				style.normal.background = (Texture2D) image;
				// Width is image.width × scale × kGlobals.skinSize, truncated to int, and capped
				// by maxImageWidth only when that is positive. Height keeps the aspect ratio: a
				// 200×100 image with scale 0.5, skinSize 2 and cap 150 gives 150×75.
				int width = ((int)(maxImageWidth <= 0 ? image.width * scale * kGlobals.skinSize : UnityEngine.Mathf.Min(image.width * scale * kGlobals.skinSize, maxImageWidth)));
				imageSize = new UnityEngine.Vector2(width, width * (image.height * 1f / (image.width * 1f)));
			}
			else
			{
				// Render textures use their own pixel size; scale, skinSize and maxImageWidth are
				// ignored.
				imageSize = new UnityEngine.Vector2(image.width, image.height);
			}
			UnityEngine.GUILayoutOption[] imageLayoutOptions = new UnityEngine.GUILayoutOption[] {};
			UnityEngine.GUILayout.BeginHorizontal(layoutOptions);
			// Space before the image pushes it right for Right, and space after pushes it left for
			// Left. Center gets both, which centers it. The vertical group works the same way with
			// Lower, Upper and Middle.
			if (CheckGUIElementAlignment(imageStyle.alignment, (new GUIElementAlignment[] {GUIElementAlignment.Right, GUIElementAlignment.Center})))
			{
				UnityEngine.GUILayout.FlexibleSpace();
			}
			UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[] {});
			if (CheckGUIElementAlignment(imageStyle.alignment, (new GUIElementAlignment[] {GUIElementAlignment.Lower, GUIElementAlignment.Middle})))
			{
				UnityEngine.GUILayout.FlexibleSpace();
			}
			if (!isRenderTexture)
			{
				imageLayoutOptions = (UnityEngine.GUILayoutOption[])(RuntimeServices.AddArrays(typeof(UnityEngine.GUILayoutOption), imageLayoutOptions, (new UnityEngine.GUILayoutOption[] {UnityEngine.GUILayout.Width(imageSize.x)})));
				imageLayoutOptions = (UnityEngine.GUILayoutOption[])(RuntimeServices.AddArrays(typeof(UnityEngine.GUILayoutOption), imageLayoutOptions, (new UnityEngine.GUILayoutOption[] {UnityEngine.GUILayout.Height(imageSize.y)})));
				// Ordinary textures are drawn as the background of an empty label whose size is
				// fixed by the Width and Height options. Render textures are passed as the label's
				// content with no size options.
				UnityEngine.GUILayout.Label(string.Empty, style, imageLayoutOptions);
			}
			else
			{
				UnityEngine.GUILayout.Label(image, style, imageLayoutOptions);
			}
			if (CheckGUIElementAlignment(imageStyle.alignment, (new GUIElementAlignment[] {GUIElementAlignment.Upper, GUIElementAlignment.Middle})))
			{
				UnityEngine.GUILayout.FlexibleSpace();
			}
			UnityEngine.GUILayout.EndVertical();
			if (CheckGUIElementAlignment(imageStyle.alignment, (new GUIElementAlignment[] {GUIElementAlignment.Left, GUIElementAlignment.Center})))
			{
				UnityEngine.GUILayout.FlexibleSpace();
			}
			UnityEngine.GUILayout.EndHorizontal();
			// Only the size is meaningful. The x and y are 0, and the padding is scaled by
			// skinSize like the image.
			usedImageRect = new UnityEngine.Rect(0f, 0f, imageSize.x + paddingSize.x * kGlobals.skinSize, imageSize.y + paddingSize.y * kGlobals.skinSize);
			return usedImageRect;
		}
		return new UnityEngine.Rect(0f, 0f, 0f, 0f);
	}

	public virtual UnityEngine.Vector2 GetSize(string wrappedText, int width, UnityEngine.GUIStyle style)
	{
		// Returns a zero vector whatever the arguments are.
		return default(UnityEngine.Vector2);
	}
}
