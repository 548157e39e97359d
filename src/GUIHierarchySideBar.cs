/*
 * Builds and runs a vertical sidebar that holds an optional contrast bar, an optional zoom bar and
 * an optional popup menu button, each inside its own wrapper element. InitializeHierarchy creates
 * or reuses the wrappers and bars and lays them out left- or right-mirrored by horizontalAlign,
 * and Initialize registers them as hierarchy children and pulls the current values. Each Update
 * copies zoom and contrast state into the bars while the camera is idle, runs a delayed layout
 * refresh and syncs wrapper visibility. User edits come back through UpdateValue, which converts
 * the normalized bar value into a zoom or contrast setting and can mirror it onto a neighbour
 * sidebar. OnCameraChanged reseeds the bars from the previous camera, or stores its arguments for
 * Initialize when the bars do not exist yet.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems; 
using UnityEngine.UI;
using System;
using System.Xml.Serialization;

[Serializable]
public class GUIHierarchySideBar : GUIHierarchyGraphicFrame, IPointerDownHandler {
	// INITIALIZATION
	public float contrastMiddleValue = 0.5f;
	public GUIHierarchyElement barWrapper;
	public GUIHierarchySideBarScrollPanel contrastBar;
	public GUIHierarchyElement contrastBarWrapper;
	public GUIHierarchySideBarScrollPanel zoomBar;
	public GUIHierarchyElement zoomBarWrapper;
	public GUIHierarchyPopupMenuButton menuButton;
	public GUIHierarchyElement menuButtonWrapper;
	/// <summary>
	/// When false, Update never calls FollowValues and only clears skipValueUpdate on idle-camera
	/// frames.
	/// </summary>
	public bool followValues = true;
	/// <summary>
	/// Frame countdown for a forced layout. Initialize sets 1: the first Update drops it to 0, the
	/// second calls ForceUpdateAutoLayout and drops it to -1, and later frames skip the block.
	/// </summary>
	protected int forceUpdateAutoLayoutCounter;
	/// <summary>
	/// Set through SetNeighbour; ShowNeighbourBar and UpdateValue push bar state onto it.
	/// </summary>
	protected GUIHierarchySideBar neighbour;
	/// <summary>
	/// Last contrast computed by UpdateValue, in the k.contrast minimum..maximum range rather than
	/// 0..1.
	/// </summary>
	protected float absoluteContrastValue;
	public string elementName;
	protected GUIHierarchyLayoutDefault layoutDefault;
	/// <summary>
	/// Arguments of an OnCameraChanged call that arrived while either bar was missing; Initialize
	/// replays them when the array is non-empty.
	/// </summary>
	protected object[] postInitOnCameraChangeParams = new object[]{};
	protected kCameraControl currentCameraControl;
	/// <summary>
	/// Raised by OnCameraChanged so the next idle-camera Update leaves the freshly seeded bar
	/// values alone; that Update clears it.
	/// </summary>
	protected bool skipValueUpdate;

	// UNITY
	public override void Awake() {
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	public override void Update() {
		base.Update();
		
		// Fetched every frame so camera switches are picked up by the idle check and the zoom-bar
		// visibility below.
		currentCameraControl = k.cameraManager.GetCurrentCamera();

		// Follow DesiredValues
		if(!currentCameraControl.IsFlying() && !currentCameraControl.IsFading()) {
			// Values
			if(followValues && !skipValueUpdate) {
				FollowValues();
			} else {
				// Also reached when followValues is false, in which case it only clears the flag.
				skipValueUpdate = false;
			}
		}

		// Update Rect Transform
		if(forceUpdateAutoLayoutCounter >= 0) {
			if(forceUpdateAutoLayoutCounter == 0)
				ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType.None);
			forceUpdateAutoLayoutCounter--;
		}

		/* Conceal Stuff */
		// Visibility
		if(contrastBar != null) {
			// Visibility comes from a global flag; SetActive is called only when the wrapper's
			// active state disagrees, not every frame.
			contrastBar.visible = kGlobals.contrastVisible;

			if(contrastBar.visible != contrastBarWrapper.gameObject.activeSelf)
				contrastBarWrapper.gameObject.SetActive(contrastBar.visible);
		}
		if(zoomBar != null) {
			// Reset to hidden first so that a camera without any of the three zoomable flags, or
			// no camera, leaves the bar hidden.
			zoomBar.visible = false;
			
			if(currentCameraControl != null)
				if(
					currentCameraControl.HasFlag(CameraFlag.PositionZoomable) ||
					currentCameraControl.HasFlag(CameraFlag.FieldOfViewZoomable) ||
					currentCameraControl.HasFlag(CameraFlag.OrthographicZoomable)
				)
					zoomBar.visible = true;
		}
		
		// Conceal Arrows
		switch(horizontalAlign) {
			case HorizontalAlign.Left:
				if(zoomBarWrapper.gameObject.activeSelf && !k.zoom.IsLeftBarActive())
					zoomBarWrapper.gameObject.SetActive(false);
				if(!zoomBarWrapper.gameObject.activeSelf && k.zoom.IsLeftBarActive())
					zoomBarWrapper.gameObject.SetActive(true);
				break;
			case HorizontalAlign.Right:
				if(zoomBarWrapper.gameObject.activeSelf && !k.zoom.IsRightBarActive())
					zoomBarWrapper.gameObject.SetActive(false);
				if(!zoomBarWrapper.gameObject.activeSelf && k.zoom.IsRightBarActive())
					zoomBarWrapper.gameObject.SetActive(true);
				break;
		}
	}
	
	// FUNCTIONS - SETUP
	public virtual void FollowValues() { /* Should be in all classes instances that have their own Values, except sprites. */
		// During an active zoom the bar gets both the current and the desired value; otherwise the
		// desired value is applied with the flag true.
		if(zoomBar != null)
			if(k.zoomBar.IsDoingZoom())
				zoomBar.SetValue(k.zoomBar.GetValue(), k.zoomBar.GetDesiredValue());
			else
				zoomBar.SetValue(k.zoomBar.GetDesiredValue(), true);

		// Maps contrast into 0..1: with minimum 0, maximum 2 and contrast 1.5 the bar receives
		// 0.75. UpdateValue applies the inverse mapping.
		if(contrastBar != null)
			contrastBar.SetValue(((k.contrast.contrast - k.contrast.minimum)/(k.contrast.maximum - k.contrast.minimum)));
	}
	
	// FUNCTIONS - LIFE CYCLE
	public override bool ReadyToInitialize() {
		// Reports ready as long as initialized is false.
		return !initialized;
	}
	public override void Initialize() {
		base.Initialize();
		
		// Add all children
		AddHierarchyElement(barWrapper);
		// Wrappers are registered before the bars and button they contain.
		AddHierarchyElement(menuButtonWrapper);
		
		AddHierarchyElement(contrastBarWrapper);
		AddHierarchyElement(zoomBarWrapper);
		
		AddHierarchyElement(contrastBar);
		AddHierarchyElement(zoomBar);
		AddHierarchyElement(menuButton);

		forceUpdateAutoLayoutCounter = 1;
		
		// Upadte Values
		FollowValues();

		// Conceal Subelements
		if(IsConcealed()) {
			// If the sidebar is already concealed at initialization, each existing sub-element is
			// concealed with false.
			if(contrastBar != null)
				contrastBar.ConcealHierarchy(false);
			if(zoomBar != null)
				zoomBar.ConcealHierarchy(false);
			if(menuButton != null)
				menuButton.ConcealHierarchy(false);
		}
		
		// Was there a OnModalPopupDialogOpen or whatever?
		if(postInitOnCameraChangeParams.Length > 0)
			OnCameraChanged(postInitOnCameraChangeParams);
	}
	public override void InitializeHierarchy() {
		base.InitializeHierarchy();

		// The sidebar itself is 50 wide; Right anchors it middle-right with children aligned
		// upper-right, and any other alignment uses the left-hand equivalents.
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		
		// Set appropriate stuff
		if(horizontalAlign == HorizontalAlign.Right) {
			CreateRectTransformData(TextAnchor.MiddleRight, new Vector2(50, 0));
			
			layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
			layoutGroupSettings.childAlignment = TextAnchor.UpperRight;
		} else {
			CreateRectTransformData(TextAnchor.MiddleLeft, new Vector2(50, 0));
	
			layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
			layoutGroupSettings.childAlignment = TextAnchor.UpperLeft;
		}
		layoutGroupSettings.childAlignmentMirror = true;
		layoutGroupSettings.paddingMirror = true;
		SetVerticalLayoutGroup(layoutGroupSettings);
		
		
		/* Bar Wrapper */
		if(!barWrapper) {
			barWrapper = manager.CreateGUIHierarchyElement("barWrapper", transform);
		}
		// barWrapper stacks the contrast and zoom wrappers vertically and takes flexible height 1,
		// so it absorbs the height left over beside the menu button wrapper.
		barWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		barWrapper.layoutGroupSettings.childForceExpandWidth = true;
		barWrapper.SetVerticalLayoutGroup(barWrapper.layoutGroupSettings);

		barWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		barWrapper.layoutElementSettings.flexibleHeight = 1;
		barWrapper.SetLayoutElement(barWrapper.layoutElementSettings);
		
		
		/* CONTRAST BAR WRAPPER */
		if(!contrastBarWrapper) {
			contrastBarWrapper = manager.CreateGUIHierarchyElement("contrastBarWrapper", barWrapper.transform);
		}
		contrastBarWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		contrastBarWrapper.layoutGroupSettings.childAlignmentMirror = true;
		contrastBarWrapper.layoutGroupSettings.childForceExpandWidth = true;
		if(horizontalAlign == HorizontalAlign.Right) {
			contrastBarWrapper.CreateRectTransformData(TextAnchor.MiddleRight, new Vector2(0, 0));
			// The contrast wrapper gets 10 units of top and bottom padding; the zoom wrapper below
			// gets top padding only.
			contrastBarWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 10, 10);
			contrastBarWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
		} else {
			contrastBarWrapper.CreateRectTransformData(TextAnchor.MiddleLeft, new Vector2(0, 0));
			contrastBarWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
			contrastBarWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 10, 10);
		}
		contrastBarWrapper.layoutGroupSettings.paddingMirror = true;
		contrastBarWrapper.SetVerticalLayoutGroup(contrastBarWrapper.layoutGroupSettings);
		
		// The preferred heights 0.25 here and 0.75 for the zoom wrapper sum to 1, and both
		// wrappers use barWrapper's rect transform as their relative reference.
		contrastBarWrapper.SetRelativeRectTransformReference(barWrapper.rectTransform);
		contrastBarWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		contrastBarWrapper.layoutElementSettings.preferredHeight = 0.25f;
		contrastBarWrapper.SetLayoutElement(contrastBarWrapper.layoutElementSettings);
		
		
		/* ZOOM BAR WRAPPER */
		if(!zoomBarWrapper) {
			zoomBarWrapper = manager.CreateGUIHierarchyElement("zoomBarWrapper", barWrapper.transform);
		}
		zoomBarWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		zoomBarWrapper.layoutGroupSettings.childAlignmentMirror = true;
		zoomBarWrapper.layoutGroupSettings.childForceExpandWidth = true;
		if(horizontalAlign == HorizontalAlign.Right) {
			zoomBarWrapper.CreateRectTransformData(TextAnchor.MiddleRight, new Vector2(0, 0));
			zoomBarWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
			zoomBarWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 10, 0);
		} else {
			zoomBarWrapper.CreateRectTransformData(TextAnchor.MiddleLeft, new Vector2(0, 0));
			zoomBarWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
			zoomBarWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 10, 0);
		}
		zoomBarWrapper.layoutGroupSettings.paddingMirror = true;
		zoomBarWrapper.SetVerticalLayoutGroup(zoomBarWrapper.layoutGroupSettings);

		zoomBarWrapper.SetRelativeRectTransformReference(barWrapper.rectTransform);
		zoomBarWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		zoomBarWrapper.layoutElementSettings.preferredHeight = 0.75f;
		zoomBarWrapper.SetLayoutElement(zoomBarWrapper.layoutElementSettings);
		
		/* GUI MENU BUTTON WRAPPER*/
		if(!menuButtonWrapper) {
			menuButtonWrapper = manager.CreateGUIHierarchyElement("menuButtonWrapper", transform);
		}
		menuButtonWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		menuButtonWrapper.layoutGroupSettings.childAlignmentMirror = true;
		if(horizontalAlign == HorizontalAlign.Right) {
			menuButtonWrapper.CreateRectTransformData(TextAnchor.MiddleRight, new Vector2(0, 0));
			menuButtonWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
		} else {
			menuButtonWrapper.CreateRectTransformData(TextAnchor.MiddleLeft, new Vector2(0, 0));
			menuButtonWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
		}
		menuButtonWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 5, 5);
		menuButtonWrapper.layoutGroupSettings.paddingMirror = true;
		menuButtonWrapper.SetVerticalLayoutGroup(menuButtonWrapper.layoutGroupSettings);

		// Reuses this sidebar's own layoutElementSettings field for the menu wrapper's 44-unit
		// height; CreateGUIHierarchyPopupMenuButton later replaces that field again.
		layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		layoutElementSettings.preferredHeight = 44;
		menuButtonWrapper.SetLayoutElement(layoutElementSettings);
		
		
		/* Elements */
		Image img = null;
		// Bars and the button are built only when missing and enabled in layoutDefault's
		// appearance settings, so SetLayoutDefault must have been called before this point.
		if(!zoomBar && layoutDefault.appearanceSettings.zoomBar) {
			zoomBar = CreateBar(
				"zoomBar" + elementName,
				zoomBarWrapper.transform,
				0.2f
			);
			// The created bar also gets a fully transparent Image component.
			img = zoomBar.gameObject.AddComponent<Image>();
			img.color = Color.clear;
		}
		if(!contrastBar && layoutDefault.appearanceSettings.contrastBar) {
			contrastBar = CreateBar(
				"contrastBar" + elementName,
				contrastBarWrapper.transform,
				0.3f
			);
			// The contrast bar's middle value comes from contrastMiddleValue; the zoom bar's is
			// set later by OnCameraChanged.
			contrastBar.SetMiddleValue(contrastMiddleValue);
			img = contrastBar.gameObject.AddComponent<Image>();
			img.color = Color.clear;
		}
		if(!menuButton && layoutDefault.appearanceSettings.popupMenuButton) {
			menuButton = CreateGUIHierarchyPopupMenuButton();
		}
	}
	public virtual GUIHierarchyPopupMenuButton CreateGUIHierarchyPopupMenuButton() {
		RectTransform instButton = manager.CreateUIElement("popupMenuButton", menuButtonWrapper.transform, null);
		GUIHierarchyPopupMenuButton elem = instButton.gameObject.AddComponent<GUIHierarchyPopupMenuButton>();
		elem.SetLayoutDefault(layoutDefault);

		// The setup call returns the element typed as a base button, hence the cast back; it
		// passes an empty string and an image id.
		elem = (GUIHierarchyPopupMenuButton)manager.SetupGUIHierarchyButton(elem, string.Empty, "GUI Menu Button");
		elem.SetEmptyImage(true);
		
		GUIHierarchyElementLayoutGroupSettings currentLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		if(horizontalAlign == HorizontalAlign.Right) {
			currentLayoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
			// RectOffset is left, right, top, bottom: the wider 20-unit padding always sits on the
			// side facing away from the screen edge the bar is anchored to.
			currentLayoutGroupSettings.padding = new RectOffset(20, 5, 10, 10);
		} else {
			currentLayoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
			currentLayoutGroupSettings.padding = new RectOffset(5, 20, 10, 10);
		}
		currentLayoutGroupSettings.childAlignmentMirror = true;
		currentLayoutGroupSettings.paddingMirror = true;

		elem.SetHorizontalLayoutGroup(currentLayoutGroupSettings);

		GUIHierarchyElementLayoutGroupSettings iconLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		iconLayoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
		iconLayoutGroupSettings.paddingMirror = true;
		
		elem.iconPadding.SetHorizontalLayoutGroup(iconLayoutGroupSettings);


		// Overwrites the sidebar's layoutElementSettings field with a 15x15 size for the button
		// icon.
		layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		layoutElementSettings.preferredWidth = 15;
		layoutElementSettings.preferredHeight = 15;
		
		elem.icon.SetLayoutElement(layoutElementSettings);


		return elem;
	}
	public virtual GUIHierarchySideBarScrollPanel CreateBar(string name, Transform parent, float size) {
		RectTransform instScrollPanel = manager.CreateUIElement(name, parent, null);
		GUIHierarchySideBarScrollPanel elem = instScrollPanel.gameObject.AddComponent<GUIHierarchySideBarScrollPanel>();
		// Orientation, manager, layout default and the scroll bar size and image ids are all
		// assigned before elem.Initialize() is called below.
		elem.orientation = GUIHierarchyScrollPanelOrientation.Vertical;
		elem.SetManager(manager);
		elem.SetLayoutDefault(layoutDefault);

		if(horizontalAlign == HorizontalAlign.Right)
			elem.CreateRectTransformData(TextAnchor.MiddleRight, new Vector2(0, 0));
		else
			elem.CreateRectTransformData(TextAnchor.MiddleLeft, new Vector2(0, 0));

		GUIHierarchyElementLayoutGroupSettings currentLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		if(horizontalAlign == HorizontalAlign.Right) {
			currentLayoutGroupSettings.childAlignment = TextAnchor.UpperRight;
			// Seven units of padding on the anchored edge and 30 on the inner side, mirrored for
			// Left.
			currentLayoutGroupSettings.padding = new RectOffset(30, 7, 0, 0);
		} else {
			currentLayoutGroupSettings.childAlignment = TextAnchor.UpperLeft;
			currentLayoutGroupSettings.padding = new RectOffset(7, 30, 0, 0);
		}
		currentLayoutGroupSettings.childAlignmentMirror = true;
		currentLayoutGroupSettings.childForceExpandHeight = true;
		currentLayoutGroupSettings.paddingMirror = true;

		elem.SetHorizontalLayoutGroup(currentLayoutGroupSettings);

		elem.scrollBarSize = 6;
		elem.scrollBarImageId = "GUI Vertical ScrollBar";
		elem.scrollBarHandleImageId = "GUI Vertical ScrollBar Thumb";
		elem.Initialize();
		
		// The float is truncated to int, so the 0.2 and 0.3 passed by InitializeHierarchy both
		// give a size of 0.
		elem.scrollBar.size = (int)size;
		// Links the bar back to this sidebar.
		elem.SetSideBar(this);
		
		return elem;
	}
	public virtual void ShowNeighbourBar(GUIHierarchySideBarScrollPanel bar) {
		// Unlike UpdateValue, this does not test neighbour or its bars for null, so a neighbour
		// with both bars must be set before it is called.
		if(bar == zoomBar) neighbour.zoomBar.Show(false);
		if(bar == contrastBar) neighbour.contrastBar.Show(false);
	}
	public virtual void UpdateValue(float _value, GUIHierarchySideBarScrollPanel bar) {
		// The two-argument form never forwards the value to the neighbour.
		UpdateValue(_value, bar, false);
	}
	public virtual void UpdateValue(float _value, GUIHierarchySideBarScrollPanel bar, bool passToNeighbour) {
		if(bar == zoomBar) {
			// The neighbour bar is shown, given a simulated scroll control and set to the value as
			// both of its arguments; the zoom itself is applied once, by this sidebar, below.
			if(passToNeighbour && neighbour != null && neighbour.zoomBar != null) {
				neighbour.zoomBar.Show();
				neighbour.zoomBar.SimulateScrollControl();
				neighbour.zoomBar.SetValue(_value, _value);
			}
			// The bar value is inverted before it reaches the camera: bar 0.2 gives SetZoom(0.8),
			// matching the 1 - GetZoom() used in OnCameraChanged.
			k.cameraManager.GetCurrentCamera().SetZoom(1-_value);
		}
		
		if(bar == contrastBar) {
			if(passToNeighbour && neighbour != null && neighbour.contrastBar != null) {
				neighbour.contrastBar.Show();
				neighbour.contrastBar.SimulateScrollControl();
				neighbour.contrastBar.SetValue(_value, _value);
			}
			// Inverse of the FollowValues mapping: with minimum 0 and maximum 2, bar 0.75 gives 0
			// + 2 * 0.75 = 1.5.
			absoluteContrastValue = k.contrast.minimum + (k.contrast.maximum - k.contrast.minimum) * _value;
			k.contrast.SetContrast(absoluteContrastValue);
		}
	}
	public override void UpdateSprite() {
		base.UpdateSprite();
	}
	public override void SetManager(GUIHierarchyManager _manager) {
		// Stores the manager, then runs the parameterless overload, which defers to the base
		// class.
		manager = _manager;
		SetManager();
	}
	public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault) {
		layoutDefault = _layoutDefault;
	}
	public virtual void SetNeighbour(GUIHierarchySideBar _neighbour) {
		neighbour = _neighbour;
	}
	public override void SetManager() {
		base.SetManager();
	}
	public override void SetupAutoLayout() {
		base.SetupAutoLayout();
	}
	
	public override void UpdateAutoLayout() {
		base.UpdateAutoLayout();
	}
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType) {
		base.ForceUpdateAutoLayout(changeType);
	}
	public override void UpdateLayoutOrientation() {
		base.UpdateLayoutOrientation();
	}
	public override void ConcealHierarchy() {
		base.ConcealHierarchy();
	}
	public override void RevealHierarchy() {
		base.RevealHierarchy();

		if(contrastBar != null)
			contrastBar.RevealHierarchy();

		if(zoomBar != null)
			zoomBar.RevealHierarchy();
		
		if(menuButton != null)
			menuButton.RevealHierarchy();
	}
	public virtual void OnPointerDown(PointerEventData eventData) {
		// Pointer presses on the sidebar are passed to the manager together with the event data.
		manager.RegisterPointerDown(this, eventData);
	}
	public virtual void OnCameraChanged(object[] @params) {
		// The array must hold at least five entries in the order new camera, old camera, change
		// method, flying and fading structs; only the old camera is read below.
		if(zoomBar != null && contrastBar != null) {
			kCameraControl newCamera = (kCameraControl)@params[0];
			kCameraControl oldCamera = (kCameraControl)@params[1];
			CameraChangeMethod changingMethod = (CameraChangeMethod)@params[2];
			FlyingStruct flyingStruct = (FlyingStruct)@params[3];
			FadingStruct fadingStruct = (FadingStruct)@params[4];
			

			// Zoom
			if(zoomBar != null) {
				// Nudges the middle value 0.0002 toward the centre: old zoom 0.7 gives value 0.3
				// and middle 0.3002, and old zoom 0.3 gives value 0.7 and middle 0.6998.
				float abc = 0;
				if(oldCamera.GetZoom() > 0.5f)
					abc = 0.0002f;
				else
					abc = -0.0002f;

				zoomBar.SetMiddleValue(1 - oldCamera.GetZoom() + abc);
				zoomBar.SetValue(1 - oldCamera.GetZoom(), true);
			}

			// Contrast
			if(contrastBar != null)
				contrastBar.scrollBar.scrollBar.value = ((k.contrast.contrast - k.contrast.minimum)/(k.contrast.maximum - k.contrast.minimum));
		} else {
			// Kept for Initialize; if the bars are still missing when it is replayed, this branch
			// stores the same arguments again.
			postInitOnCameraChangeParams = @params;
		}

		// Set on both branches, so the next idle-camera Update skips FollowValues once.
		skipValueUpdate = true;
	}
}
