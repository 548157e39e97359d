/*
 * Builds a menu window from an array of EventGUIMenuData. InitializeHierarchy stacks one
 * GUIHierarchyEventGUIMenu per entry in a vertical layout and activates the one at menuIndex.
 * Submenus are further instances of this class that AddSubMenu creates beside this window, each
 * fed the data of one of this window's menus and linked back through parentEventGUI and
 * parentEventGUIItem. Initialization waits until SetMenuData has been called. Hiding, content
 * changes and dragging close the submenus, and ShowSubMenu opens one submenu while hiding the
 * rest.
 */
using UnityEngine;
using UnityEngine.Events;
using LitJson;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class GUIHierarchyEventGUI : GUIHierarchyWindow
{
    /// <summary>
    /// Raw data for the menus; CreateMenu builds one menu component per entry.
    /// </summary>
    public EventGUIMenuData[] menuData;

    public GUIHierarchyEventGUIMenu[] menu;

    /// <summary>
    /// Submenu windows created by AddSubMenu, kept so they can be added to the hierarchy, shown and
    /// hidden together.
    /// </summary>
    public GUIHierarchyEventGUI[] subMenus;

    /// <summary>
    /// Index of the menu to activate; values at or beyond menu.Length are stored but activate
    /// nothing.
    /// </summary>
    public int menuIndex;

    public GUIHierarchyEventGUI parentEventGUI;

    public GUIHierarchyEventGUIMenuItem parentEventGUIItem;

    private bool menuDataSet;

    private bool menuDataCreated;
    
    /// <summary>
    /// Empty arrays let the loops and Length checks run before any data or submenu exists.
    /// </summary>
    public GUIHierarchyEventGUI()
    {
        menuData = new EventGUIMenuData[0];
        menu = new GUIHierarchyEventGUIMenu[0];
        subMenus = new GUIHierarchyEventGUI[0];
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
        UpdateMenus();
    }
    
    public virtual void UpdateMenus()
    {
        int i;
        for (i = (0); i < menu.Length; i++)
        {
            menu[i].UpdateMenu();
        }
    }
    
    public override void GetElementImageSettings()
    {
        // A submenu, which has a parent item, gets the Panel type and the root window gets Header;
        // both are chosen before base.GetElementImageSettings runs.
        if (parentEventGUIItem != null)
        {
            windowType = WindowType.Panel;
        }
        else
        {
            windowType = WindowType.Header;
        }
        base.GetElementImageSettings();
    }
    
    public override bool InitializationRequirementsMet()
    {
        return !initialized;
    }
    
    public override bool ReadyToInitialize()
    {
        bool result = InitializationAllowed();
        if (result == true)
        {
            result = InitializationRequirementsMet();
        }
        if (result == true)
        {
            // Besides the usual checks, initialization waits until SetMenuData has been called,
            // even if it was given an empty array.
            result = menuDataSet;
        }
        return result;
    }
    
    public override void Initialize()
    {
        base.Initialize();
        int i;
        // Submenus created before initialization are added to the hierarchy here.
        for (i = (0); i < subMenus.Length; i++)
        {
            AddHierarchyElement(subMenus[i]);
        }
    }
    
    public override void InitializeCustomWindow()
    {
        base.InitializeCustomWindow();
    }
    
    public override void SetupContentWrapperPadding()
    {
        // RectOffset takes left, right, top and bottom in that order, so menus get 5 units of
        // space above and below and none at the sides.
        contentWrapperPadding = new RectOffset(0, 0, 5, 5);
    }
    
    public override void InitializeHierarchy()
    {
        base.InitializeHierarchy();
        contentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // Forcing child width makes each menu stretch to the wrapper's width in the vertical
        // stack.
        contentWrapper.layoutGroupSettings.childForceExpandWidth = true;
        contentWrapper.SetVerticalLayoutGroup(contentWrapper.layoutGroupSettings);
        CreateMenu();
        if (menuIndex < menu.Length)
        {
            menu[menuIndex].SetContentActive();
        }
    }
    
    public override void UpdateSprite()
    {
        base.UpdateSprite();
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
        base.UpdateAutoLayout();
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
    
    public override void StartContentChange()
    {
        base.StartContentChange();
    }
    
    public override void DoContentChange()
    {
        base.DoContentChange();
        HideSubmenus();
    }
    
    public override void EndContentChange()
    {
        base.EndContentChange();
    }
    
    public virtual void SetMenuIndex(int _menuIndex)
    {
        menuIndex = _menuIndex;
        if (menuIndex < menu.Length)
        {
            menu[menuIndex].SetContentActive();
        }
    }
    
    public virtual void SetMenuData(EventGUIMenuData[] _menu)
    {
        menuDataSet = true;
        menuData = _menu;
        // If the window is already initialized and has no menus, they are built now; otherwise
        // InitializeHierarchy builds them.
        if (initialized == true && menu.Length == 0)
        {
            CreateMenu();
            menuDataCreated = true;
        }
    }
    
    public virtual GUIHierarchyEventGUIMenu CreateMenu()
    {
        int i;
        // Menus are named menu_0, menu_1 and so on and are appended to the existing array; all are
        // created before any is initialized.
        for (i = (0); i < menuData.Length; i++)
        {
            menu = ((GUIHierarchyEventGUIMenu[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyEventGUIMenu), menu, new GUIHierarchyEventGUIMenu[] {CreateMenu(Boo.Lang.Runtime.RuntimeServices.op_Addition("menu_", i), contentWrapper.rectTransform, menuData[i])})));
        }
        for (i = (0); i < menuData.Length; i++)
        {
            menu[i].Initialize();
        }
        return null;
    }
    
    public virtual GUIHierarchyEventGUIMenu CreateMenu(string name, Transform parent, EventGUIMenuData menuData)
    {
        RectTransform rectTransform = manager.CreateUIElement(name, parent, null);
        GUIHierarchyEventGUIMenu result = ((GUIHierarchyEventGUIMenu) rectTransform.gameObject.AddComponent(typeof(GUIHierarchyEventGUIMenu)));
        result.SetManager(manager);
        result.menuData = menuData;
        result.SetGUIHierarchyEventGUI(this);
        // Each menu is registered both as a hierarchy element and as a graphic exception of this
        // window.
        AddHierarchyElement(result);
        AddGraphicException(result);
        return result;
    }
    
    public virtual GUIHierarchyEventGUI AddSubMenu(GUIHierarchyEventGUIMenuItem menuItem)
    {
        // Created under this window's parent rather than inside it, so the submenu is a separate
        // sibling window named after this object and the item's id.
        RectTransform rectTransform = manager.CreateUIElement(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, "_subMenu_"), menuItem.menuItemData.id), transform.parent, null);
        GUIHierarchyEventGUI result = ((GUIHierarchyEventGUI) rectTransform.gameObject.AddComponent(typeof(GUIHierarchyEventGUI)));
        result.width = 200;
        result.widthReference = GUIHierarchyWindowSizeReference.Window;
        result.height = 10;
        result.closable = false;
        result.horizontalAlign = HorizontalAlign.None;
        result.verticalAlign = VerticalAlign.None;
        result.windowType = WindowType.Panel;
        result.parentEventGUI = this;
        result.parentEventGUIItem = menuItem;
        result.SetManager(manager);
        // Starts concealed and shares this window's virtual screen and canvas, so it stays hidden
        // until shown, e.g. through ShowSubMenu.
        result.ConcealHierarchy();
        result.SetVirtualScreen(virtualScreen);
        result.CreatePositionAnchor();
        result.UpdatePositionAnchor();
        // The submenu's single menu reuses the data of this window's menu at the index named in
        // the item's subMenuSettings.
        result.SetMenuData(new EventGUIMenuData[] {menu[menuItem.menuItemData.settings.subMenuSettings.index].menuData});
        result.SetWindowCanvas(windowCanvas);
        subMenus = ((GUIHierarchyEventGUI[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyEventGUI), subMenus, new GUIHierarchyEventGUI[] {result})));
        k.events.AddToReceivers(result.gameObject, MessageSendingMethod.Send, false);
        return result;
    }
    
    public override void Hide()
    {
        base.Hide();
        HideSubmenus();
    }
    
    public virtual void HideSubmenus()
    {
        int i;
        for (i = (0); i < subMenus.Length; i++)
        {
            subMenus[i].Hide();
        }
    }
    
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        // Dragging moves the window, so open submenus, which were placed against its items, are
        // closed.
        OnGraphicFramePositionChange();
    }
    
    public override void OnGraphicFramePositionChange()
    {
        base.OnGraphicFramePositionChange();
        int i;
        for (i = (0); i < subMenus.Length; i++)
        {
            if (subMenus[i].IsActive() == true)
            {
                subMenus[i].Hide();
            }
        }
    }
    
    /// <summary>
    /// Shows the first submenu opened by this item; with no match, nothing changes.
    /// </summary>
    public virtual void ShowSubMenu(GUIHierarchyEventGUIMenuItem menuItem)
    {
        int i;
        for (i = (0); i < subMenus.Length; i++)
        {
            if (subMenus[i].parentEventGUIItem == menuItem)
            {
                ShowSubMenu(subMenus[i]);
                break;
            }
        }
    }
    
    /// <summary>
    /// Opens the given submenu if it is closed and hides every other one; if it is already open it
    /// is hidden too, so repeated calls toggle it. Before showing, it is anchored to the world rect
    /// of the item that opened it.
    /// </summary>
    public virtual void ShowSubMenu(GUIHierarchyEventGUI subMenu)
    {
        int i;
        for (i = (0); i < subMenus.Length; i++)
        {
            if (subMenus[i] == subMenu && subMenus[i].IsActive() == false)
            {
                if (subMenus[i].parentEventGUIItem != null)
                {
                    Rect worldRect = GetWorldRect(subMenus[i].parentEventGUIItem);
                    subMenus[i].SetAnchorRect(worldRect);
                    subMenus[i].SetPositionByAnchor();
                }
                subMenus[i].Show();
            }
            else
            {
                subMenus[i].Hide();
            }
        }
    }
}
