/*
 * Shows one sprite from a list of maps inside a masked wrapper, with a crosshair overlay and a
 * zoom slider that scales and rotates the map. InitializeHierarchy builds each child element that
 * was not assigned in advance, and Initialize then registers them with the window. On every frame,
 * Update reads the slider to rescale the map image, and it swaps the sprite when mapIndex changes.
 * Layout passes run UpdateAutoLayout, then UpdateHeight, then UpdateMapWrapperHeight, which fits
 * the wrapper to the virtual screen. InitializeHierarchy reads zoomMin and zoomValue, so values
 * passed later to SetGlobalMapSettings only affect later scaling and layout.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchyWindowMap : GUIHierarchyWindow
{
	public GUIHierarchyImage mapImage = null;
	public GUIHierarchyImage mapBorder = null;
	public GUIHierarchyImage crosshair = null;
	public GUIHierarchySlider zoomBar = null;
	public GUIHierarchyElement mapWrapper = null;
	public GUIHierarchyElement zoomBarWrapper = null;
	public GUIHierarchyElement crosshairWrapper = null;

	/// <summary>
	/// Sprites made from textures by AddMap; mapIndex picks the one on display, and every read
	/// checks that maps.Length is greater than mapIndex.
	/// </summary>
	public Sprite[] maps = new Sprite[0];
	/// <summary>
	/// Multiplied by the slider value and passed to Quaternion.Euler, which takes degrees: at a
	/// slider value of 1 the map turns 0.5 degrees about z.
	/// </summary>
	public Vector3 zoomRotationVector = new Vector3(0,0,0.5f);
	public int mapIndex = 0;

	/// <summary>
	/// Both start at 0, so UpdateMap first runs only when mapIndex moves away from 0.
	/// </summary>
	protected int lastMapIndex = 0;
	protected bool pointerVisible = true;
	/// <summary>
	/// Starts at 0 while zoomValue starts at 0.355, so the first Update always applies a scale.
	/// </summary>
	protected float lastZoomValue = 0f;
	/// <summary>
	/// Overwritten every frame by the slider's value whenever a zoom bar with a slider exists.
	/// </summary>
	protected float zoomValue = 0.355f;
	protected float zoomMin = 0.355f;
	protected float zoomMax = 1.5f;
	protected float zoomBarWidth = 160f;
	protected float zoomBarBottomOffset = 25f;
	protected bool zoomBarVisible = true;

	protected float mapImageAspectRatio = 1f;
	protected float mapWrapperAspectRatio = 1f;
	protected float mapWrapperWidth = 0f;
	protected float mapWrapperHeight = 0f;

	public override void Awake()
	{
		base.Awake();

		if(customWindow) customWindow.SetGUIHierarchyWindow(this);
	}
	public override void Start(){ base.Start(); }
	/// <summary>
	/// Rescales only when the zoom value has changed since the last frame, and swaps the sprite
	/// only when the index has changed.
	/// </summary>
	public override void Update()
	{
		base.Update();

		if(zoomBar != null && zoomBar.slider != null) zoomValue = zoomBar.GetSliderValue();
		if(lastZoomValue != zoomValue && mapImage != null)
		{
			// Maps the slider value onto a scale relative to zoomMin. With the defaults, a value
			// of 0 gives (0 + 0.355) / 0.355 = 1, and a value of 1 gives (1.145 + 0.355) / 0.355 ≈
			// 4.23.
			float r = ((zoomValue * (zoomMax - zoomMin)) + zoomMin) / zoomMin;
			mapImage.rectTransform.localScale = new Vector3(r,r,r);
			// Reads the slider directly, so rotation follows the bar even though scale uses the
			// stored zoomValue.
			mapImage.rectTransform.localRotation = Quaternion.Euler(zoomBar.GetSliderValue() * zoomRotationVector);

			lastZoomValue = zoomValue;
		}
		if(lastMapIndex != mapIndex)
		{
			UpdateMap();
			lastMapIndex = mapIndex;
		}
	}
	public override float GetMinimumHeight(){ return -1; }
	public override void UpdateHeight()
	{
		base.UpdateHeight();

		UpdateMapWrapperHeight();
	}
	/// <summary>
	/// Works out the masked wrapper's size from the current sprite. It keeps the image's aspect
	/// ratio, removes the content padding, and never lets the width fall below the header's minimum
	/// width.
	/// </summary>
	public virtual void UpdateMapWrapperHeight()
	{
		if(mapWrapper != null && maps.Length > mapIndex)
		{
			// The screen height is divided by skinSize to get skin units, then both vertical
			// offsets, the header and the footer are subtracted.
			float maxHeight = ((virtualScreenRectTransform.rect.height / manager.skinSize) - (verticalOffset * 2f) - headerHeight - footerHeight);
			mapWrapper.layoutElementSettings = mapWrapper.GetBaseLayoutElement();
			// Wrapper height is the sprite height at zoomMin, scaled by skinSize and capped to the
			// virtual screen height minus the offsets, header and footer.
			mapWrapperHeight = Mathf.Clamp(((maps[mapIndex].textureRect.height * zoomMin) * manager.skinSize), 0, maxHeight);
			// Width follows the map image's preferred aspect. For example, a 2000x1000 image with
			// a wrapper height of 355 gives a width of 710.
			mapWrapperWidth = ((mapImage.layoutElementSettings.preferredWidth + 0) / mapImage.layoutElementSettings.preferredHeight) * mapWrapperHeight;
			mapWrapper.layoutElementSettings.preferredWidth = mapWrapperWidth;
			mapWrapper.layoutElementSettings.preferredHeight = mapWrapperHeight;
			// Padding is subtracted after the aspect ratio is taken, so the ratio stored on the
			// next line uses the unpadded height.
			mapWrapper.layoutElementSettings.preferredHeight -= (contentWrapper.layoutGroupSettings.padding.top * manager.skinSize);
			mapWrapper.layoutElementSettings.preferredHeight -= (contentWrapper.layoutGroupSettings.padding.bottom * manager.skinSize);
			mapWrapperAspectRatio = mapWrapperWidth / mapWrapperHeight;
			// Written as a negated >= so that a NaN width also fails the test and gets replaced.
			// This happens when the image's preferred height is 0 and the width becomes 0/0.
			if(!(mapWrapper.layoutElementSettings.preferredWidth >= GetMinimumHeaderWidth()))
			{
				mapWrapper.layoutElementSettings.preferredWidth = GetMinimumHeaderWidth();
				mapWrapper.layoutElementSettings.preferredHeight = mapWrapper.layoutElementSettings.preferredWidth / mapWrapperAspectRatio;
			}
			mapWrapper.SetLayoutElement(mapWrapper.layoutElementSettings);
		}
	}
	public virtual void SetMapIndex(int _mapIndex){ mapIndex = _mapIndex; }
	/// <summary>
	/// Changes only the sprite. The wrapper keeps its size until the next layout pass calls
	/// UpdateMapWrapperHeight.
	/// </summary>
	public virtual void UpdateMap()
	{
		if(maps.Length > mapIndex)
		{
			mapImage.image.sprite = maps[mapIndex];
			mapImageAspectRatio = 1f;
		}
	}
	/// <summary>
	/// Sets the index back to 0 as well, so later guards on maps.Length skip all map work until
	/// maps are added again.
	/// </summary>
	public virtual void ResetMaps()
	{
		mapIndex = 0;
		maps = new Sprite[0];
	}
	/// <summary>
	/// Replaces the whole list rather than appending. Each texture goes through AddMap in order, so
	/// the list order matches the input.
	/// </summary>
	public virtual void SetMaps(Texture[] _maps)
	{
		int i;
		maps = new Sprite[0];
		for(i = 0; i < _maps.Length; i++) AddMap(_maps[i]);
	}
	/// <summary>
	/// Builds a new array on each call. The explicit cast throws InvalidCastException for any
	/// Texture that is not a Texture2D.
	/// </summary>
	public virtual void AddMap(Texture _map){ maps = maps.Concat(new Sprite[] { manager.CreateSprite((Texture2D)_map) }).ToArray(); }
	/// <summary>
	/// Takes boxed values so that callers can pass numbers, strings or booleans. Convert turns a
	/// null argument into 0 or false.
	/// </summary>
	public virtual void SetGlobalMapSettings(System.Object _pointerVisible, System.Object _zoomValue, System.Object _zoomMin, System.Object _zoomMax, System.Object _zoomBarWidth, System.Object _zoomBarBottomOffset, System.Object _zoomBarVisible)
	{
		pointerVisible = System.Convert.ToBoolean(_pointerVisible);
		zoomValue = System.Convert.ToSingle(_zoomValue);
		zoomMin = System.Convert.ToSingle(_zoomMin);
		zoomMax = System.Convert.ToSingle(_zoomMax);
		zoomBarWidth = System.Convert.ToSingle(_zoomBarWidth);
		zoomBarBottomOffset = System.Convert.ToSingle(_zoomBarBottomOffset);
		zoomBarVisible = System.Convert.ToBoolean(_zoomBarVisible);
	}
	public override void SetupContentWrapperPadding(){ contentWrapperPadding = new RectOffset(0, 0, 0, 0); }
	/// <summary>
	/// Holds only until the window has been initialized, which keeps the window from being set up
	/// twice.
	/// </summary>
	public override bool InitializationRequirementsMet(){ return !initialized; }
	public override bool ReadyToInitialize()
	{
		bool result = InitializationAllowed();
		if(result) result = InitializationRequirementsMet();

		return result;
	}
	/// <summary>
	/// Registers the prebuilt or created elements with the base window, with the title added as a
	/// content graphic.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();

		AddHierarchyElement(mapWrapper);
		AddHierarchyElement(mapImage);
		AddHierarchyElement(mapBorder);
		AddHierarchyElement(crosshairWrapper);
		AddHierarchyElement(crosshair);
		AddHierarchyElement(zoomBarWrapper);
		AddHierarchyElement(zoomBar);
		AddContentHierarchyGraphic(title);
	}
	/// <summary>
	/// Sizes the window to the current sprite at zoomMin, or to 400x200 when no sprite exists for
	/// mapIndex. It then builds the wrapper, image, border, crosshair and zoom bar under
	/// contentWrapper.
	/// </summary>
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();

		layoutElementSettings = GetBaseLayoutElement();
		layoutElementSettings.preferredWidth = 400;
		layoutElementSettings.preferredHeight = 200;
		if(maps.Length > mapIndex)
		{
			layoutElementSettings.preferredWidth = maps[mapIndex].textureRect.width * zoomMin;
			layoutElementSettings.preferredHeight = maps[mapIndex].textureRect.height * zoomMin;
		}
		SetLayoutElement(layoutElementSettings);

		if(scrollableContent)
		{
			body.layoutElementSettings = body.GetBaseLayoutElement();
			// A very large preferred height lets a scrollable body take all the vertical space
			// that the layout offers.
			body.layoutElementSettings.preferredHeight = 999999;
			body.SetLayoutElement(body.layoutElementSettings);
		}
		contentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		contentWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 4, 4);
		contentWrapper.layoutGroupSettings.paddingMirror = true;
		contentWrapper.layoutGroupSettings.childForceExpandWidth = true;
		contentWrapper.SetVerticalLayoutGroup(contentWrapper.layoutGroupSettings);

		bodyContent.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		bodyContent.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
		bodyContent.SetVerticalLayoutGroup(bodyContent.layoutGroupSettings);

		contentSizeFitter = bodyContent.gameObject.AddComponent(typeof(ContentSizeFitter)) as ContentSizeFitter;
		// The body content shrinks vertically to its minimum size and leaves its width to the
		// parent.
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

		// Unity's object test also treats a destroyed component as missing. The mask clips the
		// scaled map to the wrapper's bounds.
		if(!mapWrapper) mapWrapper = manager.CreateGUIHierarchyMask("mapWrapper", contentWrapper.rectTransform);
		mapWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
		mapWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		if(maps.Length > mapIndex)
		{
			// Sized with zoomValue here, while UpdateMapWrapperHeight resizes it from zoomMin on
			// later layout passes.
			mapWrapper.layoutElementSettings.preferredWidth = (maps[mapIndex].textureRect.width * zoomValue);
			mapWrapper.layoutElementSettings.preferredHeight = (maps[mapIndex].textureRect.height * zoomValue);
		}
		mapWrapper.SetLayoutElement(mapWrapper.layoutElementSettings);
		if(mapImage == null)
		{
			mapImage = manager.CreateGUIHierarchyImage("mapImage", mapWrapper.rectTransform, "map");
			mapImage.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
			if(maps.Length > mapIndex)
			{
				mapImage.image.sprite = maps[mapIndex];
				mapImage.image.enabled = true;
			}
			mapImage.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			if(maps.Length > mapIndex)
			{
				mapImage.layoutElementSettings.preferredWidth = maps[mapIndex].textureRect.width;
				mapImage.layoutElementSettings.preferredHeight = maps[mapIndex].textureRect.height;
			}
			mapImage.SetLayoutElement(mapImage.layoutElementSettings);
			// The image is given a dynamic rect transform so that the scale set in Update can grow
			// it past the wrapper's clipped area.
			mapImage.SetDynamicRectTransform(true);
		}
		if(mapBorder == null)
		{
			mapBorder = manager.CreateGUIHierarchyImage("mapBorder", mapWrapper.transform, "GUI Map Border");
			mapBorder.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
			mapBorder.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			// Ignoring layout lets the border overlay the map without taking a slot in the
			// wrapper's layout.
			mapBorder.layoutElementSettings.ignoreLayout = true;
			mapBorder.SetLayoutElement(mapBorder.layoutElementSettings);
		}

		if(!crosshairWrapper) crosshairWrapper = manager.CreateGUIHierarchyElement("crosshairWrapper", contentWrapper.rectTransform);
		crosshairWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
		layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// The crosshair wrapper sits outside the vertical layout, centred over the map; the 32x32
		// crosshair is centred inside it.
		layoutElementSettings.ignoreLayout = true;
		crosshairWrapper.SetLayoutElement(layoutElementSettings);
		crosshairWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		crosshairWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
		crosshairWrapper.SetHorizontalLayoutGroup(crosshairWrapper.layoutGroupSettings);
		if(crosshair == null)
		{
			crosshair = manager.CreateGUIHierarchyImage("crosshair", crosshairWrapper.transform, "GUI Map Pointer");
			layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			layoutElementSettings.minWidth = 32;
			layoutElementSettings.minHeight = 32;
			layoutElementSettings.preferredWidth = 32;
			layoutElementSettings.preferredHeight = 32;
			crosshair.SetLayoutElement(layoutElementSettings);
		}

		if(!zoomBarWrapper) zoomBarWrapper = manager.CreateGUIHierarchyElement("zoomBarWrapper", contentWrapper.rectTransform);
		// Anchored at the bottom centre, 30 units up, and kept out of the layout so that it floats
		// over the map.
		zoomBarWrapper.CreateRectTransformData(TextAnchor.LowerCenter, new Vector2(0, 30));
		layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		layoutElementSettings.ignoreLayout = true;
		zoomBarWrapper.SetLayoutElement(layoutElementSettings);
		zoomBarWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		zoomBarWrapper.layoutGroupSettings.padding = new RectOffset(10, 10, 0, 5);
		zoomBarWrapper.layoutGroupSettings.paddingMirror = true;
		zoomBarWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
		zoomBarWrapper.layoutGroupSettings.childAlignmentMirror = true;
		zoomBarWrapper.layoutGroupSettings.childForceExpandHeight = true;
		zoomBarWrapper.SetHorizontalLayoutGroup(zoomBarWrapper.layoutGroupSettings);
		if(zoomBar == null)
		{
			// The slider's width is the map image's width minus one thumb width, and its height is
			// one thumb height.
			zoomBar = manager.CreateGUIHierarchySlider("zoomBar", zoomBarWrapper.transform, new Vector2(mapImage.rectTransform.sizeDelta.x - manager.GetImageData("GUI Tool Bar Slider Thumb").GetWidth(), manager.GetImageData("GUI Tool Bar Slider Thumb").GetHeight()), manager.GetImageData("GUI Tool Bar Slider Thumb").GetWidth());
			zoomBar.handleWidth = 24;
			zoomBar.sliderId = "GUI Map Zoom Slider";
			zoomBar.sliderThumbId = "GUI Map Zoom Slider Thumb";
			zoomBar.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
			// Turns an absolute zoomValue into a 0 to 1 slider position. The default of 0.355 with
			// bounds 0.355 and 1.5 gives 0; equal bounds divide by zero.
			zoomBar.sliderValue = ((zoomValue - zoomMin) / (zoomMax - zoomMin));
			zoomBar.Initialize();
			zoomBar.handleSlideAreaWrapper.layoutGroupSettings = zoomBar.handleSlideAreaWrapper.GetBaseHorizontalLayoutGroup();
			zoomBar.handleSlideAreaWrapper.layoutGroupSettings.padding = new RectOffset(10, 10, 0, 0);
			zoomBar.handleSlideAreaWrapper.SetHorizontalLayoutGroup(zoomBar.handleSlideAreaWrapper.layoutGroupSettings);
			zoomBar.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			zoomBar.layoutElementSettings.flexibleWidth = 1f;
			zoomBar.SetLayoutElement(zoomBar.layoutElementSettings);
		}
	}
	public override void UpdateSprite(){ base.UpdateSprite(); }
	/// <summary>
	/// Stores the manager before running the parameterless overload, which does the base setup.
	/// </summary>
	public override void SetManager(GUIHierarchyManager _manager)
	{
		manager = _manager;
		SetManager();
	}
	public override void SetManager(){ base.SetManager(); }
	public override void SetupAutoLayout(){ base.SetupAutoLayout(); }
	/// <summary>
	/// Heights are recomputed first so the base layout pass works with the current wrapper size.
	/// </summary>
	public override void UpdateAutoLayout()
	{
		UpdateHeight();
		base.UpdateAutoLayout();
	}
	public override void LateUpdateAutoLayout(){ base.LateUpdateAutoLayout(); }
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType){ base.ForceUpdateAutoLayout(changeType); }
	public override void UpdateLayoutOrientation(){ base.UpdateLayoutOrientation(); }
	public override void StartContentChange(){ base.StartContentChange(); }
	public override void DoContentChange(){ base.DoContentChange(); }
	public override void EndContentChange(){ base.EndContentChange(); }
}
