/*
 * Base window component that keeps a screen rectangle placed by alignment and offsets or by an
 * explicit left and top, and plays a fade-and-scale popup when shown or hidden. Awake snapshots
 * the inspector values and disables the component; Initialize aligns it and, if it started
 * enabled, queues a show that runs once SetDataReady has been called and UpdateWaitForLoadData
 * runs. Each Update compares the layout fields with their last copies, re-applies any that
 * changed, and re-aligns on screen size or orientation changes. A window with a controlled window
 * forwards Show, Hide and enable changes to it, and a GUIHierarchyWindow, when set, mirrors show,
 * hide and alignment.
 */
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/CustomWindow")]
public class kCustomWindow : kGUIBase
{
	//-------------------------------------------------------------------------
	//-- Properties -----------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
	[HideInInspector]
	public string id = string.Empty;
	[HideInInspector]
	public int internalId = -1;
	[HideInInspector]
	public int depth = 0;
	[HideInInspector]
	public bool isDragged = false;

	public int left = 10;
	public int top = 10;
	public int width = 200;
	public int height = 200;
	public HorizontalAlign horizontalAlign = HorizontalAlign.Left;
	public VerticalAlign verticalAlign = VerticalAlign.Top;
	public int horizontalOffset = 21;
	public int verticalOffset = 10;

	/// <summary>
	/// popupScale is the scale a show starts from and a hide ends at; popupSpeed multiplies
	/// Time.deltaTime to give the per-frame lerp fraction in Update.
	/// </summary>
	public float popupScale = 0.8f;
	public float popupSpeed = 15f;

	public bool draggable = true;

	//-------------------------------------------------------------------------
	// PROTECTED
	//-------------------------------------------------------------------------
	// Popup state
	protected	float  				currentAlpha    = 1f;
	protected	float  				currentScale    = 1f;
	protected	GUIFadingState  	fadingState     = GUIFadingState.None;
	protected	HorizontalStick 	horizontalStick = HorizontalStick.None;
	protected	VerticalStick   	verticalStick   = VerticalStick.None;

	// Meaningfull data
	protected	bool				isMoved;
	/// <summary>
	/// These mirror the layout values as last applied; Update compares against them to detect
	/// edits, and each apply method writes them back so the same change is not applied twice.
	/// </summary>
	protected	float           	lastLeft        = 10;
	protected	float           	lastTop         = 10;
	protected	float           	lastWidth       = 200;
	protected	float           	lastHeight      = 250;
	protected	HorizontalAlign 	lastHorizontalAlign = HorizontalAlign.Left;
	protected	VerticalAlign   	lastVerticalAlign   = VerticalAlign.Top;
	protected	float           	lastHorizontalOffset = 10;
	protected	float           	lastVerticalOffset   = 10;
	protected	int             	lastScreenWidth;
	protected	int             	lastScreenHeight;
	protected	ScreenOrientation	lastOrientation;
	/// <summary>
	/// Whether the component was enabled before Awake disabled it; Initialize uses it to queue the
	/// first show.
	/// </summary>
	protected	bool				origEnabled;

	// Utility data
	protected	Rect 				windowRect = kConstants.NULLRECT;
	protected	Vector2 			pivotPoint = Vector2.zero;

	protected	bool  				disableAfterHide  = true;
	protected 	bool 				closedWithButton  = true;
	protected	int					origWidth         = 0;
	protected	int					origHeight        = 0;
	protected	int					origHorizontalOffset = 0;
	protected	int					origVerticalOffset   = 0;

	protected	GUIHierarchyWindow 	guiHierarchyWindow;
	protected	bool 				waitForLoadDataForShow 	= false;
	protected	bool 				dataLoaded 				= false;
	protected	kCustomWindow 		controlledWindow;
	protected	kCustomWindow 		controllerWindow;

	protected	bool 				popupOnShow 			= false;
	protected	bool 				pendingShow 			= false;
	/// <summary>
	/// Time at which a pending show fires; 0 means no time has been scheduled yet.
	/// </summary>
	protected	float 				pendingShowTimer 		= 0.0f;

	//-------------------------------------------------------------------------
	//-- Methods --------------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
	public virtual void Awake() {
		// Snapshots the inspector layout so later edits and skin scaling can be measured against
		// it, then disables the component until Show enables it.
		origEnabled      = enabled;
		origWidth        = width;
		origHeight       = height;
		origHorizontalOffset = horizontalOffset;
		origVerticalOffset   = verticalOffset;
		lastLeft         = left;
		lastTop          = top;
		lastWidth        = width;
		lastHeight       = height;
		lastHorizontalAlign = horizontalAlign;
		lastVerticalAlign   = verticalAlign;
		lastHorizontalOffset = horizontalOffset;
		lastVerticalOffset   = verticalOffset;
		lastOrientation  = Screen.orientation;
		currentAlpha     = !IsForceHidden() ? 1f : 0;
		currentScale     = 1f;

		UpdateWindowRect();

		SetEnabled(false);	
	}

	public virtual void SetWidth(int _width) {
		origWidth = _width;
		width = _width;
	}

	public virtual void UpdatePendingShow() {
		// Waits until any fade has finished, schedules the show 0.1 s later, then fires once: a
		// fade ending at Time.time 5.0 sets the timer to 5.1, and Show runs on the first call
		// after 5.1. Update does not call this, so it needs its own per-frame caller.
		if(pendingShow) {
			if(fadingState == GUIFadingState.None && pendingShowTimer == 0)
				pendingShowTimer = Time.time + 0.1f;

			if(pendingShowTimer > 0 && Time.time > pendingShowTimer) {
				Show();
				pendingShow = false;

				pendingShowTimer = 0;
			}
		}
	}

	public virtual bool WaitForLoadData() {
		return waitForLoadDataForShow;
	}

	public virtual void UpdateWaitForLoadData() {
		// Completes a show that Show deferred while data was missing; like UpdatePendingShow, it
		// is not called from Update.
		if(waitForLoadDataForShow && dataLoaded) {
			Show();

			waitForLoadDataForShow = false;
		}
	}

	public virtual void Update() {
		if(initialized) {
			// With the screen unchanged and no drag in progress, only edits to left or top are
			// applied; otherwise the new screen size and orientation are recorded and the window
			// re-aligns.
			if (kScreen.rect.width  	== lastScreenWidth 	&&
				kScreen.rect.height 	== lastScreenHeight	&& 
				lastOrientation 		== Screen.orientation	&&
				!isDragged) {
				if(lastLeft 	!= left)   	SetPosition ( left, top);
				if(lastTop 		!= top)    	SetPosition ( left, top );
			} else {
				lastScreenWidth = kScreen.rect.width;
				lastScreenHeight = kScreen.rect.height;
				lastOrientation = Screen.orientation;

				AlignToScreen();
			}

			if(lastWidth 	!= width) 	  	SetSize ( width , height );
			if(lastHeight 	!= height) 	  	SetSize ( width , height );

			if(lastHorizontalAlign != horizontalAlign) 	SetAlign ( horizontalAlign, verticalAlign );
			if(lastVerticalAlign   != verticalAlign)   	SetAlign ( horizontalAlign, verticalAlign );	

			if(lastHorizontalOffset != horizontalOffset) 	SetOffset ( horizontalOffset, verticalOffset );
			if(lastVerticalOffset   != verticalOffset)   	SetOffset ( horizontalOffset, verticalOffset );	
				
			//
			// Popup effect
			//
			if(fadingState != GUIFadingState.None) {
				switch(fadingState) {
					case GUIFadingState.FadingIn:
						// Each frame closes a fraction Time.deltaTime * popupSpeed of the
						// remaining gap: at 60 fps and popupSpeed 15 that is 0.25, so alpha from 0
						// passes 0.98 after 14 frames while scale from 0.8 is within 0.02 of 1
						// after 9, and then both snap to exact values. Mathf.Lerp clamps the
						// fraction to 1, so one long frame reaches the target at once.
						currentAlpha = !IsForceHidden() ? Mathf.Lerp(currentAlpha, 	1f, 	Time.deltaTime * popupSpeed) : 0;
						currentScale = Mathf.Lerp(currentScale, 1f, Time.deltaTime * popupSpeed);

						if(currentAlpha > 0.98f && Mathf.Abs(1 - currentScale) < 0.02f) {
							fadingState  = GUIFadingState.None;
							currentAlpha = !IsForceHidden() ? 1f : 0;
							currentScale = 1f;
						}
						break;

					case GUIFadingState.FadingOut:
						currentAlpha = !IsForceHidden() ? Mathf.Lerp(currentAlpha, 	0, 	Time.deltaTime * popupSpeed) : 0;
						currentScale = Mathf.Lerp(currentScale, popupScale, Time.deltaTime * popupSpeed);

						// The hide ends only when both alpha and scale are close to their targets;
						// HideImmediate then disables the window only if the last Hide asked for
						// it.
						if(currentAlpha < 0.02f && Mathf.Abs(popupScale - currentScale) < 0.02f) {
							fadingState  = GUIFadingState.None;
							currentAlpha = 0;
							currentScale = popupScale;
							HideImmediate();
						}
						break;
				}
			}
		}
	}

	/// <summary>
	/// While kGlobals.vr is true, every alpha this class assigns is 0, so the window stays
	/// invisible even while it fades.
	/// </summary>
	protected virtual bool IsForceHidden() {
		return kGlobals.vr;
	}

	public virtual IEnumerator CheckIfForceHidden() {
		// Waits for the end of the frame before re-reading the force-hidden state, so the alpha
		// reflects values set during that frame.
		yield return new WaitForEndOfFrame();
		currentAlpha = !IsForceHidden() ? 1f : 0;
	}

	public override void Initialize() {
		base.Initialize();

		// Guarded so that repeated calls align the window and queue the first show only once.
		if(!initialized) {
			AlignToScreen();

			if(origEnabled)
				waitForLoadDataForShow = true;

			initialized = true;
		}
	}

	public virtual void Show() {
		if(controlledWindow != null) {
			controlledWindow.Show();	
		} else {
			// Without data the show is only queued; SetDataReady followed by UpdateWaitForLoadData
			// finishes it.
			if(!dataLoaded)
				waitForLoadDataForShow = true;
			else if(!enabled || fadingState == GUIFadingState.FadingOut || currentAlpha == 0) {
				// A hidden, fading-out or fully transparent window starts a fresh popup from alpha
				// 0 and scale popupScale, pivoting on the rectangle centre, which Update then
				// animates as FadingIn.
				UpdateWindowRect();

				currentAlpha = 0;
				currentScale = popupScale;
				SetEnabled(true);
				pivotPoint = CalcPivotPoint();
				fadingState = GUIFadingState.FadingIn;

				k.events.DoWindowShow(this);
			} else if(popupOnShow) {
				// An already visible window with popupOnShow set hides and lets UpdatePendingShow
				// show it again after the fade, returning before the hierarchy window is shown.
				Hide();
				pendingShow = true;
				return;
			}

			if(guiHierarchyWindow)
				guiHierarchyWindow.Show();
		}
	}

	public virtual void Hide() {
		if(controlledWindow != null)
			controlledWindow.Hide();	
		else
			Hide(true, false);
	}

	public virtual void DoCloseWithButton() {
		if(controllerWindow != null) {
			// A button close acts on the controlling window when there is one, raising the hide
			// event and skipping the fade.
			k.events.DoWindowHide(controllerWindow, true);
			controllerWindow.HideImmediate();
		} else {
			k.events.DoWindowHide(this, true);
			HideImmediate();
		}
	}

	public virtual void Hide(bool _disableAfterHide, bool _closedWithButton) {
		if(controlledWindow != null) {
			controlledWindow.Hide(_disableAfterHide, _closedWithButton);
		} else {
			// Only an enabled window starts a fade; the two flags are stored for IsClosing and for
			// HideImmediate at the end of the fade.
			if(enabled) {
				disableAfterHide = _disableAfterHide;
				closedWithButton = _closedWithButton;
		
				UpdateWindowRect();
				pivotPoint = CalcPivotPoint();
				fadingState = GUIFadingState.FadingOut;
			}
	
			if(guiHierarchyWindow)
				guiHierarchyWindow.Hide(_disableAfterHide, _closedWithButton);	

			// The controller is hidden as well only when it does not forward to this window;
			// otherwise its Hide would call back here without end.
			if(_closedWithButton && controllerWindow != null && controllerWindow.controlledWindow != this)
				controllerWindow.Hide(_disableAfterHide, _closedWithButton);
		}
	}

	public virtual bool IsClosing() {
		bool disableAfterHide_ = true;
		// True only while fading out toward a disable; a hide that keeps the window enabled does
		// not count.
		return (fadingState == GUIFadingState.FadingOut && this.disableAfterHide == disableAfterHide_) ? true : false;
	}

	public virtual void HideImmediate(bool _disableAfterHide) {
		// With false nothing happens, so the window stays enabled, though a finished fade has left
		// it at alpha 0.
		if(_disableAfterHide) {
			SetEnabled(false);

			k.events.DoWindowHide(this, closedWithButton);
		}
	}

	public virtual void HideImmediate() {
		HideImmediate(disableAfterHide);
	}

	public virtual void AlignToScreen() {
		// Alignment None leaves left or top as set. Center clamps left to the screen: with
		// rect.left 0, screen width 1000 and window width 200, left stays between 0 and 800.
		switch(horizontalAlign) {
			case HorizontalAlign.Left:
				left = kScreen.rect.Left(horizontalOffset);
				break;
			case HorizontalAlign.Center:
				left = Mathf.Clamp(kScreen.rect.HorzCenter(width), kScreen.rect.left, kScreen.rect.left + kScreen.rect.width - width);
				break;
			case HorizontalAlign.Right:
				left = kScreen.rect.Right(width + horizontalOffset);
				break;
		}

		if(horizontalAlign != HorizontalAlign.None)
			horizontalStick = HorizontalStick.None;

		switch(verticalAlign) {
			case VerticalAlign.Top:
				top = kScreen.rect.Top(verticalOffset);
				break;

			case VerticalAlign.Center:
				top = kScreen.rect.VertCenter(height);
				break;

			case VerticalAlign.Bottom:
				top = kScreen.rect.Bottom(height + verticalOffset);
				break;
		}

		if(verticalAlign != VerticalAlign.None)
			verticalStick = VerticalStick.None;

		UpdateWindowRect();

		// Recording the result here keeps Update from treating the new values as edits.
		lastLeft = left;
		lastTop  = top;
	}

	public virtual void SetVisible(bool visible) {
		SetEnabled(visible);
	}

	public virtual bool GetVisible() {
		return enabled;
	}

	public virtual void SetPosition(int newLeft, int newTop) {
		// An explicit position drops both alignments through SetMoved, then KeepOnScreen clamps
		// the rectangle and copies it back before AlignToScreen records it; with alignment None,
		// AlignToScreen changes no coordinate.
		left = newLeft;
		top = newTop;
		SetMoved(true);
		
		UpdateWindowRect();
		KeepOnScreen();
		AlignToScreen();
	}

	public virtual void SetControlledWindow(kCustomWindow _controlledWindow) {
		controlledWindow = _controlledWindow;
		// Links both ways, so the controlled window knows its controller for button closes and
		// hide cascades.
		controlledWindow.SetControllerWindow(this);
	}

	public virtual void SetControllerWindow(kCustomWindow _controllerWindow) {
		controllerWindow = _controllerWindow;
	}

	public virtual void SetSize(int newWidth, int newHeight) {
		if(newWidth < kConstants.WINDOW_MINIMUM_WIDTH)
			newWidth = kConstants.WINDOW_MINIMUM_WIDTH;

		if(newHeight < kConstants.WINDOW_MINIMUM_HEIGHT)
			newHeight = kConstants.WINDOW_MINIMUM_HEIGHT;

		// When the window's left coordinate exceeds the gap to its right, it grows leftwards so
		// its right edge stays put: Screen.width 1000, left 700 and width 200 give a right gap of
		// 100, so growing to 300 moves left to 600. The same holds vertically.
		if(left > Screen.width - width - left) 	left -= (newWidth - width);
		if(top  > Screen.height - height - top)	top  -= (newHeight - height);

		width  = newWidth;
		height = newHeight;

		UpdateWindowRect();
		KeepOnScreen();
		AlignToScreen();
	}

	public virtual void SetAlign(HorizontalAlign newHorzAlign, VerticalAlign newVertAlign) {
		horizontalAlign = newHorzAlign;
		verticalAlign   = newVertAlign;
		// Clears the moved flag without touching the new alignments, then AlignToScreen recomputes
		// left and top from them.
		SetMoved(false);
		
		AlignToScreen();

		lastHorizontalAlign = horizontalAlign;
		lastVerticalAlign   = verticalAlign;

		if(guiHierarchyWindow != null)
			guiHierarchyWindow.SetAlign(newHorzAlign, newVertAlign);
	}

	public virtual void SetOffset(int newHorzOffset, int newVertOffset) {
		// Negative offsets become 0. Only KeepOnScreen runs here, so the new offset affects
		// clamping now and alignment at the next AlignToScreen.
		if(newHorzOffset < 0)
			newHorzOffset = 0;

		if(newVertOffset < 0)
			newVertOffset = 0;

		horizontalOffset = newHorzOffset;
		verticalOffset   = newVertOffset;

		KeepOnScreen();

		lastHorizontalOffset = horizontalOffset;
		lastVerticalOffset   = verticalOffset;
	}

	public virtual bool IsMouseOverWindow() {
		// False for a disabled window; otherwise the rectangle is tested against the mouse
		// position after kUtils.ReverseY.
		bool value = enabled;

		if(value)
			value = windowRect.Contains(kUtils.ReverseY(Input.mousePosition));

		return value;
	}

	public virtual bool IsTouchOverWindow() {
		bool value = enabled;

		if(value)
			value = Input.touchCount > 0;

		// Only the most recent touch, index touchCount - 1, is tested.
		if(value)
			value = windowRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount-1).position));

		return value;
	}

	public virtual Rect GetWindowRect() {
		if(guiHierarchyWindow) {
			// With a hierarchy window, its rectangle replaces windowRect, and y is flipped between
			// top and bottom origins: Screen.height 1080, y 100 and height 200 give 780.
			windowRect = guiHierarchyWindow.GetRect();
			windowRect.y = Screen.height - (windowRect.y + windowRect.height);
		}
		return windowRect;
	}

	public virtual GUIFadingState GetFadingState() {
		return fadingState;
	}

	public virtual void SkinSizeMultiply() {
		// Scales from the values captured in Awake, so repeated calls do not compound: origWidth
		// 200 and skinSize 1.5 give width 300. The offsets go back to their unscaled Awake values.
		width  = (int)(origWidth  * kGlobals.skinSize);
		windowRect.width = origWidth * kGlobals.skinSize;
		lastWidth = origWidth  * kGlobals.skinSize;

		height = (int)(origHeight * kGlobals.skinSize);
		windowRect.height = origHeight * kGlobals.skinSize;
		lastHeight = origHeight * kGlobals.skinSize;

		horizontalOffset = origHorizontalOffset;
		verticalOffset = origVerticalOffset;
	}

	//-------------------------------------------------------------------------
	// PROTECTED
	//-------------------------------------------------------------------------
	protected virtual void SetMoved(bool moved) {
		// A moved window drops both alignments so AlignToScreen no longer repositions it; the last
		// copies change too, so Update does not re-apply the old alignment.
		if(moved) {
			horizontalAlign = HorizontalAlign.None;
			verticalAlign   = VerticalAlign.None;

			lastHorizontalAlign = horizontalAlign;
			lastVerticalAlign   = verticalAlign;
		}

		isMoved = moved;
	}

	protected virtual void UpdateProperties() {
		// Copies the rectangle back as truncated ints and syncs the last copies, so Update sees no
		// pending change.
		left  = (int)windowRect.x;
		top   = (int)windowRect.y;
		width = (int)windowRect.width;
		height= (int)windowRect.height;

		lastLeft = left;
		lastTop  = top;	
		lastWidth = width;
		lastHeight = height;
	}

	protected virtual void UpdateWindowRect() {
		windowRect.x = left;
		windowRect.y = top;
		windowRect.width = width;
		windowRect.height = height;
	}

	protected virtual void StickToScreen() {
		// Pins the rectangle to the edge that KeepOnScreen recorded, keeping its size.
		if(horizontalStick == HorizontalStick.Left)
			windowRect.x = kScreen.rect.left;
		else if(horizontalStick == HorizontalStick.Right)
			windowRect.x = kScreen.rect.right - windowRect.width;

		if(verticalStick == VerticalStick.Top)
			windowRect.y = kScreen.rect.top;
		else if(verticalStick == VerticalStick.Bottom)
			windowRect.y = kScreen.rect.bottom - windowRect.height;
	}

	protected virtual void KeepOnScreen() {
		// A window that comes closer to an edge than the offset snaps to the edge itself, not to
		// the offset, and records that edge: left 0, offset 21 and x 15 give x 0 and stick Left.
		// The vertical test works the same way.
		if(windowRect.x < kScreen.rect.left + horizontalOffset) {
			windowRect.x = kScreen.rect.left;
			horizontalStick = HorizontalStick.Left;
		} else if(windowRect.x + windowRect.width > kScreen.rect.right - horizontalOffset) {
			windowRect.x = kScreen.rect.right - windowRect.width;
			horizontalStick = HorizontalStick.Right;
		} else {
			horizontalStick = HorizontalStick.None;
		}

		if(windowRect.y < kScreen.rect.top + verticalOffset) {
			windowRect.y = kScreen.rect.top;
			verticalStick = VerticalStick.Top;
		} else if(windowRect.y + windowRect.height > kScreen.rect.bottom - verticalOffset) {
			windowRect.y = kScreen.rect.bottom - windowRect.height;
			verticalStick = VerticalStick.Bottom;
		} else {
			verticalStick = VerticalStick.None;
		}

		UpdateProperties();
	}

	protected virtual Vector2 CalcPivotPoint() {
		// Centre of the rectangle: x 10, y 10 and 200 by 200 give (110, 110).
		return new Vector2(windowRect.x + windowRect.width * 0.5f, 
		                   windowRect.y + windowRect.height * 0.5f);
	}

	public virtual void SetPopupOnShow(object[] @params) {
		// Reads only the first element, unboxed as a bool through the Boo runtime; any further
		// elements are ignored.
		bool stopShow = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(@params[0]);
		SetPopupOnShow(stopShow);
	}

	public virtual void SetPopupOnShow(bool _popupOnShow) {
		popupOnShow = _popupOnShow;
	}

	public virtual void SetDataReady() {
		dataLoaded = true;
	}

	public virtual void OnDisable() {
		// A controlling window passes the disable on, or, if the controlled window is already
		// disabled, runs its reset directly. Otherwise the window ends any drag, clears sticks and
		// fading, restores alpha and scale, and hides the hierarchy window.
		if(controlledWindow != null) {
			if(controlledWindow.enabled)
				controlledWindow.enabled = false;
			else
				controlledWindow.OnDisable();
		} else {
			isDragged = false;

			if(k.input != null)
				k.input.SetGUIDragging(false);

			horizontalStick = HorizontalStick.None;
			verticalStick = VerticalStick.None;
			fadingState = GUIFadingState.None;
			currentAlpha = !IsForceHidden() ? 1f : 0;
			currentScale = 1f;

			if(guiHierarchyWindow)
				guiHierarchyWindow.Hide();
		}
	}

	public virtual void OnEnable() {
		// Mirrors OnDisable: it enables the controlled window, or reruns its OnEnable when that
		// window is already enabled.
		if(controlledWindow != null) {
			if(!controlledWindow.enabled)
				controlledWindow.enabled = true;
			else
				controlledWindow.OnEnable();
		} else {
			if(guiHierarchyWindow)
				guiHierarchyWindow.Show();
		}
	}

	public virtual void OnLanguageChanged(object[] @params) {
		StartCoroutine(CheckIfForceHidden());
	}

	public virtual void UpdateGUIHierarchyWindow() {}

	public virtual void SetGUIHierarchyWindow(GUIHierarchyWindow _guiHierarchyWindow) {
		// Shows the new hierarchy window only on first assignment while this window is enabled; a
		// replacement keeps its own visibility.
		if(guiHierarchyWindow == null && enabled)
			_guiHierarchyWindow.Show();

		guiHierarchyWindow = _guiHierarchyWindow;
	}

	public virtual GUIHierarchyWindow GetGUIHierarchyWindow() {
		return guiHierarchyWindow;
	}

	public virtual Type GetGUIHierarchyWindowType() {
		return typeof(GUIHierarchyWindow);
	}

	public override void Main() {
	}
}
