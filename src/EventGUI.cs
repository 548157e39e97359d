/*
 * Drives a Unity menu window that shows one of several menus, where each item carries an active
 * flag that clicks toggle and that fires enable or disable events, a link or a handler message
 * when it changes. In play mode, Awake creates one child panel per submenu depth, Start loads
 * labels from the language XML, sets initial item states and registers the panels, and each frame
 * Content calls DrawMenuContent for the menu at menuIndex to draw buttons, flip flags and open or
 * close depth panels. Update then compares each item's active with lastActive, pushes the state
 * down to submenu items and calls StartEvent once activeChangeDelay has passed. Changing menuIndex
 * is picked up by the next Update, which runs OnGUIMenuChange. Outside play mode, Update instead
 * loads an XML file through a coroutine and builds empty menu and item entries from it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Boo.Lang.Runtime;
using Boo.Lang;

[Serializable]
[ExecuteInEditMode]
public class EventGUI : kWindow
{
	/// <summary>
	/// Static, so one value is shared by every instance, and NonSerialized keeps it out of Unity's
	/// saved component data.
	/// </summary>
	[NonSerialized]
	public static string version = "1.0.12";
	
	/// <summary>
	/// Items refer to other menus by position in this array (subMenuSettings.index,
	/// targetMenuIndex), so reordering or removing menus changes what those links point to. The
	/// edit-mode branch of Update fills it only while it is empty.
	/// </summary>
	public EventGUIMenuData[] menu = new EventGUIMenuData[1];
	
	/// <summary>
	/// Selects the menu that Content draws. Update compares it with lastMenuIndex, so a new value,
	/// whether set directly or through SetMenuIndex, takes effect on the next Update.
	/// </summary>
	public int menuIndex;
	
	/// <summary>
	/// Picks the child of the XML root that holds this window's menus; each menu's own xmlChildNum
	/// then picks a child under that node.
	/// </summary>
	public int xmlChildNum;
	
	/// <summary>
	/// Assigned as the settings of each menu that the edit-mode branch of Update builds from XML.
	/// </summary>
	[HideInInspector]
	public EventGUIMenuSettingsData initMenuSettings = new EventGUIMenuSettingsData();
	
	[HideInInspector]
	public EventGUIMenuItemSettingsData initMenuItemSettings = new EventGUIMenuItemSettingsData();

	/// <summary>
	/// Once this holds children, the edit-mode branch of Update stops loading and builds menus and
	/// labels from it.
	/// </summary>
	[HideInInspector]
	public XMLNode editorXMLNode;
	
	/// <summary>
	/// Seconds an item's new active state must stand before Update fires it. Example: a click at
	/// Time.time 10.0 with a delay of 0.5 fires on the first frame where Time.time exceeds 10.5.
	/// </summary>
	[HideInInspector]
	public float activeChangeDelay;
	
	/// <summary>
	/// Empty means no load has been started or the last one failed, "loading" marks a request in
	/// progress, and any other value is the downloaded XML text.
	/// </summary>
	private string editorXMLString = string.Empty;
	
	/// <summary>
	/// Starts at 0, so a menuIndex that differs from 0 when play begins also triggers
	/// OnGUIMenuChange in the first Update.
	/// </summary>
	private int lastMenuIndex;
	
	/// <summary>
	/// Item of the current menu that DeactivateMenuItemByLinkId turns back on in menus with
	/// preserved states; -1 means there is none.
	/// </summary>
	private int lastActiveIndex = -1;
	
	private kXML editorXML;
	
	/// <summary>
	/// One panel per submenu depth, with the array position equal to the depth stored in
	/// subMenuSettings.depth.
	/// </summary>
	private EventGUIPanel[] eventGUIPanels = new EventGUIPanel[0];
	
	private XMLNode rootNode;
	
	/// <summary>
	/// Captured in Awake together with the horizontal value below; OnGUIMenuChange restores both
	/// when the new menu sets no alignment of its own.
	/// </summary>
	private VerticalAlign originalVerticalAlign = VerticalAlign.None;
	
	private HorizontalAlign originalHorizontalAlign = HorizontalAlign.None;
	
	/// <summary>
	/// Label given to items that find no matching XML entry.
	/// </summary>
	private string NO_NAME = "?";
	
	/// <summary>
	/// Makes OnEnable run OnGUIMenuChange only on the first enable in play mode, so later
	/// re-enables keep the current item states.
	/// </summary>
	private bool enabledFirst;
	
	/// <summary>
	/// Set by LockButtons; while true, DrawMenuContent still draws every button but ignores clicks
	/// on them.
	/// </summary>
	private bool buttonsLocked;
	
	/// <summary>
	/// Loaded by OnSkinChanged and drawn beside items that have a link id.
	/// </summary>
	private Texture2D linkTexture;
	
	/// <summary>
	/// Both sizes start at 25 but are rewritten by DrawMenuContent from each icon it draws, so
	/// width measurements taken before drawing use the values left by the last drawn icon.
	/// </summary>
	private float iconHeight = 25f;
	
	private float iconWidth = 25f;
	
	protected GUIHierarchyEventGUI guiHierarchyEventGUI;
	
	/// <summary>
	/// Screen x positions worked out by ShowPanel for a submenu panel on the left or right of its
	/// parent, and the one it chose.
	/// </summary>
	private int usedPosXLeft;
	
	private int usedPosXRight;
	
	private int usedPosX;
	
	/// <summary>
	/// Both flags are recomputed by ShowPanel each time it places a panel.
	/// </summary>
	private bool haveSpaceOnRight = true;
	
	private bool haveSpaceOnLeft = true;
	
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset. The menu change step
	/// runs only in play mode, because it hides panels and reads menu[menuIndex].
	/// </summary>
	public virtual void Reset()
	{
		closable = false;
		titleAlign = WindowTitleAlign.Center;
		iconType = WindowIconType.Eye;
		if (Application.isPlaying)
		{
			OnGUIMenuChange();
		}
	}
	
	/// <summary>
	/// Panels are created here, before Start registers them. The alignment is saved before
	/// OnGUIMenuChange can overwrite it with a menu's own alignment.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		if (Application.isPlaying)
		{
			InitPanels(GetSubMenuDepth());
			originalVerticalAlign = verticalAlign;
			originalHorizontalAlign = horizontalAlign;
		}
		else
		{
			UpdateDeprecated();
		}
	}
	
	/// <summary>
	/// For every non-null menu, moves any events in an item's onDisbale array into onDisable and
	/// leaves onDisbale empty. Items whose onDisbale is already empty keep their onDisable.
	/// </summary>
	public virtual void UpdateDeprecated()
	{
		int i = default(int);
		int j = default(int);
		i = 0;
		while (i < menu.Length)
		{
			if (!RuntimeServices.EqualityOperator(menu[i], null))
			{
				j = 0;
				while (j < menu[i].menuItems.Length)
				{
					if (menu[i].menuItems[j].onDisbale.Length > 0)
					{
						menu[i].menuItems[j].onDisable = menu[i].menuItems[j].onDisbale;
						menu[i].menuItems[j].onDisbale = new TemplateEvent[0];
					}
					j++;
				}
			}
			i++;
		}
	}
	
	/// <summary>
	/// Any alignment other than Right, including Center and None, is stored as Left.
	/// </summary>
	public virtual void AddSecondaryFunction(int menuIndex, int itemIndex, Texture2D enabledIcon, Texture2D disabledIcon, HorizontalAlign align, int targetMenuIndex)
	{
		if (align != HorizontalAlign.Right)
		{
			align = HorizontalAlign.Left;
		}
		menu[menuIndex].AddSecondaryFunction(itemIndex, enabledIcon, disabledIcon, align, targetMenuIndex);
	}
	
	/// <summary>
	/// Gives every item of one menu the same pair of icons.
	/// </summary>
	public virtual void AddSecondaryFunction(int menuIndex, Texture2D enabledIcon, Texture2D disabledIcon, HorizontalAlign align, int targetMenuIndex)
	{
		int i = default(int);
		i = 0;
		while (i < menu[menuIndex].menuItems.Length)
		{
			AddSecondaryFunction(menuIndex, i, enabledIcon, disabledIcon, align, targetMenuIndex);
			i++;
		}
	}
	
	/// <summary>
	/// Uses each item's own icon for both the enabled and the disabled state.
	/// </summary>
	public virtual void AddSecondaryFunction(int menuIndex, HorizontalAlign align, int targetMenuIndex)
	{
		int i = default(int);
		i = 0;
		while (i < menu[menuIndex].menuItems.Length)
		{
			AddSecondaryFunction(menuIndex, i, menu[menuIndex].menuItems[i].settings.icon, menu[menuIndex].menuItems[i].settings.icon, align, targetMenuIndex);
			i++;
		}
	}
	
	/// <summary>
	/// Walks submenu links level by level, writes each linking item's level into
	/// subMenuSettings.depth, and returns how many levels exist, which Awake uses as the panel
	/// count. Example: menu 0 has an item opening menu 1, and menu 1 has an item opening menu 2.
	/// Pass 0 visits all menus and finds both links, so depth becomes 1. Pass 1 visits menus 1 and
	/// 2 and finds menu 1's link, setting its depth to 1, so depth becomes 2. Pass 2 visits menu 2,
	/// finds nothing and stops, so the result is 2.
	/// </summary>
	public virtual int GetSubMenuDepth()
	{
		int depth = 0;
		int maxDepth = 10;
		int menuI = default(int);
		int itemI = default(int);
		int depthI = default(int);
		int menuDependencyI = default(int);
		int[] dependentMenus = new int[0];
		menuI = 0;
		while (menuI < menu.Length)
		{
			// Every menu starts in the first pass, so an item's depth is first set to 0 and later
			// passes raise it when the item's menu is itself reached through a submenu.
			dependentMenus = (int[])(object)RuntimeServices.AddArrays(typeof(int), (Array)dependentMenus, (Array)new int[] { menuI });
			menuI++;
		}
		depthI = 0;
		// The cap of 10 passes ends the walk even when links form a cycle, such as a menu opening
		// itself, which would otherwise find links on every pass.
		while (depthI < maxDepth)
		{
			bool menusFound = false;
			int[] _dependentMenus = new int[0];
			menuDependencyI = 0;
			while (menuDependencyI < dependentMenus.Length)
			{
				menuI = dependentMenus[menuDependencyI];
				itemI = 0;
				while (itemI < menu[menuI].menuItems.Length)
				{
					if (menu[menuI].menuItems[itemI].settings.subMenuSettings.enabled)
					{
						menu[menuI].menuItems[itemI].settings.subMenuSettings.depth = depth;
						_dependentMenus = (int[])(object)RuntimeServices.AddArrays(typeof(int), (Array)_dependentMenus, (Array)new int[] { menu[menuI].menuItems[itemI].settings.subMenuSettings.index });
						menusFound = true;
					}
					itemI++;
				}
				menuDependencyI++;
			}
			if (menusFound)
			{
				depth++;
				dependentMenus = _dependentMenus;
			}
			else
			{
				break;
			}
			depthI++;
		}
		return depth;
	}
	
	/// <summary>
	/// The order matters. Labels and item order must exist before OnGUIStart sets states, and the
	/// panels created in Awake are registered only here.
	/// </summary>
	public virtual void Start()
	{
		if (Application.isPlaying)
		{
			LoadkXMLData();
			OnGUIStart();
			PreparePanels();
		}
	}
	
	/// <summary>
	/// Each panel starts disabled and takes this window's width. Appending keeps a panel's array
	/// position equal to the depth it serves.
	/// </summary>
	public virtual void InitPanels(int panelCount)
	{
		int i = default(int);
		i = 0;
		while (i < panelCount)
		{
			GameObject panelGOj = new GameObject(RuntimeServices.op_Addition("eventGUIPanel", i));
			panelGOj.transform.parent = transform;
			panelGOj.transform.position = Vector3.zero;
			panelGOj.AddComponent(typeof(EventGUIPanel));
			EventGUIPanel panel = (EventGUIPanel)panelGOj.GetComponent(typeof(EventGUIPanel));
			panel.enabled = false;
			panel.closable = false;
			panel.draggable = true;
			panel.width = width;
			panel.Initialize();
			eventGUIPanels = (EventGUIPanel[])RuntimeServices.AddArrays(typeof(EventGUIPanel), (Array)eventGUIPanels, (Array)new EventGUIPanel[] { panel });
			i++;
		}
	}
	
	/// <summary>
	/// Adds each panel to kWindowManager.windows, with internalId set to its position in that
	/// array, then binds it to this window through InitPanel.
	/// </summary>
	public virtual void PreparePanels()
	{
		int i = default(int);
		i = 0;
		while (i < eventGUIPanels.Length)
		{
			kCustomWindow panel = eventGUIPanels[i];
			panel.id = eventGUIPanels[i].GetClassName();
			panel.internalId = kWindowManager.windows.Length;
			kWindowManager.windows = (kCustomWindow[])RuntimeServices.AddArrays(typeof(kCustomWindow), (Array)kWindowManager.windows, (Array)new kCustomWindow[] { panel });
			eventGUIPanels[i].InitPanel(this);
			i++;
		}
	}
	
	/// <summary>
	/// Opens the panel for one depth next to the parent window, showing the submenu of the given
	/// item. If that panel is hidden or shows another menu, expanded flags are cleared for the
	/// menus shown at that depth and below, and deeper panels are hidden, so no stale branch stays
	/// open. The call does nothing when no panel exists for the depth.
	/// </summary>
	public virtual void ShowPanel(Rect parentRect, int height, int menuIndex, int menuItemIndex, int _depth)
	{
		int i = default(int);
		int j = default(int);
		int borderMargin = -3;
		int subMenuIndex = menu[menuIndex].menuItems[menuItemIndex].settings.subMenuSettings.index;
		if (eventGUIPanels.Length > _depth && eventGUIPanels[_depth])
		{
			if (!eventGUIPanels[_depth].enabled || eventGUIPanels[_depth].menuIndex != subMenuIndex)
			{
				i = _depth;
				while (i < eventGUIPanels.Length)
				{
					if (eventGUIPanels[i].enabled)
					{
						j = 0;
						while (j < menu[eventGUIPanels[i].menuIndex].menuItems.Length)
						{
							menu[eventGUIPanels[i].menuIndex].menuItems[j].settings.subMenuSettings.expanded = false;
							j++;
						}
						if (i > _depth)
						{
							eventGUIPanels[i].Hide();
						}
					}
					i++;
				}
			}
			// borderMargin is negative, so the panels overlap the parent by 3 pixels. Example:
			// parent x 100 and width 200 with a panel width of 150 give a left position of 100 -
			// 150 + 3 = -47 and a right position of 297.
			usedPosXLeft = (int)(parentRect.x - eventGUIPanels[_depth].width - borderMargin);
			usedPosXRight = (int)(parentRect.x + parentRect.width + borderMargin);
			haveSpaceOnRight = true;
			// With a screen right edge of 1024, 297 + 150 = 447 fits, so the right side is used.
			// The -47 left position fails the left test.
			if (kScreen.rect.right < usedPosXRight + eventGUIPanels[_depth].width)
			{
				haveSpaceOnRight = false;
			}
			haveSpaceOnLeft = true;
			if (kScreen.rect.left > usedPosXLeft)
			{
				haveSpaceOnLeft = false;
			}
			// Right is preferred. When neither side fits, each panel keeps the side it already
			// had, and every panel up to this depth is switched together so one chain of panels
			// opens the same way.
			if (haveSpaceOnRight)
			{
				i = 0;
				while (i <= _depth)
				{
					eventGUIPanels[i].openPanelLeft = false;
					i++;
				}
			}
			else if (haveSpaceOnLeft)
			{
				i = 0;
				while (i <= _depth)
				{
					eventGUIPanels[i].openPanelLeft = true;
					i++;
				}
			}
			if (eventGUIPanels[_depth].openPanelLeft)
			{
				usedPosX = usedPosXLeft;
			}
			else
			{
				usedPosX = usedPosXRight;
			}
			// The panel's top lines up with the bottom of the item that opened it, because height
			// is that item's running bottom y inside the parent.
			eventGUIPanels[_depth].SetPosition(usedPosX, (int)(parentRect.y + height));
			eventGUIPanels[_depth].menuIndex = subMenuIndex;
			if (!eventGUIPanels[_depth].enabled)
			{
				eventGUIPanels[_depth].Show();
			}
		}
	}
	
	/// <summary>
	/// Hides the panel at this depth and every deeper one, but only when no item of the given menu
	/// is still expanded. The parameter shadows the menuIndex field.
	/// </summary>
	public virtual void HidePanel(int menuIndex, int depth)
	{
		int i = default(int);
		if (eventGUIPanels[depth].enabled)
		{
			bool isExpanded = true;
			i = 0;
			while (i < menu[menuIndex].menuItems.Length)
			{
				if (menu[menuIndex].menuItems[i].settings.subMenuSettings.expanded)
				{
					isExpanded = false;
					break;
				}
				i++;
			}
			if (isExpanded)
			{
				i = depth;
				while (i < eventGUIPanels.Length)
				{
					eventGUIPanels[i].Hide();
					i++;
				}
			}
		}
	}
	
	/// <summary>
	/// Child panels are separate components, so they are hidden here with the window.
	/// </summary>
	public override void OnDisable()
	{
		base.OnDisable();
		int i = default(int);
		i = 0;
		while (i < eventGUIPanels.Length)
		{
			eventGUIPanels[i].Hide();
			i++;
		}
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	public override void Show()
	{
		base.Show();
	}
	
	/// <summary>
	/// Message-style entry point: params[0] must be a boxed int. The new menu is applied by the
	/// next Update.
	/// </summary>
	public virtual void SetMenuIndex(object[] @params)
	{
		menuIndex = RuntimeServices.UnboxInt32(@params[0]);
	}
	
	/// <summary>
	/// params[0] is the menu index and each later entry is an item id to hide. All hidden flags of
	/// that menu are cleared first, so a call with only the index shows every item again.
	/// </summary>
	public virtual void HideMenuItem(object[] @params)
	{
		int m = RuntimeServices.UnboxInt32(@params[0]);
		int i = default(int);
		int j = default(int);
		i = 0;
		while (i < menu[m].menuItems.Length)
		{
			menu[m].menuItems[i].settings.hidden = false;
			i++;
		}
		i = 1;
		while (i < @params.Length)
		{
			j = 0;
			while (j < menu[m].menuItems.Length)
			{
				if (RuntimeServices.EqualityOperator(menu[m].menuItems[j].id, @params[i]))
				{
					menu[m].menuItems[j].settings.hidden = true;
				}
				j++;
			}
			i++;
		}
	}
	
	public virtual void SetActiveChangeDelay(float _activeChangeDelay)
	{
		activeChangeDelay = _activeChangeDelay;
	}
	
	public virtual float GetActiveChangeDelay()
	{
		return activeChangeDelay;
	}
	
	/// <summary>
	/// For the current menu, resetAtStart sets each item to activeByDefault. With actionAtStart,
	/// lastActive is set to the opposite of active, so Update sees a change and fires StartEvent
	/// for every item of that menu. Every other menu has lastActive synced to active, so it fires
	/// nothing at start.
	/// </summary>
	public virtual void OnGUIStart()
	{
		int i = menuIndex;
		int j = default(int);
		i = 0;
		while (i < menu.Length)
		{
			if (i == menuIndex)
			{
				j = 0;
				while (j < menu[i].menuItems.Length)
				{
					if (menu[i].settings.resetAtStart)
					{
						if (menu[i].menuItems[j].settings.activeByDefault)
						{
							menu[i].menuItems[j].SetActive(true);
						}
						else
						{
							menu[i].menuItems[j].SetActive(false);
						}
					}
					if (menu[i].settings.actionAtStart)
					{
						menu[i].menuItems[j].lastActive = !menu[i].menuItems[j].active;
					}
					else
					{
						menu[i].menuItems[j].lastActive = menu[i].menuItems[j].active;
					}
					j++;
				}
			}
			else
			{
				j = 0;
				while (j < menu[i].menuItems.Length)
				{
					menu[i].menuItems[j].lastActive = menu[i].menuItems[j].active;
					j++;
				}
			}
			i++;
		}
	}
	
	/// <summary>
	/// Prepares the newly selected menu: resets its items, sets the items of its submenus, closes
	/// all panels, applies the menu's alignment and notifies the hierarchy window. The started flag
	/// limits resetAtStart to the first time each menu is shown, while resetAtMenuChange applies on
	/// every change.
	/// </summary>
	public virtual void OnGUIMenuChange()
	{
		int h = menuIndex;
		int i = default(int);
		int j = default(int);
		i = 0;
		while (i < menu[h].menuItems.Length)
		{
			if (menu[h].settings.resetAtMenuChange || (!menu[h].started && menu[h].settings.resetAtStart))
			{
				if (menu[h].menuItems[i].settings.activeByDefault)
				{
					menu[h].menuItems[i].SetActive(true);
				}
				else
				{
					menu[h].menuItems[i].SetActive(false);
				}
			}
			// With actionAtMenuChange, the opposite lastActive makes Update fire every item's
			// event again for the new menu; otherwise no events fire.
			if (menu[h].settings.actionAtMenuChange)
			{
				menu[h].menuItems[i].lastActive = !menu[h].menuItems[i].active;
			}
			else
			{
				menu[h].menuItems[i].lastActive = menu[h].menuItems[i].active;
			}
			i++;
		}
		i = 0;
		int subMenuI = default(int);
		while (i < menu[h].menuItems.Length)
		{
			if (menu[h].menuItems[i].settings.subMenuSettings.enabled)
			{
				subMenuI = menu[h].menuItems[i].settings.subMenuSettings.index;
				j = 0;
				while (j < menu[subMenuI].menuItems.Length)
				{
					// Each submenu item takes its state from the parent item's activeByDefault,
					// not from its own setting.
					if (menu[h].menuItems[i].settings.activeByDefault)
					{
						menu[subMenuI].menuItems[j].SetActive(true);
					}
					else
					{
						menu[subMenuI].menuItems[j].SetActive(false);
					}
					j++;
				}
				menu[h].menuItems[i].settings.subMenuSettings.expanded = false;
				if (menu[h].settings.actionAtMenuChange)
				{
					j = 0;
					while (j < menu[subMenuI].menuItems.Length)
					{
						menu[subMenuI].menuItems[j].lastActive = !menu[subMenuI].menuItems[j].active;
						j++;
					}
				}
				else
				{
					j = 0;
					while (j < menu[subMenuI].menuItems.Length)
					{
						menu[subMenuI].menuItems[j].lastActive = menu[subMenuI].menuItems[j].active;
						j++;
					}
				}
			}
			i++;
		}
		i = 0;
		while (i < eventGUIPanels.Length)
		{
			eventGUIPanels[i].Hide();
			i++;
		}
		HorizontalAlign prevHorizontalAlign = horizontalAlign;
		// With horizontalAlignRTLMirror set and k.data.IsRightToLeft() true, Left and Right swap
		// and Center is kept. Without a menu alignment, both saved alignments come back.
		if (menu[menuIndex].settings.horizontalAlign != HorizontalAlign.None)
		{
			horizontalAlign = menu[menuIndex].settings.horizontalAlign;
			if (menu[menuIndex].settings.horizontalAlignRTLMirror && k.data.IsRightToLeft())
			{
				if (horizontalAlign == HorizontalAlign.Left)
				{
					horizontalAlign = HorizontalAlign.Right;
				}
				else if (horizontalAlign == HorizontalAlign.Right)
				{
					horizontalAlign = HorizontalAlign.Left;
				}
			}
		}
		else
		{
			verticalAlign = originalVerticalAlign;
			horizontalAlign = originalHorizontalAlign;
		}
		// Only a horizontal change triggers realignment; a restored vertical alignment alone does
		// not.
		if (horizontalAlign != prevHorizontalAlign)
		{
			AlignToScreen();
		}
		menu[h].started = true;
		if (guiHierarchyEventGUI)
		{
			guiHierarchyEventGUI.SetMenuIndex(menuIndex);
		}
	}
	
	/// <summary>
	/// In right-to-left mode the text goes through kConverter.TextToRTL, with a second argument
	/// made of this type's name followed by the text.
	/// </summary>
	public virtual string GetXMLText(XMLNode node, string attributeName)
	{
		if (!k.data.IsRightToLeft())
		{
			return node.attributes[attributeName];
		}
		else
		{
			return kConverter.TextToRTL(node.attributes[attributeName], RuntimeServices.op_Addition(this.GetType().Name, node.attributes[attributeName]));
		}
	}
	
	public virtual string GetRawXMLText(XMLNode node, string attributeName)
	{
		return node.attributes[attributeName];
	}
	
	/// <summary>
	/// Writes value at index and grows the array when needed, padding any gap with zeros. Within
	/// range the same array is changed and returned. Example: [5,7] with index 4 and value 1
	/// returns a new [5,7,0,0,1].
	/// </summary>
	public virtual int[] SetArrayValue(int[] array, int index, int value)
	{
		int i = default(int);
		if (index < array.Length)
		{
			array[index] = value;
			return array;
		}
		else
		{
			int[] ret = new int[index + 1];
			i = 0;
			while (i <= index)
			{
				if (i < array.Length && i != index)
				{
					ret[i] = array[i];
				}
				if (i == index)
				{
					ret[i] = value;
				}
				i++;
			}
			return ret;
		}
	}
	
	/// <summary>
	/// Reads menu titles and item labels for every menu from the language XML, going from the
	/// root's child xmlChildNum to each menu's own xmlChildNum child, and rebuilds menuItemsOrder,
	/// which DrawMenuContent uses as the drawing order.
	/// </summary>
	public virtual void LoadkXMLData()
	{
		int m = default(int);
		int i = default(int);
		int count = default(int);
		if (kData.language.dataXML != null)
		{
			rootNode = kData.language.dataXML;
			if (rootNode != null && rootNode.children.Length > xmlChildNum)
			{
				XMLNode eventGUIMenus = rootNode.children[xmlChildNum];
				if (eventGUIMenus != null)
				{
					m = 0;
					while (m < menu.Length)
					{
						XMLNode eventGUIMenu = eventGUIMenus.children[menu[m].xmlChildNum];
						if (eventGUIMenu.HasAttribute("title"))
						{
							if (k.data.IsRightToLeft())
							{
								menu[m].name = kConverter.TextToRTL(eventGUIMenu.attributes["title"], RuntimeServices.op_Addition(this.GetType().Name, eventGUIMenu.attributes["title"]));
							}
							else
							{
								menu[m].name = eventGUIMenu.attributes["title"];
							}
							menu[m].rawName = eventGUIMenu.attributes["title"];
							menu[m].SetTitleText(eventGUIMenu.attributes["title"]);
						}
						menu[m].menuItemsOrder = new int[0];
						// Order comes from XML ids only when every XML item has a nolang_id; if
						// any lacks one, item i reads XML child i and the order is 0..n-1. An XML
						// menu with no children leaves the flag true, so every item keeps NO_NAME
						// and the order stays empty, so nothing is drawn.
						bool isOrderUndefined = true;
						count = 0;
						while (count < eventGUIMenu.children.Length)
						{
							if (!eventGUIMenu.children[count].HasAttribute("nolang_id"))
							{
								isOrderUndefined = false;
								break;
							}
							count++;
						}
						i = 0;
						while (i < menu[m].menuItems.Length)
						{
							menu[m].menuItems[i].name = NO_NAME;
							if (isOrderUndefined)
							{
								count = 0;
								while (count < eventGUIMenu.children.Length)
								{
									if (menu[m].menuItems[i].id == eventGUIMenu.children[count].attributes["nolang_id"])
									{
										// The slot is the XML position and the value is the item
										// index. Example: XML ids "b","a" over items a,b give the
										// order [1,0]. Items with no matching id keep NO_NAME and
										// get no slot, and gaps are filled with 0 by
										// SetArrayValue.
										menu[m].menuItemsOrder = SetArrayValue(menu[m].menuItemsOrder, count, i);
										menu[m].menuItems[i].rawName = GetRawXMLText(eventGUIMenu.children[count], "button");
										menu[m].menuItems[i].name = GetXMLText(eventGUIMenu.children[count], "button");
										menu[m].menuItems[i].SetLabelText(GetXMLText(eventGUIMenu.children[count], "button"));
										if (menu[m].menuItems[i].settings.subMenuSettings.enabled)
										{
											// A submenu item is labelled with the title of the
											// menu it opens rather than its own button text.
											menu[m].menuItems[i].SetLabelText(GetXMLText(eventGUIMenus.children[menu[m].menuItems[i].settings.subMenuSettings.index], "title"));
										}
										break;
									}
									count++;
								}
							}
							else
							{
								menu[m].menuItemsOrder = (int[])(menu[m].menuItemsOrder = (int[])RuntimeServices.AddArrays(typeof(int), (Array)menu[m].menuItemsOrder, (Array)new int[] { i }));
								menu[m].menuItems[i].rawName = GetRawXMLText(eventGUIMenu.children[i], "button");
								menu[m].menuItems[i].name = GetXMLText(eventGUIMenu.children[i], "button");
								menu[m].menuItems[i].SetLabelText(GetXMLText(eventGUIMenu.children[i], "button"));
							}
							i++;
						}
						m++;
					}
				}
			}
		}
		// Runs even when no XML was read, so the hierarchy window always receives the current menu
		// array.
		if (guiHierarchyEventGUI != null)
		{
			guiHierarchyEventGUI.SetMenuData(menu);
		}
	}
	
	/// <summary>
	/// Fires the action for one item's current state. A handler object takes precedence and
	/// receives [menu, item, active, null] through k.events.SendMsg. Otherwise an active item
	/// starts its onEnable events and opens its link, and an inactive one starts its onDisable
	/// events. Null event entries are skipped.
	/// </summary>
	public virtual void StartEvent(int m, int i)
	{
		int j = default(int);
		int k1 = default(int);
		if (menu[m].settings.menuHandlerObject)
		{
			object[] @params = new object[] { m, i, menu[m].menuItems[i].active, null };
			k.events.SendMsg(menu[m].settings.menuHandlerObject, menu[m].settings.menuHandlerFunction, @params);
		}
		else if (menu[m].menuItems[i].active)
		{
			j = 0;
			while (j < menu[m].menuItems[i].onEnable.Length)
			{
				if (menu[m].menuItems[i].onEnable[j])
				{
					menu[m].menuItems[i].onEnable[j].StartEvent(null);
				}
				j++;
			}
			if (!kUtils.StringEmpty(menu[m].menuItems[i].GetLinkId()))
			{
				k.links.OpenLink(menu[m].menuItems[i].GetLinkId());
			}
		}
		else
		{
			j = 0;
			while (j < menu[m].menuItems[i].onDisable.Length)
			{
				if (menu[m].menuItems[i].onDisable[j])
				{
					menu[m].menuItems[i].onDisable[j].StartEvent(null);
				}
				j++;
			}
		}
		// closeOnAction collapses expanded flags in every menu, not just this one.
		if (menu[m].settings.subMenuSettings.closeOnAction)
		{
			k1 = 0;
			while (k1 < menu.Length)
			{
				j = 0;
				while (j < menu[k1].menuItems.Length)
				{
					menu[k1].menuItems[j].settings.subMenuSettings.expanded = false;
					j++;
				}
				k1++;
			}
		}
	}
	
	/// <summary>
	/// Copies into each secondary function the active flag of the item at the same index in the
	/// function's target menu.
	/// </summary>
	public virtual void UpdateSecondaryFunctions()
	{
		int i = default(int);
		int j = default(int);
		int k = default(int);
		i = 0;
		while (i < menu.Length)
		{
			j = 0;
			while (j < menu[i].menuItems.Length)
			{
				k = 0;
				while (k < menu[i].menuItems[j].GetSecondaryFunctionsLength())
				{
					menu[i].menuItems[j].GetSecondaryFunction(k).activeState = menu[menu[i].menuItems[j].GetSecondaryFunction(k).targetMenuIndex].menuItems[j].active;
					k++;
				}
				j++;
			}
			i++;
		}
	}
	
	/// <summary>
	/// In play mode, Update finds items whose active differs from lastActive. While a change is
	/// pending, the new state is pushed to every item of the linked submenu on each frame, unless
	/// the submenu is the item's own menu. After the delay it calls StartEvent and marks the change
	/// handled. Until the XML root has loaded, it retries LoadkXMLData each frame and processes
	/// nothing else.
	/// </summary>
	public override void Update()
	{
		base.Update();
		int i = default(int);
		int j = default(int);
		int k = default(int);
		if (Application.isPlaying)
		{
			UpdateSecondaryFunctions();
			if (rootNode != null)
			{
				i = 0;
				while (i < menu.Length)
				{
					j = 0;
					while (j < menu[i].menuItems.Length)
					{
						if (menu[i].menuItems[j].lastActive != menu[i].menuItems[j].active)
						{
							if (menu[i].menuItems[j].settings.subMenuSettings.enabled && menu[i].menuItems[j].settings.subMenuSettings.index != i)
							{
								k = 0;
								while (k < menu[menu[i].menuItems[j].settings.subMenuSettings.index].menuItems.Length)
								{
									menu[menu[i].menuItems[j].settings.subMenuSettings.index].menuItems[k].SetActive(menu[i].menuItems[j].active);
									k++;
								}
							}
							// True once Time.time exceeds activeChanged plus the delay. Resetting
							// activeChanged to 0 means a change made by code alone, without a
							// click timestamp, fires as soon as Time.time exceeds the delay.
							if (!(menu[i].menuItems[j].activeChanged + activeChangeDelay >= Time.time))
							{
								StartEvent(i, j);
								menu[i].menuItems[j].lastActive = menu[i].menuItems[j].active;
								menu[i].menuItems[j].activeChanged = 0;
							}
						}
						j++;
					}
					i++;
				}
				// Runs after the item loop, so events from the old menu fire before the new menu
				// resets states.
				if (lastMenuIndex != menuIndex)
				{
					OnGUIMenuChange();
					lastMenuIndex = menuIndex;
				}
			}
			else
			{
				LoadkXMLData();
			}
		}
		else if (editorXMLNode != null && editorXMLNode.children.Length > 0)
		{
			// Menus are built only when the array is empty: one menu per XML menu node and one
			// item per child, with the id taken from nolang_id when present.
			if (menu.Length == 0 && editorXMLNode.children.Length > xmlChildNum)
			{
				XMLNode eventGUIMenus = editorXMLNode.children[xmlChildNum];
				if (eventGUIMenus != null)
				{
					while (menu.Length < eventGUIMenus.children.Length)
					{
						int newMenuIndex = menu.Length;
						EventGUIMenuData _menu = new EventGUIMenuData();
						_menu.xmlChildNum = newMenuIndex;
						_menu.settings = initMenuSettings;
						while (_menu.menuItems.Length < eventGUIMenus.children[newMenuIndex].children.Length)
						{
							int newMenuItemIndex = _menu.menuItems.Length;
							EventGUIMenuItemData _menuItem = new EventGUIMenuItemData();
							if (eventGUIMenus.children[newMenuIndex].children[newMenuItemIndex].HasAttribute("nolang_id"))
							{
								_menuItem.id = eventGUIMenus.children[newMenuIndex].children[newMenuItemIndex].attributes["nolang_id"];
							}
							_menuItem.settings = initMenuItemSettings;
							_menu.menuItems = (EventGUIMenuItemData[])(_menu.menuItems = (EventGUIMenuItemData[])RuntimeServices.AddArrays(typeof(EventGUIMenuItemData), (Array)_menu.menuItems, (Array)new EventGUIMenuItemData[] { _menuItem }));
						}
						menu = (EventGUIMenuData[])(menu = (EventGUIMenuData[])RuntimeServices.AddArrays(typeof(EventGUIMenuData), (Array)menu, (Array)new EventGUIMenuData[] { _menu }));
					}
					i = 0;
					while (i < menu.Length && i < eventGUIMenus.children.Length)
					{
						XMLNode eventGUIMenucpy = eventGUIMenus.children[i];
						if (eventGUIMenucpy.HasAttribute("title"))
						{
							menu[i].name = eventGUIMenucpy.attributes["title"] as string;
							menu[i].SetTitleText(eventGUIMenucpy.attributes["title"]);
						}
						j = 0;
						// In edit mode, labels are matched by id. The search does not stop at the
						// first match, so the last XML entry with the same id wins, and items with
						// no match show NO_NAME.
						while (j < menu[i].menuItems.Length && j < eventGUIMenucpy.children.Length)
						{
							menu[i].menuItems[j].name = NO_NAME;
							menu[i].menuItems[j].SetLabelText(NO_NAME);
							k = 0;
							while (k < eventGUIMenucpy.children.Length)
							{
								if (eventGUIMenucpy.children[k].HasAttribute("nolang_id") && menu[i].menuItems[j].id == eventGUIMenucpy.children[k].attributes["nolang_id"])
								{
									menu[i].menuItems[j].name = eventGUIMenucpy.children[k].attributes["button"] as string;
									menu[i].menuItems[j].SetLabelText(eventGUIMenucpy.children[k].attributes["button"]);
								}
								k++;
							}
							j++;
						}
						i++;
					}
				}
			}
		}
		else
		{
			// A failed load resets the text to empty, so the next Update starts another load.
			// Parsing waits for a kXML object, which OnEnable looks up.
			if (editorXMLString == string.Empty)
			{
				StartCoroutine_Auto(LoadEditorXML());
			}
			else if (editorXMLString != "loading" && editorXML)
			{
				editorXMLNode = kXML.Parse(editorXMLString);
			}
		}
	}
	
	/// <summary>
	/// Adds the file prefix unless the URL already starts with the file or HTTP prefix. Example: a
	/// plain disk path gains the file prefix, and an HTTP address is returned unchanged.
	/// </summary>
	public virtual string PrepareFileUrl(string url)
	{
		if (url.IndexOf(kConstants.PROTOCOL_FILE) != 0 && url.IndexOf(kConstants.PROTOCOL_HTTP) != 0)
		{
			return RuntimeServices.op_Addition(kConstants.PROTOCOL_FILE, url);
		}
		else
		{
			return url;
		}
	}
	
	/// <summary>
	/// The marker set first keeps Update from starting a second load while this one is waiting. The
	/// file is read from a fixed path under Application.dataPath.
	/// </summary>
	public virtual IEnumerator LoadEditorXML()
	{
		editorXMLString = "loading";
		string url = null;
		WWW www = null;
		url = RuntimeServices.op_Addition(Application.dataPath, "/External Data/languages/hu/data/data.xml");
		url = PrepareFileUrl(url);
		www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			editorXMLString = www.text;
			yield break;
		}
		else
		{
			editorXMLString = string.Empty;
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(www.error, " "), url));
		}
	}
	
	/// <summary>
	/// Unity calls OnEnable between Awake and Start, so on the first enable OnGUIMenuChange runs
	/// before Start's OnGUIStart. Labels are reloaded on each enable, so a language change made
	/// while the window was disabled is picked up.
	/// </summary>
	public override void OnEnable()
	{
		if (Application.isPlaying)
		{
			base.OnEnable();
			LoadkXMLData();
			if (!enabledFirst)
			{
				OnGUIMenuChange();
				enabledFirst = true;
			}
		}
		else
		{
			// Edit-mode setup. Update needs this kXML object before it parses the downloaded text.
			editorXML = (kXML)UnityEngine.Object.FindObjectOfType(typeof(kXML));
			if (menu.Length == 0)
			{
				editorXMLNode = new XMLNode();
			}
		}
	}
	
	/// <summary>
	/// params[0] must be a boxed bool. The flag is kept here for DrawMenuContent and also passed to
	/// every menu.
	/// </summary>
	public virtual void LockButtons(object[] @params)
	{
		bool locked = RuntimeServices.UnboxBoolean(@params[0]);
		buttonsLocked = locked;
		int i = default(int);
		i = 0;
		while (i < menu.Length)
		{
			menu[i].LockButtons(locked);
			i++;
		}
	}
	
	/// <summary>
	/// Sets text alignment and font style on the style passed in and returns that same object.
	/// Under k.data.IsRightToLeft(), Left and Right anchors swap. An expanded submenu item is
	/// always bold, whatever buttonStyle says, and an unknown buttonStyle string leaves the font
	/// style unchanged.
	/// </summary>
	public virtual GUIStyle GetMenuItemButtonStyle(GUIStyle buttonStyle, EventGUIMenuItemSettingsData settings)
	{
		if (settings.horizontalAlign == HorizontalAlign.Left)
		{
			if (k.data.IsRightToLeft())
			{
				buttonStyle.alignment = TextAnchor.UpperRight;
			}
			else
			{
				buttonStyle.alignment = TextAnchor.UpperLeft;
			}
		}
		else if (settings.horizontalAlign == HorizontalAlign.Center)
		{
			buttonStyle.alignment = TextAnchor.UpperCenter;
		}
		else if (settings.horizontalAlign == HorizontalAlign.Right)
		{
			if (k.data.IsRightToLeft())
			{
				buttonStyle.alignment = TextAnchor.UpperLeft;
			}
			else
			{
				buttonStyle.alignment = TextAnchor.UpperRight;
			}
		}
		if (settings.buttonStyle == "Normal")
		{
			buttonStyle.fontStyle = FontStyle.Normal;
		}
		else if (settings.buttonStyle == "Bold")
		{
			buttonStyle.fontStyle = FontStyle.Bold;
		}
		else if (settings.buttonStyle == "Italic")
		{
			buttonStyle.fontStyle = FontStyle.Italic;
		}
		else if (settings.buttonStyle == "BoldAndItalic")
		{
			buttonStyle.fontStyle = FontStyle.BoldAndItalic;
		}
		if (settings.subMenuSettings.expanded)
		{
			buttonStyle.fontStyle = FontStyle.Bold;
		}
		return buttonStyle;
	}
	
	/// <summary>
	/// Draws the items of menu m in two passes and returns the width the window needs and the total
	/// content height. The first pass only measures the widest label so that every row can share
	/// one width. The second pass draws each row, handles clicks, and opens or hides the submenu
	/// panels that hang below it.
	/// </summary>
	public virtual Vector2 DrawMenuContent(int m, Rect rect, Rect callWindowRect)
	{
		float maxWindowWidth = contentRect.width;
		// With minimizeWidth the width starts at zero and grows only to fit the title and labels;
		// otherwise it is never below the current content width.
		if (menu[m].settings.minimizeWidth)
		{
			maxWindowWidth = 0;
		}
		float secMaxWindowWidth = contentRect.width;
		GUIStyle buttonStyle = null;
		GUIStyle menuItemStyle = null;
		GUIStyle separatorStyle = new GUIStyle((GUIStyle)"Panel Window Separator");
		GUIStyle menuSubmenuIconStyle = new GUIStyle((GUIStyle)"Panel Window Submenu Icon");
		GUIStyle currentTitleStyle = GUI.skin.GetStyle("Window Title Label");
		Rect buttonRect = default(Rect);
		Rect subMenuIconRect = default(Rect);
		int itemIndex = default(int);
		int i = default(int);
		int j = default(int);
		float menuItemBottomY = menu[m].settings.buttonGap;
		string itemName = null;
		Vector2 calcSize = default(Vector2);
		float subMenuIconPositionX;
		if (k.data.IsRightToLeft())
		{
			subMenuIconPositionX = 0;
		}
		else
		{
			subMenuIconPositionX = rect.width - menuSubmenuIconStyle.fixedWidth;
		}
		// The submenu arrow sits at the right edge, or at x 0 in right-to-left mode. The clickable
		// button area copies it and widens leftwards by twice iconPadding, for example 16 pixels
		// on each side at a skin size of 1.
		subMenuIconRect = new Rect(subMenuIconPositionX, 0, menuSubmenuIconStyle.fixedWidth, menuSubmenuIconStyle.fixedHeight);
		buttonRect = subMenuIconRect;
		int iconPadding = (int)(8f * kGlobals.skinSize);
		buttonRect.x -= iconPadding * 2;
		buttonRect.width += iconPadding * 2;
		float buttonRectWidth = buttonRect.width;
		EventGUIMenuItemData menuItem = null;
		Vector2 titleSize = currentTitleStyle.CalcSize(new GUIContent(title));
		int titleWidthCalcAdWidth = 10;
		// Room reserved next to the title for the close button: 30 pixels, or 55 when the title is
		// centred, otherwise 10. An icon adds its width plus 8. Example: a centred closable title
		// with a 20 pixel icon reserves 55 + 20 + 8 = 83.
		if (closable)
		{
			if (titleAlign != WindowTitleAlign.Center)
			{
				titleWidthCalcAdWidth = 30;
			}
			else
			{
				titleWidthCalcAdWidth = 55;
			}
		}
		if (iconType != WindowIconType.None)
		{
			GUIStyle currentIconStyle = GetCurrentIconStyle(k.data.IsRightToLeft());
			Vector2 iconSize = currentIconStyle.CalcSize(new GUIContent(string.Empty));
			titleWidthCalcAdWidth = (int)(titleWidthCalcAdWidth + (iconSize.x + 8));
		}
		maxWindowWidth = Mathf.Max(maxWindowWidth, titleSize.x + titleWidthCalcAdWidth);
		maxWindowWidth = Mathf.Max(maxWindowWidth, menu[m].settings.minimumWidth);
		maxWindowWidth = Mathf.Max(maxWindowWidth, minimumHeaderWidth - (width - rect.width));
		i = 0;
		while (i < menu[m].menuItemsOrder.Length)
		{
			itemIndex = menu[m].menuItemsOrder[i];
			itemName = menu[m].menuItems[itemIndex].name;
			if (!menu[m].menuItems[itemIndex].settings.hidden)
			{
				menuItemStyle = new GUIStyle((GUIStyle)"EventGUI Button");
				if (menu[m].menuItems[itemIndex].settings.subMenuSettings.enabled)
				{
					menuItemStyle.fontStyle = FontStyle.Bold;
				}
				menuItem = menu[m].menuItems[itemIndex];
				if (itemName != string.Empty)
				{
					calcSize = menuItemStyle.CalcSize(new GUIContent(itemName));
				}
				// A submenu item is measured by the label it will actually show: the single target
				// item's name when the submenu has one item, otherwise the submenu's name.
				if (menuItem.settings.subMenuSettings.enabled)
				{
					if (menu[menuItem.settings.subMenuSettings.index].menuItems.Length == 1)
					{
						itemName = menuItem.name;
					}
					else
					{
						itemName = menu[menuItem.settings.subMenuSettings.index].name;
					}
					if (itemName != string.Empty)
					{
						calcSize = menuItemStyle.CalcSize(new GUIContent(itemName));
					}
				}
				float menuItemIconWidth = 0;
				if (menuItem.settings.icon)
				{
					float factor = 2f;
					if (menuItem.settings.horizontalAlign != HorizontalAlign.Center)
					{
						factor = 1f;
					}
					menuItemIconWidth = iconWidth * kGlobals.skinSize * factor;
				}
				// The first width leaves room for the submenu button; the second, without it, is
				// the width label heights are wrapped to.
				maxWindowWidth = Mathf.Max(maxWindowWidth, calcSize.x + buttonRectWidth + menuItemIconWidth);
				secMaxWindowWidth = Mathf.Max(secMaxWindowWidth, calcSize.x + menuItemIconWidth);
			}
			i++;
		}
		i = 0;
		while (i < menu[m].menuItemsOrder.Length)
		{
			itemIndex = menu[m].menuItemsOrder[i];
			string itemRawName = menu[m].menuItems[itemIndex].rawName;
			itemName = menu[m].menuItems[itemIndex].name;
			buttonRect.y = menuItemBottomY;
			buttonStyle = GetMenuItemButtonStyle(new GUIStyle((GUIStyle)"EventGUI Button"), menu[m].menuItems[itemIndex].settings);
			// Hidden items and all items in Compact mode are skipped entirely, add no height and
			// take no clicks.
			if (!menu[m].menuItems[itemIndex].settings.hidden && collapseMode != TextGameWindowMode.Compact)
			{
				menuItem = menu[m].menuItems[itemIndex];
				bool showSubmenu = menuItem.settings.subMenuSettings.enabled && menuItem.settings.subMenuSettings.index != m;
				if (menuItem.settings.subMenuSettings.enabled)
				{
					// A submenu with exactly one item is shown inline: no panel opens, and the row
					// shows and toggles that item instead of the parent item.
					if (menu[menuItem.settings.subMenuSettings.index].menuItems.Length == 1)
					{
						showSubmenu = false;
						menuItem = menu[menuItem.settings.subMenuSettings.index].menuItems[0];
						itemName = menuItem.name;
						itemRawName = menuItem.rawName;
					}
					else
					{
						itemName = menu[menuItem.settings.subMenuSettings.index].name;
						itemRawName = menu[menuItem.settings.subMenuSettings.index].rawName;
					}
				}
				menuItemStyle = new GUIStyle((GUIStyle)"EventGUI Button");
				if (menu[m].menuItems[itemIndex].settings.subMenuSettings.enabled)
				{
					menuItemStyle.fontStyle = FontStyle.Bold;
				}
				if (itemName != string.Empty)
				{
					calcSize.x = secMaxWindowWidth;
					calcSize.y = menuItemStyle.CalcHeight(new GUIContent(itemName), secMaxWindowWidth);
				}
				buttonRect.height = calcSize.y;
				Rect menuItemRect = new Rect(rect.x, rect.y + menuItemBottomY, maxWindowWidth, calcSize.y);
				Rect textRect = default(Rect);
				if (menuItem.settings.icon)
				{
					float iconPadding2 = iconWidth * kGlobals.skinSize * 2f;
					if (k.data.IsRightToLeft())
					{
						textRect = new Rect(rect.x + buttonRectWidth, rect.y + menuItemBottomY, maxWindowWidth - buttonRectWidth - iconPadding2, calcSize.y);
					}
					else
					{
						textRect = new Rect(rect.x + iconPadding2, rect.y + menuItemBottomY, maxWindowWidth - buttonRectWidth - iconPadding2, calcSize.y);
					}
				}
				else
				{
					float x = rect.x + 5;
					float y = rect.y + menuItemBottomY;
					float width2 = maxWindowWidth - 5;
					float width3;
					if (showSubmenu)
					{
						width3 = buttonRect.width;
					}
					else
					{
						width3 = 5;
					}
					textRect = new Rect(x, y, width2 - width3, calcSize.y);
				}
				bool menuItemClicked = false;
				if (showSubmenu)
				{
					subMenuIconRect.y = menuItemBottomY + calcSize.y * 0.5f - menuSubmenuIconStyle.fixedHeight / 2;
					GUI.Box(subMenuIconRect, string.Empty, menuSubmenuIconStyle);
					if (GUI.Button(buttonRect, string.Empty, buttonStyle) && !buttonsLocked)
					{
						menuItemClicked = true;
					}
				}
				// Inactive items are drawn at half opacity in the normal and hover states.
				if (menuItem.active)
				{
					Color labelColor = buttonStyle.normal.textColor;
					labelColor.a = 1f;
					buttonStyle.normal.textColor = labelColor;
					Color labelHoverColor = buttonStyle.hover.textColor;
					labelHoverColor.a = 1f;
					buttonStyle.hover.textColor = labelHoverColor;
				}
				else
				{
					Color labelColor = buttonStyle.normal.textColor;
					labelColor.a = 0.5f;
					buttonStyle.normal.textColor = labelColor;
					Color labelHoverColor = buttonStyle.hover.textColor;
					labelHoverColor.a = 0.5f;
					buttonStyle.hover.textColor = labelHoverColor;
				}
				bool clickedOnLinkOrSpeech = false;
				Rect iconRect = default(Rect);
				float previousAlpha = default(float);
				if (!kUtils.StringEmpty(menu[m].menuItems[itemIndex].GetLinkId()))
				{
					// The link icon is placed half its width in from the row edge, vertically
					// centred, and mirrored to the far edge in right-to-left mode. GUI.color alpha
					// is restored afterwards so later controls are not affected.
					iconRect = new Rect(menuItemRect.x + linkTexture.width * 0.5f, menuItemRect.y + (menuItemRect.height - linkTexture.height) * 0.5f, linkTexture.width, linkTexture.height);
					if (k.data.IsRightToLeft())
					{
						iconRect.x = menuItemRect.x + menuItemRect.width - (iconRect.x - menuItemRect.x) - linkTexture.width;
					}
					previousAlpha = GUI.color.a;
					Color linkColor = GUI.color;
					linkColor.a = 1f * currentAlpha;
					GUI.color = linkColor;
					GUI.DrawTexture(iconRect, linkTexture);
					Color restoredColor = GUI.color;
					restoredColor.a = previousAlpha;
					GUI.color = restoredColor;
				}
				else if (menuItem.settings.icon)
				{
					iconHeight = Mathf.Min(22f, menuItem.settings.icon.height);
					iconWidth = iconHeight * ((float)menuItem.settings.icon.width / menuItem.settings.icon.height);
					iconRect = new Rect(menuItemRect.x + iconWidth * kGlobals.skinSize * 0.5f, menuItemRect.y + (menuItemRect.height - iconHeight * kGlobals.skinSize) * 0.5f, iconWidth * kGlobals.skinSize, iconHeight * kGlobals.skinSize);
					if (k.data.IsRightToLeft())
					{
						iconRect.x = menuItemRect.x + menuItemRect.width - (iconRect.x - menuItemRect.x) - iconWidth * kGlobals.skinSize;
					}
					previousAlpha = GUI.color.a;
					Color iconColor = GUI.color;
					if (menuItem.active)
					{
						iconColor.a = 1f * currentAlpha;
					}
					else
					{
						iconColor.a = 0.5f * currentAlpha;
					}
					GUI.color = iconColor;
					GUI.DrawTexture(iconRect, menuItem.settings.icon, ScaleMode.ScaleToFit);
					Color restoredColor = GUI.color;
					restoredColor.a = previousAlpha;
					GUI.color = restoredColor;
					// A mouse-down on an item's icon counts as a click on the row.
					if (Event.current.type == EventType.MouseDown && iconRect.Contains(Event.current.mousePosition))
					{
						clickedOnLinkOrSpeech = true;
					}
				}
				// The buttonClick flag lets code trigger a click; it is cleared only after an
				// unlocked click has been handled.
				if (GUI.Button(textRect, itemName, buttonStyle) || menu[m].menuItems[itemIndex].buttonClick || clickedOnLinkOrSpeech)
				{
					if (!buttonsLocked)
					{
						k.textToSpeech.GetSpeechByType(itemRawName, "EventGUIButton");
						// With deselectableStates a click toggles the item. Otherwise it only
						// turns the item on, and without preservedStates lastActive is cleared, so
						// Update sees a change and fires the event again even when the item was
						// already active.
						if (menu[m].settings.deselectableStates)
						{
							menuItem.active = !menuItem.active;
							if (menu[m].settings.preservedStates)
							{
								lastActiveIndex = -1;
							}
						}
						else
						{
							menuItem.active = true;
							if (!menu[m].settings.preservedStates)
							{
								menuItem.lastActive = false;
							}
							if (showSubmenu)
							{
								menuItemClicked = true;
							}
						}
						if (menu[m].settings.subMenuSettings.preservedStates)
						{
							j = 0;
							while (j < menu[m].menuItems.Length)
							{
								if (itemIndex != j)
								{
									menu[m].menuItems[j].settings.subMenuSettings.expanded = false;
								}
								j++;
							}
						}
						// Stamps the click time that Update measures activeChangeDelay against.
						menuItem.activeChanged = Time.time;
						// With preservedStates, activating one item turns off every other item of
						// the menu. lastActiveIndex takes the last item whose lastActive is still
						// set, which is the item that was active before, because Update has not
						// yet synced the flags.
						if (menu[m].settings.preservedStates && menuItem.active)
						{
							j = 0;
							while (j < menu[m].menuItems.Length)
							{
								if (itemIndex != j)
								{
									menu[m].menuItems[j].active = false;
								}
								if (menu[m].menuItems[j].lastActive)
								{
									lastActiveIndex = j;
								}
								j++;
							}
						}
						menu[m].menuItems[itemIndex].buttonClick = false;
						if (!menuItem.active)
						{
							lastActiveIndex = itemIndex;
						}
					}
				}
				if (menuItemClicked)
				{
					// deselectableStates on the submenu settings makes the arrow toggle the
					// branch; otherwise the arrow only expands it. With preserved submenu states,
					// expanding one item collapses its siblings.
					if (menu[m].settings.subMenuSettings.deselectableStates)
					{
						menu[m].menuItems[itemIndex].settings.subMenuSettings.SetExpanded(!menu[m].menuItems[itemIndex].settings.subMenuSettings.expanded);
					}
					else
					{
						menu[m].menuItems[itemIndex].settings.subMenuSettings.SetExpanded(true);
					}
					if (menu[m].menuItems[itemIndex].settings.subMenuSettings.expanded && menu[m].settings.subMenuSettings.preservedStates)
					{
						j = 0;
						while (j < menu[m].menuItems.Length)
						{
							if (itemIndex != j)
							{
								menu[m].menuItems[j].settings.subMenuSettings.SetExpanded(false);
							}
							j++;
						}
					}
				}
				// The row advance is height + separator height + gap, plus another separator
				// height when separators are used, plus one more gap when a row follows. Example:
				// height 20, separator 2 and gap 3 with separators give 20 + 2 + 3 + 2 + 3 = 30.
				menuItemBottomY += calcSize.y + separatorStyle.fixedHeight + menu[m].settings.buttonGap;
				if (menu[m].settings.useSeparator)
				{
					menuItemBottomY += separatorStyle.fixedHeight;
				}
				if (i < menu[m].menuItemsOrder.Length - 1)
				{
					if (menu[m].settings.useSeparator)
					{
						GUI.Box(new Rect(0, menuItemBottomY, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
					}
					menuItemBottomY += menu[m].settings.buttonGap;
				}
				if (showSubmenu)
				{
					// When the expanded flag has just been set, the panel is marked disabled so
					// ShowPanel treats it as closed, clears stale branches, places it again and
					// shows it.
					if (menuItem.settings.subMenuSettings.IsExpandedSet())
					{
						eventGUIPanels[menuItem.settings.subMenuSettings.depth].enabled = false;
					}
					if (menuItem.settings.subMenuSettings.expanded)
					{
						ShowPanel(callWindowRect, (int)menuItemBottomY, m, itemIndex, menuItem.settings.subMenuSettings.depth);
					}
					else
					{
						HidePanel(m, menuItem.settings.subMenuSettings.depth);
					}
				}
			}
			i++;
		}
		return new Vector2(maxWindowWidth, menuItemBottomY);
	}
	
	/// <summary>
	/// For the Header window type, the skin padding is reduced by floor(4 * skinSize) at the top
	/// and floor(2 * skinSize) at the bottom; for example, a skin size of 1.5 removes 6 and 3.
	/// Without separators, the button margins are added back to the padding.
	/// </summary>
	protected override GUIStyle GetCurrentContentStyle()
	{
		GUIStyle contentStyle = GUIStyle.none;
		GUISkin curGUISkin = k.skinManager.GetCurrentGUISkin();
		if (curGUISkin)
		{
			WindowType winType = windowType;
			if (winType == WindowType.Header)
			{
				contentStyle = new GUIStyle((GUIStyle)"Window Content");
				contentStyle.padding.top = (int)(contentStyle.padding.top - Mathf.Floor(4 * kGlobals.skinSize));
				contentStyle.padding.bottom = (int)(contentStyle.padding.bottom - Mathf.Floor(2 * kGlobals.skinSize));
				GUIStyle menuBtn = new GUIStyle((GUIStyle)"EventGUI Button");
				if (!menu[menuIndex].settings.useSeparator && menuBtn != null)
				{
					contentStyle.padding.top = contentStyle.padding.top + menuBtn.margin.bottom;
					contentStyle.padding.bottom = contentStyle.padding.bottom + menuBtn.margin.top;
				}
			}
			else if (winType == WindowType.HeaderAndFooter)
			{
				contentStyle = curGUISkin.GetStyle("Window Content With Footer");
			}
			else if (winType == WindowType.Quiz)
			{
				contentStyle = curGUISkin.GetStyle("Window Content Quiz");
			}
		}
		return contentStyle;
	}
	
	/// <summary>
	/// Compact mode makes DrawMenuContent skip every item, leaving only the minimum content height
	/// below.
	/// </summary>
	private TextGameWindowMode collapseMode = TextGameWindowMode.Full;
	
	private float minContentHeight = 21f;
	
	private bool collapseModeVisible = false;
	
	/// <summary>
	/// Message-style overload: params[0] must be a boxed bool.
	/// </summary>
	public virtual void SetCollapseModeVisible(object[] @params)
	{
		collapseModeVisible = RuntimeServices.UnboxBoolean(@params[0]);
	}
	
	public virtual void SetCollapseModeVisible(bool _modeVisible)
	{
		collapseModeVisible = _modeVisible;
	}
	
	public virtual void SetCollapseMode(TextGameWindowMode _mode)
	{
		collapseMode = _mode;
	}
	
	/// <summary>
	/// The collapse button is placed beside the close button, at the right edge or at the left in
	/// right-to-left mode. It is drawn only while collapseModeVisible is set, and a click switches
	/// between Full and Compact.
	/// </summary>
	protected override void Header(Rect rect, bool isRTL, Event @event)
	{
		base.Header(rect, isRTL, @event);
		string headerButtonName = RuntimeServices.op_Addition("Text Game Window Button ", collapseMode != TextGameWindowMode.Compact ? "Full" : "Compact");
		GUIStyle headerButtonStyle = GUI.skin.GetStyle(headerButtonName);
		float itemPositionX;
		if (isRTL)
		{
			itemPositionX = headerButtonStyle.margin.left + closeRect.width + headerButtonStyle.margin.right;
		}
		else
		{
			itemPositionX = rect.width - headerButtonStyle.fixedWidth - headerButtonStyle.margin.right - closeRect.width - headerButtonStyle.margin.right;
		}
		Rect headerButtonRect = new Rect(itemPositionX, headerButtonStyle.margin.top, headerButtonStyle.fixedWidth, headerButtonStyle.fixedHeight);
		if (collapseModeVisible && GUI.Button(headerButtonRect, string.Empty, headerButtonStyle))
		{
			SetCollapseMode(collapseMode != TextGameWindowMode.Compact ? TextGameWindowMode.Compact : TextGameWindowMode.Full);
		}
	}
	
	/// <summary>
	/// Only the selected menu is drawn. Its name becomes the window title on every frame, and the
	/// window is resized to the measured width and at least minContentHeight in height.
	/// </summary>
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		GUI.BeginGroup(rect);
		int menuI = default(int);
		int menuAreaHeight = 0;
		menuI = 0;
		while (menuI < menu.Length)
		{
			if (menuI == menuIndex)
			{
				title = menu[menuI].name;
				rawTitle = menu[menuI].rawName;
				Vector2 size = DrawMenuContent(menuI, rect, windowRect);
				menuAreaHeight = (int)(menuAreaHeight + size.y);
				menuAreaHeight = (int)Mathf.Max(minContentHeight, menuAreaHeight);
				ResizeToContentSize((int)size.x, menuAreaHeight);
			}
			menuI++;
		}
		GUI.EndGroup();
	}
	
	public override void SetGUIHierarchyWindow(GUIHierarchyWindow _guiHierarchyWindow)
	{
		base.SetGUIHierarchyWindow(_guiHierarchyWindow);
		// The hierarchy component is looked up on the game object of the hierarchy window passed
		// in, and OnGUIMenuChange and LoadkXMLData report to it.
		guiHierarchyEventGUI = (GUIHierarchyEventGUI)_guiHierarchyWindow.gameObject.GetComponent(typeof(GUIHierarchyEventGUI));
	}
	
	/// <summary>
	/// Turns off every item of the current menu with the given link id. In menus with preserved
	/// states, the item in lastActiveIndex is turned back on first, unless the menu is deselectable
	/// and the link item is missing or is that same item. Example: a non-deselectable menu whose
	/// item 0 was active before link item 2 was clicked gets item 0 back on and item 2 off.
	/// </summary>
	public virtual void DeactivateMenuItemByLinkId(string _linkId)
	{
		int i = default(int);
		int itemI = -1;
		i = 0;
		while (i < menu[menuIndex].menuItems.Length)
		{
			if (kUtils.StringsEqual(menu[menuIndex].menuItems[i].GetLinkId(), _linkId))
			{
				itemI = i;
			}
			i++;
		}
		if (lastActiveIndex > -1 && menu[menuIndex].settings.preservedStates)
		{
			if (!menu[menuIndex].settings.deselectableStates || (menu[menuIndex].settings.deselectableStates && itemI > -1 && itemI != lastActiveIndex))
			{
				menu[menuIndex].menuItems[lastActiveIndex].active = true;
			}
		}
		i = 0;
		while (i < menu[menuIndex].menuItems.Length)
		{
			if (kUtils.StringsEqual(menu[menuIndex].menuItems[i].GetLinkId(), _linkId))
			{
				menu[menuIndex].menuItems[i].active = false;
			}
			i++;
		}
	}
	
	public override void OnLanguageChanged(object[] @params)
	{
		LoadkXMLData();
	}
	
	/// <summary>
	/// The texture name is built from kConstants.HELP_IMAGE_PREFIX, " ToolButton " and
	/// kConstants.TB_ID_RELATED.
	/// </summary>
	public virtual void OnSkinChanged(object[] @params)
	{
		linkTexture = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.HELP_IMAGE_PREFIX, " ToolButton "), kConstants.TB_ID_RELATED));
	}
	
	/// <summary>
	/// params[0] is a scene id, converted to a string when needed. It is mapped to a link id
	/// through k.links, and the items with that link are switched off.
	/// </summary>
	public virtual void OnOpenRelatedDialogClosed(object[] @params)
	{
		object param = @params[0];
		if (!(param is string))
		{
			param = RuntimeServices.Coerce(param, typeof(string));
		}
		string sceneId = (string)param;
		DeactivateMenuItemByLinkId(k.links.GetLinkIdBySceneId(sceneId));
	}
	
	public override Type GetGUIHierarchyWindowType()
	{
		return typeof(GUIHierarchyEventGUI);
	}
	
	public override void Main()
	{
	}
}
