/*
 * Shows a preview image for one control-bar button. It builds a chain of `thumbnailBase`, then
 * `thumbnailBackground`, then `thumbnailImage`, and links itself to the matching button in
 * `layoutDefault.controlBar`. Each frame, it fills the image sprite from `controlButtonStruct`'s
 * texture if none is set, and it keeps trying to find its button until one matches. Showing plays
 * the open clip and refreshes alpha, and hiding plays the close clip; the clips come from the
 * manager's asset database when none were assigned. `SetPosition` places the preview at the top
 * edge of a target rect, aligned left or, for right-to-left layouts, aligned right.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Boo.Lang;
using Boo.Lang.Runtime;
using Debug = UnityEngine.Debug;

[System.Serializable]
public class GUIHierarchyThumbnail : GUIHierarchyGraphic {

	/// <summary>
	/// `transitionDuration` is the default length, in seconds, of the open and close clips, used by
	/// the parameterless `Show` and `Hide`.
	/// </summary>
	public float transitionDuration;
	public AnimationClip animationClipOpen;
	public AnimationClip animationClipClose;
	public bool show;
	public bool hide;

	public Texture2D thumbnail;
	public Sprite thumbnailSprite;
	public GUIHierarchyControlButton controlButton;
	public ControlButtonStruct controlButtonStruct;
	
	public GUIHierarchyElement thumbnailBase;
	public GUIHierarchyImage thumbnailBackground;
	public GUIHierarchyImage thumbnailImage;
	public float desiredVisibility;
	
	protected GUIHierarchyLayoutDefault layoutDefault;
	protected GUIHierarchyVirtualScreen virtualScreen;
	protected GUIHierarchyThumbnailManager thumbnailManager;
	/// <summary>
	/// `animationClipsGot` is set only once an asset database was available, so `Show` and `Hide`
	/// keep retrying `GetAnimationClips` until then.
	/// </summary>
	protected bool animationClipsGot;
	
	public GUIHierarchyThumbnail() {
		transitionDuration = 0.15f;
	}
	
	public override void Awake() {
		base.Awake();
		
		// The thumbnail starts fully transparent until something raises its visibility.
		visibility = 0;
	}
	
	public override void Start() {
		base.Start();
	}
	
	public override void Update() {
		base.Update();
		
		UpdateSprite();
		
		// The search repeats every frame until a button matches, so a control bar built later is
		// still found.
		if (controlButton == null) UpdateControlButton();
	}
	
	public override void UpdateSprite() {
		if (!(RuntimeServices.EqualityOperator(controlButtonStruct, null))) {
			if (thumbnailImage != null && thumbnailImage.image != null) {
				if (thumbnail == null && controlButtonStruct.thumbnail != null) thumbnail = controlButtonStruct.thumbnail;
				// A sprite is created only while the image has none, so a sprite already on the
				// image is never replaced. The image is enabled only when a sprite is created
				// here.
				if (thumbnail != null && thumbnailImage.image.sprite == null) {
					thumbnailImage.image.sprite = manager.CreateSprite(thumbnail);
					thumbnailImage.image.enabled = true;
				}
			}
		}
	}
	
	public override void UpdateVisibility() {
		int i = 0;
		
		float baseVisibility = visibility;
		// Without a thumbnail texture from the Inspector or the button data, the whole preview
		// stays fully transparent whatever visibility is set.
		if (thumbnail == null && controlButtonStruct.thumbnail == null) baseVisibility = 0;
		
		if (thumbnailBackground != null && thumbnailImage != null) {
			thumbnailBackground.visibility = baseVisibility;
			thumbnailImage.visibility = baseVisibility;
			
			thumbnailBackground.UpdateVisibility();
			thumbnailImage.UpdateVisibility();
		}
		
		// While the element is concealed, the canvas group alpha is left as it is; the child
		// graphics still receive the new visibility.
		if (canvasGroup != null && !IsConcealed()) canvasGroup.alpha = baseVisibility;
		
		for (i = 0; i < graphic.Length; i++) if (graphic[i]) graphic[i].SetVisibility(baseVisibility);
		for (i = 0; i < baseGraphic.Length; i++) if (baseGraphic[i]) {
			Color color = baseGraphic[i].color;
			color.a = baseVisibility;
			baseGraphic[i].color = color;
		}
	}
	
	public virtual void UpdateControlButton() {
		if (layoutDefault != null && layoutDefault.controlBar != null) {
			int i = 0;
			// The first button whose struct compares equal gets a back-reference to this
			// thumbnail, and the loop stops there; if none match, `controlButton` stays null.
			for (i = 0; i < layoutDefault.controlBar.buttons.Length; i++) if (RuntimeServices.EqualityOperator(layoutDefault.controlBar.buttons[i].controlButtonStruct, controlButtonStruct)) {
				layoutDefault.controlBar.buttons[i].thumbnail = this;
				controlButton = layoutDefault.controlBar.buttons[i];
				break;
			}
		}
	}
	
	public override bool InitializationRequirementsMet() {
		return (!initialized);
	}
	
	public override bool ReadyToInitialize() {
		bool allow = this.InitializationAllowed();
		
		if (allow) {
			allow = this.InitializationRequirementsMet();
		}
		
		return allow;
	}
	
	public override void InitializeAnimationStateData() {
		// The guard flag lets repeated calls register the clip pair and the actions only once.
		if (!animationStateDataInitialized) {
			base.InitializeAnimationStateData();
			
			this.AddAnimationStateData(animationClipOpen,  animationClipClose );
			// Opening is tied to the `GameObjectActive` action and closing to
			// `GameObjectInactive`. `GetAnimationActionTarget` names `thumbnailBase`, falling back
			// to this element.
			this.SetAction		(	   animationClipOpen,  GUIHierarchyElementAnimationAction.GameObjectActive	);
			this.SetAction		(	   animationClipClose, GUIHierarchyElementAnimationAction.GameObjectInactive	);
		}
	}

	public override void Initialize() {
		base.Initialize();
		
		this.AddHierarchyElement(this.thumbnailBase);
		this.AddHierarchyElement(this.thumbnailBackground);
		this.AddHierarchyElement(this.thumbnailImage);
		
		// Only the two images are registered as graphics, so they take part in visibility updates;
		// `thumbnailBase` is registered as an element only.
		this.AddHierarchyGraphic(this.thumbnailBackground);
		this.AddHierarchyGraphic(this.thumbnailImage);
		
		this.InitializeAnimationStateData();
	}
	
	public virtual void GetAnimationClips() {
		if ((bool)manager && (bool)manager.assetDatabase && manager.assetDatabase.animationClips != null) {
			// Only missing clips are filled in, so clips assigned in the Inspector are kept.
			if (!(bool)(animationClipClose)) animationClipClose = manager.assetDatabase.animationClips.thumbnailClose;
			if (!(bool)(animationClipOpen)) animationClipOpen = manager.assetDatabase.animationClips.thumbnailOpen;
			animationClipsGot = true;
		}
	}
	
	
	public override void InitializeHierarchy() {
		base.InitializeHierarchy();
		
		this.GetAnimationClips();
		
		this.CreateRectTransformData(TextAnchor.LowerLeft, Vector2.zero);
		
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		layoutGroupSettings.childAlignment = TextAnchor.LowerLeft;
		layoutGroupSettings.childAlignmentMirror = true;
		
		this.SetHorizontalLayoutGroup(layoutGroupSettings);
		
		layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		layoutElementSettings.minWidth = 0;
		layoutElementSettings.minHeight = 0;
		this.SetLayoutElement(layoutElementSettings);
		
		// The root sizes to its children's preferred size, while each inner level fits to its
		// minimum size.
		contentSizeFitter = (ContentSizeFitter)gameObject.AddComponent(typeof(ContentSizeFitter));
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		
		
		// Each of the three parts is created only when none was assigned, but its layout settings
		// are always rebuilt.
		if (thumbnailBase == null) thumbnailBase = manager.CreateGUIHierarchyElement("thumbnailBase", transform);
		thumbnailBase.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		thumbnailBase.layoutGroupSettings.childAlignment = TextAnchor.LowerLeft;
		thumbnailBase.layoutGroupSettings.childAlignmentMirror = true;
		thumbnailBase.SetHorizontalLayoutGroup(thumbnailBase.layoutGroupSettings);
		thumbnailBase.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		thumbnailBase.layoutElementSettings.minWidth = 0;
		thumbnailBase.layoutElementSettings.minHeight = 0;
		thumbnailBase.SetLayoutElement(thumbnailBase.layoutElementSettings);
		thumbnailBase.contentSizeFitter = (ContentSizeFitter)thumbnailBase.gameObject.AddComponent(typeof(ContentSizeFitter));
		thumbnailBase.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
		thumbnailBase.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
		
		
		if (thumbnailBackground == null) thumbnailBackground = manager.CreateGUIHierarchyImage("thumbnailBackground", thumbnailBase.transform, "GUI Thumbnail");
		thumbnailBackground.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		thumbnailBackground.layoutGroupSettings.padding = new RectOffset(1, 1, 1, 1);
		// `RectOffset` takes left, right, top and bottom in that order: the background has a 1 px
		// padding on every side and a `fixPadding` of 4 right and 5 bottom.
		thumbnailBackground.layoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 5);
		thumbnailBackground.layoutGroupSettings.paddingMirror = true;
		thumbnailBackground.SetHorizontalLayoutGroup(thumbnailBackground.layoutGroupSettings);
		thumbnailBackground.contentSizeFitter = (ContentSizeFitter)thumbnailBackground.gameObject.AddComponent(typeof(ContentSizeFitter));
		thumbnailBackground.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
		thumbnailBackground.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
		
		
		if (thumbnailImage == null) thumbnailImage = manager.CreateGUIHierarchyImage("thumbnailImage", thumbnailBackground.transform, "");
		thumbnailImage.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		thumbnailImage.layoutElementSettings.minWidth = 136;
		// A 136 by 86 minimum makes the image area that size even before a sprite arrives.
		thumbnailImage.layoutElementSettings.minHeight = 86;
		thumbnailImage.SetLayoutElement(thumbnailImage.layoutElementSettings);
		thumbnailImage.contentSizeFitter = (ContentSizeFitter)thumbnailImage.gameObject.AddComponent(typeof(ContentSizeFitter));
		thumbnailImage.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
		thumbnailImage.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
	}
	
	public override void SetManager(GUIHierarchyManager _manager) {
		this.manager = _manager;
		this.SetManager();
	}
	
	public override void SetManager() {
		base.SetManager();
	}
	
	public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault) {
		this.layoutDefault = _layoutDefault;
	}
	
	public virtual void SetVirtualScreen(GUIHierarchyVirtualScreen _virtualScreen) {
		this.virtualScreen = _virtualScreen;
	}
	
	public virtual void SetThumbnailManager(GUIHierarchyThumbnailManager _thumbnailManager) {
		this.thumbnailManager = _thumbnailManager;
	}
	
	public override void SetupAutoLayout() {
		base.SetupAutoLayout();
	}
	
	public override void UpdateAutoLayout() {
		base.UpdateAutoLayout();
	}
	
	public override void LateUpdateAutoLayout() {
		base.LateUpdateAutoLayout();
	}
	
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType) {
		base.ForceUpdateAutoLayout(changeType);
	}
	
	public override void UpdateLayoutOrientation() {
		base.UpdateLayoutOrientation();
	}
	
	public virtual void RegisterPointerEnter(GUIHierarchyElement hierarchyElement, UnityEngine.EventSystems.PointerEventData eventData) {
		// The thumbnail reports itself to the layout, not the element passed in.
		layoutDefault.RegisterPointerEnter(this, eventData);
	}
	
	public virtual void RegisterPointerExit(GUIHierarchyElement hierarchyElement, UnityEngine.EventSystems.PointerEventData eventData) {
		layoutDefault.RegisterPointerExit(this, eventData);
	}
	
	public override void SetActive(bool _active) {
		// Visibility is refreshed before activation, so the element appears with its current
		// alpha; deactivation skips the refresh.
		if (_active) UpdateVisibility();
		base.SetActive(_active);
	}
	
	public virtual void SetPosition(RectTransform targetRectTransform) {
		Vector2 pos = new Vector2();
		
		// Unity fills the corners as bottom-left, top-left, top-right, bottom-right. The preview
		// therefore uses the target's top edge for y, and its left edge, or its right edge minus
		// the background width, for x. For example, a target spanning x 100 to 260 with a 140 px
		// background gives 100 left-to-right and 120 right-to-left.
		targetRectTransform.GetWorldCorners(worldCorners);
		if (worldCorners.Length == 4) {
			if (manager.isRTL) pos.x = worldCorners[2].x - thumbnailBackground.rectTransform.rect.width;
			else pos.x = worldCorners[0].x;
			pos.y = worldCorners[1].y;
		}
		
		// The world position is handed to `GetLocalPosition` with the parent rect before it is
		// assigned as `localPosition`.
		rectTransform.localPosition = GetLocalPosition(pos, (RectTransform)rectTransform.parent);
	}
	
	public override void Show() {
		base.Show();
		
		if (!animationClipsGot) GetAnimationClips();
		Show(transitionDuration);
	}
	
	public virtual void Show(float transitionDuration) {
		if (InTestMode()) Debug.Log("Show(transitionDuration : float);");
		
		if (!animationClipsGot) GetAnimationClips();
		if (animationClipOpen != null) PlayAnimationClip(animationClipOpen, transitionDuration);
		// Alpha is refreshed even when no open clip exists.
		UpdateVisibility();
	}
	
	public virtual void Hide() {
		if (!animationClipsGot) GetAnimationClips();
		Hide(transitionDuration);
	}
	
	public virtual void Hide(float transitionDuration) {
		if (InTestMode()) Debug.Log("Hide(transitionDuration : float);");
		
		if (!animationClipsGot) GetAnimationClips();
		// Hiding only plays the close clip, when one exists; it changes no visibility value.
		if (animationClipClose != null) PlayAnimationClip(animationClipClose, transitionDuration);
	}
	
	public override GUIHierarchyElement GetAnimationActionTarget() {
		return (thumbnailBase != null)?thumbnailBase:this;
	}
	
}
