/*
 * Composes a scrollable panel from a scroll content rect and, when useScrollBar is set, a scroll
 * bar built on a new child object. InitializeHierarchy builds the content first and then the bar,
 * copying orientation, size and image ids onto the bar and pointing it at the content's
 * ScrollRect. It then records the content and the bar wrapper, in that order, as a rect transform
 * order. A drag delegate object reaches the content rect whether it is set before or after the
 * content exists.
 */
using System;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class GUIHierarchyScrollPanel : GUIHierarchyGraphic
{
	public bool useScrollBar;
	public bool useScrollShadows;
	public GUIHierarchyScrollPanelOrientation orientation;
	public GUIHierarchyScrollBar scrollBar;
	public GUIHierarchyScrollRect scrollContentRect;
	public int scrollBarSize;
	public string scrollBarImageId;
	public string scrollBarHandleImageId;
	protected UnityEngine.GameObject dragDelegateObject;

	public GUIHierarchyScrollPanel()
	{
		useScrollBar = true;
		useScrollShadows = true;
		orientation = GUIHierarchyScrollPanelOrientation.Vertical;
		scrollBarSize = 30;
		scrollBarImageId = string.Empty;
		scrollBarHandleImageId = string.Empty;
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
		AddHierarchyElement(scrollContentRect);
		AddHierarchyElement(scrollBar);
		AddHierarchyGraphic(scrollBar);
	}

	public virtual void InitializeScrollBar()
	{
		// The bar gets its own child RectTransform under this panel, and the GUIHierarchyScrollBar
		// component is added to that object.
		UnityEngine.RectTransform scrollBarTransform = manager.CreateUIElement("scrollBar", rectTransform, null);
		scrollBar = scrollBarTransform.gameObject.AddComponent(typeof(GUIHierarchyScrollBar)) as GUIHierarchyScrollBar;
		scrollBar.orientation = orientation;
		scrollBar.size = scrollBarSize;
		scrollBar.barImageId = scrollBarImageId;
		scrollBar.handleImageId = scrollBarHandleImageId;
		// The manager and all copied fields are set before Initialize, so the bar is fully
		// configured when it initializes.
		scrollBar.SetManager(manager);
		// Without a content ScrollRect, the bar stays unattached and its SetupScrollRect does
		// nothing.
		if (scrollContentRect != null && scrollContentRect.scrollRect != null) scrollBar.scrollRect = scrollContentRect.scrollRect;
		scrollBar.Initialize();
	}

	public virtual void InitializeScrollContent()
	{
		// An assigned content rect is reused; otherwise the manager creates one under this
		// transform.
		if (!scrollContentRect) scrollContentRect = manager.CreateGUIHierarchyScrollRect("scrollContentRect", transform);
		if (scrollContentRect && dragDelegateObject) scrollContentRect.SetDragDelegateObject(dragDelegateObject);
		// Both flags are set before Initialize so they apply during the content's initialization.
		scrollContentRect.autoResetAtContentInit = true;
		scrollContentRect.autoUpdateHeightChange = true;
		scrollContentRect.Initialize();
		// The layout element is replaced after Initialize with flexible width and height of 1, so
		// the content takes the panel's free space.
		scrollContentRect.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		scrollContentRect.layoutElementSettings.flexibleWidth = 1;
		scrollContentRect.layoutElementSettings.flexibleHeight = 1;
		scrollContentRect.SetLayoutElement(scrollContentRect.layoutElementSettings);
	}

	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		InitializeScrollContent();
		if (useScrollBar && !scrollBar) InitializeScrollBar();
		// The order is recorded only when the content, bar and wrapper all exist, so a panel with
		// useScrollBar false records none.
		if (scrollContentRect != null && scrollBar != null && scrollBar.wrapper != null)
		{
			GUIHierarchyElementRectTransformOrder rectTransformOrder = new GUIHierarchyElementRectTransformOrder();
			// AddArrays appends to the array, so the final order is the content rect first and
			// then the bar wrapper.
			rectTransformOrder.elements = ((GUIHierarchyElement[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyElement), ((GUIHierarchyElement[])(rectTransformOrder.elements)), new GUIHierarchyElement[] { scrollContentRect  })));
			rectTransformOrder.elements = ((GUIHierarchyElement[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyElement), ((GUIHierarchyElement[])(rectTransformOrder.elements)), new GUIHierarchyElement[] { scrollBar.wrapper  })));
			AddRectTransformOrder(rectTransformOrder);
		}
	}

	public override void UpdateSprite()
	{
		base.UpdateSprite();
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
	}

	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}

	public virtual void SetDragDelegateObject(UnityEngine.GameObject _dragDelegateObject)
	{
		// The delegate is stored so content created later receives it, and it is forwarded now if
		// the content already exists.
		dragDelegateObject = _dragDelegateObject;
		if (scrollContentRect && dragDelegateObject) scrollContentRect.SetDragDelegateObject(_dragDelegateObject);
	}

	public virtual void OnMove()
	{
		// Only logs the call.
		UnityEngine.Debug.Log("OnMove");
	}
}
