/*
 * Sizes a GUIHierarchyWindow on the same GameObject to fit its content, and switches that content
 * between a scroll rect and the plain body. Start calls UpdateReferences, which finds the window,
 * registers this component with it, and gets or adds the ContentSizeFitters it needs. Update
 * reparents the content wrapper whenever scrollableContent is toggled. LateUpdate measures the
 * content wrapper in skin units and, when the size changes under a Content size reference, tells
 * the window and calls UpdateReferenceSettings. That method recomputes the window's layout
 * element, fitters and scroll position. Content measurement waits until SetManager has supplied a
 * manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchyExtendedLayoutElementEditorStruct {
	public bool updateReferenceSettings;
}

[Serializable]
[ExecuteInEditMode]
public class GUIHierarchyExtendedLayoutElement : MonoBehaviour {
	public GUIHierarchyExtendedLayoutElementEditorStruct editor = new GUIHierarchyExtendedLayoutElementEditorStruct();
	
	/// <summary>
	/// Compared against lastScrollableContent every Update, so changing it at runtime, for example
	/// from the inspector, triggers UpdateScrollableContent once.
	/// </summary>
	public bool scrollableContent = false;
	/// <summary>
	/// A value of -1 means not set yet; many checks test for greater than -1. minWidth, minHeight
	/// and maxHeight are overwritten from the window on every UpdateReferenceSettings call.
	/// </summary>
	public float minWidth = -1;
	public float minHeight = -1;
	public float maxWidth = -1;
	public float maxHeight = -1;
	/// <summary>
	/// The last measured content size in skin units. It stays -1 until the first measurement, so
	/// that first change only records the size and does not report a resize to the window.
	/// </summary>
	public float maxContentWidth = -1;
	public float maxContentHeight = -1;
	public float preferredWidth = -1;
	public float preferredHeight = -1;
	public float flexibleWidth = -1;
	public float flexibleHeight = -1;
	/// <summary>
	/// Recomputed from zero on every UpdateContentSize call; these are not cumulative.
	/// </summary>
	public float contentWidth = -1;
	public float contentHeight = -1;

	protected GUIHierarchyWindow guiHierarchyWindow = null;
	protected GUIHierarchyElementLayoutGroupSettings windowVerticalLayoutGroupSettings = null;
	protected GUIHierarchyElementLayoutElementSettings windowLayoutElementSettings = null;
	protected ContentSizeFitter windowContentSizeFitter = null;
	protected ContentSizeFitter contentWrapperContentSizeFitter = null;

	protected VerticalLayoutGroup contentWrapperVerticalLayoutGroup;

	protected GUIHierarchyElementLayoutElementSettings bodyLayoutElementSettings = null;
	protected GUIHierarchyElementLayoutGroupSettings bodyContentVerticalLayoutGroupSettings = null;
	protected ContentSizeFitter bodyContentContentSizeFitter = null;
	protected GUIHierarchyElementLayoutElementSettings bodyContentLayoutElementSettings = null;

	/// <summary>
	/// Holds the scrollableContent value already applied. UpdateReferences copies it from the
	/// window so the first Update sees no change.
	/// </summary>
	protected bool lastScrollableContent = false;
	protected GUIHierarchyExtendedLayoutReferenceSettings lastReferenceWidth = GUIHierarchyExtendedLayoutReferenceSettings.WindowSize;
	protected GUIHierarchyExtendedLayoutReferenceSettings lastReferenceHeight = GUIHierarchyExtendedLayoutReferenceSettings.WindowSize;
	/// <summary>
	/// Set only within UpdateContentSize, to decide whether the layout must be reapplied.
	/// </summary>
	protected bool contentSizeChange = false;
	/// <summary>
	/// Read in UpdateReferenceSettings but never assigned in this class, so the reset stays off
	/// unless something else sets it.
	/// </summary>
	protected bool doResetContentPosition = false;
	protected bool doClampContentPosition = true;
	/// <summary>
	/// Size before (last) and after (current) a recompute, taken as the larger of preferred and
	/// min. The heights go to the scroll rect's UpdateHeightChange.
	/// </summary>
	protected float lastWidth = 0;
	protected float lastHeight = 0;
	protected float currentWidth = 0;
	protected float currentHeight = 0;

	protected GUIHierarchyManager manager = null;
	public virtual void Awake() {

	}

	public virtual void Start() {
		// References are resolved here and not in Awake, which is empty.
		UpdateReferences();
	}

	public virtual void Update() {
		if (scrollableContent != lastScrollableContent) {
			UpdateScrollableContent();
			lastScrollableContent = scrollableContent;
		}
	}
	
	public virtual void LateUpdate() {
		UpdateContentSize();
		if (guiHierarchyWindow != null && guiHierarchyWindow.windowScrollRect != null) {
		}
	}
	
	/// <summary>
	/// Reads the content wrapper's VerticalLayoutGroup preferred size, or its rect size if it has
	/// no such group, and divides by manager.skinSize. For example, a preferred height of 402 at
	/// skinSize 2 gives 201, which MakeEven turns into 202. Only a positive size that differs from
	/// the stored maximum and uses the Content reference counts as a change.
	/// </summary>
	public virtual void UpdateContentSize() {
		if (guiHierarchyWindow != null && guiHierarchyWindow.bodyContent != null && manager != null) {
			contentWidth = 0;
			contentHeight = 0;

			contentSizeChange = false;
			
			if (guiHierarchyWindow != null && guiHierarchyWindow.contentWrapper != null) {
				// The lookup is cached; while no group is found it is tried again each frame.
				if (contentWrapperVerticalLayoutGroup == null) contentWrapperVerticalLayoutGroup = (VerticalLayoutGroup) guiHierarchyWindow.contentWrapper.GetComponent(typeof(VerticalLayoutGroup));

				if (contentWrapperVerticalLayoutGroup != null) {
					contentWidth = contentWrapperVerticalLayoutGroup.preferredWidth / manager.skinSize;
					contentHeight = contentWrapperVerticalLayoutGroup.preferredHeight / manager.skinSize;
				} else {
					contentWidth = guiHierarchyWindow.contentWrapper.rectTransform.rect.width / manager.skinSize;
					contentHeight = guiHierarchyWindow.contentWrapper.rectTransform.rect.height / manager.skinSize;
				}
			}

			// Only the height is rounded here; the width is compared unrounded.
			contentHeight = MakeEven(contentHeight);

			if (contentWidth > 0 && maxContentWidth != contentWidth && guiHierarchyWindow.widthReference == GUIHierarchyWindowSizeReference.Content) {
				if (maxContentWidth > -1) {
					if (guiHierarchyWindow.testMode) UnityEngine.Debug.Log(gameObject.name + " - Content Width Change! " + maxContentWidth + " -> " + contentWidth);
					// Old and new window widths are each the content width plus the window's outer
					// width, with minWidth as a floor.
					guiHierarchyWindow.UpdateWidthChange(Mathf.Max(maxContentWidth + guiHierarchyWindow.GetContentOuterWidth(), minWidth), Mathf.Max(contentWidth + guiHierarchyWindow.GetContentOuterWidth(), minWidth));
				}

				maxContentWidth = contentWidth;
				contentSizeChange = true;
			}

			if (contentHeight > 0 && maxContentHeight != contentHeight && guiHierarchyWindow.heightReference == GUIHierarchyWindowSizeReference.Content) {
				if (maxContentHeight > -1) {
					if (guiHierarchyWindow.testMode) UnityEngine.Debug.Log(gameObject.name + " - Content Height Change! " + maxContentHeight + " -> " + contentHeight);
					// The old height uses the window's current minimum height as a floor, while
					// the new height uses the minHeight field stored by the last
					// UpdateReferenceSettings.
					guiHierarchyWindow.UpdateHeightChange(Mathf.Max(maxContentHeight + guiHierarchyWindow.GetContentOuterHeight(), guiHierarchyWindow.GetMinimumHeight()), Mathf.Max(contentHeight + guiHierarchyWindow.GetContentOuterHeight(), minHeight));
				}

				maxContentHeight = contentHeight;
				// contentHeight is already even, and MakeEven leaves an even whole number
				// unchanged.
				maxContentHeight = MakeEven(maxContentHeight);

				contentSizeChange = true;
			}

			// Reapplies the layout only when a dimension changed, so steady frames cost only the
			// measurement.
			if (contentSizeChange) UpdateReferenceSettings();
		}
	}
	
	/// <summary>
	/// In scroll mode the content wrapper moves under the scroll rect's own content wrapper.
	/// Otherwise it moves back under bodyContent. The scroll rect and its two shadows are switched
	/// only when the scroll rect's active state differs.
	/// </summary>
	public virtual void UpdateScrollableContent() {
		if (guiHierarchyWindow != null && guiHierarchyWindow.bodyContent != null && guiHierarchyWindow.windowScrollRect != null) {
			guiHierarchyWindow.SetScrollableContent(scrollableContent);

			guiHierarchyWindow.SetupCoreLayoutGroupSettings();
			
			if (scrollableContent) {
				if (!guiHierarchyWindow.windowScrollRect.gameObject.activeSelf) {
					guiHierarchyWindow.windowScrollRect.gameObject.SetActive(true);
					guiHierarchyWindow.windowScrollRect.scrollShadowTop.gameObject.SetActive(true);
					guiHierarchyWindow.windowScrollRect.scrollShadowBottom.gameObject.SetActive(true);
				}
				
				guiHierarchyWindow.contentWrapper.SetParent(guiHierarchyWindow.windowScrollRect.contentWrapper.rectTransform);
			} else {
				if (guiHierarchyWindow.windowScrollRect.gameObject.activeSelf) {
					guiHierarchyWindow.windowScrollRect.gameObject.SetActive(false);
					guiHierarchyWindow.windowScrollRect.scrollShadowTop.gameObject.SetActive(false);
					guiHierarchyWindow.windowScrollRect.scrollShadowBottom.gameObject.SetActive(false);
				}
				
				guiHierarchyWindow.contentWrapper.SetParent(guiHierarchyWindow.bodyContent.rectTransform);
			}
			
			// The layout must be recomputed after reparenting because body heights and fitters
			// depend on the mode.
			UpdateReferenceSettings();
			
			// Scrolls back to the start only when the scroll rect does not already do so itself on
			// content changes.
			if (guiHierarchyWindow != null && guiHierarchyWindow.windowScrollRect != null && !guiHierarchyWindow.windowScrollRect.autoResetAtContentChange) guiHierarchyWindow.windowScrollRect.ResetContentPosition(1);
		}
	}
	
	/// <summary>
	/// Does nothing to sizes until UpdateReferences has supplied the layout settings and both
	/// fitters.
	/// </summary>
	public virtual void UpdateReferenceSettings() {
		if (guiHierarchyWindow != null) {
			if (windowLayoutElementSettings != null && windowContentSizeFitter != null && contentWrapperContentSizeFitter != null) {
				lastWidth = Mathf.Max(windowLayoutElementSettings.preferredWidth, windowLayoutElementSettings.minWidth);
				lastHeight = Mathf.Max(windowLayoutElementSettings.preferredHeight, windowLayoutElementSettings.minHeight);

				// With a Window reference the width is the window's width, but at least the
				// minimum content width. With a Content reference it is the measured content plus
				// the outer width, once measured.
				if (guiHierarchyWindow.widthReference == GUIHierarchyWindowSizeReference.Window) windowLayoutElementSettings.preferredWidth = Mathf.Max(guiHierarchyWindow.width, guiHierarchyWindow.GetMinimumContentWidth());
				if (guiHierarchyWindow.widthReference == GUIHierarchyWindowSizeReference.Content && maxContentWidth > -1) windowLayoutElementSettings.preferredWidth = maxContentWidth + guiHierarchyWindow.GetContentOuterWidth();
				// The preferredWidth field is seeded only once, while it is still negative.
				if (preferredWidth < 0) preferredWidth = windowLayoutElementSettings.preferredWidth;

				minWidth = guiHierarchyWindow.GetMinimumHeaderWidth();
				if (minWidth > -1) windowLayoutElementSettings.minWidth = minWidth;
				
				minHeight = guiHierarchyWindow.GetMinimumHeight();
				if (minHeight > -1) windowLayoutElementSettings.minHeight = minHeight;

				maxHeight = guiHierarchyWindow.GetMaximumHeight();
				maxHeight = MakeEven(maxHeight);

				// Scrollable content is capped at the maximum height. For example, with maxHeight
				// 400, content 600 and outer 40, the result is min(400, 640) = 400; without
				// scrolling it is 640.
				if (maxHeight > -1 && maxContentHeight > -1 && scrollableContent) preferredHeight = Mathf.Min(maxHeight, maxContentHeight + guiHierarchyWindow.GetContentOuterHeight()); else preferredHeight = maxContentHeight + guiHierarchyWindow.GetContentOuterHeight();
				preferredHeight = MakeEven(preferredHeight);
				windowLayoutElementSettings.preferredHeight = preferredHeight;

				if (preferredHeight < 0) preferredHeight = windowLayoutElementSettings.preferredHeight;

				windowLayoutElementSettings.preferredWidth = MakeEven(windowLayoutElementSettings.preferredWidth);
				windowLayoutElementSettings.preferredHeight = MakeEven(windowLayoutElementSettings.preferredHeight);

				// Floors the anchored position to whole units so the window sits on whole pixel
				// positions.
				guiHierarchyWindow.rectTransform.anchoredPosition = guiHierarchyWindow.rectTransform.anchoredPosition = new Vector2(Mathf.Floor(guiHierarchyWindow.rectTransform.anchoredPosition.x), Mathf.Floor(guiHierarchyWindow.rectTransform.anchoredPosition.y));

				guiHierarchyWindow.SetLayoutElement(windowLayoutElementSettings);
				
				windowContentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
				windowContentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

				// The content wrapper is left free horizontally when the window sets its own width
				// or the minimum width exceeds the content. For example, with minWidth 200 and
				// content 150, the wrapper is unconstrained.
				if (minWidth > maxContentWidth || guiHierarchyWindow.widthReference == GUIHierarchyWindowSizeReference.Window) contentWrapperContentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained; else contentWrapperContentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

				SetupWindowLayout(scrollableContent);

				if (guiHierarchyWindow.windowScrollRect != null) guiHierarchyWindow.windowScrollRect.ClampContentPosition();

				currentWidth = Mathf.Max(windowLayoutElementSettings.preferredWidth, windowLayoutElementSettings.minWidth);
				currentHeight = Mathf.Max(windowLayoutElementSettings.preferredHeight, windowLayoutElementSettings.minHeight);

				// Passes the height change on only when the scroll rect does not track height
				// changes itself.
				if (guiHierarchyWindow.windowScrollRect != null && !guiHierarchyWindow.windowScrollRect.autoUpdateHeightChange) guiHierarchyWindow.windowScrollRect.UpdateHeightChange(lastHeight, currentHeight);
			}

			if (guiHierarchyWindow != null && guiHierarchyWindow.windowScrollRect != null) {
				if (doResetContentPosition && !guiHierarchyWindow.windowScrollRect.autoResetAtContentChange) guiHierarchyWindow.windowScrollRect.ResetContentPosition(1);
				if (doClampContentPosition) guiHierarchyWindow.windowScrollRect.ClampContentPosition(1);
			}
		}
	}

	/// <summary>
	/// Rounds up and then moves to the next even number: 3.2 gives 4, 4.5 gives 6, and 0 stays 0.
	/// -1 survives unchanged, which keeps the unset sentinel intact; -3 becomes -2.
	/// </summary>
	public virtual float MakeEven(float number) {
		number = Mathf.Ceil(number);
		if (number != -1 && number % 2 != 0) number += 1;
		return number;
	}

	/// <summary>
	/// In scroll mode the bodyContent fitter is disabled, and body and bodyContent get a preferred
	/// height of 9999, far above the content. In the other mode -1 clears that height and the
	/// fitter sizes bodyContent to its content.
	/// </summary>
	public virtual void SetupWindowLayout(bool scrollableContent) {
		// Takes the body's current group settings and forces child width expansion again on every
		// call.
		bodyContentVerticalLayoutGroupSettings = guiHierarchyWindow.bodyContent.GetBaseVerticalLayoutGroup();

		if (bodyContentVerticalLayoutGroupSettings == null) bodyContentVerticalLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();

		bodyContentVerticalLayoutGroupSettings.childForceExpandWidth = true;
		
		guiHierarchyWindow.bodyContent.SetVerticalLayoutGroup(bodyContentVerticalLayoutGroupSettings);

		// The fitter is looked up or added once and then cached.
		if (bodyContentContentSizeFitter == null) {
			bodyContentContentSizeFitter = (ContentSizeFitter) guiHierarchyWindow.bodyContent.gameObject.GetComponent(typeof(ContentSizeFitter));
			if (bodyContentContentSizeFitter == null) bodyContentContentSizeFitter = (ContentSizeFitter) guiHierarchyWindow.bodyContent.gameObject.AddComponent(typeof(ContentSizeFitter));

		}

		bodyContentContentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		bodyContentContentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
		
		if (scrollableContent) {
			bodyContentContentSizeFitter.enabled = false;
			
			bodyLayoutElementSettings = guiHierarchyWindow.body.GetBaseLayoutElement();
			bodyLayoutElementSettings.preferredHeight = 9999;
			guiHierarchyWindow.body.SetLayoutElement(bodyLayoutElementSettings);

			bodyContentLayoutElementSettings = guiHierarchyWindow.bodyContent.GetBaseLayoutElement();
			bodyContentLayoutElementSettings.preferredHeight = 9999;
			guiHierarchyWindow.bodyContent.SetLayoutElement(bodyContentLayoutElementSettings);
		} else {
			bodyContentContentSizeFitter.enabled = true;
			
			bodyLayoutElementSettings = guiHierarchyWindow.body.GetBaseLayoutElement();
			bodyLayoutElementSettings.preferredHeight = -1;
			guiHierarchyWindow.body.SetLayoutElement(bodyLayoutElementSettings);

			bodyContentLayoutElementSettings = guiHierarchyWindow.bodyContent.GetBaseLayoutElement();
			bodyContentLayoutElementSettings.preferredHeight = -1;
			guiHierarchyWindow.bodyContent.SetLayoutElement(bodyContentLayoutElementSettings);
		}
	}

	/// <summary>
	/// The window lookup runs only while no window is cached. It registers this component with the
	/// window and takes the window's scroll mode as the starting state. It expects a
	/// GUIHierarchyWindow on the same GameObject.
	/// </summary>
	public virtual void UpdateReferences() {
		if (guiHierarchyWindow == null) {
			guiHierarchyWindow = (GUIHierarchyWindow) gameObject.GetComponent(typeof(GUIHierarchyWindow));
			guiHierarchyWindow.SetGUIHierarchyExtendedLayoutElement(this);

			scrollableContent = guiHierarchyWindow.GetScrollableContent();
			lastScrollableContent = scrollableContent;

			guiHierarchyWindow.SetupCoreLayoutGroupSettings();
		}

		if (guiHierarchyWindow != null) {
			if (guiHierarchyWindow.body != null && guiHierarchyWindow.bodyContent != null) {
				// Each settings object is fetched once. If the window has none, a default instance
				// is created.
				if (windowLayoutElementSettings == null) {
					windowLayoutElementSettings = guiHierarchyWindow.GetBaseLayoutElement();
					if (windowLayoutElementSettings == null) windowLayoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				}

				if (windowVerticalLayoutGroupSettings == null) {
					windowVerticalLayoutGroupSettings = guiHierarchyWindow.GetBaseVerticalLayoutGroup();
					
					if (windowVerticalLayoutGroupSettings == null) windowVerticalLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
					
					windowVerticalLayoutGroupSettings.childForceExpandWidth = true;
					
					guiHierarchyWindow.SetVerticalLayoutGroup(windowVerticalLayoutGroupSettings);
				}

				if (windowContentSizeFitter == null) {
					windowContentSizeFitter = (ContentSizeFitter) guiHierarchyWindow.gameObject.GetComponent(typeof(ContentSizeFitter));
					if (windowContentSizeFitter == null) windowContentSizeFitter = (ContentSizeFitter) guiHierarchyWindow.gameObject.AddComponent(typeof(ContentSizeFitter));
				}

				// Gets or adds a fitter on the content wrapper, so contentWrapper must exist
				// whenever body and bodyContent do.
				if (contentWrapperContentSizeFitter == null) {
					contentWrapperContentSizeFitter = (ContentSizeFitter) guiHierarchyWindow.contentWrapper.gameObject.GetComponent(typeof(ContentSizeFitter));
					if (contentWrapperContentSizeFitter == null) contentWrapperContentSizeFitter = (ContentSizeFitter) guiHierarchyWindow.contentWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
				}
			}
		}
	}

	/// <summary>
	/// manager.skinSize converts measured sizes, so UpdateContentSize is skipped until this is
	/// called.
	/// </summary>
	public virtual void SetManager(GUIHierarchyManager _manager) {
		manager = _manager;
	}

	public void Main() {

	}
}
