/*
 * Builds and runs a pop-up context menu with one level of submenus as a window in a GUI hierarchy.
 * Item components are created from text data during hierarchy setup. A top-level menu also creates
 * a sibling submenu window for each item flagged as having one, and those submenus build their
 * items from their parent item's sub-item list. Each frame, Update measures one item's height once
 * per skin, keeps item activity in step with the data's visible flags, and reruns layout when
 * anything changed. Height is capped by the item count, the visible-item limit and the virtual
 * screen. Clicks outside the menu close it, and a right-click or long-click opens it at the
 * pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using LitJson;
using RTLService;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GUIHierarchyPopupMenu : GUIHierarchyWindow, IDragHandler
{
	/// <summary>
	/// Item components owned by this menu, in creation order; CreateItems destroys and rebuilds
	/// them.
	/// </summary>
	public GUIHierarchyPopupMenuItem[] items;
	/// <summary>
	/// Null on the top-level menu; CreatePopupSubMenu sets it on each submenu it makes.
	/// </summary>
	public GUIHierarchyPopupMenu parentPopupMenu;
	/// <summary>
	/// Item in the parent menu that opens this submenu; being non-null is what marks a window as a
	/// submenu in the image, padding, item-creation and click logic.
	/// </summary>
	public GUIHierarchyPopupMenuItem parentPopupMenuItem;
	/// <summary>
	/// Upper bound on the number of rows GetDesiredHeight makes room for; more visible items than
	/// this must scroll.
	/// </summary>
	public int maximumItemVisibleCount;
	/// <summary>
	/// Filled only on a top-level menu, because CreateItem adds submenus only when parentPopupMenu
	/// is null, so nesting never goes deeper than one level.
	/// </summary>
	public GUIHierarchyPopupMenu[] subMenus;
	/// <summary>
	/// Set once UpdateSizes has measured a nonzero item height and body paddings; OnSkinIdChange
	/// clears it so the next Update measures again.
	/// </summary>
	protected bool gotSizes;
	protected float bodyPaddingTop;
	protected float bodyPaddingBottom;
	/// <summary>
	/// Height of one row, including its separator, taken from the first item that reports one.
	/// </summary>
	protected float itemHeight;
	/// <summary>
	/// Vertical space taken by the scroll rect's insets, read back from the sizeDelta that
	/// UpdateAutoLayout sets.
	/// </summary>
	protected float menuOffset;
	protected GUIHierarchyLayoutDefault layoutDefault;
	/// <summary>
	/// Distance between press and current pointer position for the last click seen while hidden; 10
	/// or more counts as a drag.
	/// </summary>
	protected float dragDistance;
	/// <summary>
	/// Starts with empty arrays so every loop over items and subMenus runs zero times before
	/// anything is created.
	/// </summary>
	public GUIHierarchyPopupMenu () 
	{
		items = new GUIHierarchyPopupMenuItem[0];
		maximumItemVisibleCount = 12;
		subMenus = new GUIHierarchyPopupMenu[0];
	}
	
	public virtual void SetLayoutDefault (GUIHierarchyLayoutDefault _layoutDefault)
	{
		layoutDefault = _layoutDefault;
		layoutDefault.AddMissingReferenceGUIHierarchyWindow(this);
	}
	
	public override void Awake ()
	{
		// Set before base.Awake so any base setup that reads width sees 150; InitializeHierarchy
		// later copies it into preferredWidth.
		width = 150;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start();
	}
	
	public override void Update ()
	{
		base.Update();
		// Sizes are measured before items are synced, so a visibility change seen in the same
		// frame lays out with the measured heights.
		UpdateSizes();
		UpdateItems();
	}
	
	public override void Show ()
	{
		base.Show();
		UpdateAutoLayout();
	}
	
	public override void Show (Vector2 position)
	{
		// Alignment is cleared below so the given position is used as is rather than being
		// overridden by edge alignment.
		CreateHideAction(animationClipClose, transitionDuration);
		horizontalAlign = HorizontalAlign.None;
		verticalAlign = VerticalAlign.None;
		base.Show (position);
	}
	
	public override void Hide ()
	{
		base.Hide();
		if (k.popupMenu != null)
		{
			k.popupMenu.enabled = false;
		}
		int i;
		// Hiding cascades to every submenu, so closing the top menu never leaves a submenu open.
		for (i = 0; i < subMenus.Length; i++)
		{
			subMenus[i].Hide();
		}
	}
	
	public override void OnWindowAnimationStateClosed ()
	{
		base.OnWindowAnimationStateClosed();
		// After closing, layout is recomputed so padding and offsets are current for the next
		// opening.
		UpdateAutoLayout();
	}
	
	public override void OnWindowAnimationStateOpened ()
	{
		base.OnWindowAnimationStateOpened();
	}
	
	public virtual void UpdateItems ()
	{
		int i;
		bool somethingChanged = false;
		for (i = 0; i < items.Length; i++)
		{
			// Two mismatches trigger a sync: the cached flag differs from the data's flag, or the
			// GameObject's active state differs from the cached flag.
			if (items[i].visible != items[i].popupMenuTextItemData.popupMenuItemStruct.visible || items[i].visible != items[i].gameObject.activeSelf)
			{
				items[i].visible = items[i].popupMenuTextItemData.popupMenuItemStruct.visible;
				// SetActive is skipped when the state already matches; the layout pass below runs
				// only once, however many items changed.
				if (items[i].gameObject.activeSelf != items[i].visible)
				{
					items[i].gameObject.SetActive(items[i].visible);
				}
				somethingChanged = true;
			}
		}
		if (somethingChanged)
		{
			UpdateAutoLayout();
		}
	}
	
	public override void UpdateHeaderSize ()
	{
		base.UpdateHeaderSize();
	}
	
	public override void UpdateContentFading ()
	{
		base.UpdateContentFading();
	}
	
	public override void UpdateVisibility ()
	{
		base.UpdateVisibility();
	}
	
	/// <summary>
	/// Only the requested submenu is shown and every other one is hidden, so at most one submenu is
	/// open; a menu not in subMenus results in all being hidden.
	/// </summary>
	public virtual void ShowSubMenu (GUIHierarchyPopupMenu subMenu)
	{
		int i;
		for (i = 0; i < subMenus.Length; i++)
		{
			if (subMenus[i] == subMenu)
			{
				if (subMenus[i].parentPopupMenuItem != null)
				{
					// The opening item's world rect becomes the anchor, so the submenu is placed
					// next to that item; this also overwrites this menu's own worldRect field.
					worldRect = GetWorldRect(subMenus[i].parentPopupMenuItem);
					subMenus[i].SetAnchorRect(worldRect);
				}
				subMenus[i].SetPositionByAnchor();
				subMenus[i].Show();
			}
			else
			{
				subMenus[i].Hide();
			}
		}
	}
	
	public override void UpdateSprite ()
	{
		base.UpdateSprite();
	}
	
	public override bool InitializationRequirementsMet ()
	{
		// Short-circuit chain: already initialized returns false at once, and the last check runs
		// only when a manager exists.
		bool result = !initialized;
		if (result)
		{
			result = manager != null;
		}
		if (result)
		{
			result = k.popupMenu.IsInitialized();
		}
		return result;
	}
	
	public override bool ReadyToInitialize ()
	{
		bool result = InitializationAllowed();
		if (result)
		{
			result = InitializationRequirementsMet();
		}
		return result;
	}
	
	public override void Initialize ()
	{
		base.Initialize();
		int i;
		for (i = 0; i < items.Length; i++)
		{
			AddHierarchyElement(items[i]);
		}
		for (i = 0; i < subMenus.Length; i++)
		{
			AddHierarchyElement(subMenus[i]);
		}
		// Registers for skin changes, which reach OnSkinIdChange and force the row height to be
		// remeasured.
		manager.SetSkinIdChangeCallbackObject(this);
	}
	
	public override void GetElementImageSettings ()
	{
		base.GetElementImageSettings();
		// Submenus and the top-level menu draw with different frame images, chosen by whether an
		// opening item exists.
		if (parentPopupMenuItem != null)
		{
			headerImageId = "GUI Submenu Top";
			bodyImageId = "GUI Submenu Body";
			footerImageId = "GUI Submenu Bottom";
		}
		else
		{
			headerImageId = "GUI Window Popup Menu Top";
			bodyImageId = "GUI Window Popup Menu Body";
			footerImageId = "GUI Window Popup Menu Bottom";
		}
	}
	
	public override void SetupCoreLayoutGroupSettings ()
	{
		headerLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		// RectOffset arguments are left, right, top, bottom; only the footer's fixPadding adds an
		// extra 4 at the bottom.
		headerLayoutGroupSettings.padding = new RectOffset(5, 5, 7, 2);
		headerLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 0);
		headerLayoutGroupSettings.paddingMirror = true;
		bodyLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		bodyLayoutGroupSettings.padding = new RectOffset(5, 5, 5, 5);
		bodyLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 0);
		bodyLayoutGroupSettings.paddingMirror = true;
		footerLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		footerLayoutGroupSettings.padding = new RectOffset(5, 5, 5, 5);
		footerLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 4);
		footerLayoutGroupSettings.paddingMirror = true;
	}
	
	public override void SetupContentWrapperPadding ()
	{
		contentWrapperPadding = new RectOffset(0, 0, 0, 0);
	}
	
	public override void InitializeHierarchy ()
	{
		base.InitializeHierarchy();
		if (windowScrollRect != null)
		{
			contentWrapper = windowScrollRect.contentWrapper;
		}
		// Width comes from the window's own width, height from its content; the 250 below is only
		// a starting value until UpdateHeight writes the measured one.
		widthReference = GUIHierarchyWindowSizeReference.Window;
		heightReference = GUIHierarchyWindowSizeReference.Content;
		layoutElementSettings = GetBaseLayoutElement();
		layoutElementSettings.preferredWidth = width;
		layoutElementSettings.preferredHeight = 250;
		SetLayoutElement(layoutElementSettings);
		body.layoutGroupSettings = body.GetBaseHorizontalLayoutGroup();
		// These negative top and bottom paddings only hold until UpdateAutoLayout replaces them
		// with the header and footer borders.
		if (parentPopupMenuItem != null)
		{
			body.layoutGroupSettings.padding.top = -9;
		}
		else
		{
			body.layoutGroupSettings.padding.top = -6;
		}
		body.layoutGroupSettings.padding.bottom = -5;
		body.SetHorizontalLayoutGroup(body.layoutGroupSettings);
		if (contentWrapper != null)
		{
			contentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			// Items stretch to the content width, so every row fills the menu horizontally.
			contentWrapper.layoutGroupSettings.childForceExpandWidth = true;
			contentWrapper.SetVerticalLayoutGroup(contentWrapper.layoutGroupSettings);
		}
		CreateItems();
	}
	
	public virtual void CreateItems ()
	{
		int i;
		for (i = 0; i < items.Length; i++)
		{
			// DestroyImmediate removes old item objects right away, so rebuilt items never sit
			// beside stale ones under the content wrapper.
			UnityEngine.Object.DestroyImmediate(items[i].gameObject);
		}
		items = new GUIHierarchyPopupMenuItem[0];
		// A submenu builds from its opening item's sub-item list; the top-level menu builds from
		// the global popup menu item list.
		if (parentPopupMenuItem != null && !RuntimeServices.EqualityOperator(parentPopupMenuItem.popupMenuTextItemData, null))
		{
			for (i = 0; i < parentPopupMenuItem.popupMenuTextItemData.subMenuItems.Length; i++)
			{
				// Names are "item_" + index + "_" + parent id, so a submenu's children share one
				// suffix; the last argument gives every item but the last a separator, e.g. of 3
				// items only indices 0 and 1 get one.
				CreateItem(parentPopupMenuItem.popupMenuTextItemData.subMenuItems[i], RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("item_", i), "_"), parentPopupMenuItem.popupMenuTextItemData.popupMenuItemStruct.id), windowScrollRect.contentWrapper.transform, i < parentPopupMenuItem.popupMenuTextItemData.subMenuItems.Length - 1);
			}
		}
		else
		{
			for (i = 0; i < k.guiTextDataManager.popupMenu.items.Length; i++)
			{
				CreateItem(k.guiTextDataManager.popupMenu.items[i], RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("item_", i), "_"), k.guiTextDataManager.popupMenu.items[i].popupMenuItemStruct.id), windowScrollRect.contentWrapper.transform, i < k.guiTextDataManager.popupMenu.items.Length - 1);
			}
		}
		for (i = 0; i < items.Length; i++)
		{
			AddHierarchyElement(items[i]);
		}
	}
	
	public virtual GUIHierarchyPopupMenuItem GetPopupMenuItem (string id)
	{
		// layoutDefault is resolved from the manager lazily if SetLayoutDefault was never called.
		if (layoutDefault == null)
		{
			layoutDefault = manager.usedLayout as GUIHierarchyLayoutDefault;
		}
		if (layoutDefault != null && layoutDefault.popupMenu != null)
		{
			// Searches the layout's top-level menu, not this window, so items that belong only to
			// a submenu are not found here.
			return GetPopupMenuItem(layoutDefault.popupMenu, id);
		}
		else
		{
			return null;
		}
	}
	
	public virtual GUIHierarchyPopupMenuItem GetPopupMenuItem (GUIHierarchyPopupMenu parentPopupMenu, string id)
	{
		int i;
		// Linear search returning the first item whose id matches; duplicate ids resolve to the
		// earliest item.
		for (i = 0; i < parentPopupMenu.items.Length; i++)
		{
			if (parentPopupMenu.items[i].popupMenuTextItemData.popupMenuItemStruct.id == id)
			{
				return parentPopupMenu.items[i];
			}
		}
		UnityEngine.Debug.Log(RuntimeServices.op_Addition("GetPopupMenuItem FAIL ", (!(parentPopupMenu != null) ? "parentPopupMenu ???" : parentPopupMenu.name)));
		return null;
	}
	
	public virtual GUIHierarchyPopupMenuItem CreateItem (GUIPopupMenuTextSubMenuItemData popupMenuTextSubMenuItemData, string name, Transform parent, bool createSeparator)
	{
		RectTransform newObject = manager.CreateUIElement(name, parent, null);
		GUIHierarchyPopupMenuItem component = (GUIHierarchyPopupMenuItem)newObject.gameObject.AddComponent(typeof(GUIHierarchyPopupMenuItem));
		items = (GUIHierarchyPopupMenuItem[])RuntimeServices.AddArrays(typeof(GUIHierarchyPopupMenuItem), items, new GUIHierarchyPopupMenuItem[]{component});
		AddHierarchyGraphic(component);
		component.SetParentPopupMenuItem(parentPopupMenuItem);
		// Needs parentPopupMenuItem to be set: the new item shares the opening item's text data
		// and keeps its own entry in popupMenuTextSubMenuItemData.
		component.popupMenuTextItemData = parentPopupMenuItem.popupMenuTextItemData;
		component.popupMenuTextSubMenuItemData = popupMenuTextSubMenuItemData;
		component.createSeparator = createSeparator;
		component.SetManager(manager);
		component.SetLayoutDefault(layoutDefault);
		return component;
	}
	
	public virtual GUIHierarchyPopupMenuItem CreateItem (GUIPopupMenuTextItemData popupMenuTextItemData, string name, Transform parent, bool createSeparator)
	{
		RectTransform newObject = manager.CreateUIElement(name, parent, null);
		GUIHierarchyPopupMenuItem component = (GUIHierarchyPopupMenuItem)newObject.gameObject.AddComponent(typeof(GUIHierarchyPopupMenuItem));
		// The item is appended to items and given its text data before CreatePopupSubMenu runs, so
		// that method's id lookup in this menu can find it.
		items = (GUIHierarchyPopupMenuItem[])RuntimeServices.AddArrays(typeof(GUIHierarchyPopupMenuItem), items, new GUIHierarchyPopupMenuItem[]{component});
		AddHierarchyGraphic(component);
		component.popupMenuTextItemData = popupMenuTextItemData;
		// Only a top-level menu creates submenus, which keeps the hierarchy at one submenu level.
		if (popupMenuTextItemData.popupMenuItemStruct.hasSubmenu && parentPopupMenu == null)
		{
			subMenus = (GUIHierarchyPopupMenu[])RuntimeServices.AddArrays(typeof(GUIHierarchyPopupMenu), subMenus, new GUIHierarchyPopupMenu[]{CreatePopupSubMenu(popupMenuTextItemData)});
		}
		component.createSeparator = createSeparator;
		component.SetManager(manager);
		component.SetLayoutDefault(layoutDefault);
		return component;
	}
	
	public virtual GUIHierarchyPopupMenu CreatePopupSubMenu (GUIPopupMenuTextItemData popupMenuTextItemData)
	{
		if (manager)
		{
			GUIHierarchyPopupMenu result;
			// Parented to this menu's parent, so the submenu is a sibling window rather than a
			// child clipped by this menu's scroll area.
			RectTransform newObject = manager.CreateUIElement(RuntimeServices.op_Addition("popupSubMenu_", popupMenuTextItemData.popupMenuItemStruct.id), transform.parent, null);
			GUIHierarchyPopupMenu popupMenu = (GUIHierarchyPopupMenu)newObject.gameObject.AddComponent(typeof(GUIHierarchyPopupMenu));
			// Parked far off-view until ShowSubMenu anchors and positions it.
			newObject.localPosition = new Vector3((float)(-1000), (float)(-1000), 0);
			popupMenu.closable = false;
			popupMenu.windowType = WindowType.Panel;
			popupMenu.parentPopupMenu = this;
			popupMenu.parentPopupMenuItem = GetPopupMenuItem(this, popupMenuTextItemData.popupMenuItemStruct.id);
			popupMenu.SetManager(manager);
			popupMenu.SetLayoutDefault(layoutDefault);
			// Starts concealed and non-closable as a panel; it is shown only through ShowSubMenu.
			popupMenu.ConcealHierarchy();
			popupMenu.SetVirtualScreen(virtualScreen);
			popupMenu.CreatePositionAnchor();
			popupMenu.UpdatePositionAnchor();
			k.events.AddToReceivers(popupMenu.gameObject, MessageSendingMethod.Send, false);
			result = popupMenu;
			return result;
		}
		return null;
	}
	
	public override void SetManager ()
	{
		base.SetManager();
	}
	
	public override void SetupAutoLayout ()
	{
		base.SetupAutoLayout();
	}
	
	public override void UpdateAutoLayout ()
	{
		base.UpdateAutoLayout();
		int i;
		// Submenus are laid out first, one level down.
		for (i = 0; i < subMenus.Length; i++)
		{
			subMenus[i].UpdateAutoLayout();
		}
		if (body != null && !RuntimeServices.EqualityOperator(body.layoutGroupSettings, null))
		{
			// Body padding follows the header and footer image borders, so rows start below the
			// top frame and end above the bottom frame.
			body.layoutGroupSettings.padding.top = header.imageData.GetVisualBorder().top;
			body.layoutGroupSettings.padding.bottom = footer.imageData.GetVisualBorder().bottom;
			body.SetHorizontalLayoutGroup(body.layoutGroupSettings);
		}
		if (windowScrollRect != null)
		{
			// Example: top padding 12 gives offsetMax.y = -(12 - 5) = -7; bottom padding 8 gives
			// offsetMin.y = 8; sizeY = -(7 + 8) = -15, which GetDesiredHeight later reads back as
			// menuOffset 15.
			int topOffset = (Mathf.Abs((int)body.layoutGroupSettings.padding.top) - 5) * -1;
			Vector2 offsetMax = windowScrollRect.rectTransform.offsetMax;
			offsetMax.y = (float)topOffset;
			windowScrollRect.rectTransform.offsetMax = offsetMax;
			int bottomOffset = Mathf.Abs((int)body.layoutGroupSettings.padding.bottom);
			Vector2 offsetMin = windowScrollRect.rectTransform.offsetMin;
			offsetMin.y = (float)bottomOffset;
			windowScrollRect.rectTransform.offsetMin = offsetMin;
			float sizeY = (Mathf.Abs(windowScrollRect.rectTransform.offsetMax.y) + windowScrollRect.rectTransform.offsetMin.y) * -1f;
			Vector2 sizeDelta = windowScrollRect.rectTransform.sizeDelta;
			sizeDelta.y = sizeY;
			windowScrollRect.rectTransform.sizeDelta = sizeDelta;
		}
	}
	
	public virtual void UpdateSizes ()
	{
		if (!gotSizes && body != null)
		{
			layoutGroupSettings = body.GetBaseHorizontalLayoutGroup();
			if (layoutGroupSettings != null)
			{
				bodyPaddingTop = layoutGroupSettings.padding.top;
				bodyPaddingBottom = layoutGroupSettings.padding.bottom;
			}
			int i;
			// itemHeight is reset per item and the loop stops at the first item that yields a
			// height, so the result is that item's button height plus its separator height.
			for (i = 0; i < items.Length; i++)
			{
				itemHeight = 0f;
				// Button variants are tried in a fixed order and the first with a nonzero
				// preferred height wins, e.g. button 30 plus separator 2 gives 32.
				if (itemHeight == 0f && items[i].button != null)
				{
					layoutElementSettings = items[i].button.GetBaseLayoutElement();
					if (!RuntimeServices.EqualityOperator(layoutElementSettings, null))
					{
						itemHeight = layoutElementSettings.preferredHeight;
					}
				}
				if (itemHeight == 0f && items[i].iconButton != null)
				{
					layoutElementSettings = items[i].iconButton.GetBaseLayoutElement();
					if (!RuntimeServices.EqualityOperator(layoutElementSettings, null))
					{
						itemHeight = layoutElementSettings.preferredHeight;
					}
				}
				if (itemHeight == 0f && items[i].labelButton != null)
				{
					layoutElementSettings = items[i].labelButton.GetBaseLayoutElement();
					if (!RuntimeServices.EqualityOperator(layoutElementSettings, null))
					{
						itemHeight = layoutElementSettings.preferredHeight;
					}
				}
				if (itemHeight == 0f && items[i].iconLeftButton != null)
				{
					layoutElementSettings = items[i].iconLeftButton.GetBaseLayoutElement();
					if (!RuntimeServices.EqualityOperator(layoutElementSettings, null))
					{
						itemHeight = layoutElementSettings.preferredHeight;
					}
				}
				if (itemHeight == 0f && items[i].iconRightButton != null)
				{
					layoutElementSettings = items[i].iconRightButton.GetBaseLayoutElement();
					if (!RuntimeServices.EqualityOperator(layoutElementSettings, null))
					{
						itemHeight = layoutElementSettings.preferredHeight;
					}
				}
				if (itemHeight > 0f)
				{
					layoutElementSettings = items[i].separator.GetBaseLayoutElement();
					if (!RuntimeServices.EqualityOperator(layoutElementSettings, null))
					{
						itemHeight += layoutElementSettings.preferredHeight;
					}
				}
				if (itemHeight > 0f)
				{
					break;
				}
			}
			// If either padding or the height is still zero, gotSizes stays false and measurement
			// is retried next Update.
			if (bodyPaddingTop != 0f && bodyPaddingBottom != 0f && itemHeight > 0f)
			{
				gotSizes = true;
				UpdateHeight();
			}
		}
	}
	
	public override float GetMaximumHeight ()
	{
		// The menu never grows past its desired height even when the base allows more room.
		return Mathf.Min(base.GetMaximumHeight(), GetDesiredHeight());
	}
	
	public override void OnSkinIdChange (float skinSize)
	{
		UnityEngine.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - OnSkinIdChange"), string.Empty));
		gotSizes = false;
	}
	
	public override float GetDesiredHeight ()
	{
		float height = 0f;
		// Usable height is the virtual screen height minus the vertical offset at both top and
		// bottom.
		float availableHeight = layoutDefault.virtualScreen.rectTransform.rect.height - verticalOffset * 2f;
		menuOffset = Mathf.Abs(windowScrollRect.rectTransform.sizeDelta.y);
		int visibleCount = 0;
		int i;
		// Counts active GameObjects, so items hidden by UpdateItems take no room.
		for (i = 0; i < items.Length; i++)
		{
			if (items[i].gameObject.activeSelf)
			{
				visibleCount++;
			}
		}
		// Example: 5 visible items at height 32 with menuOffset 15 gives min(12, 5) * 32 + 15 =
		// 175.
		height = Mathf.Min((float)maximumItemVisibleCount, (float)visibleCount) * itemHeight + menuOffset;
		// Whole rows are removed while the skin-scaled height exceeds the available space, e.g.
		// 175 * 2 = 350 > 300 drops to 143, and 286 fits.
		while (height * manager.skinSize > availableHeight)
		{
			height -= itemHeight;
		}
		// One separator height, measured on the first item, is taken off, since itemHeight counts
		// a separator for every row but the last item has none.
		if ((float)items.Length > 0 && items[0] != null && items[0].separator != null)
		{
			height -= items[0].separator.rectTransform.rect.height;
		}
		height = guiHierarchyExtendedLayoutElement.MakeEven(height);
		return height;
	}
	
	public override void UpdateHeight ()
	{
		if (body != null && gotSizes)
		{
			layoutElementSettings = GetBaseLayoutElement();
			// The layout element is rewritten only when a value actually differs, so unchanged
			// heights don't trigger SetLayoutElement every frame.
			if (layoutElementSettings != null && (layoutElementSettings.minHeight != itemHeight + menuOffset || layoutElementSettings.preferredHeight != GetDesiredHeight()))
			{
				// The minimum keeps room for one row plus the scroll insets.
				layoutElementSettings.minHeight = itemHeight + menuOffset;
				layoutElementSettings.preferredHeight = GetDesiredHeight();
				SetLayoutElement(layoutElementSettings);
			}
		}
	}
	
	public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}
	
	public override void UpdateLayoutOrientation ()
	{
		base.UpdateLayoutOrientation();
	}
	
	public override void UpdateAnimationStates ()
	{
		base.UpdateAnimationStates();
	}
	
	public override void StartContentChange ()
	{
		base.StartContentChange();
	}
	
	public override void DoContentChange ()
	{
		base.DoContentChange();
	}
	
	public override void EndContentChange ()
	{
		base.EndContentChange();
	}
	
	public override void SetTitle (string _title)
	{
		base.SetTitle(_title);
	}
	
	public override void SetTitle (string _title, string _rawTitle)
	{
		base.SetTitle(_title, _rawTitle);
	}
	
	public override void CreateHideAction (AnimationClip animationClipClose)
	{
		base.CreateHideAction(animationClipClose, transitionDuration);
		int i;
		for (i = 0; i < subMenus.Length; i++)
		{
			subMenus[i].CreateHideAction(animationClipClose, transitionDuration);
		}
	}
	
	public override void OnGraphicFramePositionChange ()
	{
		base.OnGraphicFramePositionChange();
	}
	
	public override void OnReady ()
	{
		base.OnReady();
	}
	
	public override void OnLanguageChanged (object[] @params)
	{
		base.OnLanguageChanged(@params);
	}
	
	public virtual void OnPopupMenuItemClick (object[] @params)
	{
		object value = @params[0];
		if (!(value is PopupMenuItemStruct))
		{
			value = RuntimeServices.Coerce(value, typeof(PopupMenuItemStruct));
		}
		PopupMenuItemStruct popupMenuItemStruct = (PopupMenuItemStruct)value;
		PopupMenuItemRegion popupMenuItemRegion = (PopupMenuItemRegion)@params[1];
		// Acts only in a submenu with no submenus of its own; a menu without an opening item
		// ignores item clicks here.
		if (parentPopupMenuItem != null && !RuntimeServices.EqualityOperator(parentPopupMenuItem.popupMenuTextItemData, null) && subMenus.Length == 0)
		{
			if (RuntimeServices.EqualityOperator(parentPopupMenuItem.popupMenuTextItemData.popupMenuItemStruct, popupMenuItemStruct))
			{
				// A click on this submenu's opening item opens it when the submenu icon was hit or
				// the item id isn't "Texts"; clicking the body of the "Texts" item, or any other
				// item, hides it.
				if (popupMenuItemRegion == PopupMenuItemRegion.SubmenuIcon || popupMenuItemStruct.id != "Texts")
				{
					parentPopupMenu.ShowSubMenu(this);
					return;
				}
			}
			Hide();
		}
	}
	
	public virtual void OnScreenResize (object[] @params)
	{
	}
	
	public virtual void OnScreenOrientationChanged (object[] @params)
	{
	}
	
	public virtual void OnBeforeCameraChange (object[] @params)
	{
		Hide();
	}
	
	public virtual void OnRightClicked (object[] @params)
	{
	}
	
	public virtual void OnLongClicked (object[] @params)
	{
		// Long-click opening applies only to the top-level menu, and only once the scene has
		// started and the setting allows it.
		if (kGlobals.sceneStarted && k.popupMenu.popupOnLongClick && parentPopupMenu == null)
		{
			// ClickPosition is a reference type, since it is cast with "as", so the scaling in
			// OpenMenu changes the caller's object as well.
			ClickPosition clickPosition = (@params[0] as ClickPosition);
			OpenMenu(clickPosition);
		}
	}
	
	public override bool IsMouseOver ()
	{
		int i;
		// Returns true when the pointer is over any submenu, so outside-click checks treat the
		// whole menu tree as one area.
		for (i = 0; i < subMenus.Length; i++)
		{
			if (subMenus[i].IsMouseOver())
			{
				return true;
			}
		}
		return base.IsMouseOver();
	}
	
	public virtual void OpenMenu (ClickPosition clickPosition)
	{
		// Screen coordinates are divided by the canvas scale factor, e.g. (400, 300) at scale 2
		// becomes (200, 150).
		clickPosition.x /= manager.GetScaleFactor();
		clickPosition.y /= manager.GetScaleFactor();
		Vector3 position = new Vector3((float)clickPosition.x, (float)clickPosition.y, 0f);
		if (manager.canvas.renderMode == RenderMode.WorldSpace)
		{
			// In a world-space canvas the point is instead projected onto this menu's plane
			// through the canvas camera.
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, new Vector2((float)clickPosition.x, (float)clickPosition.y), manager.canvas.worldCamera, out position);
		}
		// The menu opens only when the pointer is over none of these: this menu, the control bar,
		// the tool bar, a page, a window or 2D or 3D text.
		if (!IsMouseOver() && !layoutDefault.controlBar.IsMouseOver() && !layoutDefault.toolBar.IsMouseOver() && !layoutDefault.IsMouseOverPage() && !layoutDefault.IsMouseOverWindow() && !layoutDefault.IsMouseOverText2D() && !layoutDefault.IsMouseOverText3D())
		{
			horizontalAlign = HorizontalAlign.None;
			verticalAlign = VerticalAlign.None;
			Show(new Vector2(position.x, position.y));
		}
	}
	
	public override void OnDrag ()
	{
		base.OnDrag();
	}
	
	public override void OnDrag (PointerEventData eventData)
	{
	}
	
	public virtual void OnHierarchyElementClick (GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (windowShown)
		{
			if (!IsConcealed())
			{
				int i;
				// A click counts as inside when it hits this menu itself, one of its descendants,
				// or a descendant of any submenu.
				bool isChild = IsChildOf(hierarchyElement, this);
				bool isChildOfSubMenu = false;
				for (i = 0; i < subMenus.Length; i++)
				{
					if (IsChildOf(hierarchyElement, subMenus[i]))
					{
						isChildOfSubMenu = true;
						break;
					}
				}
				bool isMenuElement = rectTransform == hierarchyElement.rectTransform || isChild || isChildOfSubMenu;
				bool isSubMenu = false;
				for (i = 0; i < subMenus.Length; i++)
				{
					if (subMenus[i].rectTransform == hierarchyElement.rectTransform)
					{
						isSubMenu = true;
						break;
					}
				}
				// Any click elsewhere closes the menu and all its submenus.
				if (!isSubMenu && !isMenuElement)
				{
					Hide();
					for (i = 0; i < subMenus.Length; i++)
					{
						subMenus[i].Hide();
					}
				}
			}
		}
		else if (!RuntimeServices.EqualityOperator(eventData, null))
		{
			// While hidden, a right-click opens the menu at the pointer only if it moved less than
			// 10 px, e.g. press (100,100) and release (106,108) is exactly 10, so nothing opens.
			dragDistance = Vector2.Distance(eventData.pressPosition, eventData.position);
			if (!(dragDistance >= 10f) && eventData.button == PointerEventData.InputButton.Right && k.input.IsMouseFree() && k.input.IsTouchFree())
			{
				Show(eventData.position);
			}
		}
	}
}
