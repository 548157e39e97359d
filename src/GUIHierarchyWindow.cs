/*
 * Builds and runs a draggable UI window: a header with icon, title and close button, a body that
 * can scroll and holds a set of swappable content pages, and a footer. InitializeHierarchy picks
 * images, heights and paddings from windowType, then creates any child element not already
 * assigned and configures its layout; Initialize then registers those elements and collects the
 * graphics that fade with the window. Update works as a per-frame state machine: it consumes the
 * show and hide flags, advances the open/close and content-fade animation states, and runs frame
 * countdowns that sequence a page change through fade-out, page swap in SelectContent, a late
 * layout pass and fade-in. Positioning comes from alignment, from an optional anchor element on
 * the window canvas, or from dragging through the pointer handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

/// <summary>
/// Implements the EventSystem pointer interfaces, so Unity calls the OnPointer and OnDrag handlers
/// at the bottom directly on this component.
/// </summary>
[System.Serializable]
public class GUIHierarchyWindow : GUIHierarchyGraphicFrame, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler {
	/// <summary>
	/// Show sets Opening and Hide sets Closing; UpdateWindowAnimationState moves these to Opened or
	/// Closed once the matching clip has ended. Page changes fade only while the state is Opened.
	/// </summary>
	public GUIHierarchyWindowAnimationState windowAnimationState;
	/// <summary>
	/// Set to FadingIn or FadingOut when a content fade clip starts, and to FadedIn or FadedOut by
	/// UpdateContentAnimationState once that clip ends; UpdateContentFading reads it to move a page
	/// change along.
	/// </summary>
	public GUIHierarchyContentAnimationState contentAnimationState;

	public GUIHierarchyWindowSizeReference widthReference = GUIHierarchyWindowSizeReference.Content;
	public GUIHierarchyWindowSizeReference heightReference = GUIHierarchyWindowSizeReference.Content;

	/// <summary>
	/// Created by InitializeHierarchy only when scrollableContent is true; Initialize keeps its two
	/// shadow graphics out of the window's graphic list.
	/// </summary>
	public GUIHierarchyScrollRect windowScrollRect;
	/// <summary>
	/// When assigned, GetBodyContentTransform prefers it over bodyContent as the parent of
	/// contentWrapper, and the desired size methods measure it first.
	/// </summary>
	public GUIHierarchyElement scrollContentWrapper;

	/// <summary>
	/// Root child that holds header, body and footer in a vertical layout. IsActive, SetActive and
	/// GetAnimationActionTarget act on it instead of on this object when it exists, so this object
	/// stays active and keeps receiving Update.
	/// </summary>
	public GUIHierarchyElement layoutContainer;
	public GUIHierarchyImage header;
	public GUIHierarchyImage body;
	public GUIHierarchyImage footer;
	public GUIHierarchyButton closeButton;
	public GUIHierarchyImage icon;
	public GUIHierarchyElement headerContent;
	public GUIHierarchyElement bodyContent;
	public GUIHierarchyElement footerContent;
	public GUIHierarchyElement contentWrapper;
	public GUIHierarchyElement contentContainer;
	public GUIHierarchyElement headerContentLeft;
	public GUIHierarchyElement headerContentCenter;
	public GUIHierarchyElement headerContentRight;
	public GUIHierarchyElement closeButtonPadding;
	public GUIHierarchyElement iconPadding;
	public GUIHierarchyElement iconVisualBorder;
	public GUIHierarchyLabel title;
	public GUIHierarchyElement titleWrapper;

	//Window Settings
	public int left = 10;
	public int top = 10;
	/// <summary>
	/// Unscaled width: Awake copies it into sizeDelta.x unless a customWindow supplies its own,
	/// InitializeHierarchy makes it the preferred width, and UpdateHeaderSize multiplies it by
	/// manager.skinSize.
	/// </summary>
	public int width = 200;
	public int height = 200;
	/// <summary>
	/// Checked on every drag event; when false the window still gets focus but does not move.
	/// </summary>
	public bool draggable = true;
	/// <summary>
	/// Read by SetupCoreLayoutGroupSettings and InitializeHierarchy, so it decides whether a scroll
	/// rect is built and which body paddings are used only if set before those run.
	/// </summary>
	public bool scrollableContent = true;
	/// <summary>
	/// When false, Initialize deactivates closeButtonPadding, or the close button itself if there
	/// is no padding element.
	/// </summary>
	public bool closable = true;
	/// <summary>
	/// None and Custom make InitializeHierarchy pass an empty id to CreateIcon, which then builds
	/// no icon; any other value forms the image id from "GUI Window Icon " plus the enum name.
	/// </summary>
	public WindowIconType iconType = WindowIconType.None;
	/// <summary>
	/// Side places the title in the left header group beside the icon; Center places it in the
	/// centred header group.
	/// </summary>
	public WindowTitleAlign titleAlign = WindowTitleAlign.Side;
	/// <summary>
	/// Drives the header and footer images and heights in GetElementImageSettings and the answers
	/// of HasHeader and HasFooter; Panel windows get no title, icon or close button.
	/// </summary>
	public WindowType windowType = WindowType.Header;
	[Range(0.0f, 1.0f)]
	public float contentVisibility = 1.0f;
	/// <summary>
	/// Default duration for Show() and the Hide overloads that take no duration.
	/// </summary>
	public float transitionDuration = 0.3f;

	public AnimationClip animationClipOpen;
	public AnimationClip animationClipClose;

	public GUIHierarchyGraphic[] contentGraphic = new GUIHierarchyGraphic[0];
	public Graphic[] contentBaseGraphic = new Graphic[0];

	/// <summary>
	/// Duration passed to each of the two clips of a page change, the fade-out and the fade-in.
	/// </summary>
	public float contentChangeDuration = 0.3333f;

	/// <summary>
	/// Content pages; a page's position here is its index. RegisterContent with an explicit index
	/// can leave null slots, which every loop over this array skips.
	/// </summary>
	public GUIHierarchyWindowContent[] windowContents = new GUIHierarchyWindowContent[0];
	/// <summary>
	/// Selected page, -1 for none. Changing it, directly or through SetWindowContentIndex, is
	/// picked up by UpdateWindowContentIndex on the next Update.
	/// </summary>
	public int windowContentIndex = -1;
	/// <summary>
	/// Starts at -1 like windowContentIndex, so a window that never selects a page never triggers a
	/// change.
	/// </summary>
	protected int lastWindowContentIndex = -1;
	/// <summary>
	/// Lets the first page appear at once, with no fade-out of an empty body.
	/// </summary>
	protected bool firstContentShown = false;

	/// <summary>
	/// One-shot requests, for example from the inspector: Update calls Show or Hide and then clears
	/// the flag.
	/// </summary>
	public bool show;
	public bool hide;

	/// <summary>
	/// Runs None, then FadingOut from StartContentChange, FadingIn from LateDoContentChange, and
	/// back to None from EndContentChange.
	/// </summary>
	public GUIHierarchyWindowContentChangeState contentChangeState = GUIHierarchyWindowContentChangeState.None;

	public AnimationClip animationClipContentFadeOut;
	public AnimationClip animationClipContentFadeIn;

	public kCustomWindow customWindow;
	/// <summary>
	/// Resolved in Awake by GetWindowReference when not assigned; Hide disables it and passes it to
	/// the hide event.
	/// </summary>
	public kWindow window;

	/// <summary>
	/// Element on the window canvas that SetPositionByAnchor places the window beside; created on
	/// demand by CreatePositionAnchor.
	/// </summary>
	public GUIHierarchyElement positionAnchor;

	/// <summary>
	/// Pending title text: SetTitle() and DoContentChange push it to the label, and DoContentChange
	/// clears it afterwards.
	/// </summary>
	protected string titleString = string.Empty;
	protected string rawTitleString = string.Empty;

	/// <summary>
	/// Image ids and heights filled in by GetElementImageSettings from windowType before
	/// InitializeHierarchy creates the elements that use them.
	/// </summary>
	protected string headerImageId = string.Empty;
	protected string footerImageId = string.Empty;
	protected int headerHeight = 0;
	protected int footerHeight = 0;
	protected string bodyImageId = string.Empty;
	protected string titleId = string.Empty;

	protected GUIHierarchyElementLayoutGroupSettings bodyLayoutGroupSettings;
	protected RectOffset baseContentWrapperPadding;
	protected GUIHierarchyElementLayoutGroupSettings contentWrapperVerticalLayoutGroupSettings;

	protected GUIHierarchyElementLayoutGroupSettings headerLayoutGroupSettings;
	protected GUIHierarchyElementLayoutGroupSettings footerLayoutGroupSettings;

	/// <summary>
	/// Built by SetupContentWrapperPadding and handed to contentWrapper's vertical layout group in
	/// InitializeHierarchy.
	/// </summary>
	protected RectOffset contentWrapperPadding;

	/// <summary>
	/// iconParent and labelParent are set in InitializeHierarchy to one of the header groups;
	/// CreateIcon needs iconParent already set.
	/// </summary>
	protected RectTransform iconAndLabelParent;
	protected RectTransform iconParent;
	protected RectTransform labelParent;

	/// <summary>
	/// Tracks pointer enter and exit; IsMouseOver and GetHoverState return it.
	/// </summary>
	protected bool hoverState = false;

	/// <summary>
	/// Set only once the manager's asset database has been found, so Show keeps calling
	/// GetAnimationClips until then.
	/// </summary>
	protected bool animationClipsGot = false;

	/// <summary>
	/// Set by SetPositionByAnchor while a reveal countdown is running, so RevealHierarchy places
	/// the window again by its anchor.
	/// </summary>
	protected bool setPositionByAnchorOnReveal = false;

	/// <summary>
	/// layoutDefaultRectTransform supplies the area for SetAnchorPositionByAlignment;
	/// virtualScreenRectTransform caps the desired and maximum sizes.
	/// </summary>
	protected RectTransform layoutDefaultRectTransform;
	protected RectTransform virtualScreenRectTransform;
	protected Canvas windowCanvas;
	protected bool pingNewWindow = false;

	/// <summary>
	/// Header children whose widths GetMinimumHeaderWidth adds up; an element counts only if it was
	/// appended here, as the title wrapper, icon and close button padding are.
	/// </summary>
	protected GUIHierarchyElement[] headerContentLeftChildren = new GUIHierarchyElement[0];
	protected GUIHierarchyElement[] headerContentCenterChildren = new GUIHierarchyElement[0];
	protected GUIHierarchyElement[] headerContentRightChildren = new GUIHierarchyElement[0];

	/// <summary>
	/// -1 means idle. DoContentChange starts it and Update counts it down, calling
	/// LateDoContentChange when it reaches zero.
	/// </summary>
	protected int lateDoContentChangeCountdown = -1;
	protected int lateDoContentChangeCountdownStart;

	/// <summary>
	/// Added to this object by Initialize when none is set; UpdateExtendedLayoutElement refreshes
	/// it during auto layout.
	/// </summary>
	protected GUIHierarchyExtendedLayoutElement guiHierarchyExtendedLayoutElement;
	protected bool useGUIHierarchyExtendedLayoutElement = true;

	/// <summary>
	/// Graphics that must stay out of the window's graphic list.
	/// </summary>
	protected GUIHierarchyGraphic[] graphicExceptions = new GUIHierarchyGraphic[0];

	/// <summary>
	/// Per-group header widths in pixels, written by GetMinimumHeaderWidth.
	/// </summary>
	protected float leftContentWidth;
	protected float centerContentWidth;
	protected float rightContentWidth;

	protected float headerPaddingOffset;

	/// <summary>
	/// Padding added to each side of a non-empty header group, multiplied by manager.skinSize.
	/// </summary>
	protected float fixedPaddingOffset = 5;

	protected bool adjustWindowAlignment = true;
	protected GUITextData titleLabel;
	/// <summary>
	/// Scratch values for AdjustWindowAlignment.
	/// </summary>
	protected Vector2 insideScale = Vector2.zero;
	protected float minimumHorizontalOffset;
	protected float minimumVerticalOffset;

	/// <summary>
	/// Page index still waiting for its page to exist; UpdateWindowContentIndex retries
	/// SelectContent with it every frame while it is above -1.
	/// </summary>
	protected int pendingSelectContentIndex = -1;

	protected bool onAlignmentChange = true;

	/// <summary>
	/// Guards the Show overloads against showing twice; Show(float) sets it and every Hide path
	/// clears it.
	/// </summary>
	protected bool windowShown = false;

	/// <summary>
	/// When enabled, DoContentChange can postpone the fade-in: contentFadeInDelay is set to
	/// contentFadeInDelayMax and Update plays the fade-in clip when it reaches zero, then leaves it
	/// at -1. With the maximum of 2 the clip starts on the third Update.
	/// </summary>
	protected bool useContentFadeInDelay = false;
	protected int contentFadeInDelay = -1;
	protected int contentFadeInDelayMax = 2;

	/// <summary>
	/// Countdown that calls StartContentChange when it reaches zero; -1 means idle.
	/// </summary>
	protected int doStartContentChange = -1;
	protected int doStartContentChangeMax = 2;

	/// <summary>
	/// True between StartContentChange and DoContentChange; UpdateContentFading swaps pages after a
	/// fade-out only while it is set.
	/// </summary>
	protected bool doContentChangeInbound;

	public virtual void AddContentHierarchyGraphic(GUIHierarchyGraphic hierarchyGraphic) {
		// A null argument is ignored; otherwise the array returned by AddArrays replaces the
		// field.
		if (hierarchyGraphic != null) contentGraphic = (GUIHierarchyGraphic[])contentGraphic.AddArrays(new GUIHierarchyGraphic[]{ hierarchyGraphic });
	}
	public virtual void AddContentGraphic(Graphic contentGraphic) {
		if (contentGraphic != null) contentBaseGraphic = (Graphic[])contentBaseGraphic.AddArrays(new Graphic[]{ contentGraphic });
	}

	/// <summary>
	/// Sizes the rect width before any layout runs; a customWindow's width takes precedence over
	/// this component's width field.
	/// </summary>
	public override void Awake() {
		base.Awake();

		if (customWindow) {
			customWindow.SetGUIHierarchyWindow(this);

			int customWidth = customWindow.width;
			Vector2 rectTransformSize = rectTransform.sizeDelta;
			rectTransformSize.x = customWidth;
			rectTransform.sizeDelta = rectTransformSize;
		}
		else {
			int windowWidth = width;
			Vector2 rectTransformSize = rectTransform.sizeDelta;
			rectTransformSize.x = windowWidth;
			rectTransform.sizeDelta = rectTransformSize;
		}

		// Keeps a window reference assigned in the inspector and searches only when there is none.
		if (window == null) GetWindowReference();
	}

	public virtual void GetWindowReference() {
		if (customWindow) {
			// Scans the kWindow components on customWindow's object and keeps the one that is the
			// same object as customWindow; if none matches, window keeps its old value.
			Component[] components = customWindow.gameObject.GetComponents(typeof(kWindow));

			kCustomWindow tmpWindow = null;

			for (int i = 0; i < components.Length; i++) {
				tmpWindow = components[i] as kCustomWindow;

				if (tmpWindow == customWindow) {
					window = (kWindow) components[i];
					break;
				}
			}
		}
	}

	public override void Start () {
		base.Start();
	}

	/// <summary>
	/// The order matters: UpdateContentFading acts on animation states that
	/// UpdateContentAnimationState set on the previous frame, so the end of a fade is handled one
	/// frame after its clip ends.
	/// </summary>
	public override void Update() {
		base.Update();

		UpdateVisibility();
		UpdateContentFading();

		UpdateWindowAnimationState();
		UpdateContentAnimationState();

		// Show is handled before hide, so if both flags are set in the same frame the window ends
		// up hidden.
		if (show) {
			Show();
			show = false;
		}

		if (hide) {
			Hide();
			hide = false;
		}

		// Counting only while above -1 means LateDoContentChange runs once per DoContentChange and
		// the countdown then rests at zero.
		if (lateDoContentChangeCountdown > -1) {
			lateDoContentChangeCountdown--;

			if (lateDoContentChangeCountdown == 0) LateDoContentChange();
		}

		UpdateWindowContentIndex();

		if (useContentFadeInDelay && contentFadeInDelay >= 0) {
			if (contentFadeInDelay == 0) PlayAnimationClip(animationClipContentFadeIn, contentChangeDuration);
			contentFadeInDelay--;
		}

		if (doStartContentChange >= 0) {
			if (doStartContentChange == 0) StartContentChange();
			doStartContentChange--;
		}
	}

	/// <summary>
	/// A change of page index is applied at once when no page was shown yet, the window is inactive
	/// or it is still opening; otherwise it goes through StartContentChange and a fade. For
	/// example, index 0 changing to 1 on an opened window first fades the old page out.
	/// </summary>
	public virtual void UpdateWindowContentIndex() {
		if (windowContentIndex != lastWindowContentIndex) {
			lastWindowContentIndex = windowContentIndex;

			if (firstContentShown == false || IsActive() == false || windowAnimationState == GUIHierarchyWindowAnimationState.Opening) {
				DoContentChange();

				firstContentShown = true;
			}
			else {
				StartContentChange();
			}
		}

		// Retries a selection whose page had not been registered yet; SelectContent resets the
		// pending index to -1 once the page is found.
		if (pendingSelectContentIndex > -1) {
			SelectContent(pendingSelectContentIndex);
		}
	}

	/// <summary>
	/// Layout work waits while the layout container is missing or inactive; the pending flags stay
	/// set and run on a later call once it is active.
	/// </summary>
	public override void UpdatePendingActions() {
		if (layoutContainer != null && layoutContainer.gameObject.activeSelf) {
			if (pendingUpdateAutoLayout) {
				UpdateAutoLayout();
				pendingUpdateAutoLayout = false;
			}

			if (pendingForceUpdateAutoLayout) {
				ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType.None);
				pendingForceUpdateAutoLayout = false;
			}
		}
	}

	public override void ConcealHierarchy(bool doDisable) {
		base.ConcealHierarchy(doDisable);
	}

	/// <summary>
	/// Completes the two halves of a page change: once the fade-out has finished the pages are
	/// swapped, unless a fade-in delay is still counting, and once the fade-in has finished the
	/// change ends.
	/// </summary>
	public virtual void UpdateContentFading() {
		if (contentChangeState == GUIHierarchyWindowContentChangeState.FadingOut && contentAnimationState == GUIHierarchyContentAnimationState.FadedOut) {
			if (doContentChangeInbound) {
				if (useContentFadeInDelay == false || (useContentFadeInDelay && contentFadeInDelay < 0)) {
					DoContentChange();
				}
			}
		}

		if (contentChangeState == GUIHierarchyWindowContentChangeState.FadingIn && contentAnimationState == GUIHierarchyContentAnimationState.FadedIn) {
			EndContentChange();
		}
	}


	/// <summary>
	/// Each page gets the smaller of the two visibilities; for example, visibility 0.5 and
	/// contentVisibility 1 give every page 0.5.
	/// </summary>
	public override void UpdateVisibility() {
		base.UpdateVisibility();

		for (int i = 0; i < windowContents.Length; i++) {
			if (windowContents[i] != null) {
				windowContents[i].visibility = Mathf.Min(visibility, contentVisibility);
			}
		}
	}

	/// <summary>
	/// Computes the anchor position inside layoutDefaultRectTransform from the alignment and does
	/// nothing when there is no virtual screen or either alignment is None. Needs
	/// layoutDefaultRectTransform set for the Center, Right and Top cases. Example: area 800 wide,
	/// window 200, Center gives x 400 - 100 = 300, or 400 + 100 = 500 when the manager is
	/// right-to-left.
	/// </summary>
	public virtual void SetAnchorPositionByAlignment() {
		if (testMode) Debug.Log("horizontalAlign - " + horizontalAlign + " verticalAlign - " + verticalAlign);

		if (virtualScreen != null && horizontalAlign != HorizontalAlign.None && verticalAlign != VerticalAlign.None) {
			Vector2 position = Vector2.zero;

			switch (horizontalAlign) {
				case HorizontalAlign.Left:
					position.x = 0;
					break;
				case HorizontalAlign.Center:
					if (manager.isRTL) {
						position.x = layoutDefaultRectTransform.rect.width * 0.5f + rectTransform.rect.width * 0.5f;
					}
					else {
						position.x = layoutDefaultRectTransform.rect.width * 0.5f - rectTransform.rect.width * 0.5f;
					}
					break;
				case HorizontalAlign.Right:
					position.x = layoutDefaultRectTransform.rect.width;
					break;
			}

			switch (verticalAlign) {
				case VerticalAlign.Top:
					position.y = layoutDefaultRectTransform.rect.height;
					break;
				case VerticalAlign.Center:
					position.y = layoutDefaultRectTransform.rect.height * 0.5f + rectTransform.rect.height * 0.5f;
					break;
				case VerticalAlign.Bottom:
					position.y = 0;
					break;
			}

			SetAnchorPosition(position);
		}
	}

	public virtual bool IsActive() {
		// Active means enabled, not concealed, and the layout container's own active flag, or this
		// object's when there is no container.
		return enabled && IsConcealed() == false ? layoutContainer != null ? layoutContainer.gameObject.activeSelf : gameObject.activeSelf : false;
	}

	public override void SetActive(bool _active) {
		// Toggles the layout container rather than this object so the window component keeps
		// running while hidden.
		if (layoutContainer != null) layoutContainer.gameObject.SetActive(_active);
		else gameObject.SetActive(_active);
	}

	public override void Show() {
		if (testMode) Debug.Log(gameObject.name + " - Show!!!");

		base.Show();

		// Continues with the duration-based overload, which does the positioning and the open
		// animation.
		Show(transitionDuration);
	}

	/// <summary>
	/// Expects an AnimationClip at index 0 and a float at index 1; other types throw on the casts.
	/// The duration is forwarded to Show(float).
	/// </summary>
	public virtual void Show(object[] @params) {
		AnimationClip animationClip = (AnimationClip) @params[0];
		float transitionDuration = (float) @params[1];

		Show(transitionDuration);
	}

	/// <summary>
	/// Queues actions rather than acting at once: a hide (unless the window is concealed), setting
	/// the anchor position, placing the window by the anchor, then the open animation.
	/// </summary>
	public virtual void Show(Vector2 position) {
		if (windowShown == false) {
			if (testMode) Debug.Log(gameObject.name + " - Show " + position.x + " " + position.y);

			base.Show();

			if (animationClipsGot == false) GetAnimationClips();

			// Clears finished actions first so the queue holds only the new sequence.
			ClearEndedActions();

			if (IsConcealed() == false) CreateHideAction(animationClipClose, transitionDuration);
			CreateSetAnchorPositionAction(position);
			CreateSetPositionByAnchorAction();
			CreateShowAction(animationClipOpen, transitionDuration);
		}
	}

	/// <summary>
	/// Plays the open clip and sets the Opening state, which UpdateWindowContentIndex uses to apply
	/// page changes without fading. Without an open clip the state is left as it was, but the
	/// window still gets focus and is marked as shown.
	/// </summary>
	public virtual void Show(float transitionDuration) {
		if (windowShown == false) {
			if (testMode) Debug.Log(gameObject.name + " - Show!!! duration: " + transitionDuration);

			base.Show();

			SetAnchorPositionByAlignment();

			if (animationClipsGot == false) GetAnimationClips();

			if (animationClipOpen != null) {
				PlayAnimationClip(animationClipOpen, transitionDuration);

				SetWindowAnimationState(GUIHierarchyWindowAnimationState.Opening);

				k.events.DoWindowShow((kCustomWindow)window);
			}
			else {
				if (testMode) Debug.Log(gameObject.name + " - animationClipOpen == NULL");
			}

			manager.FocusWindow(this);
			windowShown = true;
		}
	}

	/// <summary>
	/// A coroutine, so it has to be started with StartCoroutine; it hides the window after the
	/// given number of seconds.
	/// </summary>
	public virtual IEnumerator WaitAndHide(float time) {
		yield return new WaitForSeconds(time);

		Hide();
	}


	/// <summary>
	/// Expects an AnimationClip at index 0 and a float at index 1 and forwards the duration.
	/// </summary>
	public virtual void Hide(params object[] @params) {
		AnimationClip animationClip = (AnimationClip) @params[0];
		float transitionDuration = (float) @params[1];

		Hide(transitionDuration);
	}

	public virtual void Hide() {
		Hide(transitionDuration, false);
	}

	public virtual void Hide(bool buttonClose) {
		Hide(transitionDuration, buttonClose);
	}

	public virtual void Hide(float transitionDuration) {
		Hide(transitionDuration, false);
	}

	public virtual void Hide(bool _disableAfterHide, bool _closedWithButton) {
		Hide(transitionDuration, _closedWithButton);
	}

	/// <summary>
	/// With a close clip it plays it, enters the Closing state, disables window and raises the hide
	/// event, where buttonClose tells whether the close button caused it. windowShown is cleared in
	/// every case, even without a clip.
	/// </summary>
	public virtual void Hide(float transitionDuration, bool buttonClose) {
		if (animationClipClose != null) {
			PlayAnimationClip(animationClipClose, transitionDuration);
			SetWindowAnimationState(GUIHierarchyWindowAnimationState.Closing);

			if (window != null) {
				window.SetEnabled(false);

				k.events.DoWindowHide((kCustomWindow) window, buttonClose);
			}
		}
		else {
			if (testMode) Debug.Log(gameObject.name + " - animationClipClose == NULL");
		}
		windowShown = false;
	}

	public virtual bool IsWindowShown() {
		return windowShown;
	}

	public override void UpdateSprite() {
		base.UpdateSprite();
	}

	public override bool InitializationRequirementsMet() {
		// Met only for a window not yet initialized and with a manager set.
		bool result = initialized == false;

		if (result) {
			result = manager != null;
		}

		return result;
	}

	public override bool ReadyToInitialize() {
		// Requires both the base permission and the requirements above; the second check runs only
		// when the first passes.
		bool result = InitializationAllowed();
		if (result) {
			result = InitializationRequirementsMet();
		}

		return result;
	}

	/// <summary>
	/// Pairs the open and close clips, with the open clip marked to activate the game object and
	/// the close clip to deactivate it; the content fade pair is registered without actions. The
	/// guard makes repeat calls do nothing.
	/// </summary>
	public override void InitializeAnimationStateData() {
		if (animationStateDataInitialized == false) {
			base.InitializeAnimationStateData();

			AddAnimationStateData(animationClipOpen, animationClipClose);
			SetAction(animationClipOpen, GUIHierarchyElementAnimationAction.GameObjectActive);
			SetAction(animationClipClose, GUIHierarchyElementAnimationAction.GameObjectInactive);

			AddAnimationStateData(animationClipContentFadeIn, animationClipContentFadeOut);
		}
	}

	/// <summary>
	/// Registers the child elements, gives them the manager, then builds the list of graphics that
	/// fade with the window and starts it invisible.
	/// </summary>
	public override void Initialize() {
		base.Initialize();

		AddHierarchyElement(windowScrollRect);
		AddHierarchyElement(scrollContentWrapper);
		AddHierarchyElement(layoutContainer);
		AddHierarchyElement(header);
		AddHierarchyElement(body);
		AddHierarchyElement(footer);
		AddHierarchyElement(closeButton);
		AddHierarchyElement(icon);
		AddHierarchyElement(headerContent);
		AddHierarchyElement(bodyContent);
		AddHierarchyElement(contentWrapper);
		AddHierarchyElement(footerContent);
		AddHierarchyElement(headerContentLeft);
		AddHierarchyElement(headerContentRight);
		AddHierarchyElement(headerContentCenter);
		AddHierarchyElement(closeButtonPadding);
		AddHierarchyElement(iconPadding);
		AddHierarchyElement(iconVisualBorder);
		AddHierarchyElement(title);

		int i;

		if (manager) {
			for (i = 0; i < hierarchyElements.Length; i++) {
				if (hierarchyElements[i]) hierarchyElements[i].SetManager(manager);
			}
		}

		// The graphic list is emptied before the exceptions are added, so AddGraphicException
		// filters an empty list and the loops below refill it.
		graphic = new GUIHierarchyGraphic[0];

		AddGraphicException(this);

		// The title goes into the exceptions directly, without removing anything from the graphic
		// list.
		if (title) graphicExceptions = (GUIHierarchyGraphic[])graphicExceptions.AddArrays(new GUIHierarchyGraphic[]{ title as GUIHierarchyGraphic });

		if (windowScrollRect != null) {
			AddGraphicException(windowScrollRect.scrollShadowTop);
			AddGraphicException(windowScrollRect.scrollShadowBottom);
		}

		Transform titleTransform = null;
		if (title) titleTransform = title.transform;
		// GetComponentsInChildren includes this object itself and, by default, only active
		// children; anything listed in graphicExceptions is skipped.
		Component[] graphicArray = gameObject.GetComponentsInChildren(typeof(GUIHierarchyGraphic));
		
		foreach (GUIHierarchyGraphic item in graphicArray) {
			if (IsGUIHierarchyGraphicInArray(item, graphicExceptions) == false) AddHierarchyGraphic(item);
		}

		Component[] baseGraphicArray = gameObject.GetComponentsInChildren(typeof(Graphic));
		baseGraphic = new Graphic[0];

		// A plain Graphic is added only when it sits on neither the title nor this transform, is
		// not already included and is not an exception.
		for (i = 0; i < baseGraphicArray.Length; i++) {
			if ((Transform)((Graphic)baseGraphicArray[i]).transform != (Transform)titleTransform &&
			    (Transform)((Graphic)baseGraphicArray[i]).transform != this.transform &&
			    GraphicIncluded((Graphic)baseGraphicArray[i]) == false &&
			    IsGUIHierarchyGraphicInArray((Graphic)baseGraphicArray[i], graphicExceptions) == false)
				    AddGraphic((Graphic)baseGraphicArray[i]);
		}

		InitializeAnimationStateData();

		// Starts fully transparent; UpdateVisibility passes the zero on to every registered page.
		visibility = 0;
		UpdateVisibility();

		// Pushes any title stored before initialization to the label.
		SetTitle();

		if (closable == false) {
			if (closeButtonPadding != null) {
				closeButtonPadding.gameObject.SetActive(false);
			}
			else if (closeButton != null) {
				closeButton.gameObject.SetActive(false);
			}
		}

		// Added only once; a layout element set through SetGUIHierarchyExtendedLayoutElement
		// prevents the addition.
		if (useGUIHierarchyExtendedLayoutElement && guiHierarchyExtendedLayoutElement == null) {
			guiHierarchyExtendedLayoutElement = (GUIHierarchyExtendedLayoutElement) gameObject.AddComponent(typeof(GUIHierarchyExtendedLayoutElement));
			guiHierarchyExtendedLayoutElement.SetManager(manager);
		}
	}

	public virtual void InitializeCustomWindow() {
		// Needs customWindow to be set.
		customWindow.SetGUIHierarchyWindow(this);
	}

	public virtual void AddGraphicException(GUIHierarchyGraphic item) {
		AddGraphicException(item, false);
	}

	/// <summary>
	/// Adds the item to the exceptions and rebuilds the graphic list without it, without any entry
	/// sharing its rect transform, and without nulls. When recursive, the item is initialized if
	/// needed and each of its own graphics is excluded the same way.
	/// </summary>
	public virtual void AddGraphicException(GUIHierarchyGraphic item, bool recursive) {
		if (item != null) {
			graphicExceptions = (GUIHierarchyGraphic[])graphicExceptions.AddArrays(new GUIHierarchyGraphic[]{ item });

			int i;
			GUIHierarchyGraphic[] tempArray = new GUIHierarchyGraphic[0];
			for (i = 0; i < graphic.Length; i++) {
				if (graphic[i] != null && graphic[i] != item && graphic[i].rectTransform != item.rectTransform) {
					tempArray = (GUIHierarchyGraphic[])tempArray.AddArrays(new GUIHierarchyGraphic[]{ graphic[i] });
				}
			}
			graphic = tempArray;

			if (recursive == true) {
				if (item.IsInitialized() == false) item.Initialize();

				for (i = 0; i < item.graphic.Length; i++) AddGraphicException(item.graphic[i], recursive);
			}
		}
	}

	public virtual kWindow GetWindowSource() {
		// Looks on this object, not on customWindow's object as GetWindowReference does.
		return (kWindow) gameObject.GetComponent(typeof(kWindow));
	}

	public virtual Transform GetBodyContentTransform() {
		// scrollContentWrapper if assigned, else bodyContent, else null.
		return scrollContentWrapper != null ? scrollContentWrapper.transform : bodyContent != null ? bodyContent.transform : null;
	}

	/// <summary>
	/// Lookup from windowType. HeaderAndFooter gives header "GUI Window Header" and footer "GUI
	/// Window Footer", both 35 high; Header gets the body-bottom footer at 10; Quiz gets a 45 high
	/// footer; Panel gets a 10 high top strip and a 10 high bottom. A type not listed keeps empty
	/// ids and heights of zero.
	/// </summary>
	public virtual void GetElementImageSettings() {
		headerImageId = string.Empty;

		switch (windowType) {
			case WindowType.Panel:
				headerImageId = "GUI Window Panel Top";
				break;
			case WindowType.Header:
			case WindowType.HeaderAndFooter:
			case WindowType.Quiz:
				headerImageId = "GUI Window Header";
				break;
		}

		bodyImageId = "GUI Window Body";

		footerImageId = string.Empty;

		footerHeight = 0;
		switch (windowType) {
			case WindowType.Quiz:
				footerImageId = "GUI Window Footer Quiz";
				footerHeight = 45;
				break;
			case WindowType.Header:
			case WindowType.Panel:
				footerImageId = "GUI Window Body Bottom";
				footerHeight = 10;
				break;
			case WindowType.HeaderAndFooter:
				footerImageId = "GUI Window Footer";
				footerHeight = 35;
				break;
		}

		headerHeight = 0;
		switch (windowType) {
			case WindowType.Quiz:
			case WindowType.HeaderAndFooter:
			case WindowType.Header:
				headerHeight = 35;
				break;
			case WindowType.Panel:
				headerHeight = 10;
				break;
		}

		titleId = "Window Title Label";
	}

	/// <summary>
	/// Starts at 5 above and below and adds 5 on a side that has a header or footer; a Header
	/// window gets top 10 and bottom 5.
	/// </summary>
	public virtual void SetupContentWrapperPadding() {
		contentWrapperPadding = new RectOffset(0, 0, 5, 5);
		if (HasHeader()) {
			contentWrapperPadding.top += 5;
		}
		else {
			contentWrapperPadding.top += 0;
		}

		if (HasFooter()) {
			contentWrapperPadding.bottom += 5;
		}
		else {
			contentWrapperPadding.bottom += 0;
		}
	}

	/// <summary>
	/// Must run before the rest of InitializeHierarchy, which assigns the header, body and footer
	/// settings built here to newly created elements.
	/// </summary>
	public virtual void SetupCoreLayoutGroupSettings() {
		headerLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		headerLayoutGroupSettings.padding = new RectOffset(11, 10, 4, 1);
		headerLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 0);
		headerLayoutGroupSettings.paddingMirror = true;
		if (header != null) header.SetHorizontalLayoutGroup(headerLayoutGroupSettings);

		bodyLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		bodyLayoutGroupSettings.padding = new RectOffset(5, 5, 5, 5);
		bodyLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 0);
		bodyLayoutGroupSettings.paddingMirror = true;
		// Temporary value; InitializeHierarchy later replaces it with contentWrapper's own
		// settings.
		if (contentWrapper != null) contentWrapperVerticalLayoutGroupSettings = bodyContent.GetBaseVerticalLayoutGroup();

		// With scrolling, the body padding is 0 next to a header or footer and negative without
		// one, -6 at the top and -5 at the bottom; without scrolling it is 5 next to a header or
		// footer and 0 otherwise.
		if (scrollableContent) {
			if (HasHeader()) {
				bodyLayoutGroupSettings.padding.top = 0;
			}
			else {
				bodyLayoutGroupSettings.padding.top = -6;
			}

			if (HasFooter()) {
				bodyLayoutGroupSettings.padding.bottom = 0;
			}
			else {
				bodyLayoutGroupSettings.padding.bottom = -5;
			}
		}
		else {
			if (HasHeader()) {
				bodyLayoutGroupSettings.padding.top = 5;
			}
			else {
				bodyLayoutGroupSettings.padding.top = 0;
			}

			if (HasFooter()) {
				bodyLayoutGroupSettings.padding.bottom = 5;
			}
			else {
				bodyLayoutGroupSettings.padding.bottom = 0;
			}
		}

		if (body != null) body.SetHorizontalLayoutGroup(bodyLayoutGroupSettings);

		footerLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		footerLayoutGroupSettings.padding = new RectOffset(0, 1, 0, 1);
		footerLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 4);
		footerLayoutGroupSettings.paddingMirror = true;
		if (footer != null) footer.SetVerticalLayoutGroup(footerLayoutGroupSettings);
	}

	public virtual void SetScrollableContent(bool _scrollableContent) {
		// Only takes effect when called before InitializeHierarchy.
		scrollableContent = _scrollableContent;
	}

	public virtual bool GetScrollableContent() {
		return scrollableContent;
	}

	public virtual void SetLayoutDefaultRectTransform(RectTransform _layoutDefaultRectTransform) {
		// A null argument is ignored, so the reference can be replaced but never cleared; the two
		// setters below behave the same way.
		if (_layoutDefaultRectTransform != null) layoutDefaultRectTransform = _layoutDefaultRectTransform;
	}

	public virtual void SetVirtualScreenRectTransform(RectTransform _virtualScreenRectTransform) {
		if (_virtualScreenRectTransform != null) virtualScreenRectTransform = _virtualScreenRectTransform;
	}

	public virtual Canvas GetWindowCanvas() {
		return windowCanvas;
	}

	public virtual void SetWindowCanvas(Canvas _windowCanvas) {
		if (_windowCanvas != null) windowCanvas = _windowCanvas;
	}

	public virtual void SetPingNewWindow(bool _pingNewWindow) {
		pingNewWindow = _pingNewWindow;
	}

	/// <summary>
	/// Fills only clips still missing, so clips assigned in the inspector are kept; needs the
	/// manager, its asset database and its clip set.
	/// </summary>
	public virtual void GetAnimationClips() {
		if (manager && manager.assetDatabase && manager.assetDatabase.animationClips != null) {
			if (!animationClipClose) animationClipClose = manager.assetDatabase.animationClips.windowClose;
			if (!animationClipOpen) animationClipOpen = manager.assetDatabase.animationClips.windowOpen;
			if (!animationClipContentFadeOut) animationClipContentFadeOut = manager.assetDatabase.animationClips.windowContentFadeOut;
			if (!animationClipContentFadeIn) animationClipContentFadeIn = manager.assetDatabase.animationClips.windowContentFadeIn;

			animationClipsGot = true;
		}
	}

	/// <summary>
	/// The three setup calls must come first: they provide the image ids, heights, layout settings
	/// and padding used below. Each element is created only when no reference is assigned, so
	/// assigned elements are reused and only reconfigured.
	/// </summary>
	public override void InitializeHierarchy() {
		base.InitializeHierarchy();

		GetElementImageSettings();

		SetupCoreLayoutGroupSettings();

		SetupContentWrapperPadding();

		GetAnimationClips();

		if (manager) {
			layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			// The minimum width is 100 or the window width if that is smaller.
			layoutElementSettings.minWidth = Mathf.Min(100, width);
			layoutElementSettings.preferredWidth = width;
			layoutElementSettings.preferredHeight = height;
			SetLayoutElement(layoutElementSettings);

			// Makes the window take its preferred size in both directions, so it follows the
			// layout element settings above.
			contentSizeFitter = (ContentSizeFitter) gameObject.AddComponent(typeof(ContentSizeFitter));
			contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
			contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
			
			if (!layoutContainer) layoutContainer = manager.CreateGUIHierarchyElement("layoutContainer", transform);
			layoutContainer.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
			
			layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
			layoutContainer.SetVerticalLayoutGroup(layoutGroupSettings);

			if (!header) header = manager.CreateGUIHierarchyImage("header", layoutContainer.transform, headerImageId);
			header.SetHorizontalLayoutGroup(headerLayoutGroupSettings);
			
			header.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			header.layoutElementSettings.minHeight = headerHeight;
			header.layoutElementSettings.preferredHeight = headerHeight;
			header.SetLayoutElement(header.layoutElementSettings);
			
			if (!headerContent) headerContent = manager.CreateGUIHierarchyElement("headerContent", header.transform);

			layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			layoutElementSettings.flexibleWidth = 1;
			// Panel headers do not stretch their content vertically; the other types fill the
			// header height.
			if (windowType != WindowType.Panel) layoutElementSettings.flexibleHeight = 1;
			headerContent.SetLayoutElement(layoutElementSettings);
			
			if (windowType != WindowType.Panel) {
				if (!headerContentLeft) headerContentLeft = manager.CreateGUIHierarchyElement("left", headerContent.transform);

				layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
				layoutGroupSettings.childAlignmentMirror = true;
				headerContentLeft.SetHorizontalLayoutGroup(layoutGroupSettings);
				
				layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				// The three header groups ignore headerContent's layout and are placed by their
				// own rect transform data, so they do not share width; GetMinimumHeaderWidth
				// widens the window to fit them.
				layoutElementSettings.ignoreLayout = true;
				headerContentLeft.SetLayoutElement(layoutElementSettings);
				
				headerContentLeft.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);

				if (!headerContentCenter) headerContentCenter = manager.CreateGUIHierarchyElement("center", headerContent.transform);

				layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
				headerContentCenter.SetHorizontalLayoutGroup(layoutGroupSettings);
				
				layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				layoutElementSettings.ignoreLayout = true;
				headerContentCenter.SetLayoutElement(layoutElementSettings);
				
				headerContentCenter.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
				
				iconParent = headerContentLeft.rectTransform;

				switch (titleAlign) {
					case WindowTitleAlign.Side:
						labelParent = headerContentLeft.rectTransform;
						break;
					
					case WindowTitleAlign.Center:
						labelParent = headerContentCenter.rectTransform;
						break;
				}
				
				// Custom and None both give an empty image id, so CreateIcon builds nothing for
				// them.
				if (iconType != WindowIconType.None && iconType != WindowIconType.Custom) {
					CreateIcon("GUI Window Icon " + iconType);
				}
				else {
					CreateIcon(string.Empty);
				}
				
				if (titleWrapper == null) {
					titleWrapper = manager.CreateGUIHierarchyElement("titleWrapper", (Transform) labelParent);
					
					// Records the title wrapper in the group it was placed in so its width counts
					// toward the minimum header width.
					if (labelParent == headerContentLeft.rectTransform) {
						headerContentLeftChildren = (GUIHierarchyElement[])headerContentLeftChildren.AddArrays(new GUIHierarchyElement[]{ titleWrapper });
					}
					else if (labelParent == headerContentCenter.rectTransform) {
						headerContentCenterChildren = (GUIHierarchyElement[])headerContentCenterChildren.AddArrays(new GUIHierarchyElement[]{ titleWrapper });
					}
				}
				
				titleWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				titleWrapper.SetHorizontalLayoutGroup(titleWrapper.layoutGroupSettings);
				
				// Width follows the title text; height is left to the parent.
				titleWrapper.contentSizeFitter = (ContentSizeFitter) titleWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
				titleWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
				titleWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
				
				// A label stored by SetTitle(GUITextData) before the title existed is applied
				// here.
				if (!title) {
					title = manager.CreateGUIHierarchyLabel("title", titleWrapper.rectTransform, titleId);
					title.SetTextUpdateCallbackElement(this);
					if (titleLabel != null) title.label = titleLabel;
				}
				
				// Adds an ordering entry that lists the icon before the title; built only when
				// both exist.
				if (icon && title) {
					GUIHierarchyElementRectTransformOrder rectTransformOrder = new GUIHierarchyElementRectTransformOrder();
					rectTransformOrder.elements = new GUIHierarchyElement[0];
					rectTransformOrder.elements = (GUIHierarchyElement[])rectTransformOrder.elements.AddArrays(new GUIHierarchyElement[]{ icon as GUIHierarchyElement });
					rectTransformOrder.elements = (GUIHierarchyElement[])rectTransformOrder.elements.AddArrays(new GUIHierarchyElement[]{ title as GUIHierarchyElement });
					AddRectTransformOrder(rectTransformOrder);
				}
				
				if (!headerContentRight) headerContentRight = manager.CreateGUIHierarchyElement("right", headerContent.transform);

				layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
				layoutGroupSettings.childAlignmentMirror = true;
				headerContentRight.SetHorizontalLayoutGroup(layoutGroupSettings);
				
				layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				layoutElementSettings.ignoreLayout = true;
				headerContentRight.SetLayoutElement(layoutElementSettings);
				
				headerContentRight.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
				
				// A newly created padding element is recorded in the right group so its width
				// counts in the header width.
				if (!closeButtonPadding) {
					closeButtonPadding = manager.CreateGUIHierarchyElement("closeButtonPadding", headerContentRight.rectTransform);
					headerContentRightChildren = (GUIHierarchyElement[])headerContentRightChildren.AddArrays(new GUIHierarchyElement[]{ closeButtonPadding });
				}
				
				layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				layoutGroupSettings.padding = new RectOffset(10, 0, 0, 0);
				layoutGroupSettings.paddingMirror = true;
				closeButtonPadding.SetHorizontalLayoutGroup(layoutGroupSettings);
				
				contentSizeFitter = (ContentSizeFitter) closeButtonPadding.gameObject.AddComponent(typeof(ContentSizeFitter));
				contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
				contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
				
				// A close button assigned in advance is moved under the padding element.
				if (!closeButton) {
					closeButton = manager.CreateGUIHierarchyButton("closeButton", closeButtonPadding.transform, "GUI Window Close Button");
				}
				else {
					closeButton.SetParent(closeButtonPadding.transform as RectTransform);
				}
				
				closeButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				closeButton.layoutElementSettings.minWidth = 16;
				closeButton.layoutElementSettings.minHeight = 16;
				closeButton.layoutElementSettings.preferredWidth = 16;
				closeButton.layoutElementSettings.preferredHeight = 16;
				closeButton.SetLayoutElement(closeButton.layoutElementSettings);
				
				// Clicks go to this window's game object; OnButtonClick hides the window when the
				// clicked button is closeButton.
				closeButton.SetClickCallbackObject(gameObject);
			}
			
			if (!body) body = manager.CreateGUIHierarchyImage("body", layoutContainer.transform, bodyImageId);
			
			if (scrollableContent) bodyLayoutGroupSettings.childForceExpandWidth = true;
			
			body.layoutGroupSettings = bodyLayoutGroupSettings;
			body.SetHorizontalLayoutGroup(bodyLayoutGroupSettings);
			
			body.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			body.layoutElementSettings.minHeight = 20;
			// When scrolling, body and bodyContent declare a preferred height of 99999, far above
			// any screen, so their final height is set by other constraints rather than by their
			// content.
			if (scrollableContent) body.layoutElementSettings.preferredHeight = 99999;
			body.SetLayoutElement(body.layoutElementSettings);
			
			if (!footer) footer = manager.CreateGUIHierarchyImage("footer", layoutContainer.transform, footerImageId);
			footer.SetVerticalLayoutGroup(footerLayoutGroupSettings);
			
			footer.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			footer.layoutElementSettings.minHeight = footerHeight;
			footer.layoutElementSettings.preferredHeight = footerHeight;
			footer.SetLayoutElement(footer.layoutElementSettings);

			if (!bodyContent) bodyContent = manager.CreateGUIHierarchyElement("bodyContent", body.transform);

			bodyContent.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			if (scrollableContent) bodyContent.layoutElementSettings.preferredHeight = 99999;
			bodyContent.layoutElementSettings.flexibleWidth = 1;
			bodyContent.SetLayoutElement(bodyContent.layoutElementSettings);
			
			if (!footerContent) footerContent = manager.CreateGUIHierarchyElement("footerContent", footer.transform);

			layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			layoutElementSettings.flexibleWidth = 1;
			if (windowType != WindowType.Panel) layoutElementSettings.flexibleHeight = 1;
			footerContent.SetLayoutElement(layoutElementSettings);
			
			if (scrollableContent) {
				// Created under bodyContent if missing and initialized on every call of this
				// method.
				if (!windowScrollRect) windowScrollRect = CreateGUIHierarchyScrollRect("windowScrollRect", bodyContent.transform);
				
				windowScrollRect.Initialize();
				
				// Without a header or a footer the scroll rect's visual parent becomes the layout
				// container, while its default parent stays bodyContent.
				if (HasFooter() == false || HasHeader() == false) {
					windowScrollRect.SetDefaultParent(bodyContent.rectTransform);
					windowScrollRect.SetVisualParent(layoutContainer.rectTransform);
				}
			}

			// Placed under scrollContentWrapper when that is assigned, otherwise under
			// bodyContent.
			if (!contentWrapper) contentWrapper = manager.CreateGUIHierarchyElement("contentWrapper", GetBodyContentTransform());

			contentWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
			
			contentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			contentWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
			contentWrapper.layoutGroupSettings.paddingMirror = true;
			contentWrapper.layoutGroupSettings.childForceExpandWidth = true;
			// The padding that takes effect is contentWrapperPadding; the same settings object is
			// kept for GetContentOuterHeight.
			contentWrapper.layoutGroupSettings.padding = contentWrapperPadding;
			contentWrapperVerticalLayoutGroupSettings = contentWrapper.layoutGroupSettings;
			contentWrapper.SetVerticalLayoutGroup(contentWrapper.layoutGroupSettings);

			// Reuses a ContentSizeFitter already on the wrapper and adds one only when none
			// exists.
			contentWrapper.contentSizeFitter = (ContentSizeFitter) contentWrapper.gameObject.GetComponent(typeof(ContentSizeFitter));
			if (contentWrapper.contentSizeFitter == null) contentWrapper.contentSizeFitter = (ContentSizeFitter) contentWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));

			contentWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
			contentWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

			// Holds pages that are not selected. It ignores layout, and its canvas group has zero
			// alpha, blocks no raycasts and is not interactable, so parked pages are neither seen
			// nor clicked.
			if (contentContainer == null) contentContainer = manager.CreateGUIHierarchyElement("contentContainer", contentWrapper.rectTransform);

			contentContainer.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);

			contentContainer.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			contentContainer.layoutElementSettings.ignoreLayout = true;
			contentContainer.SetLayoutElement(contentContainer.layoutElementSettings);

			if (contentContainer.canvasGroup == null) {
				contentContainer.canvasGroup = (CanvasGroup) contentContainer.gameObject.GetComponent(typeof(CanvasGroup));
				if (contentContainer.canvasGroup == null) contentContainer.canvasGroup = (CanvasGroup) contentContainer.gameObject.AddComponent(typeof(CanvasGroup));
			}
			contentContainer.canvasGroup.blocksRaycasts = false;
			contentContainer.canvasGroup.interactable = false;
			contentContainer.canvasGroup.alpha = 0;
		}
	}

	/// <summary>
	/// Builds a scroll area from an Image, a Mask that hides its own graphic and a ScrollRect. The
	/// shadow images use the rounded variants on a side with no header or footer, matching the
	/// window's outer corners.
	/// </summary>
	public virtual GUIHierarchyScrollRect CreateGUIHierarchyScrollRect(string name, Transform parent) {
		RectTransform rectTransform = manager.CreateUIElement(name, parent, null);
		
		GUIHierarchyScrollRect guiHierarchyScrollRect = (GUIHierarchyScrollRect) rectTransform.gameObject.AddComponent(typeof(GUIHierarchyScrollRect));
		guiHierarchyScrollRect.image = (Image) rectTransform.gameObject.AddComponent(typeof(Image));
		guiHierarchyScrollRect.mask = (Mask) rectTransform.gameObject.AddComponent(typeof(Mask));
		guiHierarchyScrollRect.scrollRect = (ScrollRect) rectTransform.gameObject.AddComponent(typeof(ScrollRect));
		
		guiHierarchyScrollRect.mask.showMaskGraphic = false;
		
		guiHierarchyScrollRect.SetManager(manager);
		guiHierarchyScrollRect.parentWindow = this;
		
		if (HasHeader()) {
			guiHierarchyScrollRect.scrollShadowTopImageId = "GUI Window Shade Top";
		}
		else {
			guiHierarchyScrollRect.scrollShadowTopImageId = "GUI Window Shade Top Rounded";
		}
		
		if (HasFooter()) {
			guiHierarchyScrollRect.scrollShadowBottomImageId = "GUI Window Shade Bottom";
		}
		else {
			guiHierarchyScrollRect.scrollShadowBottomImageId = "GUI Window Shade Bottom Rounded";
		}

		return guiHierarchyScrollRect;
	}

	/// <summary>
	/// An empty id builds nothing. Otherwise the icon is 26 by 26 inside a padding element with 4
	/// units on its right. If the sprite has a left or right visual border, the padding element is
	/// wrapped in iconVisualBorder with negative padding equal to the border, so the visible part
	/// lines up with the edge.
	/// </summary>
	public virtual void CreateIcon(string iconImageId) {
		if (iconImageId != string.Empty) {
			if (!iconPadding) iconPadding = manager.CreateGUIHierarchyElement("iconPadding", iconParent);

			layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			layoutGroupSettings.padding = new RectOffset(0, 4, 0, 0);
			layoutGroupSettings.paddingMirror = true;
			iconPadding.SetHorizontalLayoutGroup(layoutGroupSettings);

			contentSizeFitter = (ContentSizeFitter) iconPadding.gameObject.AddComponent(typeof(ContentSizeFitter));
			contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
			contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

			if (!icon) icon = manager.CreateGUIHierarchyImage("icon", iconPadding.transform, iconImageId);

			icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			icon.layoutElementSettings.minWidth = 26;
			icon.layoutElementSettings.minHeight = 26;
			icon.layoutElementSettings.preferredWidth = 26;
			icon.layoutElementSettings.preferredHeight = 26;
			icon.SetLayoutElement(icon.layoutElementSettings);

			if (icon && icon.GetImageData() != null) {
				RectOffset padding = new RectOffset(0, 0, 0, 0);
				GUIHierarchyImageSpriteStruct spriteStruct = icon.GetImageData().GetSpriteStruct(false, false);
				if (spriteStruct != null) {
					padding = icon.GetImageData().GetVisualBorder();
					if (padding.left != 0 || padding.right != 0) {
						iconVisualBorder = manager.CreateGUIHierarchyElement("iconVisualBorder", iconParent);
						iconPadding.SetParent(iconVisualBorder.transform as RectTransform);
						
						// An odd border total is made even by adding 1 on the left; for example,
						// borders of 3 and 0 become padding of -4 and 0.
						if ((padding.right + padding.left) % 2 > 0) padding.left += 1;

						layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
						layoutGroupSettings.padding = new RectOffset(padding.left * -1, padding.right * -1, 0, 0);
						iconVisualBorder.SetHorizontalLayoutGroup(layoutGroupSettings);
						
						contentSizeFitter = (ContentSizeFitter) iconVisualBorder.gameObject.AddComponent(typeof(ContentSizeFitter));
						contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
						contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
					}
				}
			}

			// The outermost icon element is recorded in its header group so its width counts in
			// the header width.
			GUIHierarchyElement iElement = null;

			if (iconVisualBorder != null) {
				iElement = iconVisualBorder;
			}
			else {
				iElement = iconPadding;
			}

			if (iconParent == headerContentLeft.rectTransform) {
				headerContentLeftChildren = (GUIHierarchyElement[])headerContentLeftChildren.AddArrays(new GUIHierarchyElement[]{ iElement });
			}
			else if (iconParent == headerContentCenter.rectTransform) {
				headerContentCenterChildren = (GUIHierarchyElement[])headerContentCenterChildren.AddArrays(new GUIHierarchyElement[]{ iElement });
			}
		}
	}

	public override void SetManager() {
		base.SetManager();
	}

	public virtual void SetGUIHierarchyExtendedLayoutElement(GUIHierarchyExtendedLayoutElement _guiHierarchyExtendedLayoutElement) {
		guiHierarchyExtendedLayoutElement = _guiHierarchyExtendedLayoutElement;
	}

	public virtual bool GetHoverState() {
		return hoverState;
	}

	public virtual void SetHoverState(bool _hoverState) {
		hoverState = _hoverState;
	}

	public override void SetupAutoLayout() {
		base.SetupAutoLayout();
	}

	/// <summary>
	/// Resizes the header first, then refreshes the extended layout element, then forces a layout
	/// pass on every registered page.
	/// </summary>
	public override void UpdateAutoLayout() {
		base.UpdateAutoLayout();

		UpdateHeaderSize();

		UpdateExtendedLayoutElement();

		for (int i = 0; i < windowContents.Length; i++) {
			if (windowContents[i] != null) {
				windowContents[i].ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType.None);
			}
		}
	}

	public virtual void UpdateExtendedLayoutElement() {
		if (guiHierarchyExtendedLayoutElement && guiHierarchyExtendedLayoutElement.enabled) {
			guiHierarchyExtendedLayoutElement.UpdateReferenceSettings();
		}
	}

	public override void LateUpdateAutoLayout() {
		base.LateUpdateAutoLayout();

		// UpdateHeight does nothing here, so this is the hook for a derived window to adjust its
		// height after each late layout pass.
		UpdateHeight();
	}

	public virtual float GetMinimumHeight() {
		return -1;
	}

	public virtual float GetMinimumContentWidth() {
		return 0;
	}

	/// <summary>
	/// Adds up the pixel widths of the active children in each group, adds 2 x 5 x skinSize to each
	/// non-empty group, and adds the header's horizontal padding. Result = (center + larger of left
	/// and right + padding) / skinSize + GetContentOuterWidth(). Example with skinSize 1: left 120
	/// becomes 130, right 26 becomes 36, center stays 0, header padding 21, giving 151 plus the
	/// outer width.
	/// </summary>
	public virtual float GetMinimumHeaderWidth() {
		leftContentWidth = 0;
		centerContentWidth = 0;
		rightContentWidth = 0;

		for (int i = 0; i < headerContentLeftChildren.Length; i++) {
			if (headerContentLeftChildren[i] != null && headerContentLeftChildren[i].gameObject.activeInHierarchy) leftContentWidth += headerContentLeftChildren[i].rectTransform.rect.width;
		}

		for (int i = 0; i < headerContentRightChildren.Length; i++) {
			if (headerContentRightChildren[i] != null && headerContentRightChildren[i].gameObject.activeInHierarchy) rightContentWidth += headerContentRightChildren[i].rectTransform.rect.width;
		}

		for (int i = 0; i < headerContentCenterChildren.Length; i++) {
			if (headerContentCenterChildren[i] != null && headerContentCenterChildren[i].gameObject.activeInHierarchy) centerContentWidth += headerContentCenterChildren[i].rectTransform.rect.width;
		}

		if (leftContentWidth > 0) leftContentWidth += fixedPaddingOffset * manager.skinSize * 2;
		if (centerContentWidth > 0) centerContentWidth += fixedPaddingOffset * manager.skinSize * 2;
		if (rightContentWidth > 0) rightContentWidth += fixedPaddingOffset * manager.skinSize * 2;

		headerPaddingOffset = 0;
		if (header != null && header.horizontalLayoutGroup != null) headerPaddingOffset = header.horizontalLayoutGroup.padding.left + header.horizontalLayoutGroup.padding.right;

		return ((centerContentWidth + Mathf.Max(leftContentWidth, rightContentWidth) + headerPaddingOffset) / manager.skinSize) + GetContentOuterWidth();
	}

	/// <summary>
	/// Takes the larger of the scaled window width and the header minimum. A base layout element
	/// with a preferred width can only grow here, never shrink; without one the rect width is set
	/// directly. Example with skinSize 2: width 200 gives 400, a header minimum of 150 leaves 400,
	/// and the preferred width stays max(200, 400 / 2) = 200.
	/// </summary>
	public virtual void UpdateHeaderSize() {
		if (headerContent != null) {
			float headerWidthResult = GetMinimumHeaderWidth();
			headerWidthResult = Mathf.Max(width * manager.skinSize, headerWidthResult);
			layoutElementSettings = GetBaseLayoutElement();

			if (layoutElementSettings != null && layoutElementSettings.preferredWidth > -1) {
				layoutElementSettings.preferredWidth = Mathf.Max(layoutElementSettings.preferredWidth, headerWidthResult / manager.skinSize);

				SetLayoutElement(layoutElementSettings);
			}
			else {
				rectTransform.sizeDelta = new Vector2(headerWidthResult, rectTransform.sizeDelta.y);
			}
		}
	}

	/// <summary>
	/// Keeps the aligned edge still when the width changes, assuming a centred pivot. Example: 240
	/// down to 200 gives a difference of 20; a right-aligned window moves +20, so its right edge
	/// stays at x + 120; a left-aligned one moves -20. Centred windows do not move.
	/// </summary>
	public virtual void UpdateWidthChange(float previousWidth, float currentWidth) {
		float widthDiff = (previousWidth - currentWidth) * 0.5f;

		if (horizontalAlign == HorizontalAlign.Right) {
			rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x + (widthDiff), rectTransform.anchoredPosition.y);
		}

		if (horizontalAlign == HorizontalAlign.Left) {
			rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x - (widthDiff), rectTransform.anchoredPosition.y);
		}
	}

	/// <summary>
	/// Same as for width, but vertically: a top-aligned window moves by half the height change so
	/// its top edge stays, a bottom-aligned one moves the opposite way.
	/// </summary>
	public virtual void UpdateHeightChange(float previousHeight, float currentHeight) {
		float heightDiff = (previousHeight - currentHeight) * 0.5f;

		if (verticalAlign == VerticalAlign.Top) {
			rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y + (heightDiff));
		}

		if (verticalAlign == VerticalAlign.Bottom) {
			rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y - (heightDiff));
		}
	}



	/// <summary>
	/// Left empty; LateUpdateAutoLayout calls it on every late layout pass.
	/// </summary>
	public virtual void UpdateHeight() {
	}

	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType) {
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void UpdateLayoutOrientation() {
		base.UpdateLayoutOrientation();
	}

	public override void UpdateAnimationStates() {
		base.UpdateAnimationStates();
	}

	public virtual void SetWindowAnimationState(GUIHierarchyWindowAnimationState _state) {
		windowAnimationState = _state;
	}

	public virtual void SetContentAnimationState(GUIHierarchyContentAnimationState _state) {
		contentAnimationState = _state;
	}

	/// <summary>
	/// When the close clip has ended, it also reports a pointer exit with no event data to the
	/// manager, because the closed window will not send one of its own.
	/// </summary>
	public virtual void UpdateWindowAnimationState() {
		if (windowAnimationState == GUIHierarchyWindowAnimationState.Opening) {
			if (AnimationClipEnded(animationClipOpen)) {
				windowAnimationState = GUIHierarchyWindowAnimationState.Opened;

				OnWindowAnimationStateOpened();
			}
		}
		if (windowAnimationState == GUIHierarchyWindowAnimationState.Closing) {
			if (AnimationClipEnded(animationClipClose)) {
				windowAnimationState = GUIHierarchyWindowAnimationState.Closed;

				OnWindowAnimationStateClosed();

				if (manager != null) manager.RegisterPointerExit(this, null);
			}
		}
	}

	/// <summary>
	/// Empty hooks for derived windows, called once when the open or close clip ends.
	/// </summary>
	public virtual void OnWindowAnimationStateOpened() {}

	public virtual void OnWindowAnimationStateClosed() {}

	/// <summary>
	/// Marks a fade as finished once its clip has ended; UpdateContentFading acts on the new state
	/// on the next frame.
	/// </summary>
	public virtual void UpdateContentAnimationState() {
		if (contentAnimationState == GUIHierarchyContentAnimationState.FadingIn) {
			if (AnimationClipEnded(animationClipContentFadeIn)) {
				contentAnimationState = GUIHierarchyContentAnimationState.FadedIn;
			}
		}
		
		if (contentAnimationState == GUIHierarchyContentAnimationState.FadingOut) {
			if (AnimationClipEnded(animationClipContentFadeOut)) {
				contentAnimationState = GUIHierarchyContentAnimationState.FadedOut;
			}
		}
	}

	/// <summary>
	/// On an opened window the old page fades out first; once the fade-out finishes,
	/// UpdateContentFading calls DoContentChange. In any other state the swap happens at once.
	/// </summary>
	public virtual void StartContentChange() {
		doContentChangeInbound = true;

		if (windowAnimationState == GUIHierarchyWindowAnimationState.Opened) {
			contentChangeState = GUIHierarchyWindowContentChangeState.FadingOut;
			PlayAnimationClip(animationClipContentFadeOut, contentChangeDuration);
			SetContentAnimationState(GUIHierarchyContentAnimationState.FadingOut);
		}
		else {
			DoContentChange();
		}
	}

	/// <summary>
	/// Decides how the new page appears: a postponed fade-in when the delay is enabled and content
	/// is hidden mid fade-out, a fade-in clip on an opened window, or otherwise full content
	/// visibility and an immediately finished change. It then applies a pending title, starts the
	/// late countdowns, selects the page and resets the scroll position.
	/// </summary>
	public virtual void DoContentChange() {
		doContentChangeInbound = false;

		if (useContentFadeInDelay && contentChangeState == GUIHierarchyWindowContentChangeState.FadingOut && contentVisibility == 0) {
			contentFadeInDelay = contentFadeInDelayMax;
		}
		else if (windowAnimationState == GUIHierarchyWindowAnimationState.Opened) {
			PlayAnimationClip(animationClipContentFadeIn, contentChangeDuration);
			SetContentAnimationState(GUIHierarchyContentAnimationState.FadingIn);
		}
		else {
			// Outside the Opened state there is no fade, so content is made fully visible and the
			// change ends right away.
			contentVisibility = 1;
			EndContentChange();
		}

		// A title stored with delayChange is shown here together with the new page, then cleared
		// so it is not applied again.
		if (title != null && title.label != null) {
			if (titleString != string.Empty) {
				title.label.SetNewText(titleString);
				titleString = string.Empty;
			}
			title.UpdateText();
		}

		// Restarting the late layout countdown lets the new page lay itself out again a few frames
		// later; LateDoContentChange (the fade-in state) follows on the same count.
		lateUpdateAutoLayoutCountdown = lateUpdateAutoLayoutCountdownStart;
		lateDoContentChangeCountdown = lateUpdateAutoLayoutCountdownStart;

		SelectContent(windowContentIndex);

		if (windowScrollRect != null) windowScrollRect.ResetContentPosition(1);

		UpdateOriginalEdgeOffset();
		
		// A page change during the opening animation activates a still inactive layout container
		// and freezes the animation states, with thawAnimationStatesCountdown set to 2.
		if (windowAnimationState == GUIHierarchyWindowAnimationState.Opening && layoutContainer != null && layoutContainer.gameObject.activeSelf == false) {
			layoutContainer.gameObject.SetActive(true);
			FreezeAnimationStates();
			thawAnimationStatesCountdown = 2;
		}
	}

	public virtual void SetWindowContentIndex(int _windowContentIndex) {
		// Only stores the index; the change happens on the next Update.
		windowContentIndex = _windowContentIndex;
	}

	/// <summary>
	/// Checks the range only, so a null slot still counts as ready. With 3 slots, 0 to 2 give true,
	/// while -1 and 3 give false.
	/// </summary>
	public virtual bool IsContentReady(int windowContentIndex) {
		bool result = windowContentIndex >= 0;

		if (result) {
			result = windowContentIndex < windowContents.Length;
		}

		return result;
	}

	/// <summary>
	/// Moves the chosen page under its default parent and every other page under its hidden parent;
	/// missing parents are filled with contentWrapper and contentContainer, with a warning. If no
	/// page matched, the index is kept pending and retried every Update; -1 matches nothing and so
	/// clears the pending request.
	/// </summary>
	public virtual void SelectContent(int windowContentIndex) {
		int i;

		bool hasContent = false;
		for (i = 0; i < windowContents.Length; i++) {
			if (windowContents[i] != null) {
				if (windowContents[i].parentElement == null) {
					windowContents[i].parentElement = contentWrapper;
					Debug.LogWarning(gameObject.name + " - windowContents[i].parentElement = contentWrapper;");
				}

				if (windowContents[i].hiddenParentElement == null) {
					windowContents[i].hiddenParentElement = contentContainer;
					Debug.LogWarning(gameObject.name + " - windowContents[i].hiddenParentElement = contentContainer;");
				}
				
				if (windowContentIndex == i) {
					windowContents[i].SetDefaultParent();
					hasContent = true;
				}
				else {
					windowContents[i].SetHiddenParent();
				}
			}
		}

		if (hasContent == false) {
			pendingSelectContentIndex = windowContentIndex;
		}
		else {
			pendingSelectContentIndex = -1;
		}

		// Sibling order follows the array, with contentContainer after all pages.
		for (i = 0; i < windowContents.Length; i++) {
			if (windowContents[i] != null) windowContents[i].rectTransform.SetSiblingIndex(i);
		}
		if (contentContainer != null) contentContainer.rectTransform.SetSiblingIndex(windowContents.Length);
	}

	public virtual void RegisterContent(GUIHierarchyWindowContent content) {
		// Appends the page at the end of the array.
		RegisterContent(content, -1);
	}

	/// <summary>
	/// Records the page's current parent element as its visible parent and parks the page under
	/// contentContainer, so it needs the hierarchy already built. With an explicit index, the array
	/// is padded with nulls up to that slot and any page already there is replaced. Example: 1 slot
	/// and index 3 give 4 slots, the page in slot 3 and nulls in slots 1 and 2.
	/// </summary>
	public virtual void RegisterContent(GUIHierarchyWindowContent content, int _windowContentIndex) {
		if (content != null) {
			content.guiHierarchyWindow = this;

			if (content.rectTransform != null && content.rectTransform.parent != null) {
				content.parentElement = content.rectTransform.parent.gameObject.GetComponent(typeof(GUIHierarchyElement)) as GUIHierarchyElement;
				content.hiddenParentElement = contentContainer;
			}

			content.SetParent(contentContainer.rectTransform);

			if (_windowContentIndex > -1) {
				content.windowContentIndex = _windowContentIndex;

				for (int i = 0; i <= _windowContentIndex; i++) {
					if (windowContents.Length < i + 1) windowContents = (GUIHierarchyWindowContent[])windowContents.AddArrays(new GUIHierarchyWindowContent[1]);
					if (i == _windowContentIndex) windowContents[i] = content;
				}
			}
			else {
				content.windowContentIndex = windowContents.Length;
				windowContents = (GUIHierarchyWindowContent[])windowContents.AddArrays(new GUIHierarchyWindowContent[]{ content });
			}
		}
	}

	/// <summary>
	/// Runs when the late countdown ends: resets the scroll position once more after layout, and
	/// switching to FadingIn lets UpdateContentFading end the change once the fade-in finishes.
	/// </summary>
	public virtual void LateDoContentChange() {
		if (windowScrollRect != null) windowScrollRect.ResetContentPosition();

		contentChangeState = GUIHierarchyWindowContentChangeState.FadingIn;
	}

	public virtual void EndContentChange() {
		contentChangeState = GUIHierarchyWindowContentChangeState.None;
	}

	/// <summary>
	/// With a title label present, the new label replaces it and its text and raw text become the
	/// pending title; otherwise the label is kept until InitializeHierarchy creates the title.
	/// </summary>
	public virtual void SetTitle(GUITextData _label) {
		if (title != null && title.label != null) {
			title.label = _label;
			titleString = title.label.GetText();
			rawTitleString = title.label.GetRawText();
		}
		else {
			this.titleLabel = _label;
		}
	}

	public virtual void SetTitle() {
		// Applies the stored strings without clearing them.
		if (title != null && title.label != null) title.label.SetText(titleString, rawTitleString);
	}

	public virtual void SetTitle(string _title) {
		SetTitle(_title, string.Empty);
	}
	
	public virtual void SetTitle(string _title, bool delayChange) {
		SetTitle(_title, string.Empty, delayChange);
	}

	public virtual void SetTitle(string _title, string _rawTitle) {
		SetTitle(_title, _rawTitle, false);
	}

	/// <summary>
	/// With delayChange the text is only stored and appears at the next DoContentChange, so the
	/// title switches together with the page.
	/// </summary>
	public virtual void SetTitle(string _title, string _rawTitle, bool delayChange) {
		titleString = _title;
		rawTitleString = _rawTitle;

		if (delayChange == false) SetTitle();
	}

	/// <summary>
	/// Stores the alignment, then replaces None with Left or Top.
	/// </summary>
	public virtual void SetAlign(HorizontalAlign newHorzAlign, VerticalAlign newVertAlign) {
		horizontalAlign = newHorzAlign;
		verticalAlign = newVertAlign;
		UpdateStandardAlign();
	}

	public virtual void UpdateStandardAlign() {
		if (horizontalAlign == HorizontalAlign.None) horizontalAlign = HorizontalAlign.Left;
		if (verticalAlign == VerticalAlign.None) verticalAlign = VerticalAlign.Top;
	}
	
	/// <summary>
	/// When an alignment differs from its last value, the window is placed in its parent with a
	/// centred pivot. Example: parent 800 wide, window 200, offset 10, Right gives x = 800 - (100 +
	/// 10) = 690, Left gives 110. Then the regular alignment update is told to skip, and the
	/// position is updated in every case.
	/// </summary>
	public override void OnAlignmentChange() {
		if (onAlignmentChange) {
			if (lastHorizontalAlign != horizontalAlign) {
				if (horizontalAlign == HorizontalAlign.Center) rectTransform.localPosition = new Vector3(((rectTransform.parent as RectTransform).rect.width * 0.5f), rectTransform.localPosition.y, rectTransform.localPosition.z);
				if (horizontalAlign == HorizontalAlign.Left) rectTransform.localPosition = new Vector3((rectTransform.rect.width * 0.5f) + horizontalOffset, rectTransform.localPosition.y, rectTransform.localPosition.z);
				if (horizontalAlign == HorizontalAlign.Right) {
					rectTransform.localPosition = new Vector3((rectTransform.parent as RectTransform).rect.width - ((rectTransform.rect.width * 0.5f) + horizontalOffset), rectTransform.localPosition.y, rectTransform.localPosition.z);

					if (virtualScreen != null) Debug.Log(gameObject.name + " - rectTransform.localPosition.x (" + rectTransform.localPosition.x + ")  = virtualScreen.rectTransform.rect.width (" + virtualScreen.rectTransform.rect.width + ")  - (rectTransform.rect.width (" + rectTransform.rect.width + ")  * 0.5 + horizontalOffset (" + horizontalOffset + ") );");
				}
			}

			if (lastVerticalAlign != verticalAlign) {
				if (verticalAlign == VerticalAlign.Center) rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, ((rectTransform.parent as RectTransform).rect.height * 0.5f), rectTransform.localPosition.z);
				if (verticalAlign == VerticalAlign.Top) rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, (rectTransform.parent as RectTransform).rect.height - ((rectTransform.rect.height * 0.5f) + verticalOffset), rectTransform.localPosition.z);
				if (verticalAlign == VerticalAlign.Bottom) rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, (rectTransform.rect.height * 0.5f) + verticalOffset, rectTransform.localPosition.z);
			}

			ignoreAlignmentUpdate = true;
		}

		UpdatePosition();

		base.OnAlignmentChange();
    }

	public override GUIHierarchyElement GetAnimationActionTarget() {
		// Animations act on the layout container when it exists, the same object SetActive
		// toggles.
		return layoutContainer != null ? layoutContainer : this;
	}

	/// <summary>
	/// Removes the footer's scaled fixed right and bottom padding from the measured size and shifts
	/// the position by half of what was removed. Example with fixPadding right 4, skinSize 1 and a
	/// measured width equal to the rect width: the width loses 4 and x moves left by 2.
	/// </summary>
	public override void CalculateRelativePosition(RectTransform itemRectTransform, RectTransform screenRectTransform) {
		base.CalculateRelativePosition(itemRectTransform, screenRectTransform);

		if (footer != null) {
			footerLayoutGroupSettings = footer.GetBaseVerticalLayoutGroup();
			
			itemRectTransformWidth -= footerLayoutGroupSettings.fixPadding.right * manager.skinSize;
			
			relativePosition.x -= (itemRectTransform.rect.width - itemRectTransformWidth) * 0.5f;
			itemRectTransformHeight -= footerLayoutGroupSettings.fixPadding.bottom * manager.skinSize;
			relativePosition.y += (itemRectTransform.rect.height - itemRectTransformHeight) * 0.5f;
		}
	}

	public virtual void CreatePositionAnchor() {
		// Names the anchor "anchor_" plus the window's object name.
		CreatePositionAnchor("anchor_" + gameObject.name);
	}

	public virtual void CreatePositionAnchor(string name) {
		if (testMode) Debug.Log("CreatePositionAnchor " + name + " (" + gameObject.name + ")");

		// Needs no existing anchor, a manager and a window canvas set through SetWindowCanvas;
		// otherwise positionAnchor stays null and SetAnchorPosition has no effect.
		if (positionAnchor == null && manager != null && windowCanvas != null) {
			positionAnchor = manager.CreateGUIHierarchyElement(name, windowCanvas.transform);
			positionAnchor.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
			positionAnchor.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);

			UpdatePositionAnchor();
		}
	}

	/// <summary>
	/// Resets the anchor to a centred point of zero size with no rotation and unit scale, then
	/// parents it to the window canvas.
	/// </summary>
	public virtual void UpdatePositionAnchor() {
		if (positionAnchor != null) {
			positionAnchor.rectTransform.anchoredPosition = new Vector2(0, 0);
			positionAnchor.rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
			positionAnchor.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
			positionAnchor.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
			positionAnchor.rectTransform.offsetMin = new Vector2(0, 0);
			positionAnchor.rectTransform.offsetMax = new Vector2(0, 0);
			positionAnchor.rectTransform.pivot = new Vector2(0.5f, 0.5f);
			positionAnchor.rectTransform.sizeDelta = new Vector2(0, 0);
			positionAnchor.rectTransform.localEulerAngles = Vector3.zero;
			positionAnchor.rectTransform.localScale = Vector3.one;

			positionAnchor.SetParent(windowCanvas.transform as RectTransform);
		}
	}

	/// <summary>
	/// Gives the anchor the rect's size, then moves it to the rect's position.
	/// </summary>
	public virtual void SetAnchorRect(Rect rect) {
		if (positionAnchor == null) CreatePositionAnchor();

		positionAnchor.rectTransform.sizeDelta = new Vector2(rect.width, rect.height);

		SetAnchorPosition(new Vector2(rect.x, rect.y));
	}

	public virtual void SetAnchorPosition(params object[] @params) {
		// Expects a Vector2 at index 0; other types throw on the cast.
		Vector2 position = (Vector2) @params[0];
		SetAnchorPosition(position);
	}

	public virtual void SetAnchorPosition(Vector2 position) {
		if (positionAnchor == null) CreatePositionAnchor();

		if (positionAnchor != null) positionAnchor.SetElementPosition(position);
	}

	/// <summary>
	/// Places the anchor from the alignment, repeats anchor positioning if requested while a reveal
	/// was pending, reveals, then lays out again.
	/// </summary>
	public override void RevealHierarchy() {
		SetAnchorPositionByAlignment();

		if (setPositionByAnchorOnReveal) SetPositionByAnchor();

		base.RevealHierarchy();

		UpdateAutoLayout();
	}

	/// <summary>
	/// Places the window on its default side of the anchor. If that overflows left or right, the
	/// anchor has width and updatePosition is set, it tries the other side. The result is then
	/// clamped inside the virtual screen, or the parent when there is none.
	/// </summary>
	public virtual void SetPositionByAnchor() {
		if (revealCountdown > -1) {
				setPositionByAnchorOnReveal = true;
		}

		if (positionAnchor != null) {
			SetPositionByAnchor(rectTransform, positionAnchor.rectTransform, manager.isRTL);
			
			GetPositionOverflow(rectTransform);
			
			if (overflow != null) {
				if (overflow.right > 0 || overflow.left > 0) {
					if (positionAnchor.rectTransform.rect.width > 0 && updatePosition) SetPositionByAnchor(rectTransform, positionAnchor.rectTransform, manager.isRTL == false);
				}
			}
		}

		ClampPosition(rectTransform, (virtualScreen != null ? virtualScreen.rectTransform : rectTransform.parent) as RectTransform, true);
	}

	/// <summary>
	/// Left to right, the window goes right of the anchor with a 6 unit gap; right to left, left of
	/// it with 2. Example: anchor x 100 and width 50, window width 200 give x 256 or -2. The anchor
	/// is briefly moved under the window's parent so its anchoredPosition is read in the same
	/// space, then moved back.
	/// </summary>
	public virtual void SetPositionByAnchor(RectTransform itemRectTransform, RectTransform anchorRectTransform, bool isRTL) {
		float yDiff;

		if (isRTL) {
			Vector3 position = itemRectTransform.localPosition;
			position.x = anchorRectTransform.anchoredPosition.x - (anchorRectTransform.rect.width * 0) - 2 - (itemRectTransform.rect.width * 0.5f);
			itemRectTransform.localPosition = position;
		}
		else {
			Vector3 position = itemRectTransform.localPosition;
			position.x = anchorRectTransform.anchoredPosition.x + (anchorRectTransform.rect.width * 1) + 6 + (itemRectTransform.rect.width * 0.5f);
			itemRectTransform.localPosition = position;
		}

		// Aligns the window's top half with the anchor height; for example, a window 200 high and
		// an anchor 30 high give yDiff 70.
		yDiff = itemRectTransform.rect.height * 0.5f - anchorRectTransform.rect.height;

		Transform p = anchorRectTransform.parent;
		anchorRectTransform.SetParent(itemRectTransform.parent);

		Vector3 position2 = itemRectTransform.localPosition;
		position2.y = anchorRectTransform.anchoredPosition.y - yDiff;
		itemRectTransform.localPosition = position2;

		anchorRectTransform.SetParent(p);

		RoundAnchoredPosition();
	}

	public virtual bool HasHeader() {
		// Every type except Panel has a header.
		return windowType != WindowType.Panel;
	}

	public virtual bool HasFooter() {
		// Only HeaderAndFooter and Quiz have a footer.
		return windowType == WindowType.HeaderAndFooter || windowType == WindowType.Quiz;
	}

	/// <summary>
	/// Measured content width plus the body's horizontal padding, capped at the virtual screen
	/// width minus twice the horizontal offset, then divided by skinSize. Example: 500 + 10 = 510,
	/// a 480 wide screen with offset 10 caps it at 460, and skinSize 2 gives 230. Needs body and
	/// virtualScreenRectTransform.
	/// </summary>
	public virtual float GetDesiredWidth() {
		float result = 0;

		if (scrollContentWrapper != null) {
			result = scrollContentWrapper.rectTransform.rect.width;
		}
		else if (bodyContent != null) {
			result = bodyContent.rectTransform.rect.width;
		}
		else {
			result = rectTransform.rect.width;
		}

		body.horizontalLayoutGroup = body.GetHorizontalLayoutGroup();

		if (body.horizontalLayoutGroup != null) {
			result += body.horizontalLayoutGroup.padding.left;
			result += body.horizontalLayoutGroup.padding.right;
		}

		float wMax = virtualScreenRectTransform.rect.width - (horizontalOffset * 2);

		if (result > wMax) result = wMax;

		result /= manager.skinSize;

		return result;
	}

	/// <summary>
	/// Measured content height plus the scaled header and footer heights and the body's top and
	/// bottom padding, capped at the virtual screen height minus twice the vertical offset, then
	/// divided by skinSize.
	/// </summary>
	public virtual float GetDesiredHeight() {
		float result = 0;
		
		if (scrollContentWrapper != null) {
			result = scrollContentWrapper.rectTransform.rect.height + (headerHeight * manager.skinSize) + (footerHeight * manager.skinSize);
		}
		else if (bodyContent != null) {
			result = bodyContent.rectTransform.rect.height + (headerHeight * manager.skinSize) + (footerHeight * manager.skinSize);
		}
		else {
			result = rectTransform.rect.height;
		}
		
		body.horizontalLayoutGroup = body.GetHorizontalLayoutGroup();
		
		if (body.horizontalLayoutGroup != null) {
			result += body.horizontalLayoutGroup.padding.top;
			result += body.horizontalLayoutGroup.padding.bottom;
		}
		
		float wMax = virtualScreenRectTransform.rect.height - (verticalOffset * 2);
		
		if (result > wMax) result = wMax;
		
		result /= manager.skinSize;
		
		return result;
	}

	public virtual float GetMaximumHeight() {
		// -1 means no virtual screen is known; the width version below works the same way.
		return virtualScreenRectTransform != null ? virtualScreenRectTransform.rect.height - (verticalOffset * 2) : -1;
	}

	public virtual float GetMaximumWidth() {
		return virtualScreenRectTransform != null ? virtualScreenRectTransform.rect.width - (horizontalOffset * 2) : -1;
	}

	/// <summary>
	/// Space around the content in unscaled units: header and footer heights, body padding and
	/// content wrapper padding. For a scrollable Header window with the settings built above: 35 +
	/// 10 + 0 - 5 + 10 + 5 = 55.
	/// </summary>
	public virtual float GetContentOuterHeight() {
		bodyLayoutGroupSettings = body.GetBaseHorizontalLayoutGroup();

		float height = 0;

		height += headerHeight;
		height += footerHeight;

		if (bodyLayoutGroupSettings != null) {
			height += bodyLayoutGroupSettings.padding.top;
			height += bodyLayoutGroupSettings.padding.bottom;

			if (contentWrapperVerticalLayoutGroupSettings != null && contentWrapperVerticalLayoutGroupSettings.padding != null) {
				height += contentWrapperVerticalLayoutGroupSettings.padding.top;
				height += contentWrapperVerticalLayoutGroupSettings.padding.bottom;
			}
		}

		return height;
	}

	/// <summary>
	/// Body left and right padding plus the fixed padding divided by skinSize, which counts as 1
	/// without a manager. With settings 5, 5 and fixed 0, 4 at skinSize 2 this gives 12.
	/// </summary>
	public virtual float GetContentOuterWidth() {
		usedSkinSize = 1;
		if (manager != null) usedSkinSize = manager.skinSize;

		float width = 0;

		if (body != null) {
			bodyLayoutGroupSettings = body.GetBaseHorizontalLayoutGroup();
			if (bodyLayoutGroupSettings != null) {
				width += bodyLayoutGroupSettings.padding.left;
				width += bodyLayoutGroupSettings.padding.right;
				width += ((float) bodyLayoutGroupSettings.fixPadding.left + 0) / usedSkinSize;
				width += ((float) bodyLayoutGroupSettings.fixPadding.right + 0) / usedSkinSize;
			}
		}

		return width;
	}

	protected override void UpdateCurrentAnimationState(AnimationClip animationClip) {
		base.UpdateCurrentAnimationState(animationClip);

		// Only the two content fade clips get SetBetaNeedsAlpha(false); the open and close clips
		// keep the base setting.
		if (animationClip == animationClipContentFadeIn || animationClip == animationClipContentFadeOut) currentAnimationStateData.SetBetaNeedsAlpha(false);
	}

	public virtual void OnReady () {}

	/// <summary>
	/// Expects the pointer data at index 0 and the clicked button at index 1; a close button click
	/// hides the window and marks the hide as caused by the button.
	/// </summary>
	public virtual void OnButtonClick(params object[] @params) {
		PointerEventData pointerEventData = (PointerEventData) @params[0];
		GUIHierarchyButton button = (GUIHierarchyButton) @params[1];
		
		if (button == closeButton) Hide(true);
	}
	

	public virtual void OnLanguageChanged(params object[] @params) {
		string oldLanguageId = (string) @params[0];
		string languageId = (string) @params[1];
	}

    public virtual void OnDrag() {}

    /// <summary>
    /// Starts a drag from the floored local position, so moves begin on whole units.
    /// </summary>
    public virtual void OnPointerDown(PointerEventData eventData) {
		dragging = true;
		dragDeltaPosition = Vector2.zero;
		dragOriginPosition = rectTransform.localPosition;

		dragOriginPosition.x = Mathf.Floor(dragOriginPosition.x);
		dragOriginPosition.y = Mathf.Floor(dragOriginPosition.y);
	}

	public virtual void OnPointerUp(PointerEventData eventData) {
		dragging = false;
	}

	/// <summary>
	/// Focuses the window on every drag event. It moves only when dragging is allowed, the left
	/// button is down, the pointer is over the header (always true here) and a drag started. The
	/// total delta is added to the fixed origin rather than to the last position, so the flooring
	/// in RoundAnchoredPosition does not lose the fractions from each step.
	/// </summary>
	public virtual void OnDrag(PointerEventData eventData) {
		manager.FocusWindow(this);

		if (draggable == true && eventData != null && manager.LeftMouseButtonDown() && PointerOverHeader(eventData) && dragging) {
			Vector3 position = rectTransform.localPosition;

			// Dividing by the scale factor turns screen pixels into canvas units.
			dragDeltaPosition.x += eventData.delta.x / manager.GetScaleFactor();
			dragDeltaPosition.y += eventData.delta.y / manager.GetScaleFactor();

			position.x = dragOriginPosition.x + dragDeltaPosition.x;
			position.y = dragOriginPosition.y + dragDeltaPosition.y;

			rectTransform.localPosition = position;

			RoundAnchoredPosition();

			if (manager != null) manager.RegisterPointerEnter(this, eventData);
		}

		// After any drag event with both alignments set, the alignment is recomputed from the new
		// position.
		if ( horizontalAlign != HorizontalAlign.None && verticalAlign != VerticalAlign.None && adjustWindowAlignment) AdjustWindowAlignment();
	}

	public virtual void RoundAnchoredPosition() {
		// Floors both coordinates so the window stays on whole units.
		rectTransform.anchoredPosition = new Vector2(Mathf.Floor(rectTransform.anchoredPosition.x), rectTransform.anchoredPosition.y);
		rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, Mathf.Floor(rectTransform.anchoredPosition.y));
	}

	/// <summary>
	/// Switches the alignment to the nearer edge when the window is closer to it than the
	/// threshold. Example: screen and virtual screen 1920 wide, edge offsets 100 and 1500 give an
	/// inside width of 320 and a threshold of (960 - 160) / 2 = 400; 100 is below 400, so Left.
	/// Equal offsets pick Right or Bottom.
	/// </summary>
	public virtual void AdjustWindowAlignment() {
		insideScale.x = virtualScreen.rectTransform.rect.width - (edgeOffset.left + edgeOffset.right);
		insideScale.y = virtualScreen.rectTransform.rect.height - (edgeOffset.top + edgeOffset.bottom);
		minimumHorizontalOffset = ((Screen.width * 0.5f) - (insideScale.x * 0.5f)) * 0.5f;
		minimumVerticalOffset = ((Screen.height * 0.5f) - (insideScale.y * 0.5f)) * 0.5f;
		
		if (Mathf.Min(edgeOffset.left, edgeOffset.right) < minimumHorizontalOffset) {
			if (edgeOffset.left < edgeOffset.right) {
				horizontalAlign = HorizontalAlign.Left;
			}
			else {
				horizontalAlign = HorizontalAlign.Right;
			}
		}
		
		if (Mathf.Min(edgeOffset.top, edgeOffset.bottom) < minimumVerticalOffset) {
			if (edgeOffset.top < edgeOffset.bottom) {
				verticalAlign = VerticalAlign.Top;
			}
			else {
				verticalAlign = VerticalAlign.Bottom;
			}
		}
		
		// Updating the last values means OnAlignmentChange sees no change and does not move the
		// dragged window.
		lastHorizontalAlign = horizontalAlign;
		lastVerticalAlign = verticalAlign;
	}

	public virtual bool PointerOverHeader(PointerEventData eventData) {
		// Returning true lets the drag start from anywhere on the window; a derived window can
		// restrict it.
		return true;
	}

	public virtual bool IsMouseOver() {
		return hoverState;
	}

	/// <summary>
	/// The hover state changes on every event, but the manager is told only while the window is at
	/// least partly visible.
	/// </summary>
	public virtual void OnPointerEnter(PointerEventData eventData) {
		SetHoverState(true);
		
		if (manager != null && visibility > 0) manager.RegisterPointerEnter(this, eventData);
	}

	public virtual void OnPointerExit(PointerEventData eventData) {
		SetHoverState(false);
		
		if (manager != null && visibility > 0) manager.RegisterPointerExit(this, eventData);
	}

	public virtual void OnPointerClick(PointerEventData eventData) {
		// Focuses the window first, then reports the click to the manager.
		manager.FocusWindow(this);

		if (manager != null) manager.RegisterPointerClick(this, eventData);
	}
}
