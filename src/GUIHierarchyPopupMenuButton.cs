/*
 * A menu button that opens the layout's popup menu and fades out while that menu shows. Each
 * frame, `Update` sets the button's visibility to one minus the popup's visibility. A click on a
 * fully visible button aligns the popup to the button's side and shows it. Other clicks, and all
 * pointer enter and exit events, go to the manager. `SetLayoutDefault` must supply the layout
 * before the popup link does anything.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class GUIHierarchyPopupMenuButton : GUIHierarchyButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
	protected GUIHierarchyLayoutDefault layoutDefault;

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
		UpdateVisibilityChange();
	}

	public virtual void UpdateVisibilityChange()
	{
		// While the popup exists and is not concealed, the button mirrors it inversely: a popup at
		// 0.25 visibility gives the button 0.75. Without a popup, or with a concealed one, the
		// button is fully visible.
		if (layoutDefault != null && layoutDefault.popupMenu != null && !layoutDefault.popupMenu.IsConcealed())
		{
			if (layoutDefault.popupMenu.visibility != 1F - visibility)
			{
				visibility = 1F - layoutDefault.popupMenu.visibility;
			}
		}
		else
		{
			visibility = 1F;
		}
	}

	public override bool InitializationRequirementsMet()
	{ 
		// The only requirement is that initialization has not run yet, so the button initializes
		// once.
		return !initialized;
	}

	public override bool ReadyToInitialize()
	{
		// The requirements are checked only when initialization is allowed at all.
		bool flag = InitializationAllowed();
		if (flag)
		{
			flag = InitializationRequirementsMet();
		}
		return flag;
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
	}

	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}

	public override void SetManager()
	{
		base.SetManager();
	}

	public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault)
	{
		layoutDefault = _layoutDefault;
	}

	public override void SetupAutoLayout()
	{
		base.SetupAutoLayout();
	}

	public override void BeforeUpdateAutoLayout()
	{
		base.BeforeUpdateAutoLayout();
	}

	public override void UpdateAutoLayout()
	{
		// Runs the pre-layout hook before the base layout pass, so that any overrides of it affect
		// this pass.
		BeforeUpdateAutoLayout();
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
	
	public override void OnClick()
	{
		base.OnClick();
	}
	
	public override void OnPointerClick(PointerEventData eventData)
	{
		if (eventData != null)
		{
			// Non-left buttons are only logged; the click is still handled below.
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				UnityEngine.Debug.Log(gameObject.name + " " + "OnClick" + " - " + eventData.button);
			}
		}
		// While the game is paused (time scale zero or below), clicks do nothing at all, not even
		// reach the manager.
		if (Time.timeScale <= 0F)
		{
			return;
		}
		// Only a fully visible button opens the popup. A partly faded one, meaning the popup is
		// showing or fading, passes the click to the manager instead.
		if (visibility == 1F)
		{
			icon.rectTransform.GetWorldCorners(worldCorners);
			if (worldCorners.Length == 4)
			{
				// The left sidebar's menu button anchors the popup to the left, and any other
				// button anchors it to the right. In right-to-left mode this flips, so the left
				// sidebar button gets right alignment.
				bool flag = layoutDefault.sideBarLeft.menuButton.rectTransform == rectTransform;
				if (manager.isRTL)
				flag = !flag;
				
				if (flag)
				{
					layoutDefault.popupMenu.horizontalAlign = HorizontalAlign.Left;
				}
				else
				{
					layoutDefault.popupMenu.horizontalAlign = HorizontalAlign.Right; 
				}
				// The popup is always bottom-aligned; only the horizontal side depends on the
				// button.
				layoutDefault.popupMenu.verticalAlign = VerticalAlign.Bottom; 
				layoutDefault.popupMenu.Show();
			}
		}
		else if (manager != null)
		{
			manager.RegisterPointerClick(this, eventData);
		}
	}
	
	public override void OnPointerEnter(PointerEventData eventData)
	{
		if (manager != null)
		{
			manager.RegisterPointerEnter(this, eventData);
		}
	}
	
	public override void OnPointerExit(PointerEventData eventData)
	{
		if (manager != null)
		{
			manager.RegisterPointerExit(this, eventData);
		}
	}
}
