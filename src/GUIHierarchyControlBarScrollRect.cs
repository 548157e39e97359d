/*
 * Keeps a horizontally scrolling strip of control bar buttons inside a mask and drives a Unity
 * ScrollRect whose content is the wrapper element. On each Update, UpdateDrag recomputes the
 * allowed scroll range from the button widths, the bar's flexible space and the optional scroll
 * spaces at both ends. When no drag is active it eases the wrapper back inside that range, and it
 * fades each edge shadow by how much content lies beyond that side. It also centers the newly
 * active button. OnDrag and the manager's mouse state set the dragging flag that switches between
 * these modes. UpdateAutoLayout schedules a reset of the tracked button, so the next active button
 * is placed instantly instead of animated.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Boo.Lang.Runtime;
using GUIHierarchy;

[System.Serializable]
public class GUIHierarchyControlBarScrollRect : GUIHierarchyMask, IDragHandler
{
	// UI
	public ScrollRect scrollRect;
	public GUIHierarchyElement wrapper;
	public GUIHierarchyImage scrollSpaceLeft;
	public GUIHierarchyImage scrollSpaceRight;
	public GUIHierarchyImage scrollShadowLeft;
	public GUIHierarchyImage scrollShadowRight;
	
	// behaviours
	public GUIHierarchyControlBar controlBar;
	
	// settings
	public bool dragging;
	/// <summary>
	/// These are per-second rates multiplied by Time.deltaTime. scrollPositionLerpSpeed advances
	/// the 0..1 centering animation, so 2 gives about half a second. baseScrollLerpSpeed eases an
	/// out-of-range wrapper back, and shadowLerpSpeed fades shadow visibility.
	/// </summary>
	public float scrollPositionLerpSpeed;
	public float baseScrollLerpSpeed;
	public float shadowLerpSpeed;
	
	// calcs
	protected float currentButtonOffset;
	protected float maskWidth;
	protected float wrapperWidth;
	/// <summary>
	/// -1 means no centering animation is running; values from 0 to 1 are the progress from
	/// currentScrollPosition to desiredScrollPosition.
	/// </summary>
	protected float scrollPositionInterpolation;
	protected float currentScrollPosition;
	protected float desiredScrollPosition;
	protected bool setMinMaxInverted;
	protected float minimumScrollPosition;
	protected float maximumScrollPosition;
	/// <summary>
	/// Width of the left scroll space, used as the margin subtracted at each end of the scroll
	/// range.
	/// </summary>
	protected float scrollClampOffset;
	protected GUIHierarchyControlButton currentButton;
	/// <summary>
	/// UpdateAutoLayout sets this and the end of Update consumes it, clearing currentButton so the
	/// next active button snaps into place instead of animating from a stale layout position.
	/// </summary>
	protected bool resetCurrentButton;
	protected float leftShadowScale;
	protected float rightShadowScale;
	protected float buttonsWidthSum;
	/// <summary>
	/// Set when SetScrollRectShadow toggles the scroll spaces; the next correction back into range
	/// then snaps instead of easing, and UpdateDrag clears the flag afterwards.
	/// </summary>
	protected bool shadowChange;
	protected bool scrollRectShadow;
	
	/**************************
	INITS
	***************************/
	public GUIHierarchyControlBarScrollRect() : base()
	{
		this.scrollPositionLerpSpeed = 2.0f;
		this.baseScrollLerpSpeed = 10.0f;
		this.shadowLerpSpeed = 10.0f;
		this.scrollPositionInterpolation = -1.0f;
		this.setMinMaxInverted = true;
	}

	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// UpdateDrag runs before the reset, so a reset requested by layout affects the following
	/// frame's UpdateDrag.
	/// </summary>
	public override void Update()
	{
		base.Update();
		
		this.UpdateDrag();
		if (this.resetCurrentButton) {
			this.currentButton = null;
			this.resetCurrentButton = false;	
		}
	}	
	
	/**************************
	MANAGER PUBLIC
	***************************/
	public virtual void SetControlBar(GUIHierarchyControlBar _controlBar)
	{
		this.controlBar = _controlBar;	
	}
	
	/// <summary>
	/// Shows or hides both scroll spaces together; the button-centering pass in UpdateDrag only
	/// runs while both are active.
	/// </summary>
	public virtual void SetScrollRectShadow(bool _scrollRectShadow)
	{
		this.scrollRectShadow = _scrollRectShadow;
		if (this.scrollSpaceLeft.gameObject.activeSelf!=_scrollRectShadow || this.scrollSpaceRight.gameObject.activeSelf!=_scrollRectShadow) this.shadowChange = true;
		if (this.scrollSpaceLeft.gameObject.activeSelf!=_scrollRectShadow) this.scrollSpaceLeft.gameObject.SetActive(_scrollRectShadow);
		if (this.scrollSpaceRight.gameObject.activeSelf!=_scrollRectShadow) this.scrollSpaceRight.gameObject.SetActive(_scrollRectShadow);
	}
	
	/**************************
	SELF PUBLIC
	***************************/	
	public virtual void UpdateDrag()
	{
		int i = 0;
		if (this.wrapper != null) {
			this.scrollClampOffset = this.scrollSpaceLeft.rectTransform.rect.width;
			// Uses buttonsWidthSum as last refreshed on a non-dragging frame, so the range stays
			// fixed while a drag is in progress. Twice the clamp offset is added only when the
			// scroll spaces are enabled.
			this.wrapperWidth = this.buttonsWidthSum + this.controlBar.flexibleSpaceLayoutElementComponent.preferredWidth + (!this.scrollRectShadow ? 0 : scrollClampOffset*2);
			this.maskWidth = this.rectTransform.rect.width;
			// The wrapper's x is kept between these bounds, and both branches yield the same
			// values. LTR example: offset 20, wrapper 640 and mask 400 give a minimum of 400 - 620
			// = -220 and a maximum of -20.
			if (this.manager.isRTL) {
				this.minimumScrollPosition = (wrapperWidth - maskWidth - scrollClampOffset) * -1;
				this.maximumScrollPosition = (scrollClampOffset) * -1;
			}
			else {
				this.maximumScrollPosition = (scrollClampOffset) * -1;
				this.minimumScrollPosition = maskWidth - (wrapperWidth - scrollClampOffset);		
			}
			// Outside a drag the wrapper is corrected into range; during a drag the ScrollRect
			// moves it freely and only the centering animation is cancelled.
			if (!this.dragging) {
				this.buttonsWidthSum = this.controlBar.GetButtonsWidthSum();
				if (this.scrollRectShadow) {
					if (this.wrapper.rectTransform.localPosition.x < this.minimumScrollPosition) {
						// Eases toward the bound by a deltaTime-scaled fraction each frame. It
						// snaps instead when easing is disabled (speed 0 or below) or right after
						// the scroll spaces were toggled.
						if (this.baseScrollLerpSpeed > 0 && !this.shadowChange) this.wrapper.rectTransform.localPosition = new Vector3(Mathf.Lerp(this.wrapper.rectTransform.localPosition.x, this.minimumScrollPosition, Time.deltaTime*this.baseScrollLerpSpeed), this.wrapper.rectTransform.localPosition.y, this.wrapper.rectTransform.localPosition.z);
						else this.wrapper.rectTransform.localPosition = new Vector3(this.minimumScrollPosition, this.wrapper.rectTransform.localPosition.y, this.wrapper.rectTransform.localPosition.z);
					}
					else if (this.scrollShadowRight != null) this.rightShadowScale = (this.wrapper.rectTransform.localPosition.x - this.minimumScrollPosition + 0) / scrollShadowRight.rectTransform.rect.width;
					if (this.wrapper.rectTransform.localPosition.x > this.maximumScrollPosition) {
						if (this.baseScrollLerpSpeed > 0 && !this.shadowChange) this.wrapper.rectTransform.localPosition = new Vector3(Mathf.Lerp(this.wrapper.rectTransform.localPosition.x, this.maximumScrollPosition, Time.deltaTime*this.baseScrollLerpSpeed), this.wrapper.rectTransform.localPosition.y, this.wrapper.rectTransform.localPosition.z);
						else this.wrapper.rectTransform.localPosition = new Vector3(this.maximumScrollPosition, this.wrapper.rectTransform.localPosition.y, this.wrapper.rectTransform.localPosition.z);
					}
					else if (this.scrollShadowLeft != null) this.leftShadowScale = (this.maximumScrollPosition - this.wrapper.rectTransform.localPosition.x + 0) / scrollShadowLeft.rectTransform.rect.width;
					this.shadowChange = false;
				}
				else {
					// Without scroll spaces the wrapper is pinned instead of scrolled: at 0 in
					// LTR, and at the sum of the two bounds in RTL.
					if (this.manager.isRTL) {
						this.wrapper.rectTransform.localPosition = new Vector3(this.minimumScrollPosition + this.maximumScrollPosition, this.wrapper.rectTransform.localPosition.y, this.wrapper.rectTransform.localPosition.z);
					}
					else {
						this.wrapper.rectTransform.localPosition = new Vector3(0, this.wrapper.rectTransform.localPosition.y, this.wrapper.rectTransform.localPosition.z);
					}
				}
			}
			else {
				this.scrollPositionInterpolation = -1;	
			}
			if (this.scrollShadowLeft != null && this.scrollShadowRight != null) {
				if (this.scrollRect.enabled) {
					// A shadow's strength is how far content extends past that edge, measured in
					// shadow widths and clamped to 0..1. Example: maximum -20, wrapper x -44 and
					// shadow width 48 give a left scale of 0.5, toward which the visibility then
					// eases.
					this.leftShadowScale = (this.maximumScrollPosition - this.wrapper.rectTransform.localPosition.x + 0) / scrollShadowLeft.rectTransform.rect.width;
					this.scrollShadowLeft.SetVisibility(Mathf.Lerp(this.scrollShadowLeft.visibility, Mathf.Clamp(this.leftShadowScale, 0, 1), Time.deltaTime*this.shadowLerpSpeed));
					this.rightShadowScale = (this.wrapper.rectTransform.localPosition.x - this.minimumScrollPosition) / scrollShadowRight.rectTransform.rect.width;
					this.scrollShadowRight.SetVisibility(Mathf.Lerp(this.scrollShadowRight.visibility, Mathf.Clamp(this.rightShadowScale, 0, 1), Time.deltaTime*this.shadowLerpSpeed));
				}
				else {
					// With the ScrollRect disabled both shadows are hidden at once, without
					// fading.
					this.scrollShadowLeft.SetVisibility(0);
					this.scrollShadowRight.SetVisibility(0);
				}
			}
			if (this.scrollSpaceLeft.gameObject.activeSelf && this.scrollSpaceRight.gameObject.activeSelf) {
				if (this.controlBar != null) {
					for (i=0; i<this.controlBar.buttons.Length; i++) {
						// Picks the first button whose state is on, that is not a toggle and is
						// not already tracked, so each newly activated button is handled once.
						if (this.controlBar.buttons[i].controlButtonStruct.state && !this.controlBar.buttons[i].controlButtonStruct.toggle && this.controlBar.buttons[i] != this.currentButton) {
							this.currentButtonOffset = this.controlBar.buttons[i].rectTransform.anchoredPosition.x;
							// Centers the button in the mask. Example: anchored x 500 with mask
							// width 400 gives -(500 - 200) = -300, which the clamp raises to the
							// minimum, for instance -220.
							this.desiredScrollPosition = ((currentButtonOffset - this.rectTransform.rect.width * 0.5f) * -1);
							this.desiredScrollPosition = Mathf.Clamp(this.desiredScrollPosition, this.minimumScrollPosition, this.maximumScrollPosition);
							// If a button was already tracked, the move animates from the present
							// x; otherwise (first selection or after a layout reset) the wrapper
							// jumps directly.
							if (this.currentButton != null) {
								this.currentScrollPosition = this.wrapper.rectTransform.localPosition.x;
								this.scrollPositionInterpolation = 0;
							}
							else {
								this.wrapper.rectTransform.localPosition = new Vector3(this.desiredScrollPosition, this.wrapper.rectTransform.localPosition.y, this.wrapper.rectTransform.localPosition.z);
								this.scrollPositionInterpolation = -1;
							}
							this.currentButton = this.controlBar.buttons[i];
							break;
						}
					}
				}
				if (this.scrollPositionInterpolation > -1) {
					if (this.scrollPositionInterpolation <= 1) {
						// SmoothStep eases the start and end of the move; once progress passes 1
						// the animation is marked finished.
						this.wrapper.rectTransform.localPosition = new Vector3(Mathf.Lerp(this.currentScrollPosition, this.desiredScrollPosition, Mathf.SmoothStep(0, 1, this.scrollPositionInterpolation)), this.wrapper.rectTransform.localPosition.y, this.wrapper.rectTransform.localPosition.z);
						this.scrollPositionInterpolation += Time.deltaTime * this.scrollPositionLerpSpeed;
					}
					else {
						this.scrollPositionInterpolation = -1;	
					}
				}
			}
		}
		// Releasing the left mouse button ends dragging even if no further drag event arrives.
		if (!this.manager.LeftMouseButtonDown()) this.dragging = false;
	}
	
	/// <summary>
	/// Takes the dragging flag from the event when one is given, and always hides the control bar's
	/// thumbnails.
	/// </summary>
	public virtual void OnDrag(PointerEventData eventData)
	{
		if (!RuntimeServices.EqualityOperator(eventData, null)) this.dragging = eventData.dragging;
		this.controlBar.HideThumbnails();
	}
	
	public override bool InitializationRequirementsMet()
	{
		return !this.initialized;
	}
	
	/// <summary>
	/// Ready only when the base allows initialization, initialization has not yet happened, and a
	/// wrapper is assigned, which InitializeHierarchy needs.
	/// </summary>
	public override bool ReadyToInitialize()
	{
		bool ready = this.InitializationAllowed();
		if (ready) {
			ready = this.InitializationRequirementsMet();
		}
		if (ready) {
			ready = this.wrapper != null;
		}
		return ready;
	}
	
	public override void Initialize()
	{
		base.Initialize();
	}
	
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		this.SetDynamicRectTransform(true);
		this.wrapper.SetDynamicRectTransform(true);
		
		// scrollrect root of scroll
		this.scrollRect = (ScrollRect)this.gameObject.GetComponent(typeof(ScrollRect));
		// Reuses a ScrollRect already on the object or adds one, then makes it scroll the wrapper
		// horizontally only, clamped to its bounds.
		if (!this.scrollRect) this.scrollRect = (ScrollRect)this.gameObject.AddComponent(typeof(ScrollRect));
		if (this.scrollRect) {
			this.scrollRect.content = this.wrapper.rectTransform;
			this.scrollRect.movementType = ScrollRect.MovementType.Clamped;
			this.scrollRect.scrollSensitivity = 40.0f;
			this.scrollRect.horizontal = true;
			this.scrollRect.vertical = false;
			// A near-zero deceleration rate makes inertial scrolling die out almost at once after
			// release.
			this.scrollRect.decelerationRate = 0.0001f;
		}

		// Creates each shadow as a child of this transform only when none is assigned; an assigned
		// one is reconfigured the same way.
		if (!this.scrollShadowLeft) this.scrollShadowLeft = this.manager.CreateGUIHierarchyImage("shadowLeft", this.transform, "GUI Control Bar Shadow Left");
		this.scrollShadowLeft.UseRTLPivot(false);
		this.scrollShadowLeft.UseRTLAnchor(false);
		this.scrollShadowLeft.CreateRectTransformData(TextAnchor.MiddleLeft, new UnityEngine.Vector2(48.0f, 0));
		this.scrollShadowLeft.canvasGroup = (CanvasGroup)(object)this.scrollShadowLeft.gameObject.GetComponent(typeof(CanvasGroup));
		if (this.scrollShadowLeft.canvasGroup == null) this.scrollShadowLeft.canvasGroup = (CanvasGroup)(object)this.scrollShadowLeft.gameObject.AddComponent(typeof(CanvasGroup));
		// The shadow's CanvasGroup ignores raycasts, so it does not intercept clicks on the
		// buttons beneath; UpdateDrag sets its visibility every frame.
		this.scrollShadowLeft.canvasGroup.blocksRaycasts = false;
		this.scrollShadowLeft.canvasGroup.interactable = false;
		this.scrollShadowLeft.canvasGroup.alpha = 1.0f;
		
		if (!this.scrollShadowRight) this.scrollShadowRight = this.manager.CreateGUIHierarchyImage("shadowRight", this.transform, "GUI Control Bar Shadow Right");
		this.scrollShadowRight.UseRTLPivot(false);
		this.scrollShadowRight.UseRTLAnchor(false);
		this.scrollShadowRight.CreateRectTransformData(TextAnchor.MiddleRight, new UnityEngine.Vector2(48.0f, 0));
		this.scrollShadowRight.canvasGroup = (CanvasGroup)(object)this.scrollShadowRight.gameObject.GetComponent(typeof(CanvasGroup));
		if (this.scrollShadowRight.canvasGroup == null) this.scrollShadowRight.canvasGroup = (CanvasGroup)(object)this.scrollShadowRight.gameObject.AddComponent(typeof(CanvasGroup));
		this.scrollShadowRight.canvasGroup.blocksRaycasts = false;
		this.scrollShadowRight.canvasGroup.interactable = false;
		this.scrollShadowRight.canvasGroup.alpha = 1.0f;
	}
	
	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}
	
	/**************************
	SELF AUTO LAYOUT PUBLIC
	***************************/
	public override void SetManager(GUIHierarchyManager _manager)
	{
		// Stores the manager before the parameterless overload runs the base setup.
		manager = _manager;
		
		this.SetManager();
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
		// After the base layout pass, asks Update to clear the tracked button.
		this.resetCurrentButton = true;
	}
	
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}
	
	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}
}
