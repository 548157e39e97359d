/*
 * Builds a drawing-tool submenu panel whose content is either a grid of color swatch buttons or
 * one row of line-width buttons, chosen by the type field when InitializeHierarchy runs. Awake
 * makes it a fixed, non-closable, non-scrolling panel, and the image and layout setup methods give
 * it its submenu skin and padding. Buttons and row wrappers pile up in the buttons and
 * horizontalWrappers arrays, and each array's current length names the next object created.
 * Showing this panel hides its neighbour panel. Most remaining overrides only call the base
 * window.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchyWindowDrawToolPanel : GUIHierarchyWindow, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDragHandler
{
	public GUIHierarchyWindowDrawToolPanelType type;

	public GUIHierarchyElement[] horizontalWrappers;

	public GUIHierarchyWindowDrawTool guiHierarchyDrawTool;

	public GUIHierarchyButton[] buttons;

	public GUIHierarchyWindowDrawToolPanel neighbour;

	/// <summary>
	/// Index into buttons of the highlighted line-width button; it starts at 0, so the first line
	/// button is active after creation unless set earlier.
	/// </summary>
	private int brushIndex;

	/// <summary>
	/// Empty arrays let the AddArrays appends and the Length-based names start from zero instead of
	/// failing on null.
	/// </summary>
	public GUIHierarchyWindowDrawToolPanel()
	{
		type = GUIHierarchyWindowDrawToolPanelType.Color;
		horizontalWrappers = new GUIHierarchyElement[0];
		buttons = new GUIHierarchyButton[0];
	}

	public override void Awake()
	{
		base.Awake();
		// Set after base.Awake so these panel flags replace whatever the base window set up.
		adjustWindowAlignment = false;
		scrollableContent = false;
		closable = false;
		draggable = false;
		windowType = WindowType.Panel;
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Show()
	{
		base.Show();
		// Hides the linked panel, so when two panels name each other, showing one closes the
		// other.
		if (neighbour != null)
		{
			neighbour.Hide();
		}
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}

	public override bool InitializationRequirementsMet()
	{
		// True only for a panel not yet initialized that already has a manager, which blocks a
		// second initialization.
		bool requirementsMet = !initialized;
		if (requirementsMet)
		{
			requirementsMet = manager != null;
		}
		return requirementsMet;
	}

	public override bool ReadyToInitialize()
	{
		// The requirements check runs only when initialization is allowed at all.
		bool ready = InitializationAllowed();
		if (ready)
		{
			ready = InitializationRequirementsMet();
		}
		return ready;
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	public override void InitializeCustomWindow()
	{
		base.InitializeCustomWindow();
	}

	public override void GetElementImageSettings()
	{
		base.GetElementImageSettings();
		headerImageId = "GUI Submenu Top";
		bodyImageId = "GUI Submenu Body";
		footerImageId = "GUI Submenu Bottom";
	}

	public override void SetupContentWrapperPadding()
	{
		// No padding around the content, so the rows of buttons sit flush with the body.
		contentWrapperPadding = new RectOffset(0, 0, 0, 0);
	}

	public override void SetupCoreLayoutGroupSettings()
	{
		headerLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		// The header gets extra top padding (7) and less bottom padding (2) than the footer's even
		// 5.
		headerLayoutGroupSettings.padding = new RectOffset(5, 5, 7, 2);
		headerLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 0);
		headerLayoutGroupSettings.paddingMirror = true;
		bodyLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		bodyLayoutGroupSettings.padding = new RectOffset(5, 5, 0, 0);
		bodyLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 0);
		bodyLayoutGroupSettings.paddingMirror = true;
		footerLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		footerLayoutGroupSettings.padding = new RectOffset(5, 5, 5, 5);
		footerLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 4);
		footerLayoutGroupSettings.paddingMirror = true;
	}

	public virtual void CreateColorButtons()
	{
		// Fills rows of at most five swatches. For example, 12 colors give rows of 5, 5 and 2, so
		// three wrappers are made.
		int buttonsInRow = 0;
		int buttonsPerRow = 5;
		GUIHierarchyElement wrapper = null;
		for (int i = 0; i < k.drawTool.colors.Length; i++)
		{
			// Setting wrapper to null forces the next pass to open a new row.
			if (buttonsInRow >= buttonsPerRow)
			{
				buttonsInRow = 0;
				wrapper = null;
			}
			if (wrapper == null)
			{
				wrapper = CreateHorizontalWrapper();
				horizontalWrappers = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), horizontalWrappers, new GUIHierarchyElement[1] { wrapper });
			}
			CreateColorButton(k.drawTool.colors[i], wrapper);
			buttonsInRow++;
		}
	}

	public virtual void CreateColorButton(Color color, GUIHierarchyElement wrapper)
	{
		// The name uses the count before this button is appended, giving color_button_0,
		// color_button_1 and so on.
		GUIHierarchyButton button = guiHierarchyDrawTool.CreateDrawToolButton(RuntimeServices.op_Addition("color_button_", buttons.Length), "GUI Draw Palette Color", wrapper.transform, new Vector2(20f, 20f));
		button.Initialize();
		button.iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		button.iconPadding.layoutGroupSettings.padding = new RectOffset(5, 5, 5, 5);
		button.iconPadding.layoutGroupSettings.paddingMirror = true;
		button.iconPadding.SetHorizontalLayoutGroup(button.iconPadding.layoutGroupSettings);
		// Tinting the icon image is the only thing that makes one swatch look different from
		// another.
		button.icon.image.color = color;
		buttons = (GUIHierarchyButton[])RuntimeServices.AddArrays(typeof(GUIHierarchyButton), buttons, new GUIHierarchyButton[1] { button });
	}

	public virtual void CreateLineButtons()
	{
		string[] lineImageIds = new string[5]
		{
			"GUI Draw Line Width Panel 15",
			"GUI Draw Line Width Panel 25",
			"GUI Draw Line Width Panel 50",
			"GUI Draw Line Width Panel 75",
			"GUI Draw Line Width Panel 100"
		};
		// A single wrapper is appended, and all five width buttons are placed in the first row.
		horizontalWrappers = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), horizontalWrappers, new GUIHierarchyElement[1] { CreateHorizontalWrapper() });
		int index = 0;
		index = 0;
		for (; index < lineImageIds.Length; index++)
		{
			CreateLineButton(lineImageIds[index], horizontalWrappers[0]);
		}
		// Reapplies the stored selection so exactly one width button shows as active after the row
		// is built.
		SetBrushSizeByLineWidthIndex(brushIndex);
	}

	public virtual void CreateLineButton(string name, GUIHierarchyElement wrapper)
	{
		// Width buttons are 29 by 36, taller than the 20 by 20 swatches, and take their artwork
		// from the passed image id.
		GUIHierarchyButton button = guiHierarchyDrawTool.CreateDrawToolButton(RuntimeServices.op_Addition("line_button_", buttons.Length), name, wrapper.transform, new Vector2(29f, 36f));
		button.Initialize();
		button.iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		button.iconPadding.layoutGroupSettings.padding = new RectOffset(4, 4, -4, -4);
		button.iconPadding.layoutGroupSettings.paddingMirror = true;
		button.iconPadding.SetHorizontalLayoutGroup(button.iconPadding.layoutGroupSettings);
		buttons = (GUIHierarchyButton[])RuntimeServices.AddArrays(typeof(GUIHierarchyButton), buttons, new GUIHierarchyButton[1] { button });
	}

	public virtual GUIHierarchyElement CreateHorizontalWrapper()
	{
		GUIHierarchyElement wrapper = null;
		// Named from the wrapper count before it is appended, so the name suffix matches its later
		// position in horizontalWrappers.
		wrapper = manager.CreateGUIHierarchyElement(RuntimeServices.op_Addition("horizontalWrapper_", horizontalWrappers.Length), contentWrapper.rectTransform);
		wrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		wrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
		wrapper.layoutGroupSettings.childAlignmentMirror = true;
		wrapper.SetHorizontalLayoutGroup(wrapper.layoutGroupSettings);
		wrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// A flexible width of 1 lets each row stretch across the content width.
		wrapper.layoutElementSettings.flexibleWidth = 1f;
		wrapper.SetLayoutElement(wrapper.layoutElementSettings);
		AddHierarchyElement(wrapper);
		return wrapper;
	}

	/// <summary>
	/// Marks only the button at index active and clears every other one. In a line panel, index 2
	/// selects the third button, the one using the "50" image; an out-of-range index leaves all
	/// buttons inactive.
	/// </summary>
	public virtual void SetBrushSizeByLineWidthIndex(int index)
	{
		brushIndex = index;
		int i = 0;
		i = 0;
		while (i < buttons.Length)
		{
			if (index == i)
			{
				buttons[i].SetActiveState(true);
			}
			else
			{
				buttons[i].SetActiveState(false);
			}
			i++;
		}
	}

	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		// Anchors the panel at the bottom-left, offset by one unit on each axis.
		horizontalAlign = HorizontalAlign.Left;
		verticalAlign = VerticalAlign.Bottom;
		horizontalOffset = -1;
		verticalOffset = -1;
		header.layoutElementSettings = header.GetBaseLayoutElement();
		// Keeps the header strip 6 units tall for both minimum and preferred height.
		header.layoutElementSettings.minHeight = 6f;
		header.layoutElementSettings.preferredHeight = 6f;
		header.SetLayoutElement(header.layoutElementSettings);
		bodyContent.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		bodyContent.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
		bodyContent.layoutGroupSettings.paddingMirror = true;
		// Forcing child width expansion makes each row wrapper span the body's full width.
		bodyContent.layoutGroupSettings.childForceExpandWidth = true;
		bodyContent.SetVerticalLayoutGroup(bodyContent.layoutGroupSettings);
		// Any type other than Color or Line builds no buttons.
		switch (type)
		{
		case GUIHierarchyWindowDrawToolPanelType.Color:
			CreateColorButtons();
			break;
		case GUIHierarchyWindowDrawToolPanelType.Line:
			CreateLineButtons();
			break;
		}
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

	public override void UpdateAnimationStates()
	{
		base.UpdateAnimationStates();
	}

	public override void StartContentChange()
	{
		base.StartContentChange();
	}

	public override void DoContentChange()
	{
		base.DoContentChange();
	}

	public override void EndContentChange()
	{
		base.EndContentChange();
	}

	public override void OnButtonClick(object[] @params)
	{
		base.OnButtonClick(@params);
		// Expects the pointer event at position 0 and the clicked button at position 1. An array
		// with fewer than two entries throws before any cast happens.
		object eventObject = @params[0];
		if (!(eventObject is PointerEventData))
		{
			// Coercion runs only when the value is not already a PointerEventData, so the cast on
			// the next line is applied to the coerced value.
			eventObject = RuntimeServices.Coerce(eventObject, typeof(PointerEventData));
		}
		PointerEventData pointerEventData = (PointerEventData)eventObject;
		object buttonObject = @params[1];
		if (!(buttonObject is GUIHierarchyButton))
		{
			buttonObject = RuntimeServices.Coerce(buttonObject, typeof(GUIHierarchyButton));
		}
		GUIHierarchyButton button = (GUIHierarchyButton)buttonObject;
	}

	/// <summary>
	/// The drag and pointer handlers satisfy the event-system interfaces named on the class and
	/// pass straight to the base window.
	/// </summary>
	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag(eventData);
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		base.OnPointerClick(eventData);
	}
}
