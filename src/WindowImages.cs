/*
 * Shows pictures from the language XML data, in groups, and cross-fades between them when the
 * previous and next buttons are used. GetXMLData reads the child of kData.language.dataXML picked
 * by xmlChildIndex and passes each group to AddImageGroupData, which builds imageGroupData. On
 * every Update, UpdateImages asks the ImageLoader for entries still in loading state None and sets
 * imageUpdateFinished; CheckIfForceHidden waits for that flag before it picks currentAlpha. Each
 * GUI pass, Content draws the picture, then the step buttons, then resizes the window. Group and
 * image index changes are passed on to an optional GUIHierarchyWindowImages.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(ImageLoader))]
public class WindowImages : kWindow
{
	[NonSerialized]
	public static String version = "1.0.5";

	/// <summary>
	/// Textures for entries whose internalImageIndex is 0 or more; entries with a negative index
	/// use their loaded image instead.
	/// </summary>
	public Texture[] internalImages = new Texture[0];

	/// <summary>
	/// In skin-based mode this multiplies the texture size directly; otherwise a value of 0 or less
	/// counts as 1.
	/// </summary>
	public float imageScale;

	/// <summary>
	/// Which child of the language data XML holds this window's images.
	/// </summary>
	public int xmlChildIndex;

	public int imageGroupIndex;

	public int imageIndex;

	/// <summary>
	/// In non-skin-based mode ContentImage recomputes this on every draw, so the starting value is
	/// not used there.
	/// </summary>
	protected float imageHeightPercent = 0.8f;

	protected float imageWidthPercent = 0.9f;

	protected WindowImageGroupStruct[] imageGroupData = new WindowImageGroupStruct[0];

	/// <summary>
	/// This and the two button sizes are multiplied by kGlobals.skinSize in Awake; the orig fields
	/// keep the unscaled values so OnSkinChanged does not compound scaling.
	/// </summary>
	protected int imageBorder = 5;

	protected int buttonWidth = 80;

	protected int buttonHeight = 25;

	protected int origImageBorder;

	protected int origButtonWidth;

	protected int origButtonHeight;

	protected WindowImagesFadingState imageFadingState = WindowImagesFadingState.None;

	/// <summary>
	/// Index of the picture being faded in; lastImageIndex and lastImageGroupIndex name the picture
	/// being faded out.
	/// </summary>
	protected int desiredImageIndex;

	protected int lastImageIndex;

	protected int lastImageGroupIndex;

	protected Rect desiredImageRect;

	protected Rect imageRect;

	protected ImageLoader imageLoader;

	protected String ATTR_FILE_PATH = "nolang_file";

	protected String ATTR_TITLE = "cim";

	protected String ATTR_MULTILANG = "nolang_multilang";

	/// <summary>
	/// fadePosition grows by deltaTime times this, and alpha is Lerp(1, 0, fadePosition), so a fade
	/// ends after about 1/0.7, roughly 1.4 seconds.
	/// </summary>
	protected float fadeSpeed = 0.7f;

	protected float fadePosition;

	protected float alpha = 1f;

	protected bool imageStepButton;

	protected float contentSizeHeight;

	protected float contentSizeWidth;

	protected bool skinBasedScale;

	protected bool imageUpdateFinished;

	protected GUIHierarchyWindowImages guiHierarchyWindowImages;

	/// <summary>
	/// Starts at -1 so that the first Update sends any non-negative index to the hierarchy.
	/// </summary>
	protected float oldImageGroupIndex = -1f;

	protected float oldImageIndex = -1f;

	public override void Awake()
	{
		base.Awake();
		origImageBorder = imageBorder;
		origButtonWidth = buttonWidth;
		origButtonHeight = buttonHeight;
		// Integer truncation: at skinSize 1.5 the border of 5 becomes 7.
		imageBorder = (int)((float)imageBorder * kGlobals.skinSize);
		buttonWidth = (int)((float)buttonWidth * kGlobals.skinSize);
		buttonHeight = (int)((float)buttonHeight * kGlobals.skinSize);
		imageLoader = (ImageLoader)GetComponent(typeof(ImageLoader));
		if ((bool)imageLoader)
		{
			imageLoader.SetSkinSizeBasedRenderTextures(false);
		}
	}

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
	}

	/// <summary>
	/// Data must be read before UpdateImages, or there are no entries to request.
	/// </summary>
	public virtual void OnReady()
	{
		GetXMLData();
		UpdateImages();
	}

	/// <summary>
	/// Hidden unless the current entry resolves to a texture. That means either an internal index
	/// within internalImages that points at a non-null texture, or a negative internal index
	/// together with a loaded image. An out-of-range image index also hides the window, and so does
	/// VR mode.
	/// </summary>
	protected override bool IsForceHidden()
	{
		bool hasImage = imageGroupData.Length > imageGroupIndex;
		if (hasImage)
		{
			hasImage = imageGroupData[imageGroupIndex].imageData.Length > imageIndex;
		}
		
		if (hasImage)
		{
			hasImage = imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex > -1;
			if (hasImage)
			{
				hasImage = imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex < internalImages.Length;
			}

			if (hasImage)
			{
				hasImage = internalImages[imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex] != null;
			}

			// Fallback for entries that have no usable internal texture: only a negative index
			// counts, and then the loaded image must exist.
			if (!hasImage)
			{
				hasImage = imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex < 0;
				if (hasImage)
				{
					hasImage = imageGroupData[imageGroupIndex].imageData[imageIndex].image != null;
				}
			}
		}

		bool hidden = !hasImage;
		if (!hidden)
		{
			hidden = kGlobals.vr;
		}

		return hidden;
	}

	public override void Update()
	{
		base.Update();
		// The loader is polled every frame, so images that arrive later are picked up without any
		// further call.
		UpdateImages();
		if (imageGroupIndex != oldImageGroupIndex)
		{
			if ((bool)guiHierarchyWindowImages)
			{
				guiHierarchyWindowImages.SetImageGroupIndex(imageGroupIndex);
			}

			oldImageGroupIndex = imageGroupIndex;
		}

		if (imageIndex != oldImageIndex)
		{
			if ((bool)guiHierarchyWindowImages)
			{
				guiHierarchyWindowImages.SetImageIndex(imageIndex);
			}

			oldImageIndex = imageIndex;
		}
	}

	public virtual String GetLanguagePath()
	{
		// For example, language id "en" gives "languages/en/".
		return RuntimeServices.op_Addition(RuntimeServices.op_Addition("languages/", kGlobals.languageId), "/");
	}

	/// <summary>
	/// Returns (group, index) of the first entry whose filePath equals the argument, either as it
	/// stands or with the language path in front; returns (-1, -1) when nothing matches.
	/// </summary>
	public virtual Vector2 GetImageIndexByFilePath(String _filePath)
	{
		for (int groupIndex = 0; groupIndex < imageGroupData.Length; groupIndex++)
		{
			for (int index = 0; index < imageGroupData[groupIndex].imageData.Length; index++)
			{
				if (imageGroupData[groupIndex].imageData[index].filePath == _filePath || RuntimeServices.op_Addition(GetLanguagePath(), imageGroupData[groupIndex].imageData[index].filePath) == _filePath)
				{
					return new Vector2((float)groupIndex, (float)index);
				}
			}
		}

		return new Vector2(-1f, -1f);
	}

	/// <summary>
	/// Returns the position of the first internal texture with this name, or -1 when none has it.
	/// </summary>
	public virtual int FindInternalImageIndex(String name)
	{
		for (int index = 0; index < internalImages.Length; index++)
		{
			if (internalImages[index].name == name)
			{
				return index;
			}
		}

		return -1;
	}

	/// <summary>
	/// Only multi-language entries go back to state None, so the next UpdateImages requests them
	/// again; single-language images stay as they are.
	/// </summary>
	public virtual void ReloadImages()
	{
		imageUpdateFinished = false;
		for (int groupIndex = 0; groupIndex < imageGroupData.Length; groupIndex++)
		{
			for (int index = 0; index < imageGroupData[groupIndex].imageData.Length; index++)
			{
				if (imageGroupData[groupIndex].imageData[index].multiLanguage)
				{
					imageGroupData[groupIndex].imageData[index].loadingState = WindowImageLoadingState.None;
				}
			}
		}
	}

	public virtual void UpdateImages()
	{
		bool anyMissing = false;
		bool allEmpty = true;
		for (int groupIndex = 0; groupIndex < imageGroupData.Length; groupIndex++)
		{
			for (int index = 0; index < imageGroupData[groupIndex].imageData.Length; index++)
			{
				// A request is made only while the state is None and a loader exists.
				if (imageGroupData[groupIndex].imageData[index].loadingState == WindowImageLoadingState.None && imageLoader != null)
				{
					imageGroupData[groupIndex].imageData[index].image = imageLoader.GetImage(imageGroupData[groupIndex].imageData[index].filePath, imageGroupData[groupIndex].imageData[index].multiLanguage);
				}

				// An entry counts as missing when it has no image and its state is Error, Done or
				// None; an entry with no image in any other state is not counted.
				if (imageGroupData[groupIndex].imageData[index].image == null && (imageGroupData[groupIndex].imageData[index].loadingState == WindowImageLoadingState.Error || imageGroupData[groupIndex].imageData[index].loadingState == WindowImageLoadingState.Done || imageGroupData[groupIndex].imageData[index].loadingState == WindowImageLoadingState.None))
				{
					anyMissing = true;
				}

				if (imageGroupData[groupIndex].imageData[index].image != null)
				{
					allEmpty = false;
				}
			}
		}

		// This reduces to "nothing missing, or every entry empty". For example, one Done entry
		// with an image plus one entry in some other state with no image finishes the update.
		if (!anyMissing && !allEmpty || allEmpty)
		{
			imageUpdateFinished = true;
		}
	}

	/// <summary>
	/// If the node's first child has children of its own, each child is read as a group; otherwise
	/// the node itself is one group. When called again, entries already known by file path are
	/// updated rather than duplicated.
	/// </summary>
	public virtual void GetXMLData()
	{
		if (kData.language.dataXML.children.Length > xmlChildIndex)
		{
			XMLNode node = kData.language.dataXML.children[xmlChildIndex];
			if (node != null && node.children.Length > 0)
			{
				if (node.children[0].children.Length > 0)
				{
					for (int index = 0; index < node.children.Length; index++)
					{
						AddImageGroupData(node.children[index]);
					}
				}
				else
				{
					AddImageGroupData(node);
				}
			}
		}
		else
		{
			Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(GetType().Name, " - "), "k.data.language.dataXML.children.Length <= xmlChildIndex"));
		}
	}

	public virtual void AddImageGroupData(XMLNode node)
	{
		WindowImageGroupStruct group = new WindowImageGroupStruct();
		for (int index = 0; index < node.children.Length; index++)
		{
			if (node.children[index].HasAttribute(ATTR_FILE_PATH))
			{
				Vector2 imageIndexByFilePath = GetImageIndexByFilePath(node.children[index].attributes[ATTR_FILE_PATH]);
				String filePath = node.children[index].attributes[ATTR_FILE_PATH];
				String imageTitle = string.Empty;
				bool multiLanguage = false;
				// Only the exact value "1" turns multi-language loading on.
				if (node.children[index].HasAttribute(ATTR_MULTILANG) && node.children[index].attributes[ATTR_MULTILANG] == "1")
				{
					multiLanguage = true;
				}

				// A non-empty title on the image wins; otherwise the group node's title is used.
				if (node.children[index].HasAttribute(ATTR_TITLE) && node.children[index].attributes[ATTR_TITLE] != string.Empty)
				{
					imageTitle = node.children[index].attributes[ATTR_TITLE];
					rawTitle = imageTitle;
				}
				else if (node.HasAttribute(ATTR_TITLE))
				{
					imageTitle = node.attributes[ATTR_TITLE];
					rawTitle = imageTitle;
				}

				// Only the displayed title is converted for right-to-left text; rawTitle keeps the
				// unconverted value.
				if (k.data.IsRightToLeft())
				{
					imageTitle = kConverter.TextToRTL(imageTitle);
				}

				// An entry that already exists is updated in place, so its loaded image and its
				// position are kept when the data is read again.
				if (imageIndexByFilePath != new Vector2(-1f, -1f))
				{
					imageGroupData[(int)imageIndexByFilePath.x].imageData[(int)imageIndexByFilePath.y].title = imageTitle;
					imageGroupData[(int)imageIndexByFilePath.x].imageData[(int)imageIndexByFilePath.y].rawTitle = rawTitle;
					imageGroupData[(int)imageIndexByFilePath.x].imageData[(int)imageIndexByFilePath.y].multiLanguage = multiLanguage;
				}
				else
				{
					WindowImageStruct image = new WindowImageStruct(imageTitle, rawTitle, filePath);
					image.multiLanguage = multiLanguage;
					group.AddImage(image);
				}
			}
		}
		
		// Empty groups are never added, so the hierarchy's group indices match imageGroupData.
		if (group.imageData.Length > 0)
		{
			// AddArrays returns a new array with the group appended at the end.
			imageGroupData = (WindowImageGroupStruct[])RuntimeServices.AddArrays(typeof(WindowImageGroupStruct), imageGroupData, new WindowImageGroupStruct[1] { group });
		}

		// A hierarchy set later receives the earlier groups through SetGUIHierarchyWindowImages.
		if (guiHierarchyWindowImages != null && group.imageData.Length > 0)
		{
			guiHierarchyWindowImages.AddGroup(group);
		}
	}

	/// <summary>
	/// params[0] is the group. The image index resets to 0 and the last indices are matched to the
	/// new ones, so no fade starts. The hierarchy is told even when params is empty.
	/// </summary>
	public virtual void SetImageGroupIndex(object[] @params)
	{
		if (@params.Length > 0)
		{
			imageGroupIndex = RuntimeServices.UnboxInt32(@params[0]);
			lastImageGroupIndex = RuntimeServices.UnboxInt32(@params[0]);
			desiredImageIndex = 0;
			imageIndex = 0;
			lastImageIndex = 0;
		}

		if ((bool)guiHierarchyWindowImages)
		{
			guiHierarchyWindowImages.SetImageGroupIndex(imageGroupIndex);
		}
	}

	/// <summary>
	/// Out-of-range values are ignored. Only imageIndex changes, and the caller adjusts
	/// desiredImageIndex and lastImageIndex.
	/// </summary>
	public virtual void SetImageIndex(int _imageIndex)
	{
		if (_imageIndex >= 0 && _imageIndex < imageGroupData[imageGroupIndex].imageData.Length)
		{
			imageIndex = _imageIndex;
		}
	}

	/// <summary>
	/// Sets the current, desired and last index together with no range check, so the picture
	/// changes without a fade.
	/// </summary>
	public virtual void SetImageIndex(object[] @params)
	{
		if (@params.Length > 0)
		{
			desiredImageIndex = RuntimeServices.UnboxInt32(@params[0]);
			imageIndex = RuntimeServices.UnboxInt32(@params[0]);
			lastImageIndex = RuntimeServices.UnboxInt32(@params[0]);
		}

		if ((bool)guiHierarchyWindowImages)
		{
			guiHierarchyWindowImages.SetImageIndex(imageIndex);
		}
	}

	/// <summary>
	/// params[0] is the group and params[1] the image; a non-empty params must hold both. The
	/// hierarchy learns of the change in the next Update.
	/// </summary>
	public virtual void SetIndex(object[] @params)
	{
		if (@params.Length > 0)
		{
			imageGroupIndex = RuntimeServices.UnboxInt32(@params[0]);
			lastImageGroupIndex = RuntimeServices.UnboxInt32(@params[0]);
			desiredImageIndex = RuntimeServices.UnboxInt32(@params[1]);
			imageIndex = RuntimeServices.UnboxInt32(@params[1]);
			lastImageIndex = RuntimeServices.UnboxInt32(@params[1]);
		}
	}

	public virtual void SetSkinBasedScale(bool _state)
	{
		skinBasedScale = _state;
	}

	public virtual bool GetSkinBasedScale()
	{
		return skinBasedScale;
	}

	/// <summary>
	/// Draws only when ContentImage found more than one picture in the group. The buttons sit one
	/// border below the taller of the outgoing and incoming picture rects.
	/// </summary>
	protected virtual void ContentStepButtons(Rect rect, bool isRTL, Event @event)
	{
		if (!imageStepButton)
		{
			return;
		}

		String leftArrow = "«";
		String rightArrow = "»";
		Rect nextButtonRect = default(Rect);
		Rect previousButtonRect = default(Rect);
		String nextLabel = string.Empty;
		String previousLabel = string.Empty;
		// With right-to-left text, "next" moves to the left side and uses the left-pointing arrow.
		if (k.data.IsRightToLeft())
		{
			nextButtonRect = new Rect((float)imageBorder, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + (float)imageBorder, (float)buttonWidth, (float)buttonHeight);
			previousButtonRect = new Rect(contentRect.width - (float)imageBorder - (float)buttonWidth, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + (float)imageBorder, (float)buttonWidth, (float)buttonHeight);
			nextLabel = leftArrow;
			previousLabel = rightArrow;
		}
		else
		{
			previousButtonRect = new Rect((float)imageBorder, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + (float)imageBorder, (float)buttonWidth, (float)buttonHeight);
			nextButtonRect = new Rect(contentRect.width - (float)imageBorder - (float)buttonWidth, imageRect.y + Mathf.Max(imageRect.height, desiredImageRect.height) + (float)imageBorder, (float)buttonWidth, (float)buttonHeight);
			nextLabel = rightArrow;
			previousLabel = leftArrow;
		}

		int step = 0;
		if (imageIndex < imageGroupData[imageGroupIndex].imageData.Length - 1)
		{
			if (desiredImageIndex < imageGroupData[imageGroupIndex].imageData.Length - 1)
			{
				// The button is fully opaque unless the desired picture is the last one, in which
				// case it follows the fade alpha.
				Color color = GUI.color;
				color.a = currentAlpha * 1f;
				GUI.color = color;
			}
			else
			{
				Color color = GUI.color;
				color.a = currentAlpha * alpha;
				GUI.color = color;
			}

			// A click counts only while the button's alpha is above 0.75.
			if (GUI.Button(nextButtonRect, nextLabel) && GUI.color.a > 0.75f)
			{
				step++;
			}
		}

		if (imageIndex > 0)
		{
			if (desiredImageIndex > 0)
			{
				Color color = GUI.color;
				color.a = currentAlpha * 1f;
				GUI.color = color;
			}
			else
			{
				Color color = GUI.color;
				color.a = currentAlpha * alpha;
				GUI.color = color;
			}

			if (GUI.Button(previousButtonRect, previousLabel) && GUI.color.a > 0.75f)
			{
				step--;
			}
		}

		// For example, with imageIndex 2 and next clicked, lastImageIndex becomes 2, imageIndex
		// and desiredImageIndex become 3, and a fade begins. Clicking both buttons in one frame
		// cancels out.
		if (step != 0)
		{
			imageFadingState = WindowImagesFadingState.Fading;
			// lastImageIndex marks the outgoing image; imageIndex and desiredImageIndex move at once.
			lastImageIndex = imageIndex;
			SetImageIndex(imageIndex + step);
			desiredImageIndex = imageIndex;
		}

		// The content is kept wide enough for two buttons and three borders: at skin size 1 that
		// is 2*80 + 3*5 = 175.
		if (contentSizeWidth < (float)(2 * buttonWidth + 3 * imageBorder))
		{
			contentSizeWidth = 2 * buttonWidth + 3 * imageBorder;
		}
	}

	public virtual Vector2 GetTitleSize()
	{
		return new Vector2(minimumHeaderWidth, 0f);
	}

	protected virtual void ContentImage(Rect rect, bool isRTL, Event @event)
	{
		// alpha is taken from fadePosition before the advance, so the first faded frame still
		// draws at full alpha.
		if (imageFadingState == WindowImagesFadingState.Fading)
		{
			alpha = Mathf.Lerp(1f, 0f, fadePosition);
			fadePosition += Time.deltaTime * fadeSpeed;
		}

		// When the fade finishes, the current and last indices are set to the desired ones and the
		// fade state is cleared.
		if (alpha < 0.01f && imageFadingState == WindowImagesFadingState.Fading)
		{
			imageIndex = desiredImageIndex;
			lastImageGroupIndex = imageGroupIndex;
			alpha = 1f;
			fadePosition = 0f;
			imageFadingState = WindowImagesFadingState.None;
		}

		if (imageGroupIndex < 0 || imageGroupIndex >= imageGroupData.Length || imageIndex < 0 || imageIndex >= imageGroupData[imageGroupIndex].imageData.Length)
		{
			return;
		}

		Texture texture = null;
		if (imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex > -1)
		{
			texture = internalImages[imageGroupData[imageGroupIndex].imageData[imageIndex].internalImageIndex];
		}
		else
		{
			texture = imageGroupData[imageGroupIndex].imageData[imageIndex].image;
		}
		
		if (!texture)
		{
			return;
		}

		// The window title follows the picture shown.
		title = imageGroupData[imageGroupIndex].imageData[imageIndex].title;
		rawTitle = imageGroupData[imageGroupIndex].imageData[imageIndex].rawTitle;
		imageStepButton = imageGroupData[imageGroupIndex].imageData.Length > 1;
		int buttonArea = ((!imageStepButton) ? 0 : (imageBorder + buttonHeight));
		int width = 0;
		int height = 0;
		float desiredOffset = 0f;
		float lastOffset = 0f;
		if (skinBasedScale)
		{
			width = (int)((float)texture.width * imageScale);
			height = (int)((float)texture.height * imageScale);
		}
		else
		{
			// The height share is clamped to 0.03–0.97. The height is then at least the scaled
			// texture height, and is capped to the screen height minus the button area, two
			// borders and the header.
			imageHeightPercent = Mathf.Clamp((float)texture.height * ((imageScale <= 0f) ? 1f : imageScale) / kConstants.DEFAULT_WINDOW_HEIGHT, 0.03f, 0.97f);
			height = (int)Mathf.Clamp(Mathf.Round((float)Screen.height * imageHeightPercent), ((imageScale <= 0f) ? ((float)texture.height) : ((float)texture.height * imageScale)), float.PositiveInfinity);
			if (kScreen.rect.height - (float)(buttonArea + imageBorder * 2) - headerRect.height < (float)height)
			{
				height = (int)Mathf.Clamp(height, 0f, kScreen.rect.bottom - kScreen.rect.top - (float)(buttonArea + imageBorder * 2) - headerRect.height);
			}

			// The width follows the aspect ratio with integer division: a height of 400 on an
			// 800x600 texture gives 533.
			width = height * texture.width / texture.height;
			// If the picture is too wide, the width becomes the larger of the screen's right edge
			// less borders and padding, or minimumHeaderWidth less borders, and the height is
			// recomputed from it.
			if ((float)(width + imageBorder * 2) + GetCurrentContentStyle().padding.horizontal > kScreen.rect.width)
			{
				width = (int)Mathf.Max(new float[2]
				{
					kScreen.rect.right - (float)(imageBorder * 2) - GetCurrentContentStyle().padding.horizontal,
					minimumHeaderWidth - (float)(imageBorder * 2)
				});
				height = width * texture.height / texture.width;
			}
		}

		// The outgoing picture is taken as the current one is; one that is missing has no size, so
		// the incoming one stands in for it.
		Texture lastTexture = (imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].internalImageIndex > -1) ? internalImages[imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].internalImageIndex] : imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].image;
		if (!lastTexture)
		{
			lastTexture = texture;
		}

		// Layout is updated only when the desired entry has a loaded image; entries that use
		// internal textures keep the previous rects.
		if ((bool)imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image)
		{
			// Centering offsets use the content width from the previous frame. For example, a
			// width of 600, border 5 and a scaled width of 500 give (600 - 10 - 500) / 2 = 45.
			desiredOffset = (contentSizeWidth - (float)(imageBorder * 2) - Mathf.Round((float)height * ((float)imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.width * 1f) / ((float)imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.height * 1f))) * 0.5f;
			lastOffset = (contentSizeWidth - (float)(imageBorder * 2) - Mathf.Round((float)height * ((float)lastTexture.width * 1f) / ((float)lastTexture.height * 1f))) * 0.5f;
			contentSizeWidth = Mathf.Max(new float[3]
			{
				minimumHeaderWidth,
				(float)(width + imageBorder * 2),
				Mathf.Round((float)height * ((float)imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.width * 1f) / ((float)imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.height * 1f)) + (float)(2 * imageBorder)
			});
			contentSizeHeight = (float)(height + imageBorder * 2 + buttonArea);
			// During a fade each rect takes its own texture's aspect ratio at the shared height;
			// otherwise both use the computed width.
			if (imageFadingState == WindowImagesFadingState.Fading)
			{
				imageRect = new Rect((float)imageBorder + lastOffset, imageBorder, Mathf.Round((float)height * ((float)lastTexture.width * 1f) / ((float)lastTexture.height * 1f)), height);
				desiredImageRect = new Rect((float)imageBorder + desiredOffset, imageBorder, Mathf.Round((float)height * ((float)imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.width * 1f) / ((float)imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image.height * 1f)), height);
			}
			else
			{
				imageRect = new Rect((float)imageBorder + lastOffset, imageBorder, width, height);
				desiredImageRect = new Rect((float)imageBorder + desiredOffset, imageBorder, width, height);
			}
		}

		Color color = GUI.color;
		color.a = currentAlpha * alpha;
		GUI.color = color;
		// The outgoing picture is drawn at alpha and the incoming one at 1 - alpha, which gives
		// the cross-fade.
		if (imageFadingState == WindowImagesFadingState.Fading)
		{
			if ((bool)imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].image)
			{
				GUI.DrawTexture(imageRect, imageGroupData[lastImageGroupIndex].imageData[lastImageIndex].image);
			}
			else
			{
				GUI.DrawTexture(imageRect, lastTexture);
			}

			Color fadeColor = GUI.color;
			fadeColor.a = currentAlpha * (1 - alpha);
			GUI.color = fadeColor;
			if ((bool)imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image)
			{
				GUI.DrawTexture(desiredImageRect, imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image);
			}
			else
			{
				// With no loaded image, the incoming picture falls back to its internal texture.
				GUI.DrawTexture(desiredImageRect, internalImages[imageGroupData[imageGroupIndex].imageData[desiredImageIndex].internalImageIndex]);
			}
		}
		else if ((bool)imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image)
		{
			GUI.DrawTexture(desiredImageRect, imageGroupData[imageGroupIndex].imageData[desiredImageIndex].image);
		}
		else
		{
			GUI.DrawTexture(desiredImageRect, internalImages[imageGroupData[imageGroupIndex].imageData[desiredImageIndex].internalImageIndex]);
		}
	}

	/// <summary>
	/// ContentImage must run first because it sets imageStepButton, the rects and the content size
	/// that the buttons use; the buttons may then widen the content before the resize.
	/// </summary>
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		ContentImage(rect, isRTL, @event);
		ContentStepButtons(rect, isRTL, @event);
		ResizeToContentSize((int)contentSizeWidth, (int)contentSizeHeight);
	}

	/// <summary>
	/// Waits until UpdateImages reports it is finished, then shows the window or hides it fully.
	/// </summary>
	public override IEnumerator CheckIfForceHidden()
	{
		while (!imageUpdateFinished)
		{
			yield return null;
		}

		currentAlpha = (IsForceHidden() ? 0f : 1f);
	}

	public override void OnDisable()
	{
		base.OnDisable();
		// Clears any fade in progress so a re-enabled window does not resume one.
		alpha = 1f;
		imageFadingState = WindowImagesFadingState.None;
	}

	public override void OnEnable()
	{
		base.OnEnable();
		// Prevents a fade that starts after enabling from reading a stale group.
		lastImageGroupIndex = imageGroupIndex;
	}

	public override void OnLanguageChanged(object[] @params)
	{
		// Data is re-read before the reload so new titles and language flags apply before images
		// reset; a content change then shows the new title in the view.
		GetXMLData();
		ReloadImages();
		base.OnLanguageChanged(@params);
		if ((bool)guiHierarchyWindowImages)
		{
			guiHierarchyWindowImages.StartContentChange();
		}
	}

	public virtual void OnSkinChanged(object[] @params)
	{
		// Recomputed from the unscaled values: skinSize 1.5 gives a border of 7 and buttons of 120
		// by 37.
		imageBorder = (int)((float)origImageBorder * kGlobals.skinSize);
		buttonWidth = (int)((float)origButtonWidth * kGlobals.skinSize);
		buttonHeight = (int)((float)origButtonHeight * kGlobals.skinSize);
	}

	public virtual void SetGUIHierarchyWindowImages(GUIHierarchyWindowImages _guiHierarchyWindowImages)
	{
		guiHierarchyWindowImages = _guiHierarchyWindowImages;
		// Passes every group already read; groups added later reach the hierarchy through
		// AddImageGroupData.
		for (int index = 0; index < imageGroupData.Length; index++)
			guiHierarchyWindowImages.AddGroup(imageGroupData[index]);
	}

	public override Type GetGUIHierarchyWindowType()
	{
		return typeof(GUIHierarchyWindowImages);
	}
}
