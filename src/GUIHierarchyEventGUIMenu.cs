/*
 * Builds and runs a vertical menu of rows from an EventGUIMenuData. Setting up the hierarchy
 * creates one GUIHierarchyEventGUIMenuItem per entry in menuItemsOrder, wires each row to this
 * menu and to the shared GUIHierarchyEventGUI, and keeps the rows in menuItems. Every row button
 * reports clicks to this object's GameObject, where OnButtonClick finds the row by comparing
 * RectTransforms and forwards the click to the menu data, a sub menu or another menu. UpdateMenu
 * hides rows with empty label text and shows them again once text appears. UpdateEndSeparators
 * then sets which rows and separators are active, and it also runs before each auto layout pass.
 */
using UnityEngine.UI;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;
using Boo.Lang;

[Serializable]
public class GUIHierarchyEventGUIMenu : GUIHierarchyWindowContent
{
	public EventGUIMenuData menuData;
	/// <summary>
	/// Rows in creation order, which follows menuData.menuItemsOrder rather than
	/// menuData.menuItems; it starts empty and is replaced by a one-longer array for each created
	/// row.
	/// </summary>
	public GUIHierarchyEventGUIMenuItem[] menuItems = new GUIHierarchyEventGUIMenuItem[0];
	
	/// <summary>
	/// Working references for the row being built in CreateMenuItems; after that loop they point at
	/// the last row created.
	/// </summary>
	protected GUIHierarchyEventGUIMenuItem menuItem;
	protected RectTransform menuItemRectTransform;
	protected GUIHierarchyEventGUI guiHierarchyEventGUI;
	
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
	
	/// <summary>
	/// Keeps each row's hidden flag in step with its label text: empty text sets hidden, non-empty
	/// text on a hidden row clears it. Separators are recomputed only when at least one flag
	/// changed, so a frame with no changes does no SetActive work.
	/// </summary>
	public virtual void UpdateMenu()
	{
		int num;
		num = 0;
		bool flag;
		flag = false;
		num = 0;
		while (num < menuItems.Length)
		{
			if (menuItems[num].labelButton.label.label.GetText() == string.Empty)
			{
				if (!menuItems[num].menuItemData.settings.hidden)
				{
					menuItems[num].menuItemData.settings.hidden = true;
					flag = true;
				}
			}
			// This cannot undo the branch above in the same pass, because that branch only runs
			// when the text is empty.
			if (menuItems[num].menuItemData.settings.hidden && menuItems[num].labelButton.label.label.GetText() != string.Empty)
			{
				menuItems[num].menuItemData.settings.hidden = false;
				flag = true;
			}
			num += 1;
		}
		if (flag)
		{
			UpdateEndSeparators();
		}
	}
	
	/// <summary>
	/// True only until initialized is set, so this content initializes once.
	/// </summary>
	public override bool InitializationRequirementsMet()
	{
		return !initialized;
	}
	
	public override bool ReadyToInitialize()
	{
		bool result;
		result = InitializationAllowed();
		if (result)
		{
			result = InitializationRequirementsMet();
		}
		return result;
	}
	
	public override void Initialize()
	{
		base.Initialize();
		// SetGUIHierarchyEventGUI must have been called first, otherwise this registration has no
		// target.
		guiHierarchyEventGUI.RegisterContent(this);
	}
	
	public override void SetContentActive()
	{
		base.SetContentActive();
		// The title is read from the menu data each time this menu becomes the active content, so
		// it reflects the data at that moment.
		guiHierarchyEventGUI.SetTitle(menuData.GetTitle());
	}
	
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		// Rows stack vertically and stay centered; childForceExpandWidth is off so each row's own
		// layout element decides its width.
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
		layoutGroupSettings.childAlignmentMirror = true;
		layoutGroupSettings.childForceExpandWidth = false;
		SetVerticalLayoutGroup(layoutGroupSettings);
		// Height follows the rows' combined preferred size while width stays with the parent, so
		// the menu grows as rows are added or shown.
		contentSizeFitter = (ContentSizeFitter)gameObject.AddComponent(typeof(ContentSizeFitter));
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
		CreateMenuItems();
	}
	
	public virtual void CreateMenuItems()
	{
		// The loop stops at the shorter of the two arrays; menuItemsOrder[i] is an index into
		// menuData.menuItems, which lets the display order differ from the data order.
		for (int i = 0; i < menuData.menuItems.Length && i < menuData.menuItemsOrder.Length; i++)
		{
			// The element name is "button_" + i + "_" + id; for example, i = 2 with an entry whose
			// id is "save" gives "button_2_save".
			menuItemRectTransform = manager.CreateUIElement(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("button_", (object)i), "_"), menuData.menuItems[menuData.menuItemsOrder[i]].id), rectTransform, null);
			menuItem = (GUIHierarchyEventGUIMenuItem)menuItemRectTransform.gameObject.AddComponent(typeof(GUIHierarchyEventGUIMenuItem));
			menuItem.menuItemData = menuData.menuItems[menuData.menuItemsOrder[i]];
			// The separator flag, gap, data and both references are set before Initialize, because
			// the row's hierarchy setup reads them to build its buttons and separator.
			menuItem.useSeparator = menuData.settings.useSeparator;
			menuItem.buttonGap = menuData.settings.buttonGap;
			menuItem.SetManager(manager);
			menuItem.SetEmptyImage(true);
			menuItem.SetGUIHierarchyEventGUI(guiHierarchyEventGUI);
			menuItem.SetGUIHierarchyEventGUIMenu(this);
			guiHierarchyEventGUI.AddGraphicException(menuItem);
			menuItem.Initialize();
			AddHierarchyElement(menuItem);
			AddHierarchyGraphic(menuItem);
			// The row's separator is a sibling in this menu, not a child of the row, so it is
			// registered here as a separate graphic.
			AddHierarchyGraphic(menuItem.endSeparator);
			// Only rows whose data enables a sub menu are handed to the shared GUI as sub menu
			// owners.
			if (menuItem.menuItemData.settings.subMenuSettings.enabled)
			{
				guiHierarchyEventGUI.AddSubMenu(menuItem);
			}
			menuItems = (GUIHierarchyEventGUIMenuItem[])RuntimeServices.AddArrays(typeof(GUIHierarchyEventGUIMenuItem), menuItems, new GUIHierarchyEventGUIMenuItem[]
			{
				menuItem
			});
		}
	}
	
	public override void SetManager(GUIHierarchyManager _manager)
	{
		manager = _manager;
		SetManager();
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
		// Separators and row activity are settled before the base layout runs, so the layout
		// measures only rows that are currently active.
		UpdateEndSeparators();
		base.UpdateAutoLayout();
	}
	
	/// <summary>
	/// Walks the rows from last to first, with flag2 recording whether a visible row has been seen
	/// below the current one. A row's separator is on only when a visible row follows it, so the
	/// last visible row and any hidden rows after it get none. For example, with rows A, B, C and C
	/// hidden: C's separator is off, B's is off and flag2 becomes true, and A's is on.
	/// </summary>
	public virtual void UpdateEndSeparators()
	{
		bool flag;
		flag = true;
		int i;
		i = 0;
		bool flag2;
		flag2 = false;
		bool flag3;
		flag3 = false;
		i = menuItems.Length - 1;
		while (i >= 0)
		{
			// SetActive is called only when the active state actually differs from the hidden
			// flag.
			if (!menuItems[i].menuItemData.settings.hidden)
			{
				if (!menuItems[i].gameObject.activeSelf)
				{
					menuItems[i].gameObject.SetActive(true);
					flag3 = true;
				}
			}
			else if (menuItems[i].gameObject.activeSelf == flag)
			{
				menuItems[i].gameObject.SetActive(false);
				flag3 = true;
			}
			if (menuItems[i].endSeparator != null)
			{
				if (flag2)
				{
					menuItems[i].endSeparator.gameObject.SetActive(true);
				}
				else
				{
					menuItems[i].endSeparator.gameObject.SetActive(false);
					if (!menuItems[i].menuItemData.settings.hidden)
					{
						flag2 = true;
					}
				}
			}
			else
			{
				// A row built without a separator is logged and skipped here rather than stopping
				// the pass.
				Debug.Log("menuItems[i].endSeparator == null");
			}
			i += -1;
		}
	}
	
	public override void LateUpdateAutoLayout()
	{
		base.LateUpdateAutoLayout();
	}
	
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}
	
	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}
	
	public virtual void SetGUIHierarchyEventGUI(GUIHierarchyEventGUI _guiHierarchyEventGUI)
	{
		guiHierarchyEventGUI = _guiHierarchyEventGUI;
	}
	
	/// <summary>
	/// params[0] is the pointer event and params[1] is the clicked GUIHierarchyButton. Each is
	/// coerced through the Boo runtime when it is not already of that type.
	/// </summary>
	public virtual void OnButtonClick(object[] @params)
	{
		System.Object o;
		o = @params[0];
		if (!(o is PointerEventData))
		{
			o = RuntimeServices.Coerce(o, typeof(PointerEventData));
		}
		PointerEventData pointerEventData;
		pointerEventData = (PointerEventData)o;
		System.Object o2;
		o2 = @params[1];
		if (!(o2 is GUIHierarchyButton))
		{
			o2 = RuntimeServices.Coerce(o2, typeof(GUIHierarchyButton));
		}
		GUIHierarchyButton guiHierarchyButton;
		guiHierarchyButton = (GUIHierarchyButton)o2;
		int num;
		num = 0;
		int num2;
		num2 = 0;
		num = 0;
		// The search checks every button of every row and does not stop at the first match.
		while (num < menuItems.Length)
		{
			if (menuItems[num].iconButton != null)
			{
				if (menuItems[num].iconButton.rectTransform == guiHierarchyButton.rectTransform)
				{
					menuData.DoButtonClick(menuItems[num].menuItemData);
				}
			}
			if (menuItems[num].labelButton != null)
			{
				if (menuItems[num].labelButton.rectTransform == guiHierarchyButton.rectTransform)
				{
					menuData.DoButtonClick(menuItems[num].menuItemData);
				}
			}
			if (menuItems[num].subMenuButton != null)
			{
				if (menuItems[num].subMenuButton.rectTransform == guiHierarchyButton.rectTransform)
				{
					guiHierarchyEventGUI.ShowSubMenu(menuItems[num]);
				}
			}
			EventGUIMenuData eventGUIMenuData;
			eventGUIMenuData = null;
			EventGUIMenuItemData eventGUIMenuItemData;
			eventGUIMenuItemData = null;
			num2 = 0;
			while (num2 < menuItems[num].secondaryFunctionIcons.Length)
			{
				// A secondary icon at index num2 acts on the menu named by the function at the
				// same index, through the shared GUI's menu list. It passes this row's item data,
				// then sets the icon's active state to the opposite of the item's active flag
				// after the click.
				if (menuItems[num].secondaryFunctionIcons[num2].rectTransform == guiHierarchyButton.rectTransform)
				{
					eventGUIMenuData = guiHierarchyEventGUI.menu[menuItems[num].secondaryFunctions[num2].targetMenuIndex].menuData;
					eventGUIMenuItemData = menuItems[num].menuItemData;
					eventGUIMenuData.DoButtonClick(eventGUIMenuItemData);
					guiHierarchyButton.SetActiveState(!eventGUIMenuItemData.active);
				}
				num2 += 1;
			}
			num += 1;
		}
	}
}
