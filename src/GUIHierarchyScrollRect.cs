/*
 * A vertically scrolling GUI hierarchy element. It builds a Unity ScrollRect over a content
 * wrapper whose height follows its children, and fades top and bottom shadow images on its parent
 * window by how much content lies past each edge. Each Update fades the shadows, runs one-shot
 * reset and clamp requests, and reacts to changes in its own height or the content's height.
 * LateUpdate counts down delayed reset and clamp requests. The scrolling methods do nothing until
 * InitializeHierarchy has set scrollRect and its content, and drag events reach an optional
 * delegate object through SendMessage.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[Serializable]
public class GUIHierarchyScrollRect: GUIHierarchyMask, IDragHandler, IBeginDragHandler, IEndDragHandler
{
	/// <summary>
	/// When the content wrapper's height changes away from zero, a reset is scheduled one frame
	/// later. This is ignored while autoResetAtContentChange is set, because Update checks that
	/// flag first.
	/// </summary>
	public bool autoResetAtContentInit;
	/// <summary>
	/// Resets the content position in the same Update whenever the content wrapper's height differs
	/// from the previous frame.
	/// </summary>
	public bool autoResetAtContentChange;
	/// <summary>
	/// When this element's own rect height changes, Update shifts the content to keep one edge in
	/// place and then clamps it.
	/// </summary>
	public bool autoUpdateHeightChange;
	
	public ScrollRect scrollRect;
	public GUIHierarchyElement contentWrapper;
	
	public GUIHierarchyImage scrollShadowTop;
	public GUIHierarchyImage scrollShadowBottom;
	public string scrollShadowTopImageId;
	public string scrollShadowBottomImageId;
	
	public GUIHierarchyWindow parentWindow;
	
	/// <summary>
	/// Recomputed in every UpdateShadow call from the wrapper and mask heights. They bound the
	/// wrapper's local y for the shadow distances.
	/// </summary>
	public float minimumScrollPosition;
	public float maximumScrollPosition;
	
	/// <summary>
	/// Besides driving the shadows, these are compared in UpdateHeightChange to pick which edge to
	/// keep when the ScrollRect has no scrollbar.
	/// </summary>
	public float distanceTop;
	public float distanceBottom;
	
	/// <summary>
	/// The distance past an edge divided by that shadow's height. Clamped to 0..1, it is the
	/// shadow's target visibility.
	/// </summary>
	public float topShadowScale;
	public float bottomShadowScale;
	
	public float maskHeight;
	public float wrapperHeight;
	
	public float scrollClampOffset;
	public float shadowLerpSpeed;
	
	/// <summary>
	/// One-shot requests: the next Update performs the action once and clears the flag.
	/// </summary>
	public bool resetContentPosition;
	public bool clampContentPosition;

	/// <summary>
	/// Master switches: when false, the matching method returns without moving the content, whether
	/// it is called directly, from Update or from LateUpdate.
	/// </summary>
	public bool doResetContentPosition;
	public bool doClampContentPosition;
	public bool doUpdateHeightChange;
	
	protected GameObject dragDelegateObject;
	
	/// <summary>
	/// A value of -1 means nothing is pending. A value n runs the action on the (n+1)th LateUpdate:
	/// 1 becomes 0 on the first pass and fires on the second.
	/// </summary>
	protected int resetContentPositionCounter;
	protected int clampContentPositionCounter;

	/// <summary>
	/// Starts at 0, so the first Update with autoUpdateHeightChange on sees any nonzero height as a
	/// change.
	/// </summary>
	protected float previousHeight;
	protected float currentHeight;

	protected float previousContentHeight;
	protected float currentContentHeight;

	protected float deltaTop;
	protected float deltaBottom;
	
	public GUIHierarchyScrollRect()
	{
		scrollShadowTopImageId = "GUI Window Shade Top Rounded";
		scrollShadowBottomImageId = "GUI Window Shade Bottom Rounded";

		shadowLerpSpeed = 10.0f;

		this.doResetContentPosition = true;
		this.doClampContentPosition = true;
		this.doUpdateHeightChange = true;

		this.resetContentPositionCounter = -1;
		this.clampContentPositionCounter = -1;

		// Replaced in UpdateHeightChange by factors from the content pivot before they are used.
		this.deltaTop = 1.0f;
		this.deltaBottom = 1.0f;
	}
	
	public override void Awake() {
		base.Awake();
	}
	
	public override void Start() {
		base.Start();
	}

	// Updating shadow for mask
	public override void Update () {
		base.Update();
		
		UpdateShadow();

		if (resetContentPosition) {
			ResetContentPosition();
			resetContentPosition = false;
		}

		if (clampContentPosition) {
			ClampContentPosition();
			clampContentPosition = false;
		}

		if (autoUpdateHeightChange) {
			// The content moves by (new height − old height) times the edge factor from
			// UpdateHeightChange, for example 100 × 1 when the bottom is kept with a top pivot.
			// The clamp then pulls the content back into range.
			currentHeight = rectTransform.rect.height;

			if (currentHeight != previousHeight) {
				UpdateHeightChange(currentHeight, previousHeight);
				ClampContentPosition();
			}

			// Stored after the comparison, so the next frame compares against this one.
			previousHeight = currentHeight;
		}

		if (autoResetAtContentChange || autoResetAtContentInit) {
		
			currentContentHeight = contentWrapper.rectTransform.rect.height;
			
			if (currentContentHeight != previousContentHeight) {
				if (autoResetAtContentChange) {
					ResetContentPosition();
				}
				else if (autoResetAtContentInit) {
					// Only the first change away from zero height counts as initialization. The
					// reset is delayed one extra frame through the LateUpdate counter.
					if (previousContentHeight == 0.0f) {
						ResetContentPosition(1);
					}
				}
			}

			previousContentHeight = currentContentHeight;
		}
	}
	
	/// <summary>
	/// Runs after all Updates, so a counted-down reset or clamp sees the layout sizes settled this
	/// frame.
	/// </summary>
	public virtual void LateUpdate () {
		if (resetContentPositionCounter >= 0) {
			if (resetContentPositionCounter == 0) {
				ResetContentPosition();
			}
			
			resetContentPositionCounter -= 1;
		}
		
		if (clampContentPositionCounter >= 0) {
			if (clampContentPositionCounter == 0) {
				ClampContentPosition();
			}
		
			clampContentPositionCounter -= 1;
		}
	}

	/// <summary>
	/// Reparenting changes the available height, so a reset is scheduled for the fourth LateUpdate
	/// from now.
	/// </summary>
	public override void SetParent(RectTransform parent) {
		base.SetParent(parent);

		ResetContentPosition(3);
	}
	
	public virtual void ResetContentPosition(int updateDelay) {
		resetContentPositionCounter = updateDelay;
	}
	
	/// <summary>
	/// When the content is at least as tall as the mask, y = −sizeDelta.y × (1 − pivot.y): pivot 1
	/// gives 0, and pivot 0.5 with height 400 gives −200. Otherwise y = (mask − content) × (1 −
	/// pivot.y): a mask of 300, content of 200 and pivot 0.5 give 50.
	/// </summary>
	public virtual void ResetContentPosition() {
		if (scrollRect != null && scrollRect.content != null && this.doResetContentPosition) {
			if (!(this.rectTransform.rect.height > scrollRect.content.rect.height)) {
				float f = scrollRect.content.sizeDelta.y * (1.0f - scrollRect.content.pivot.y) * -1;
				Vector2 v = scrollRect.content.anchoredPosition;
				scrollRect.content.anchoredPosition = v = new Vector2(v.x, f);
			}
			else {
				float rf = (this.rectTransform.rect.height - scrollRect.content.rect.height) * (1.0f - scrollRect.content.pivot.y) * 1;
				Vector2 rv = scrollRect.content.anchoredPosition;
				scrollRect.content.anchoredPosition = rv = new Vector2(rv.x, rf);
			}
		}
	}
	
	
	
	public virtual void ClampContentPosition(int updateDelay) {
		clampContentPositionCounter = updateDelay;
	}
	
	/// <summary>
	/// Keeps the content's anchored y inside a range set by its pivot and by whether it overflows
	/// the mask. Bounds use sizeDelta, which equals the rect height only when the vertical anchors
	/// coincide.
	/// </summary>
	public virtual void ClampContentPosition() {
		if (scrollRect != null && scrollRect.content != null && this.doClampContentPosition) {
			// Content pivot at middle
			if (scrollRect.content.pivot.y == 0.5f) {
				// Content has bigger height than scroll mask
				if (!(this.rectTransform.rect.height > scrollRect.content.rect.height)) {
					// With sizeDelta.y 400, y is held within −200..200.
					float f = Mathf.Clamp(scrollRect.content.anchoredPosition.y, scrollRect.content.sizeDelta.y * -0.5f, scrollRect.content.sizeDelta.y * 0.5f);
					Vector2 v = scrollRect.content.anchoredPosition;
					scrollRect.content.anchoredPosition = v = new Vector2(v.x, f);
				}
				// Content has smaller height than scroll mask
				else {
					float rf = Mathf.Clamp(scrollRect.content.anchoredPosition.y, this.rectTransform.sizeDelta.y * -0.5f, this.rectTransform.sizeDelta.y * 0.5f);
					Vector2 rv = scrollRect.content.anchoredPosition;
					scrollRect.content.anchoredPosition = rv = new Vector2(rv.x, rf);
				}
			}
			// Content pivot at top or bottom
			else {
				// Content has bigger height than scroll mask
				if (!(this.rectTransform.rect.height > scrollRect.content.rect.height)) {
					// With sizeDelta.y 400, y is held within 0..400.
					float f = Mathf.Clamp(scrollRect.content.anchoredPosition.y, 0, scrollRect.content.sizeDelta.y);
					Vector2 v = scrollRect.content.anchoredPosition;
					scrollRect.content.anchoredPosition = v = new Vector2(v.x, f);
				}
				// Content has smaller height than scroll mask
				else {
					// Max(0, …) keeps the upper bound from falling below the lower one when this
					// element's sizeDelta.y is negative.
					float rf = Mathf.Clamp(scrollRect.content.anchoredPosition.y, 0, Mathf.Max(0, this.rectTransform.sizeDelta.y));
					Vector2 rv = scrollRect.content.anchoredPosition;
					scrollRect.content.anchoredPosition = rv = new Vector2(rv.x, rf);
				}
			}
		}
	}
	
	/// <summary>
	/// Shifts the content so that the edge the user is nearer keeps its place when this element's
	/// height changes by (_previousHeight − _currentHeight).
	/// </summary>
	public virtual void UpdateHeightChange(float _previousHeight, float _currentHeight) {
		if (scrollRect != null && scrollRect.content != null && this.doUpdateHeightChange) {
			
			float scrollValue = 0;
			
			// A scrollbar's value decides the edge, with the horizontal scrollbar checked first.
			// Without either, a smaller top distance gives 1.0, which keeps the top.
			if (scrollRect.horizontalScrollbar != null) {
				scrollValue = scrollRect.horizontalScrollbar.value;
			}
			else if (scrollRect.verticalScrollbar != null) {
				scrollValue = scrollRect.verticalScrollbar.value;
			}
			else {
				if (distanceTop < distanceBottom) {
					scrollValue = 1.0f;
				}
				else {
					scrollValue = 0;
				}
			}

			// A top pivot (1) gives 0 and 1; a middle pivot gives 0.5 and 1.5.
			deltaTop = 1.0f - scrollRect.content.pivot.y;
			deltaBottom = 1.0f - scrollRect.content.pivot.y + 1.0f;
			
			// When the content is shorter than the mask, nothing is shifted here.
			if (!(this.rectTransform.rect.height > scrollRect.content.rect.height)) {
				// Grabbing bottom
				if (scrollValue < 0.5f) {
					float f = scrollRect.content.anchoredPosition.y + (_previousHeight - _currentHeight) * deltaBottom;
					Vector2 v = scrollRect.content.anchoredPosition;
					scrollRect.content.anchoredPosition = v = new Vector2(v.x, f);
				}
				// Grabbing top
				else {
					float f = scrollRect.content.anchoredPosition.y + (_previousHeight - _currentHeight) * deltaTop;
					Vector2 v = scrollRect.content.anchoredPosition;
					scrollRect.content.anchoredPosition = v = new Vector2(v.x, f);
				}
			}
		}
	}
	
	/// <summary>
	/// Needs both shadows and a parent window. Each shadow's visibility eases toward a target, so
	/// shadows fade in and out over several frames.
	/// </summary>
	public virtual void UpdateShadow() {
		
		if (scrollShadowTop && scrollShadowBottom && parentWindow) {
		
			// Get element height
			maskHeight = rectTransform.rect.height;
			wrapperHeight = contentWrapper.rectTransform.rect.height;
			
			// Shadow pivots at top (0.0f)
			scrollClampOffset = scrollShadowTop.rectTransform.rect.height;
			
			// A wrapper of 1000, a mask of 400 and pivot 1 give a maximum of 600 and a minimum of
			// 0. When the wrapper is shorter than the mask, the range is inverted.
			maximumScrollPosition = (wrapperHeight - maskHeight) * contentWrapper.rectTransform.pivot.y;
			minimumScrollPosition = maximumScrollPosition - (wrapperHeight - maskHeight);
			
			// Lerped Value
			float shadowLerpedValue = 0.0f;
			
			// Shadow Top
			if (scrollShadowTop) {
				// Current  content wrapper height is raised as it anchors below the shadow top and moves with element bottom boundry
				// Shadow height is raised as it is anchored at top and is stretched to element bottom boundry - element height
				
				distanceTop = contentWrapper.rectTransform.localPosition.y - minimumScrollPosition - (rectTransform.rect.height * 0.5f);

				// A shadow height of 0 makes this division infinite or NaN. Clamp then decides the
				// target.
				topShadowScale = distanceTop / scrollShadowTop.rectTransform.rect.height;
				// Moves visibility a fraction deltaTime × speed toward the target: about a sixth
				// of the remaining gap per frame at 60 fps with speed 10.
				shadowLerpedValue = Mathf.Lerp(scrollShadowTop.visibility, Mathf.Clamp(topShadowScale, 0, 1), Time.deltaTime * shadowLerpSpeed);

				// Capped by the window's visibility, so the shadow never shows more than the
				// window itself.
				scrollShadowTop.SetVisibility(Mathf.Min(parentWindow.visibility, shadowLerpedValue));
			}
			
			// Shadow Bottom
			if (scrollShadowBottom) {
				// The mirror of distanceTop: how far the wrapper can still move before the maximum
				// scroll position is reached.
				distanceBottom = maximumScrollPosition - contentWrapper.rectTransform.localPosition.y + (rectTransform.rect.height * 0.5f);

				bottomShadowScale = distanceBottom / scrollShadowBottom.rectTransform.rect.height;
				shadowLerpedValue = Mathf.Lerp(scrollShadowBottom.visibility, Mathf.Clamp(bottomShadowScale, 0, 1), Time.deltaTime * shadowLerpSpeed);

				scrollShadowBottom.SetVisibility(Mathf.Min(parentWindow.visibility, shadowLerpedValue));
			}
		}
	}
	
	/// <summary>
	/// True only while not yet initialized, so ReadyToInitialize lets initialization happen once,
	/// when it is also allowed.
	/// </summary>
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
	
	public override void Initialize() {
		base.Initialize();
		
		// The shadows are parented to the window rather than to this element, so they are
		// registered here as hierarchy elements.
		this.AddHierarchyElement(scrollShadowTop);
		this.AddHierarchyElement(scrollShadowBottom);
	}
	
	public override void InitializeHierarchy() {
		base.InitializeHierarchy();
		
		// === Scroll ===
		this.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
		
		// ignoreLayout keeps parent layout groups from sizing or placing the scroll area.
		layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		layoutElementSettings.ignoreLayout = true;
		SetLayoutElement(layoutElementSettings);
		
		// === Content Wrapper ===
		if (contentWrapper == null) {
			contentWrapper = this.manager.CreateGUIHierarchyElement("contentWrapper", this.rectTransform);
		}
		
		contentWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.UpperCenter, new Vector2(0, 0));
		
		// Vertical Layout Group
		contentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		
		contentWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
		contentWrapper.layoutGroupSettings.childAlignment = (TextAnchor)TextAnchor.UpperLeft;
		contentWrapper.layoutGroupSettings.childAlignmentMirror = true;
		
		contentWrapper.layoutGroupSettings.childForceExpandWidth = true;

		contentWrapper.SetVerticalLayoutGroup(contentWrapper.layoutGroupSettings);
		
		// Vertical PreferredSize fit makes the wrapper's height follow its children. This is the
		// height that Update watches for content changes.
		contentWrapper.contentSizeFitter = (ContentSizeFitter)contentWrapper.gameObject.GetComponent(typeof(ContentSizeFitter));
		
		if (contentWrapper.contentSizeFitter == null) {
			contentWrapper.contentSizeFitter = (ContentSizeFitter)contentWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
		}

		contentWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
		contentWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		
		// === Scroll Rect ===
		scrollRect = (ScrollRect)this.gameObject.GetComponent(typeof(ScrollRect));
		
		if (!scrollRect) {
			scrollRect = (ScrollRect)this.gameObject.AddComponent(typeof(ScrollRect));
		}
		
		if (scrollRect) {
			scrollRect.content = contentWrapper.rectTransform;
			
			// Clamped movement stops at the content edges. The tiny deceleration rate makes
			// inertia stop almost at once.
			scrollRect.movementType = ScrollRect.MovementType.Clamped;
			
			// The sensitivity is lower when kGlobals.vrHeadsetMode is set.
			if (!kGlobals.vrHeadsetMode) {
				scrollRect.scrollSensitivity = 40;
			}
			else {
				scrollRect.scrollSensitivity = 5;
			}
			
			scrollRect.horizontal = false;
			scrollRect.vertical = true;
			
			scrollRect.decelerationRate = 0.0001f;
		}
		
		if (parentWindow != null) {
			parentWindow.scrollContentWrapper = contentWrapper;
			
			if (!scrollShadowTop) {
				// The shadow goes under the window body when a header exists, and otherwise under
				// the layout container. The bottom shadow does the same with the footer.
				scrollShadowTop = this.manager.CreateGUIHierarchyImage("shadowTop", (!parentWindow.HasHeader() ? parentWindow.layoutContainer.transform : parentWindow.body.transform), scrollShadowTopImageId);
			}
	
			scrollShadowTop.CreateRectTransformData(TextAnchor.UpperCenter, new Vector2(0, 25));
		
			layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			layoutElementSettings.ignoreLayout = true;
			scrollShadowTop.SetLayoutElement(layoutElementSettings);
		
			scrollShadowTop.canvasGroup = (CanvasGroup)scrollShadowTop.gameObject.GetComponent(typeof(CanvasGroup));
		
			if (scrollShadowTop.canvasGroup == null) {
				scrollShadowTop.canvasGroup = (CanvasGroup)scrollShadowTop.gameObject.AddComponent(typeof(CanvasGroup));
			}

			// With raycasts off, the shadows never intercept pointer input meant for the content
			// beneath them.
			scrollShadowTop.canvasGroup.blocksRaycasts = false;
			scrollShadowTop.canvasGroup.interactable = false;
			scrollShadowTop.canvasGroup.alpha = 1.0f;
			
			if (!scrollShadowBottom) {
				scrollShadowBottom = this.manager.CreateGUIHierarchyImage("shadowBottom", (!parentWindow.HasFooter() ? parentWindow.layoutContainer.transform : parentWindow.body.transform), scrollShadowBottomImageId);
			}

			scrollShadowBottom.CreateRectTransformData(TextAnchor.LowerCenter, new Vector2(0, 25));
		
			layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			layoutElementSettings.ignoreLayout = true;
			scrollShadowBottom.SetLayoutElement(layoutElementSettings);
		
			scrollShadowBottom.canvasGroup = (CanvasGroup)scrollShadowBottom.gameObject.GetComponent(typeof(CanvasGroup));
		
			if (scrollShadowBottom.canvasGroup == null) {
				scrollShadowBottom.canvasGroup = (CanvasGroup)scrollShadowBottom.gameObject.AddComponent(typeof(CanvasGroup));
			}

			scrollShadowBottom.canvasGroup.blocksRaycasts = false;
			scrollShadowBottom.canvasGroup.interactable = false;
			scrollShadowBottom.canvasGroup.alpha = 1.0f;
		}
	}
	
	public override void UpdateSprite() {
		base.UpdateSprite();
	}

	public override void SetManager() {
		base.SetManager();
	}
	
	public override void SetVisualParent(RectTransform _visualParent) {
		base.SetVisualParent(_visualParent);
		
		if (scrollShadowTop != null) {
			// Each shadow's current parent is recorded as its default before the shadow is moved
			// under the new visual parent.
			scrollShadowTop.SetDefaultParent((RectTransform)scrollShadowTop.rectTransform.parent);
			scrollShadowTop.SetVisualParent(_visualParent);
		}
		
		if (scrollShadowBottom != null) {
			scrollShadowBottom.SetDefaultParent((RectTransform)scrollShadowBottom.rectTransform.parent);
			scrollShadowBottom.SetVisualParent(_visualParent);
		}
	}
	
	public override void SetupAutoLayout() {
		base.SetupAutoLayout();
	}
	
	public override void UpdateAutoLayout() {
		base.UpdateAutoLayout();
	}
	
	public override void LateUpdateAutoLayout() {
		base.LateUpdateAutoLayout();

		// Shadows must be in front of anything under the window's layout
		if (scrollShadowTop != null) scrollShadowTop.rectTransform.SetAsLastSibling();
		// SetAsLastSibling draws these last among their siblings, so they render above the other
		// children.
		if (scrollShadowBottom != null) scrollShadowBottom.rectTransform.SetAsLastSibling();
	}

	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType) {
		base.ForceUpdateAutoLayout(changeType);
	}
	
	public override void UpdateLayoutOrientation() {
		base.UpdateLayoutOrientation();
	}
	
	public virtual void SetDragDelegateObject(GameObject _dragDelegateObject) {
		dragDelegateObject = _dragDelegateObject;
	}
	
	// http://docs.unity3d.com/ScriptReference/UI.ScrollRect.html
	
	public virtual void OnDrag(PointerEventData eventData) {
		if (manager.LeftMouseButtonDown()) {
			// If we are using right mouse button so the camera doesn't rotate while scrolling
			scrollRect.enabled = true;
		}
		else {
			scrollRect.enabled = false;
		}
		
		// Forwarded only while the left button is held. DontRequireReceiver avoids an error when
		// the delegate has no matching method.
		if (!RuntimeServices.EqualityOperator(eventData, null)) {
			if (manager.LeftMouseButtonDown() && dragDelegateObject != null) {
				dragDelegateObject.SendMessage("OnDrag", new PointerEventData[] { eventData, null }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void OnBeginDrag(PointerEventData eventData) {
		if (!RuntimeServices.EqualityOperator(eventData, null)) {
			if (manager.LeftMouseButtonDown() && dragDelegateObject != null) {
				// Uses the same payload as OnDrag: an array holding the event and a null.
				dragDelegateObject.SendMessage("OnBeginDrag", new PointerEventData[] { eventData, null }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void OnEndDrag(PointerEventData eventData) {
		if (!RuntimeServices.EqualityOperator(eventData, null)) {
			// The drag ends as the button is let go, so it is not asked whether it is held.
			if (dragDelegateObject != null) {
				dragDelegateObject.SendMessage("OnEndDrag", new PointerEventData[] { eventData, null }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Only writes a log line; it changes no state.
	/// </summary>
	public virtual void OnMove() {
		UnityEngine.Debug.Log("OnMove");
	}
}
