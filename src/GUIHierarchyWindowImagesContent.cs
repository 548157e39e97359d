/*
 * Sizes and fills one image cell of an images window from its WindowImageStruct. Each frame,
 * Update first runs UpdateImageSize. That method scales the source texture, fits it inside the
 * screen area measured in skin units, and pushes a new preferred size to the child image only when
 * the size changes. UpdateImage then runs while the child still has no sprite: it assigns the
 * texture and asks the owning window to recompute its height. UpdateImageSize does nothing until
 * SetGUIHierarchyWindowImages has supplied the owning window and contentData holds a texture.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GUIHierarchyWindowImagesContent : GUIHierarchyWindowContent
{ 
	public WindowImageStruct contentData;
	public GUIHierarchyElement layoutContainer;
	public GUIHierarchyImage image;
	/// <summary>
	/// Source width divided by height, set when UpdateImage assigns the texture.
	/// </summary>
	public float imageAspectRatio;

	protected int headerHeight;

	protected GUIHierarchyElementLayoutGroupSettings headerLayoutGroupSettings;

	protected string headerImageId = string.Empty;

	protected Sprite tempSprite;

	protected GUIHierarchyWindowImages guiHierarchyWindowImages;

	protected float contentOuterWidth;
	protected float contentOuterHeight;

	protected float imageWidth;
	protected float imageHeight;

	/// <summary>
	/// The size last pushed to the layout element. Both start at zero, so the first nonzero
	/// computed size is always applied.
	/// </summary>
	protected float lastImageWidth;
	protected float lastImageHeight;

	protected float imageSizeRatio;

	/// <summary>
	/// The screen rect size divided by kGlobals.skinSize, which is the area the image is fitted
	/// into.
	/// </summary>
	protected Vector2 virtualRectSize = Vector2.zero;

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();

		// Order matters here: UpdateImage reads the imageWidth and imageHeight that
		// UpdateImageSize has just computed.
		UpdateImageSize();
		UpdateImage();
	}

	public virtual void UpdateImageSize()
	{
		if (guiHierarchyWindowImages != null && contentData.image != null)
		{
			contentOuterWidth = guiHierarchyWindowImages.GetContentOuterWidth();
			contentOuterHeight = guiHierarchyWindowImages.GetContentOuterHeight();

			// The aspect ratio is kept so that each later clamp can rescale the other side; for
			// example, 800x600 gives 1.333.
			imageSizeRatio = (contentData.image.width + 0f) / contentData.image.height;

			virtualRectSize.x = (kScreen.rect.width + 0f) / kGlobals.skinSize;
			virtualRectSize.y = (kScreen.rect.height + 0f) / kGlobals.skinSize;

			imageWidth = contentData.image.width;
			imageHeight = contentData.image.height;

			// A scale of zero or less leaves the native pixel size unchanged.
			if (guiHierarchyWindowImages.windowImages.imageScale > 0)
			{
				imageWidth = imageWidth * guiHierarchyWindowImages.windowImages.imageScale;
				imageHeight = imageHeight * guiHierarchyWindowImages.windowImages.imageScale;
			}

			// Height is clamped first and width second, so one image can end up smaller on both
			// axes. Example: 800x600 in a 960x540 virtual area with contentOuterHeight 40 becomes
			// 500 high and 666.7 wide, which then passes the width check unchanged.
			if (virtualRectSize.y < imageHeight)
			{
				imageHeight = (virtualRectSize.y - contentOuterHeight);
				imageWidth = imageHeight * imageSizeRatio;
			}

			if (virtualRectSize.x < imageWidth)
			{
				imageWidth = (virtualRectSize.x - contentOuterWidth);
				imageHeight = imageWidth / imageSizeRatio;
			}

			// Rebuilding the layout element only when the size changes avoids laying out the image
			// again every frame.
			if(image != null)
			if (lastImageWidth != imageWidth || lastImageHeight != imageHeight)
			{
				image.layoutElementSettings = image.GetBaseLayoutElement();
				image.layoutElementSettings.preferredWidth = imageWidth;
				image.layoutElementSettings.preferredHeight = imageHeight;

				image.SetLayoutElement(image.layoutElementSettings);

				lastImageWidth = imageWidth;
				lastImageHeight = imageHeight;
			}
		}
	}

	public virtual void UpdateImage()
	{
		// The null-sprite check stops the assignment once a sprite exists. The preferred size used
		// is the one UpdateImageSize computed in the same frame.
		if (image != null && image.image != null && image.image.sprite == null && contentData.image != null)
		{
			image.layoutElementSettings = image.GetBaseLayoutElement();

			image.layoutElementSettings.preferredWidth = imageWidth;
			image.layoutElementSettings.preferredHeight = imageHeight;

			image.SetLayoutElement(image.layoutElementSettings);

			// A RenderTexture goes through the raw image path; any other texture is cast to
			// Texture2D and turned into a sprite by the manager.
			if (contentData.image.GetType() != typeof(RenderTexture))
				image.image.sprite = manager.CreateSprite((Texture2D)(object)contentData.image);
			else
				image.SetRawImage(contentData.image);

			image.DoUpdateSprite();

			imageAspectRatio = (contentData.image.width + 0f) / contentData.image.height;

			// Lets the owning window recompute its height now that the image is set.
			if (guiHierarchyWindowImages != null)
				guiHierarchyWindowImages.UpdateImageHeight();
		}
	}

	public override bool InitializationRequirementsMet()
	{
		// Returns true only before initialization, so ReadyToInitialize lets Initialize run once.
		return !initialized;
	}

	public override bool ReadyToInitialize()
	{
		bool readyToInitialize = InitializationAllowed();

		if (readyToInitialize)
			readyToInitialize = InitializationRequirementsMet();

		return readyToInitialize;
	}

	public override void Initialize()
	{
		base.Initialize();

		// The image is registered both as a hierarchy element and as a graphic of this content.
		AddHierarchyElement(image);
		AddHierarchyGraphic(image);
	}

	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();

		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		SetHorizontalLayoutGroup(layoutGroupSettings);

		// An image assigned beforehand is reused; otherwise a new one is created under this rect
		// transform.
		if (!image)
			image = manager.CreateGUIHierarchyImage("image", rectTransform, string.Empty);

		image.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// 400x300 is only the starting preferred size; UpdateImageSize replaces it once a texture
		// and the owning window are available.
		image.layoutElementSettings.preferredWidth = 400;
		image.layoutElementSettings.preferredHeight = 300;

		image.SetLayoutElement(image.layoutElementSettings);
    }

	public override void SetManager(GUIHierarchyManager _manager)
	{
		// The manager is stored before the parameterless overload runs, so the base setup can see
		// it.
		manager = _manager;

		SetManager();
	}

	public override void SetManager()
	{
		base.SetManager();
	}

	public override void SetupAutoLayout()
	{
		base.SetupAutoLayout();
	}

	public override void UpdateAutoLayout()
	{
		base.UpdateAutoLayout();
	}

	public override void LateUpdateAutoLayout()
	{
		base.LateUpdateAutoLayout();
	}

	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}

	public virtual void SetGUIHierarchyWindowImages(GUIHierarchyWindowImages _guiHierarchyWindowImages)
	{
		// Must be called before UpdateImageSize can size anything.
		guiHierarchyWindowImages = _guiHierarchyWindowImages;
	}
}
