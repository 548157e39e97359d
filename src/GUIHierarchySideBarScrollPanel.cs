/*
 * Drives a side-bar scroll panel that fades in when shown and fades out on its own once it has
 * been idle for `uptime` seconds. The panel does not let the scroll bar take input itself; it
 * moves the scroll bar from its own drag and click handlers and reports each new value to the side
 * bar. Every Update runs the fade step, then the drag/simulation input step, then counts down
 * `isUpdatingCounter`. While that counter is not below zero, `ScrollControl()` is false and values
 * set from code are ignored, so user interaction wins over outside updates for a few frames.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Boo.Lang;
using Boo.Lang.Runtime;
using Debug = UnityEngine.Debug;

[System.Serializable]
public class GUIHierarchySideBarScrollPanel : GUIHierarchyScrollPanel, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDragHandler, IBeginDragHandler, IEndDragHandler {

	public bool visible;



	/// <summary>
	/// `targetScrollValue` records the scroll value captured in `UpdateInput` when the left button
	/// is down, and `desiredValue` is the value that simulated scroll control snaps to.
	/// </summary>
	protected float targetScrollValue;
	protected float desiredValue;
	/// <summary>
	/// A negative `middleValue` (the default is -1) turns off the click-to-centre jump in
	/// `OnPointerClick`.
	/// </summary>
	protected float middleValue;
	protected float speed;
	/// <summary>
	/// `uptime` is the seconds of idle time before an automatic `Hide`, and `currentTime`
	/// accumulates toward it; an `uptime` of zero or less turns off auto-hide.
	/// </summary>
	protected float uptime;
	protected float currentAlpha;
	protected GUIFadingState fadingState;
	protected float currentTime;
	protected GUIHierarchySideBar sideBar;
	/// <summary>
	/// `isUpdatingCounter` is set to 3 by user interaction and decremented once per Update; a
	/// negative value means code may drive the scroll bar again.
	/// </summary>
	protected int isUpdatingCounter;
	protected bool passToNeighbour;
	protected GUIHierarchyLayoutDefault layoutDefault;
	protected bool onDrag;
	protected bool simulateScrollControl;

	/// <summary>
	/// An alpha past `ALPHA_MAX_THRESHOLD` snaps to `ALPHA_MAX` and ends the fade-in; an alpha
	/// under `ALPHA_MIN_THRESHOLD` snaps to `ALPHA_MIN` and ends the fade-out.
	/// </summary>
	protected float ALPHA_MAX;
	protected float ALPHA_MAX_THRESHOLD;
	protected float ALPHA_MIN; // 0.0f
	protected float ALPHA_MIN_THRESHOLD; // 0.02f
	protected float epsilon;
	
	public GUIHierarchySideBarScrollPanel() {
		visible = true;
		middleValue = -1.0f;
		speed = 10.0f;
		uptime = 1.0f;
		fadingState = GUIFadingState.None;
		passToNeighbour = true;
		ALPHA_MAX = 1.0f;
		ALPHA_MAX_THRESHOLD = 0.98f;
		ALPHA_MIN_THRESHOLD = 0.02f;
		epsilon = 0.0001f;
	}
	
	public override void Awake() {
		base.Awake();
	}
	
	public override void Start() {
		base.Start();
	}
	
	public override void Update() {
		base.Update();
		
		UpdateFadingState();
		UpdateInput();
		
		// After a set to 3, `ScrollControl` turns true again on the fourth Update (3→2→1→0→-1).
		// That fourth Update also drops a pending simulation, but only after `UpdateInput` has
		// used it once.
		isUpdatingCounter--;
		if (simulateScrollControl && isUpdatingCounter < 0) { simulateScrollControl = false; }
	}
	
	
	public virtual void UpdateInput() {
		// While a drag is active, the counter is refilled every frame, so code cannot move the bar
		// until the drag stops.
		if (onDrag) isUpdatingCounter = 3;
		
		if (onDrag || simulateScrollControl) {
			if (manager.LeftMouseButtonDown()) {
				// In simulated mode, the bar and the target are both snapped to `desiredValue`; in
				// a real drag, the target follows the bar.
				if (simulateScrollControl) {
					this.targetScrollValue = desiredValue;
					scrollBar.scrollBar.value = desiredValue;
				} else this.targetScrollValue = scrollBar.scrollBar.value;
				this.ResetUptimeTimer();
			}
			// Cleared each frame, so only a fresh `OnDrag` call keeps the drag state alive.
			onDrag = false;
		}
	}
	
	public virtual void HideImmediate() {
	}
	

	public virtual void Hide() {
		fadingState = GUIFadingState.FadingOut;
	}
	
	private void ResetUptimeTimer() {
		currentTime = 0;
	}

	public override void Show() {
		Show(true);
	}

	public virtual void Show (bool showNeighbour) {
		if (testMode) Debug.Log("Show();");
		
		base.Show();
		
		if (sideBar != null) {
			if (showNeighbour) sideBar.ShowNeighbourBar(this);
		}
		
		// Hidden panels (`visible` false) still run `base.Show` and reset the timer, but they
		// never start a fade-in.
		if (visible) fadingState = GUIFadingState.FadingIn;
		this.ResetUptimeTimer();
	}
	
	public virtual void UpdateFadingState() {
		// The idle timer runs only when no fade is in progress and the panel is not fully
		// transparent.
		if ((int)(fadingState) == (int)(GUIFadingState.None) && uptime > 0 && !(currentAlpha <= ALPHA_MIN)) {
			currentTime += Time.deltaTime;
			if (!(currentTime <= uptime)) Hide();
		}
		
		if ((int)(fadingState) != (int)(GUIFadingState.None)) {
			switch (fadingState) {
				case GUIFadingState.FadingIn:
					// With `speed` 10 at 60 fps, `t` is about 0.167, so each frame closes about a
					// sixth of the remaining gap. From 0, the alpha passes 0.98 after about 22
					// frames (0.37 s) and then snaps to 1.
					currentAlpha = Mathf.Lerp(currentAlpha, ALPHA_MAX,  Time.deltaTime * speed);
					if (!(currentAlpha <= ALPHA_MAX_THRESHOLD)) {
						currentAlpha = ALPHA_MAX;
						fadingState = GUIFadingState.None;
					}
					break;
				case GUIFadingState.FadingOut:
					currentAlpha = Mathf.Lerp(currentAlpha, ALPHA_MIN, Time.deltaTime * speed);
					// The fade-out ends below 0.02, snaps to 0, and only then calls
					// `HideImmediate`.
					if (!(currentAlpha >= ALPHA_MIN_THRESHOLD)) {
						currentAlpha = ALPHA_MIN;
						fadingState = GUIFadingState.None;
						HideImmediate();
					}
					break;
			}
		}

		visibility = currentAlpha;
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

	public override void Initialize() {
		base.Initialize();
		// This pushes the initial `currentAlpha`, which is zero unless set, into `visibility`
		// straight away.
		this.UpdateFadingState();
	}

	public override void InitializeScrollContent() {

	}

	public override void InitializeHierarchy() {
		base.InitializeHierarchy();
	
		scrollBar.wrapper.canvasGroup = (CanvasGroup)scrollBar.wrapper.gameObject.GetComponent(typeof(CanvasGroup));
		if (scrollBar.wrapper.canvasGroup == null) scrollBar.wrapper.canvasGroup = (CanvasGroup)scrollBar.wrapper.gameObject.AddComponent(typeof(CanvasGroup));
		// The wrapper neither blocks raycasts nor takes interaction, so pointer events reach this
		// panel's handlers instead of the scroll bar.
		scrollBar.wrapper.canvasGroup.blocksRaycasts = false;
		scrollBar.wrapper.canvasGroup.interactable = false;
		scrollBar.wrapper.canvasGroup.alpha = 1;
		scrollBar.scrollBar.interactable = false;
	}


	public override void UpdateSprite() {
		base.UpdateSprite();
	}
	
	
	public override void SetManager() {
		base.SetManager();
	}
	
	public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault) {
		this.layoutDefault = _layoutDefault;
	}
	
	public virtual void SetSideBar(GUIHierarchySideBar _sideBar) {
		this.sideBar = _sideBar;
	}

	public virtual float GetValue() {
		return (scrollBar != null)?scrollBar.scrollBar.value:0;
	}

	public virtual void SetDesiredValue(float _desiredValue) {
		this.desiredValue = _desiredValue;
	}

	public virtual void SetValue(float _value, float _desiredValue) {
		// The scroll bar moves, to `_desiredValue`, only when the desired value changes; a
		// repeated desired value leaves the bar where it is.
		if (desiredValue != _desiredValue) {
			this.SetValue(_desiredValue, false);
			this.ResetUptimeTimer();
		}
		desiredValue = _desiredValue;
	}

	public virtual void SetValue(float _value) {
		SetValue (_value, false);
	}
	
	public virtual void SetValue(float _value, bool inBackground) {
		if (scrollBar != null && ScrollControl()) {
			// The panel fades in only when the value actually changes, the panel is not concealed
			// and the call is not a background one; the value is still written in every case that
			// passes the `ScrollControl` check.
			if (scrollBar.scrollBar.value != _value && !IsConcealed() && !inBackground) Show();
			scrollBar.scrollBar.value = _value;
		}
	}
	
	public virtual void SetMiddleValue (float _middleValue) {
		this.middleValue = _middleValue;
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
	
	public virtual void UpdateValue() {
		// `passToNeighbour`, true by default, is handed on to the side bar together with the
		// value.
		if (sideBar != null) sideBar.UpdateValue(scrollBar.scrollBar.value, this, passToNeighbour);
	}

	public virtual bool SimulateScrollControl() {
		// This flags simulation for `UpdateInput` and always returns false.
		simulateScrollControl = true; return false;
	}

	public virtual bool ScrollControl() {
		return (isUpdatingCounter < 0);
	}


	
	
	
	
	public virtual void OnPointerClick(PointerEventData eventData) {
		if (visible) {
			// Interaction has begun
			if (!(RuntimeServices.EqualityOperator(eventData, null))) {
				isUpdatingCounter = 3;
				// A click on a hidden or still-fading panel only shows it; the jump to
				// `middleValue` needs a fully faded-in panel and a click that is not part of a
				// drag.
				if (visibility <= ALPHA_MIN || fadingState != GUIFadingState.None) Show();
				else if (!(middleValue < 0) && !eventData.dragging) {
					scrollBar.scrollBar.value = middleValue;
					UpdateValue();
				}
				this.ResetUptimeTimer();
			}

			if (manager != null) manager.RegisterPointerClick(this, eventData);
		}
	}


	public virtual void OnPointerEnter(PointerEventData eventData) {
		if (visible && manager != null) manager.RegisterPointerEnter(this, eventData);
	}

	public virtual void OnPointerExit(PointerEventData eventData) {
		if (visible && manager != null) manager.RegisterPointerExit(this, eventData);
	}

	public virtual void OnBeginDrag(PointerEventData eventData) {
		if (visible && manager != null) manager.RegisterPointerBeginDrag(this, eventData);
	}

	public virtual void OnEndDrag(PointerEventData eventData) {
		if (visible && manager != null) manager.RegisterPointerEndDrag(this, eventData);
	}

	public virtual void OnDrag(PointerEventData eventData) {
		if (visible) {
			onDrag = true;
			if (!(RuntimeServices.EqualityOperator(eventData, null)) && manager.LeftMouseButtonDown()) {
				isUpdatingCounter = 3;
				if (scrollBar) {
					Show();
					// The drag distance is turned into a scroll fraction. For example, a delta.y
					// of 20 px on a 400 px rect with scale factor 2 adds 20/400/2 = 0.025. Unity's
					// `Scrollbar` keeps the result within 0 to 1.
					scrollBar.scrollBar.value = scrollBar.scrollBar.value + (eventData.delta.y / rectTransform.rect.height / manager.GetScaleFactor());
				}
				UpdateValue();
			}
			
		}
	}


	public override void OnMove() {
		Debug.Log("OnMove");
	}

}
