/*
 * Builds and drives a scroll bar for a hierarchy scroll panel. InitializeHierarchy lays out a
 * wrapper image that carries a Unity Scrollbar, with a sliding area and a handle image inside it,
 * and then hands the Scrollbar to the ScrollRect for the chosen orientation. Each Update derives
 * scrollVisibility from the Scrollbar's handle size and reapplies alpha to the graphics when that
 * value changes or disagrees with the wrapper's active state. With disableWhenInvisible set,
 * hiding deactivates the wrapper at once, while showing reactivates it through a countdown of
 * Update calls.
 */
using System;
using System.Linq;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[System.Serializable]
public class GUIHierarchyScrollBar : GUIHierarchyGraphic
{
	public float scrollVisibility;
	public GUIHierarchyScrollPanelOrientation orientation;
	public string barImageId;
	public string handleImageId;
	public UnityEngine.UI.ScrollRect scrollRect;
	public int size;
	public GUIHierarchyImage wrapper;
	public UnityEngine.UI.Scrollbar scrollBar;
	public GUIHierarchyElement slidingArea;
	public GUIHierarchyImage handle;
	protected float lastScrollVisibility;
	protected bool disableWhenInvisible;
	protected int setWrapperActiveCountdown;

	public GUIHierarchyScrollBar()
	{
		orientation = GUIHierarchyScrollPanelOrientation.Vertical;
		barImageId = string.Empty;
		handleImageId = string.Empty;
		size = 30;
		lastScrollVisibility = -1f;
		setWrapperActiveCountdown = -1;
	}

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
		// The bar is shown only when the handle covers part of the track. For example, size 0.5
		// gives 1, while size 1.0 (above 0.99) or 0.005 (below 0.01) gives 0; the negated
		// comparison also maps NaN to 0. Without a Scrollbar, the previous value is kept.
		if (scrollBar) scrollVisibility = scrollBar.size > 0.99f || !(scrollBar.size >= 0.01f) ? 0.0F : 1.0F;
		// While the wrapper's active state disagrees with the visibility, UpdateVisibility runs on
		// every frame, not only when the value changes.
		if (scrollVisibility > 0 && !wrapper.gameObject.activeSelf) UpdateVisibility();
		if (scrollVisibility == 0 && wrapper.gameObject.activeSelf) UpdateVisibility();
		if (lastScrollVisibility != scrollVisibility) UpdateVisibility();
		// Trace: UpdateVisibility sets the countdown to 2, and this frame drops it to 1. The next
		// frame drops it to 0, and the frame after that finds 0, activates the wrapper and leaves
		// the countdown at -1 (idle).
		if (setWrapperActiveCountdown > -1)
		{
			if (setWrapperActiveCountdown == 0) wrapper.SetActive(true);
			setWrapperActiveCountdown--;
		}
	}

	public override bool InitializationRequirementsMet()
	{
		return !(initialized);
	}

	public override bool ReadyToInitialize()
	{
		bool result = InitializationAllowed();
		if (result)
		{
			result = InitializationRequirementsMet();
		}

		return result;
	}

	public override void Initialize()
	{
		base.Initialize();
		// The wrapper and handle are registered both as hierarchy elements and as graphics with
		// the base class.
		AddHierarchyElement(wrapper);
		AddHierarchyElement(handle);
		AddHierarchyGraphic(wrapper);
		AddHierarchyGraphic(handle);
	}

	/// <summary>
	/// Only the slot for this orientation is filled, and scrolling is limited to that axis. A null
	/// scrollRect leaves everything unchanged.
	/// </summary>
	public virtual void SetupScrollRect()
	{
		if (scrollRect != null)
		{
			if (orientation == GUIHierarchyScrollPanelOrientation.Vertical)
			{
				scrollRect.verticalScrollbar = scrollBar;
				scrollRect.vertical = true;
				scrollRect.horizontal = false;
			}

			if (orientation == GUIHierarchyScrollPanelOrientation.Horizontal)
			{
				scrollRect.horizontalScrollbar = scrollBar;
				scrollRect.vertical = false;
				scrollRect.horizontal = true;
			}
		}
	}

	public virtual void InitializeScrollBar()
	{
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		// The RectOffset arguments run left, right, top, bottom, so this gives 0 left, 4 right and
		// 6 at top and bottom.
		layoutGroupSettings.padding = new UnityEngine.RectOffset(0, 4, 6, 6);
		layoutGroupSettings.paddingMirror = true;
		SetHorizontalLayoutGroup(layoutGroupSettings);
		// An assigned wrapper is reused; otherwise the manager creates one under this element
		// using the bar image id.
		if (!wrapper) wrapper = manager.CreateGUIHierarchyImage("wrapper", rectTransform, barImageId);
		layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// The fixed size goes across the bar: width for vertical and height for horizontal, so
		// size 30 makes a vertical bar 30 units wide. Flexible height 1 is set for either
		// orientation.
		if (orientation == GUIHierarchyScrollPanelOrientation.Vertical)
		{
			layoutElementSettings.minWidth = size;
			layoutElementSettings.preferredWidth = size;
		}

		if (orientation == GUIHierarchyScrollPanelOrientation.Horizontal)
		{
			layoutElementSettings.minHeight = size;
			layoutElementSettings.preferredHeight = size;
		}

		layoutElementSettings.flexibleHeight = 1;
		wrapper.SetLayoutElement(layoutElementSettings);
		wrapper.visibility = 0;
		wrapper.Initialize();
		if (!scrollBar)
		{
			// A Scrollbar already on the wrapper is reused; otherwise one is added.
			scrollBar = wrapper.gameObject.GetComponent(typeof(UnityEngine.UI.Scrollbar)) as UnityEngine.UI.Scrollbar;
			if (!scrollBar) scrollBar = wrapper.gameObject.AddComponent(typeof(UnityEngine.UI.Scrollbar)) as UnityEngine.UI.Scrollbar;
		}

		if (scrollBar)
		{
			// Transition None stops the Scrollbar from tinting its graphic on hover or press,
			// leaving colour to UpdateVisibility's alpha.
			scrollBar.transition = UnityEngine.UI.Selectable.Transition.None;
			wrapper.AddEventTrigger(new UnityEngine.Events.UnityAction(this.OnMove), UnityEngine.EventSystems.EventTriggerType.Move);
		}

		// A vertical bar runs bottom to top and a horizontal bar runs left to right.
		if (orientation == GUIHierarchyScrollPanelOrientation.Vertical && scrollBar) scrollBar.direction = UnityEngine.UI.Scrollbar.Direction.BottomToTop;
		if (orientation == GUIHierarchyScrollPanelOrientation.Horizontal && scrollBar) scrollBar.direction = UnityEngine.UI.Scrollbar.Direction.LeftToRight;
		if (!slidingArea) slidingArea = manager.CreateGUIHierarchyElement("slidingArea", wrapper.transform);
		// This runs before the null check below, so slidingArea must be non-null by this point.
		slidingArea.CreateRectTransformData(UnityEngine.TextAnchor.MiddleCenter, new UnityEngine.Vector2(0, 0));
		if (slidingArea)
		{
			if (!handle) handle = manager.CreateGUIHierarchyImage("handle", slidingArea.transform, handleImageId);
			// Zeroed offsets and size delta make the handle fill its anchor rectangle, whose
			// anchors the Scrollbar then drives once handleRect is set.
			handle.rectTransform.anchoredPosition = new UnityEngine.Vector2(0, 0);
			handle.rectTransform.anchoredPosition3D = new UnityEngine.Vector3(0, 0, 0);
			handle.rectTransform.offsetMin = new UnityEngine.Vector2(0, 0);
			handle.rectTransform.offsetMax = new UnityEngine.Vector2(0, 0);
			handle.rectTransform.pivot = new UnityEngine.Vector2(0.5f, 0.5f);
			handle.rectTransform.sizeDelta = new UnityEngine.Vector2(0, 0);
			handle.rectTransform.localEulerAngles = Vector3.zero;
			handle.rectTransform.localScale = Vector3.one;
			handle.visibility = 0;
			handle.Initialize();
			if (scrollBar) scrollBar.handleRect = handle.rectTransform;
		}

		// This runs last so the ScrollRect receives the fully configured Scrollbar.
		SetupScrollRect();
	}

	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		InitializeScrollBar();
	}

	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}

	public override void SetManager()
	{
		base.SetManager();
	}

	public virtual void SetDisableWhenInvisible(bool _disableWhenInvisible)
	{
		// Read by UpdateVisibility to decide whether a hidden bar also deactivates its wrapper.
		disableWhenInvisible = _disableWhenInvisible;
	}

	public override void SetupAutoLayout()
	{
		base.SetupAutoLayout();
	}

	public override void UpdateAutoLayout()
	{
		base.UpdateAutoLayout();
	}

	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}

	/// <summary>
	/// Every graphic gets the smaller of the element's own visibility and scrollVisibility. For
	/// example, visibility 0.5 gives 0.5 when the bar is shown and 0 when it is hidden. Hierarchy
	/// graphics receive it through SetVisibility, and base graphics receive it as colour alpha.
	/// </summary>
	public override void UpdateVisibility()
	{
		int i = default (int);
		i = 0;
		for (;(i < graphic.Length); i++)
		{
			if (graphic[i]) graphic[i].SetVisibility(Mathf.Min(visibility, scrollVisibility));
		}

		i = 0;
		for (;(i < baseGraphic.Length); i++)
		{
			if (baseGraphic[i])
			{
				var newAlpha = Mathf.Min(visibility, scrollVisibility);
				UnityEngine.Color tempColor = baseGraphic[i].color;
				tempColor.a = newAlpha;
				baseGraphic[i].color = tempColor;
			}
		}

		// Recording the value stops Update's change check from firing again until scrollVisibility
		// moves.
		lastScrollVisibility = scrollVisibility;
		if (disableWhenInvisible)
		{
			// The layout group is looked up once and then toggled together with the wrapper.
			if (horizontalLayoutGroup == null) horizontalLayoutGroup = gameObject.GetComponent(typeof(UnityEngine.UI.HorizontalLayoutGroup)) as UnityEngine.UI.HorizontalLayoutGroup;
			if (scrollVisibility == 0 && wrapper.gameObject.activeSelf)
			{
				wrapper.SetActive(false);
				if (horizontalLayoutGroup != null) horizontalLayoutGroup.enabled = false;
			}

			if (scrollVisibility > 0 && !wrapper.gameObject.activeSelf)
			{
				if (horizontalLayoutGroup != null) horizontalLayoutGroup.enabled = true;
				// Activation is left to Update's countdown, and a countdown already running is not
				// restarted.
				if (setWrapperActiveCountdown == -1) setWrapperActiveCountdown = 2;
			}
			else
			{
				// This else pairs with the visible-but-inactive check, so any other state cancels
				// a pending activation.
				setWrapperActiveCountdown = -1;
			}
		}
	}

	public virtual void OnMove()
	{
		// Only logs; it is the handler for the wrapper's Move event trigger.
		UnityEngine.Debug.Log("OnMove");
	}
}
