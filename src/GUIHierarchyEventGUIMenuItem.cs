/*
 * One menu row: a horizontal strip that, during hierarchy setup, builds from its
 * EventGUIMenuItemData an optional icon button, left-aligned secondary function icons, a label
 * button, right-aligned secondary icons and, when enabled, a sub menu arrow. It can also add a
 * separator beside itself in the parent menu. The owning GUIHierarchyEventGUIMenu assigns the
 * data, manager, separator flag, gap and both GUI references before initializing the row, and
 * every button reports clicks to that menu's GameObject. UpdateVisibility dims the whole row to
 * half while the item data is inactive. Update looks up the row's index in the parent menu's data
 * until it is found, and skin size changes resize the separator.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;
using Boo.Lang;
using System;

[Serializable]
public class GUIHierarchyEventGUIMenuItem : GUIHierarchyImage
{
	public GUIHierarchyButton iconButton;
	
	public GUIHierarchyButton labelButton;
	
	public GUIHierarchyButton subMenuButton;
	
	/// <summary>
	/// Grown in step with secondaryFunctions inside AddSecondaryFunction: left-aligned functions
	/// are added first, then right-aligned ones, so indexes follow that order rather than the data
	/// order.
	/// </summary>
	public GUIHierarchyButton[] secondaryFunctionIcons = new GUIHierarchyButton[0];
	
	// The function of each icon, at the icon's index.
	public EventGUIMenuItemSecondaryFunctionData[] secondaryFunctions = new EventGUIMenuItemSecondaryFunctionData[0];
	
	/// <summary>
	/// Extra opacity factor, 1 for an active item and 0.5 for an inactive one, multiplied into the
	/// inherited visibility.
	/// </summary>
	public float desiredVisibility = 1f;
	
	public EventGUIMenuItemData menuItemData;
	
	/// <summary>
	/// Created under the row's parent, so it sits beside the row in the menu's vertical layout; it
	/// stays null when useSeparator is false.
	/// </summary>
	public GUIHierarchyImage endSeparator;
	
	public bool useSeparator;
	
	/// <summary>
	/// Used as the top and bottom padding of the row's horizontal layout.
	/// </summary>
	public int buttonGap;
	
	protected GUIHierarchyEventGUI guiHierarchyEventGUI;
	
	protected GUIHierarchyEventGUIMenu guiHierarchyEventGUIMenu;
	
	/// <summary>
	/// Position of menuItemData in the parent menu's menuItems; -1 means not found yet.
	/// </summary>
	protected int menuItemIndex = -1;
	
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
		UpdateMenuItem();
	}
	
	/// <summary>
	/// Once an index is cached the search is skipped. While it is still -1, the parent menu's item
	/// list is searched again on every call, comparing entries with the Boo runtime's equality
	/// operator. guiHierarchyEventGUIMenu must already be set.
	/// </summary>
	public virtual void UpdateMenuItem()
	{
		if (menuItemIndex >= 0)
		{
			return;
		}
		int num;
		num = 0;
		num = 0;
		while (num < guiHierarchyEventGUIMenu.menuData.menuItems.Length)
		{
			if (RuntimeServices.EqualityOperator(menuItemData, guiHierarchyEventGUIMenu.menuData.menuItems[num]))
			{
				menuItemIndex = num;
				return;
			}
			num += 1;
		}
	}
	
	/// <summary>
	/// Every alpha is visibility × desiredVisibility; for example, visibility 0.8 on an inactive
	/// item gives 0.8 × 0.5 = 0.4.
	/// </summary>
	public override void UpdateVisibility()
	{
		if (menuItemData.active)
		{
			desiredVisibility = 1f;
		}
		else
		{
			desiredVisibility = 0.5f;
		}
		int i;
		i = 0;
		if (canvasGroup != null)
		{
			// The canvas group alpha is left untouched while the row is concealed. Graphics and
			// buttons are still updated.
			if (!IsConcealed())
			{
				canvasGroup.alpha = visibility * desiredVisibility;
			}
		}
		i = 0;
		while (i < graphic.Length)
		{
			if ((bool)graphic[i])
			{
				graphic[i].SetVisibility(visibility * desiredVisibility);
			}
			i += 1;
		}
		i = 0;
		while (i < baseGraphic.Length)
		{
			if ((bool)baseGraphic[i])
			{
				Color color = baseGraphic[i].color;
				color.a = visibility * desiredVisibility;
				baseGraphic[i].color = color;
			}
			i += 1;
		}
		if (iconButton != null)
		{
			iconButton.visibility = visibility * desiredVisibility;
		}
		if (labelButton != null)
		{
			labelButton.visibility = visibility * desiredVisibility;
		}
		// The sub menu arrow uses plain visibility, so it is not dimmed for inactive items.
		if (subMenuButton != null)
		{
			subMenuButton.visibility = visibility;
		}
		i = 0;
		while (i < secondaryFunctionIcons.Length)
		{
			secondaryFunctionIcons[i].visibility = visibility * desiredVisibility;
			// Relies on secondaryFunctionIcons and secondaryFunctions having matching indexes,
			// which AddSecondaryFunction guarantees by appending to both together.
			secondaryFunctionIcons[i].SetActiveState(secondaryFunctions[i].activeState);
			i += 1;
		}
	}
	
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
		// Registers this row for skin size callbacks, which reach OnSkinSizeChange.
		manager.SetSkinSizeChangeCallbackObject(this);
	}
	
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		int i;
		i = 0;
		layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// Every row is at least 30 high and takes a share of the spare width.
		layoutElementSettings.minHeight = 30;
		layoutElementSettings.flexibleWidth = 1;
		SetLayoutElement(layoutElementSettings);
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		layoutGroupSettings.padding = new RectOffset(0, 0, (int)Mathf.Floor(buttonGap), (int)Mathf.Floor(buttonGap));
		layoutGroupSettings.paddingMirror = true;
		layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
		layoutGroupSettings.childAlignmentMirror = true;
		SetHorizontalLayoutGroup(layoutGroupSettings);
		if (useSeparator)
		{
			// An existing separator is reused and only its layout is reset; a new one is created
			// only when none is assigned.
			if (endSeparator == null)
			{
				endSeparator = manager.CreateGUIHierarchyImage("endSeparator", rectTransform.parent, "GUI Help Link");
			}
			endSeparator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			endSeparator.layoutElementSettings.minHeight = 1;
			endSeparator.layoutElementSettings.flexibleWidth = 1;
			endSeparator.SetLayoutElement(endSeparator.layoutElementSettings);
			endSeparator.contentSizeFitter = (ContentSizeFitter)endSeparator.gameObject.AddComponent(typeof(ContentSizeFitter));
			endSeparator.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
			endSeparator.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
		}
		if (menuItemData.settings.icon != null)
		{
			iconButton = manager.CreateGUIHierarchyButton("iconButton", rectTransform, string.Empty, "EMPTY");
			iconButton.SetClickCallbackObject(guiHierarchyEventGUIMenu.gameObject);
			iconButton.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			// The icon is at most 24 wide and keeps its aspect ratio; for example, a 48 × 32
			// texture gives minWidth 24 and minHeight 24 × 32 / 48 = 16, while a 16 × 16 texture
			// keeps 16 × 16.
			iconButton.icon.layoutElementSettings.minWidth = Mathf.Min(24, menuItemData.settings.icon.width);
			iconButton.icon.layoutElementSettings.minHeight = iconButton.icon.layoutElementSettings.minWidth * ((menuItemData.settings.icon.height + (float)0) / menuItemData.settings.icon.width);
			iconButton.icon.SetLayoutElement(iconButton.icon.layoutElementSettings);
			iconButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			iconButton.SetHorizontalLayoutGroup(iconButton.layoutGroupSettings);
			iconButton.icon.image.sprite = manager.CreateSprite(menuItemData.settings.icon);
		}
		// Each function is offered twice, once here with Left and once after the label with Right.
		// Only the pass matching its align adds an icon, which places left icons before the label
		// and right icons after it. A function with any other align gets no icon.
		i = 0;
		while (i < menuItemData.GetSecondaryFunctionsLength())
		{
			AddSecondaryFunction(menuItemData.GetSecondaryFunction(i), HorizontalAlign.Left);
			i += 1;
		}
		labelButton = manager.CreateGUIHierarchyButton("labelButton", rectTransform, string.Empty, string.Empty);
		labelButton.SetClickCallbackObject(guiHierarchyEventGUIMenu.gameObject);
		labelButton.label = manager.CreateGUIHierarchyLabel(RuntimeServices.op_Addition("label_", menuItemData.id), labelButton.rectTransform, "EventGUI Button");
		// The label element receives the item data's label object itself, which is what the menu
		// later reads to decide whether the row is hidden.
		labelButton.label.label = menuItemData.GetLabel();
		i = 0;
		while (i < menuItemData.GetSecondaryFunctionsLength())
		{
			AddSecondaryFunction(menuItemData.GetSecondaryFunction(i), HorizontalAlign.Right);
			i += 1;
		}
		// Left and Right are mirrored when k.data.IsRightToLeft() is true, so Left becomes
		// MiddleRight and Right becomes MiddleLeft; Center is unchanged. Any other value leaves
		// the font alignment as it was.
		if (menuItemData.settings.horizontalAlign == HorizontalAlign.Left)
		{
			if (k.data.IsRightToLeft())
			{
				labelButton.label.fontData.alignment = TextAnchor.MiddleRight;
			}
			else
			{
				labelButton.label.fontData.alignment = TextAnchor.MiddleLeft;
			}
		}
		else
		{
			if (menuItemData.settings.horizontalAlign == HorizontalAlign.Center)
			{
				labelButton.label.fontData.alignment = TextAnchor.MiddleCenter;
			}
			else
			{
				if (menuItemData.settings.horizontalAlign == HorizontalAlign.Right)
				{
					if (k.data.IsRightToLeft())
					{
						labelButton.label.fontData.alignment = TextAnchor.MiddleLeft;
					}
					else
					{
						labelButton.label.fontData.alignment = TextAnchor.MiddleRight;
					}
				}
			}
		}
		labelButton.label.UseCustomFontData();
		labelButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		labelButton.layoutElementSettings.flexibleWidth = 1;
		labelButton.layoutElementSettings.flexibleHeight = 1;
		labelButton.SetLayoutElement(labelButton.layoutElementSettings);
		labelButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		labelButton.layoutGroupSettings.padding = new RectOffset(5, 5, 0, 0);
		labelButton.layoutGroupSettings.paddingMirror = true;
		labelButton.layoutGroupSettings.childForceExpandWidth = true;
		labelButton.layoutGroupSettings.childForceExpandHeight = true;
		labelButton.SetHorizontalLayoutGroup(labelButton.layoutGroupSettings);
		// The arrow is a fixed-size 16 × 24 element with a 6 × 10 icon, right-aligned within it.
		if (menuItemData.settings.subMenuSettings.enabled)
		{
			subMenuButton = manager.CreateGUIHierarchyButton("subMenuButton", rectTransform, string.Empty, "GUI Panel Window Submenu Icon");
			subMenuButton.SetClickCallbackObject(guiHierarchyEventGUIMenu.gameObject);
			subMenuButton.SetEmptyImage(true);
			subMenuButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			subMenuButton.layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
			subMenuButton.layoutGroupSettings.childAlignmentMirror = true;
			subMenuButton.SetHorizontalLayoutGroup(subMenuButton.layoutGroupSettings);
			subMenuButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			subMenuButton.layoutElementSettings.minWidth = 16;
			subMenuButton.layoutElementSettings.minHeight = 24;
			subMenuButton.SetLayoutElement(subMenuButton.layoutElementSettings);
			subMenuButton.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			subMenuButton.icon.layoutElementSettings.minWidth = 6;
			subMenuButton.icon.layoutElementSettings.minHeight = 10;
			subMenuButton.icon.SetLayoutElement(subMenuButton.icon.layoutElementSettings);
			guiHierarchyEventGUI.AddGraphicException(subMenuButton);
		}
		// Applies the current skin size right away, so the separator height is correct before the
		// first size change callback.
		OnSkinSizeChange(kGlobals.skinSize);
	}
	
	/// <summary>
	/// Adds an icon only when the function's align equals alignment. The element name ends with the
	/// count of icons before this one, so the first is "newSecondaryFunctionIcon_0".
	/// </summary>
	public virtual void AddSecondaryFunction(EventGUIMenuItemSecondaryFunctionData secondaryFunction, HorizontalAlign alignment)
	{
		if (alignment == secondaryFunction.align)
		{
			GUIHierarchyButton guiHierarchyButton = manager.CreateGUIHierarchyButton(RuntimeServices.op_Addition("newSecondaryFunctionIcon_", (object)secondaryFunctionIcons.Length), rectTransform, string.Empty, "EMPTY");
			guiHierarchyButton.SetClickCallbackObject(guiHierarchyEventGUIMenu.gameObject);
			guiHierarchyButton.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			guiHierarchyButton.icon.layoutElementSettings.minWidth = Mathf.Min(24, secondaryFunction.enabledIcon.width);
			// The same aspect-ratio sizing as the main icon, based on the enabled icon's texture.
			guiHierarchyButton.icon.layoutElementSettings.minHeight = guiHierarchyButton.icon.layoutElementSettings.minWidth * ((secondaryFunction.enabledIcon.height + (float)0) / secondaryFunction.enabledIcon.width);
			guiHierarchyButton.icon.SetLayoutElement(guiHierarchyButton.icon.layoutElementSettings);
			guiHierarchyButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			guiHierarchyButton.SetHorizontalLayoutGroup(guiHierarchyButton.layoutGroupSettings);
			// The enabled and disabled textures are registered together with the manager's image
			// data, under a name built from this row's GameObject name.
			guiHierarchyButton.icon.imageData = manager.imageDataManager.AddImageData(secondaryFunction.enabledIcon, secondaryFunction.disabledIcon, RuntimeServices.op_Addition("EventGUIMenuItemIcon_", name));
			secondaryFunctionIcons = (GUIHierarchyButton[])RuntimeServices.AddArrays(typeof(GUIHierarchyButton), secondaryFunctionIcons, new GUIHierarchyButton[]
			{
				guiHierarchyButton
			});
			secondaryFunctions = (EventGUIMenuItemSecondaryFunctionData[])RuntimeServices.AddArrays(typeof(EventGUIMenuItemSecondaryFunctionData), secondaryFunctions, new EventGUIMenuItemSecondaryFunctionData[]
			{
				secondaryFunction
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
	
	public virtual void SetGUIHierarchyEventGUI(GUIHierarchyEventGUI _guiHierarchyEventGUI)
	{
		guiHierarchyEventGUI = _guiHierarchyEventGUI;
	}
	
	public virtual void SetGUIHierarchyEventGUIMenu(GUIHierarchyEventGUIMenu _guiHierarchyEventGUIMenu)
	{
		guiHierarchyEventGUIMenu = _guiHierarchyEventGUIMenu;
	}
	
	/// <summary>
	/// The separator's minimum height is floor(skinSize) / skinSize, and forcePixelValue is set on
	/// it. For example, skinSize 1.5 gives 1 / 1.5 ≈ 0.667, while any whole-number skin size gives
	/// exactly 1.
	/// </summary>
	public override void OnSkinSizeChange(float skinSize)
	{
		if (endSeparator != null)
		{
			float num;
			num = Mathf.Floor(skinSize);
			endSeparator.layoutElementSettings.minHeight = num / skinSize;
			endSeparator.layoutElementSettings.forcePixelValue = true;
			endSeparator.SetLayoutElement(endSeparator.layoutElementSettings);
		}
	}
}
