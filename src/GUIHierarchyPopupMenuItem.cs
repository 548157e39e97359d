/*
 * One row of a popup menu, built either from top-level item data or from submenu item data.
 * `InitializeHierarchy` builds a vertical stack: a horizontal wrapper holding the icon, label,
 * slider or submenu buttons, then an optional separator line. It also sets the children's display
 * order. `Initialize` registers the children and subscribes to skin size changes, which resize the
 * separator. Each frame, `Update` copies the on/off state from the data onto the buttons.
 * `OnButtonClick` marks the clicked submenu entry as the selected one among its siblings.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class GUIHierarchyPopupMenuItem : GUIHierarchyGraphic
{
	/// <summary>
	/// Top-level data for this row; `InitializeHierarchy` reads its type and submenu flag.
	/// </summary>
	public GUIPopupMenuTextItemData popupMenuTextItemData;
	/// <summary>
	/// When set with a type other than None, this row is a submenu entry and its buttons follow the
	/// submenu layout and state.
	/// </summary>
	public GUIPopupMenuTextSubMenuItemData popupMenuTextSubMenuItemData;
	public GUIHierarchyPopupMenuItemButton button;
	public GUIHierarchyPopupMenuItemButton iconButton;
	public GUIHierarchyPopupMenuItemButton iconLeftButton;
	public GUIHierarchyPopupMenuItemButton iconRightButton;
	public GUIHierarchyPopupMenuItemButton labelButton;
	public GUIHierarchyPopupMenuItemButton subMenuButton;
	public GUIHierarchyElement buttonWrapper;
	public GUIHierarchyPopupMenuItemSlider slider;
	public GUIHierarchyImage separator;
	/// <summary>
	/// Read in `InitializeHierarchy`; when true, a one-unit separator is added below the buttons.
	/// </summary>
	public bool createSeparator;
	public bool visible;
	
	/// <summary>
	/// An empty string leaves the icon button's own icon id unchanged.
	/// </summary>
	public string iconId;
	
	/// <summary>
	/// Stored and returned for callers only; nothing in this class reads it.
	/// </summary>
	protected GUIHierarchyPopupMenuItem parentPopupMenuItem; 
	protected GUIHierarchyLayoutDefault layoutDefault;
	
	public GUIHierarchyPopupMenuItem()
	{
		iconId = string.Empty;
	}
	
	public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault)
	{
		layoutDefault = _layoutDefault;
	}
	
	public virtual GUIHierarchyLayoutDefault GetLayoutDefault()
	{
		return layoutDefault;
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
		// Button states are refreshed every frame, so changes to the data show up without further
		// calls.
		UpdateButtons();
		
		if (popupMenuTextItemData != (GUIPopupMenuTextItemData)null)
		{
			if (popupMenuTextItemData.popupMenuItemStruct != null)
			{
				popupMenuTextItemData.popupMenuItemStruct.Update();
			}
		}
	}

	public virtual void UpdateButtons()
	{
		UpdateButton(button);
		UpdateButton(iconButton);
		UpdateButton(iconLeftButton);
		UpdateButton(iconRightButton);
		UpdateButton(labelButton);
		UpdateButton(subMenuButton);
	}

	public virtual void UpdateButton(GUIHierarchyPopupMenuItemButton button)
	{
		if (button != null)
		{
			// Top-level rows give every button the item's single state. Submenu rows set only the
			// icon buttons, each from its own field. Label and submenu-icon buttons keep whatever
			// state they had.
			if ((popupMenuTextSubMenuItemData == null) || (popupMenuTextSubMenuItemData.submenuItemStruct.type == SubmenuItemType.None))
			{
				if (popupMenuTextItemData != null)
				{
					button.SetActiveState(popupMenuTextItemData.popupMenuItemStruct.GetState());
				}
			}
			else if (popupMenuTextSubMenuItemData != null)
			{
				switch (button.type)
				{
				case GUIHierarchyPopupMenuItemButtonType.Icon:
					button.SetActiveState(popupMenuTextSubMenuItemData.submenuItemStruct.state);
					break;
				case GUIHierarchyPopupMenuItemButtonType.IconLeft:
					button.SetActiveState(popupMenuTextSubMenuItemData.submenuItemStruct.iconLeftState);
					break;
				case GUIHierarchyPopupMenuItemButtonType.IconRight:
					button.SetActiveState(popupMenuTextSubMenuItemData.submenuItemStruct.iconRightState);
					break;
				}
			}
		}
	}

	public override bool InitializationRequirementsMet()
	{ 
		return !initialized;
	}

	public override bool ReadyToInitialize()
	{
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
		AddHierarchyElement(button);
		AddHierarchyElement(iconButton);
		AddHierarchyElement(iconLeftButton);
		AddHierarchyElement(iconRightButton);
		AddHierarchyElement(labelButton);
		AddHierarchyElement(subMenuButton);
		AddHierarchyElement(slider);
		AddHierarchyElement(separator);
		AddHierarchyElement(buttonWrapper);
		// Subscribes to skin size changes, then applies the manager's current size at once so the
		// separator is sized before any change arrives.
		manager.SetSkinSizeChangeCallbackObject(this);
		OnSkinSizeChange(manager.desiredSkinSize);
	}
	
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		
		var flag = true;
		
		// The row stacks its children vertically: the button wrapper on top, then the separator.
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		layoutGroupSettings.childAlignment = TextAnchor.UpperLeft;
		layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
		layoutGroupSettings.paddingMirror = true;
		layoutGroupSettings.childAlignmentMirror = true;
		layoutGroupSettings.childForceExpandWidth = true;
		SetVerticalLayoutGroup(layoutGroupSettings);
		
		// initialize wrapper
		if (flag && !buttonWrapper)
		{
			// Creates the wrapper only if none was assigned. The buttons and slider made below are
			// parented under it.
			buttonWrapper = manager.CreateGUIHierarchyElement("buttonWrapper", transform);
		}
		if (flag)
		{
			buttonWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			// The right padding is 4 for rows without a submenu and 0 for rows with one.
			if (popupMenuTextItemData.popupMenuItemStruct.hasSubmenu)
			{
				buttonWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
			}
			else
			{
				buttonWrapper.layoutGroupSettings.padding = new RectOffset(0, 4, 0, 0);
			}
			buttonWrapper.layoutGroupSettings.paddingMirror = true;
			buttonWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
			// Slider rows do not stretch their children vertically, so the slider keeps its own
			// 20-unit height. Other rows stretch their buttons to the full row height.
			if (popupMenuTextItemData.popupMenuItemStruct.type == PopupMenuItemType.Slider)
			{
				buttonWrapper.layoutGroupSettings.childForceExpandHeight = false;
			}
			else
			{
				buttonWrapper.layoutGroupSettings.childForceExpandHeight = true;
			}
			buttonWrapper.SetHorizontalLayoutGroup(buttonWrapper.layoutGroupSettings);
		}
		
		// initialize buttons for need cases
		if (popupMenuTextItemData != null && popupMenuTextItemData.popupMenuItemStruct != null)
		{
			// These two branches never both create buttons. This one runs only for missing or
			// None-type submenu data, and the switch below has no None case.
			if ((popupMenuTextSubMenuItemData == null) || (popupMenuTextSubMenuItemData.submenuItemStruct.type == SubmenuItemType.None))
			{
				if (popupMenuTextItemData.popupMenuItemStruct.type == PopupMenuItemType.Common)
				{
					iconButton = CreateButton(GUIHierarchyPopupMenuItemButtonType.Icon, "_iconButton");
					labelButton = CreateButton(GUIHierarchyPopupMenuItemButtonType.Label, "_labelButton");
					if (popupMenuTextItemData.popupMenuItemStruct.hasSubmenu)
					{
						subMenuButton = CreateButton(GUIHierarchyPopupMenuItemButtonType.SubmenuIcon, "_subMenuButton");
					}
				}
				// Slider rows get an icon and a slider but no label.
				if (popupMenuTextItemData.popupMenuItemStruct.type == PopupMenuItemType.Slider)
				{
					iconButton = CreateButton(GUIHierarchyPopupMenuItemButtonType.Icon, "_iconButton");
					slider = CreateSlider();
				}
			}
		}
		
		// initialize buttons for submenu cases
		if (popupMenuTextSubMenuItemData != (GUIPopupMenuTextSubMenuItemData)null)
		{
			switch (popupMenuTextSubMenuItemData.submenuItemStruct.type)
			{
			case SubmenuItemType.Common:
				iconButton = CreateButton(GUIHierarchyPopupMenuItemButtonType.Icon, "_iconButton");
				labelButton = CreateButton(GUIHierarchyPopupMenuItemButtonType.Label, "_labelButton");
				break;
			// Double-icon entries get separate left and right icon buttons. Both come before the
			// label in the display order.
			case SubmenuItemType.DoubleIcon:
				iconLeftButton = CreateButton(GUIHierarchyPopupMenuItemButtonType.IconLeft, "_iconLeftButton");
				iconRightButton = CreateButton(GUIHierarchyPopupMenuItemButtonType.IconRight, "_iconRightButton");
				labelButton = CreateButton(GUIHierarchyPopupMenuItemButtonType.Label, "_labelButton");
				break;
			case SubmenuItemType.DoubleSizedIcon:
				iconButton = CreateButton(GUIHierarchyPopupMenuItemButtonType.Icon, "_iconButton");
				labelButton = CreateButton(GUIHierarchyPopupMenuItemButtonType.Label, "_labelButton");
				break;
			}
			
			// The submenu entry with this id is switched on when it is built, so it starts out as
			// the selected one.
			if (popupMenuTextSubMenuItemData.submenuItemStruct.id == "Texts_100")
			{
				popupMenuTextSubMenuItemData.submenuItemStruct.state = true;
			}
		}
		
		// create separator
		if (createSeparator)
		{
			// The separator is one unit tall and fills the row's width. `OnSkinSizeChange` later
			// recalculates its height for the skin size.
			separator = manager.CreateGUIHierarchyImage("separator", transform, "GUI Popup Menu Separator");
			separator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			separator.layoutElementSettings.minHeight = 1;
			separator.layoutElementSettings.preferredHeight = 1;
			separator.layoutElementSettings.flexibleWidth = 1;
			separator.SetLayoutElement(separator.layoutElementSettings);
		}
		
		// Display order is: generic button, icon, left icon, right icon, label, slider, submenu
		// icon. Buttons that were not created are skipped.
		GUIHierarchyElementRectTransformOrder order;
		order = new GUIHierarchyElementRectTransformOrder();
		order.elements = new GUIHierarchyElement[0];
		
		// add buttons
		if (button != null)
		{
			order.elements = order.elements.Concat(new GUIHierarchyElement[]{button as GUIHierarchyElement}).ToArray();
			// Every button except the slider routes its clicks to this row's GameObject.
			button.SetClickCallbackObject(gameObject);
		}
		if (iconButton != null)
		{
			order.elements = order.elements.Concat(new GUIHierarchyElement[]{iconButton as GUIHierarchyElement}).ToArray();
			// The icon id is passed on only when one was set; an empty one keeps the button's
			// default.
			if (iconId != string.Empty)
			{
				iconButton.iconId = iconId;
			}
			iconButton.SetClickCallbackObject(gameObject);
		}
		if (iconLeftButton != null)
		{
			order.elements = order.elements.Concat(new GUIHierarchyElement[]{iconLeftButton as GUIHierarchyElement}).ToArray();
			iconLeftButton.SetClickCallbackObject(gameObject);
		}
		if (iconRightButton != null)
		{
			order.elements = order.elements.Concat(new GUIHierarchyElement[]{iconRightButton as GUIHierarchyElement}).ToArray();
			iconRightButton.SetClickCallbackObject(gameObject);
		}
		if (labelButton != null)
		{
			order.elements = order.elements.Concat(new GUIHierarchyElement[]{labelButton as GUIHierarchyElement}).ToArray();
			labelButton.SetClickCallbackObject(gameObject);
		}
		if (slider != null)
		{
			order.elements = order.elements.Concat(new GUIHierarchyElement[]{slider as GUIHierarchyElement}).ToArray();
		}
		if (subMenuButton != null)
		{
			order.elements = order.elements.Concat(new GUIHierarchyElement[]{subMenuButton as GUIHierarchyElement}).ToArray();
			subMenuButton.SetClickCallbackObject(gameObject);
		}
		
		AddRectTransformOrder(order);
		
		// Applies the skin size from the global settings, while `Initialize` uses the manager's
		// desired size.
		OnSkinSizeChange(kGlobals.skinSize);
		
		AddHierarchyGraphic(button);
		AddHierarchyGraphic(iconButton);
		AddHierarchyGraphic(iconLeftButton);
		AddHierarchyGraphic(iconRightButton);
		AddHierarchyGraphic(labelButton);
		AddHierarchyGraphic(slider);
		AddHierarchyGraphic(subMenuButton);
		AddHierarchyGraphic(separator);
	}

	public virtual GUIHierarchyPopupMenuItemButton CreateButton(GUIHierarchyPopupMenuItemButtonType type, string postFix)
	{
		// Parents the button under the wrapper when it exists, and otherwise directly under this
		// row.
		RectTransform rectTransform = manager.CreateUIElement("button" + postFix, buttonWrapper ? buttonWrapper.transform : transform, null);
		GUIHierarchyPopupMenuItemButton button = rectTransform.gameObject.AddComponent(typeof(GUIHierarchyPopupMenuItemButton)) as GUIHierarchyPopupMenuItemButton;
		
		// Reuses a Unity `Button` already on the object, or adds one. The transition is then set
		// to None, so the `Selectable` draws no colour or sprite change of its own.
		if (button.button == null)
		{
			button.button = (UnityEngine.UI.Button)button.gameObject.GetComponent(typeof(UnityEngine.UI.Button));
			if (!button.button)
			{
				button.button = (UnityEngine.UI.Button)button.gameObject.AddComponent(typeof(UnityEngine.UI.Button));
			}
		}
		if (button.button != null)
		{
			button.button.transition = UnityEngine.UI.Selectable.Transition.None;
		}
		
		// The button is linked back to this row and given its type before the manager is set.
		button.SetItem(this);
		button.type = type;
		button.SetManager(manager);
		
		button.SetEmptyImage(true);
		
		return button;
	}

	public virtual GUIHierarchyPopupMenuItemSlider CreateSlider()
	{
		RectTransform rectTransform = manager.CreateUIElement("slider", buttonWrapper ? buttonWrapper.transform : transform, null);
		GUIHierarchyPopupMenuItemSlider slider = rectTransform.gameObject.AddComponent(typeof(GUIHierarchyPopupMenuItemSlider)) as GUIHierarchyPopupMenuItemSlider;
		
		slider.size.x = -1;
		slider.size.y = 20;
		slider.handleWidth = 10;
		
		slider.SetItem(this);
		slider.SetManager(manager);
		
		return slider;
	}

	public virtual void SetParentPopupMenuItem(GUIHierarchyPopupMenuItem _parentPopupMenuItem)
	{
		parentPopupMenuItem = _parentPopupMenuItem;
	}

	public virtual GUIHierarchyPopupMenuItem GetParentPopupMenuItem()
	{
		return parentPopupMenuItem;
	}

	public virtual void SetIconImageData(GUIHierarchyImageData imageData)
	{
		if (iconButton && iconButton.icon)
		{
			iconButton.icon.SetImageData(imageData);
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

	public virtual void BeforeUpdateAutoLayout()
	{

	}

	public override void UpdateAutoLayout()
	{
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

	/// <summary>
	/// Maps a button type to its top-level region. All three icon types become Icon, and any
	/// unlisted type gives None.
	/// </summary>
	public virtual PopupMenuItemRegion GetPopupMenuItemRegion(GUIHierarchyPopupMenuItemButtonType type)
	{
		PopupMenuItemRegion region = PopupMenuItemRegion.None;
		
		switch (type)
		{
		case GUIHierarchyPopupMenuItemButtonType.Icon:
		case GUIHierarchyPopupMenuItemButtonType.IconLeft:
		case GUIHierarchyPopupMenuItemButtonType.IconRight:
			region = PopupMenuItemRegion.Icon;
			break;
		case GUIHierarchyPopupMenuItemButtonType.Label:
			region = PopupMenuItemRegion.Label;
			break;
		case GUIHierarchyPopupMenuItemButtonType.SubmenuIcon:
			region = PopupMenuItemRegion.SubmenuIcon;
			break;
		}
		
		return region;
	}

	/// <summary>
	/// Unlike the top-level mapping, this keeps the left and right icons apart. A submenu-icon or
	/// unlisted type gives None.
	/// </summary>
	public virtual SubmenuItemRegion GetSubmenuItemRegion(GUIHierarchyPopupMenuItemButtonType type)
	{
		SubmenuItemRegion region = SubmenuItemRegion.None;
		
		switch (type)
		{
		case GUIHierarchyPopupMenuItemButtonType.Icon:
			region = SubmenuItemRegion.Icon;
			break;
		case GUIHierarchyPopupMenuItemButtonType.IconLeft:
			region = SubmenuItemRegion.IconLeft;
			break;
		case GUIHierarchyPopupMenuItemButtonType.IconRight:
			region = SubmenuItemRegion.IconRight;
			break;
		case GUIHierarchyPopupMenuItemButtonType.Label:
			region = SubmenuItemRegion.Label;
			break;
		}
		
		return region;
	}

	public override void OnSkinSizeChange(float skinSize)
	{
		if (separator != null)
		{
			// The minimum height is the floored skin size divided by the skin size, and the
			// preferred height is one divided by it. For example, a skin size of 2.5 gives a floor
			// of 2, a minimum of 0.8 and a preferred height of 0.4.
			float fltOne = Mathf.Floor(skinSize);
			separator.layoutElementSettings.minHeight = fltOne / skinSize;
			separator.layoutElementSettings.preferredHeight = 1F / skinSize;
			separator.layoutElementSettings.forcePixelValue = true;
			separator.SetLayoutElement(separator.layoutElementSettings);
		}
	}
	
	public virtual void OnButtonClick(object[] @params)
	{
		// The parameters are expected as the pointer event at index 0 and the clicked button at
		// index 1.
		PointerEventData eventData = @params[0] as PointerEventData;
		GUIHierarchyButton button = @params[1] as GUIHierarchyButton;
		
		if (popupMenuTextItemData != null)
		{
			// Works like a radio group. Each sibling submenu entry is set on exactly when its id
			// equals this row's id, and all others are set off. Null entries are skipped, and
			// nothing changes when this row has no submenu data.
			for (int i = 0; i < popupMenuTextItemData.subMenuItems.Length; i++)
			{
				if (popupMenuTextItemData.subMenuItems[i] != null && popupMenuTextItemData.subMenuItems[i].submenuItemStruct != null &&
				    popupMenuTextSubMenuItemData != null && popupMenuTextSubMenuItemData.submenuItemStruct != null)
				{
					popupMenuTextItemData.subMenuItems[i].submenuItemStruct.state = popupMenuTextItemData.subMenuItems[i].submenuItemStruct.id == popupMenuTextSubMenuItemData.submenuItemStruct.id;
				}
			}
		}
	}
}
