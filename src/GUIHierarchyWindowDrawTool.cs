/*
 * Shows a bottom-centred panel window holding a row of drawing-tool buttons and separators, and
 * keeps them in step with the shared draw tool. InitializeHierarchy builds the wrappers, buttons
 * and separators. Initialize registers them as hierarchy elements and gives their order.
 * InitializeCustomWindow links the kDrawTool on the custom window back to this window. Each Update
 * mirrors draw mode, undo/redo availability and screenshot flags onto the buttons, and applies
 * pending colour and width indexes. OnButtonClick sends clicks to k.drawTool, k.control or the
 * colour and line panels, then closes any panel whose own button was not the one clicked.
 */
using UnityEngine;
using ExtendedActionscriptLib;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;

[System.Serializable()]
public class GUIHierarchyWindowDrawTool : GUIHierarchyWindow , IPointerEnterHandler , IPointerExitHandler , IPointerClickHandler , IDragHandler
{
	/// <summary>
	/// Row that holds every tool button and separator; InitializeHierarchy creates it under
	/// contentWrapper when none is assigned.
	/// </summary>
	public GUIHierarchyElement horizontalWrapper;
	/// <summary>
	/// Created under the window's own rectTransform when missing, and marked to ignore layout so
	/// the window's layout group does not size it.
	/// </summary>
	public GUIHierarchyElement panelWrapper;

	public GUIHierarchyButton pencilButton;
	public GUIHierarchyButton colorButton;
	public GUIHierarchyButton lineButton;
	public GUIHierarchyButton undoButton;
	public GUIHierarchyButton redoButton;
	public GUIHierarchyButton screenshotButton;
	public GUIHierarchyButton deleteButton;
	/// <summary>
	/// Starts empty and gets two entries in InitializeHierarchy; Initialize uses entries 0 and 1 in
	/// the button order only when they exist.
	/// </summary>
	public GUIHierarchyImage[] separators;
	public GUIHierarchyButton toolCloseButton;

	/// <summary>
	/// Pending values; setting one does nothing until the next Update sees it differ from its
	/// last-applied copy.
	/// </summary>
	public int brushColorIndex;
	public int lineWidthIndex;
	
	/// <summary>
	/// Indexes Update last applied. A mismatch with brushColorIndex or lineWidthIndex causes
	/// exactly one SetBrushColor or SetBrushSize call, after which the copies match again.
	/// </summary>
	protected int lastBrushColorIndex;
	protected int lastLineWidthIndex;
	
	public GUIHierarchyWindowDrawToolPanel colorPanel;
	public GUIHierarchyWindowDrawToolPanel linePanel;
	
	/// <summary>
	/// Found on the custom window's GameObject and given a reference back to this window; Update
	/// and the click handling read k.drawTool instead.
	/// </summary>
	protected kDrawTool drawTool;
	/// <summary>
	/// Assigned through SetLayoutDefault. Update walks its window list without a null check, so it
	/// must be set before the first Update.
	/// </summary>
	protected GUIHierarchyLayoutDefault layoutDefault;
	
	/// <summary>
	/// Scratch reference, overwritten for each window examined during the Update scan.
	/// </summary>
	public GUIHierarchyWindowPlayer temporaryPlayerWindow;
	public bool playerWindowVisible;
	public float playerWindowOffset;
	public float panelBottomOffset;
	
	public float panelOffsetChangeSpeed;
	
	/// <summary>
	/// Inspector-serialized values replace these defaults when Unity deserializes the component.
	/// </summary>
	public GUIHierarchyWindowDrawTool()
	{
		separators = new GUIHierarchyImage[0];
		playerWindowOffset	  =  40.0f;
		panelOffsetChangeSpeed =  1.0f;
	}
	
	/// <summary>
	/// Configures the window as a fixed, non-scrolling, non-closable panel.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		verticalOffset = -1;
		adjustWindowAlignment = false;
		scrollableContent = false;
		closable = false;
		windowType = WindowType.Panel;
	}

	public override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Does nothing until a layout has been assigned.
	/// </summary>
	public virtual void ResetDrawToolImage()
	{
		if(layoutDefault != null)
			layoutDefault.ResetDrawToolImage();
	}
	
	public override void Update()
	{
		base.Update();
		
		// For example, InitializeHierarchy leaves lastBrushColorIndex at -1 and brushColorIndex at
		// 1. The first Update therefore tints the colour button with k.drawTool.colors[1] and
		// records 1.
		if (brushColorIndex != lastBrushColorIndex)
		{
			SetBrushColor(k.drawTool.colors[brushColorIndex]);
			lastBrushColorIndex = brushColorIndex;
		}
		
		if (lineWidthIndex != lastLineWidthIndex)
		{
			SetBrushSize(lineWidthIndex);
			lastLineWidthIndex = lineWidthIndex;
		}
		
		// The states are compared first so SetActiveState runs only when the draw tool's state has
		// changed.
		if (pencilButton != null && pencilButton.GetActiveState() != k.drawTool.GetDrawMode())
			pencilButton.SetActiveState( k.drawTool.GetDrawMode() );
		
		if (redoButton != null && redoButton.GetActiveState() != k.drawTool.IsRedoAvailable())
		{
			redoButton.SetActiveState( k.drawTool.IsRedoAvailable() );
			Debug.Log(gameObject.name + " - redoButton.SetActiveState(k.drawTool.IsRedoAvailable());" + "");
		}
		
		if (undoButton != null && undoButton.GetActiveState() != k.drawTool.IsUndoAvailable())
		{
			undoButton.SetActiveState( k.drawTool.IsUndoAvailable() );
			Debug.Log(gameObject.name + " - undoButton.SetActiveState(k.drawTool.IsUndoAvailable());" + "");
		}
		
		// Looks for the first shown player window in the layout. A visibility of 0.001 or less, or
		// a wrapper canvas group at alpha 0, counts as not visible, and the scan stops at the
		// first visible one.
		playerWindowVisible = false;
		
		for(int index = 0; index < layoutDefault.guiHierarchyWindows.Length; index++)
		{
			temporaryPlayerWindow = (GUIHierarchyWindowPlayer)layoutDefault.guiHierarchyWindows[index].gameObject.GetComponent(typeof(GUIHierarchyWindowPlayer));
			if(temporaryPlayerWindow != null && temporaryPlayerWindow.IsWindowShown())
			{
				playerWindowVisible = (temporaryPlayerWindow.visibility > 0.001f && layoutDefault.windowWrapperCanvasGroup.alpha > 0);
				if(playerWindowVisible)
					break;
			}
		}
		
		// With a visible player window, preferredHeight becomes the base preferred height plus 40
		// with the default offset; otherwise it is just the base.
		if(playerWindowVisible)
			panelBottomOffset = playerWindowOffset;
		else
			panelBottomOffset = 0;
		
		// The offset is added to the extended element's height rather than to layoutElement's own
		// value, so it does not build up from frame to frame.
		layoutElement.preferredHeight = guiHierarchyExtendedLayoutElement.preferredHeight + panelBottomOffset;
		
		// The button's presence follows kGlobals.screenshotVisible and its highlighted state
		// follows kGlobals.screenshot.
		if(screenshotButton != null)
		{
			if(screenshotButton.gameObject.activeSelf && !kGlobals.screenshotVisible)
				screenshotButton.gameObject.SetActive(false);
			if(!screenshotButton.gameObject.activeSelf && kGlobals.screenshotVisible)
				screenshotButton.gameObject.SetActive(true);
			screenshotButton.SetActiveState(kGlobals.screenshot);
		}
		
		// Hides the window while a screenshot is flagged and restores it afterwards. The exact 1
		// and 0 comparisons leave in-between visibility values alone.
		if(kGlobals.screenshot && visibility == 1.0f)
			visibility = 0.0f;
		
		if(!kGlobals.screenshot && visibility == 0.0f)
			visibility = 1.0f;
	}

	
	public override void Show()
	{
		base.Show();
	}
	
	/// <summary>
	/// Both panels are hidden without null checks, so colorPanel and linePanel must be assigned
	/// before Hide is called.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		colorPanel.Hide();
		linePanel.Hide();
	}
	
	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}

	/// <summary>
	/// Initialization waits until a manager exists and runs only once.
	/// </summary>
	public override bool InitializationRequirementsMet()
	{
	   return (!initialized && manager != null); 
	}
	
	public override bool ReadyToInitialize()
	{
		return (InitializationAllowed() && InitializationRequirementsMet());
	}
	
	/// <summary>
	/// Registers the built elements, then records one ordered list. In that list undo and redo come
	/// before screenshot, unlike the creation order in InitializeHierarchy.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		
		AddHierarchyElement(horizontalWrapper);
		AddHierarchyElement(panelWrapper);
		AddHierarchyElement(pencilButton);
		AddHierarchyElement(colorButton);
		AddHierarchyElement(lineButton);
		AddHierarchyElement(undoButton);
		AddHierarchyElement(redoButton);
		AddHierarchyElement(screenshotButton);
		AddHierarchyElement(deleteButton);
		AddHierarchyElement(toolCloseButton);
		
		for(int index = 0; index < separators.Length; index++)
			AddHierarchyElement(separators[index]);
		
		GUIHierarchyElementRectTransformOrder rectTransformOrder;
		
		rectTransformOrder = new GUIHierarchyElementRectTransformOrder();
		
		// AddItem returns a new array, so the result is cast and stored back each time.
		rectTransformOrder.elements =  (GUIHierarchyElement[])rectTransformOrder.elements.AddItem(pencilButton as GUIHierarchyElement);
		rectTransformOrder.elements =  (GUIHierarchyElement[])rectTransformOrder.elements.AddItem(colorButton as GUIHierarchyElement);
		rectTransformOrder.elements =  (GUIHierarchyElement[])rectTransformOrder.elements.AddItem(lineButton as GUIHierarchyElement);
		
		if(separators.Length > 0)
			rectTransformOrder.elements =  (GUIHierarchyElement[])rectTransformOrder.elements.AddItem(separators[0] as GUIHierarchyElement);
		
		rectTransformOrder.elements =  (GUIHierarchyElement[])rectTransformOrder.elements.AddItem(undoButton as GUIHierarchyElement);
		rectTransformOrder.elements =  (GUIHierarchyElement[])rectTransformOrder.elements.AddItem(redoButton as GUIHierarchyElement);
		
		// The screenshot button and both separators are added only when present, so a missing one
		// is skipped rather than stored as null.
		if(screenshotButton != null)
			rectTransformOrder.elements =  (GUIHierarchyElement[])rectTransformOrder.elements.AddItem(screenshotButton as GUIHierarchyElement);
		
		rectTransformOrder.elements =  (GUIHierarchyElement[])rectTransformOrder.elements.AddItem(deleteButton as GUIHierarchyElement);
				
		if(separators.Length > 1)
			rectTransformOrder.elements =  (GUIHierarchyElement[])rectTransformOrder.elements.AddItem(separators[1] as GUIHierarchyElement);
		
		rectTransformOrder.elements =  (GUIHierarchyElement[])rectTransformOrder.elements.AddItem(toolCloseButton as GUIHierarchyElement);
		
		AddRectTransformOrder(rectTransformOrder);
	}
	
	/// <summary>
	/// Only a custom window that carries a kDrawTool gets linked; otherwise drawTool stays null.
	/// </summary>
	public override void InitializeCustomWindow()
	{
		base.InitializeCustomWindow();
		
		if(customWindow != null)
		{
			drawTool = (kDrawTool)customWindow.gameObject.GetComponent(typeof(kDrawTool));
			
			if(drawTool != null)
				drawTool.SetGUIHierarchyDrawTool(this);
		}
	}
	
	/// <summary>
	/// Image ids for the header, body and footer art of the submenu frame.
	/// </summary>
	public override void GetElementImageSettings()
	{
		base.GetElementImageSettings();
		
		headerImageId				   = "GUI Submenu Top";
		bodyImageId					 = "GUI Submenu Body";
		footerImageId				   = "GUI Submenu Bottom";
	}
	
	/// <summary>
	/// The content wrapper gets no padding at all.
	/// </summary>
	public override void SetupContentWrapperPadding()
	{
	   contentWrapperPadding = new RectOffset(0,0,0,0);
	}
	
	/// <summary>
	/// All three sections mirror their padding. The footer also gets 4 units of extra fix padding
	/// at the bottom, which the header and body do not.
	/// </summary>
	public override void SetupCoreLayoutGroupSettings()
	{
		headerLayoutGroupSettings					   = new GUIHierarchyElementLayoutGroupSettings();
		headerLayoutGroupSettings.padding			   = new RectOffset(5,5,7,2);
		headerLayoutGroupSettings.fixPadding			= new RectOffset(0,4,0,0);
		headerLayoutGroupSettings.paddingMirror		 = true;
		
		bodyLayoutGroupSettings							= new GUIHierarchyElementLayoutGroupSettings();
		bodyLayoutGroupSettings.padding				   = new RectOffset(5,5,0,0);
		bodyLayoutGroupSettings.fixPadding			   = new RectOffset(0,4,0,0);
		bodyLayoutGroupSettings.paddingMirror			= true;
		
		footerLayoutGroupSettings					   = new GUIHierarchyElementLayoutGroupSettings();
		footerLayoutGroupSettings.padding			   = new RectOffset(5,5,5,5);
		footerLayoutGroupSettings.fixPadding			= new RectOffset(0,4,0,4);
		footerLayoutGroupSettings.paddingMirror		 = true;
	}
	
	public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault)
	{
		layoutDefault = _layoutDefault;
	}
	
	public virtual GUIHierarchyLayoutDefault GetLayoutDefault()
	{
		return layoutDefault;
	}
	
	/// <summary>
	/// Stores the panel in the slot for its type and stamps the type on it. The line panel also
	/// starts at width index 1, and other types are ignored.
	/// </summary>
	public virtual void SetGUIHierarchyDrawToolPanel(GUIHierarchyWindowDrawToolPanel newGUIHierarchyDrawToolPanel, GUIHierarchyWindowDrawToolPanelType type)
	{
		switch(type)
		{
			case GUIHierarchyWindowDrawToolPanelType.Color:
				colorPanel		  = newGUIHierarchyDrawToolPanel;
				colorPanel.type = type;
			break;
			case GUIHierarchyWindowDrawToolPanelType.Line:
				linePanel		  = newGUIHierarchyDrawToolPanel;
				linePanel.type  = type;
				linePanel.SetBrushSizeByLineWidthIndex(1);
			break;
		}
	}
	
	/// <summary>
	/// Pins the window bottom-centre and shrinks the header to 6 units. It gives the body negative
	/// top and bottom padding, then builds the tool row.
	/// </summary>
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		
		horizontalAlign					 = HorizontalAlign.Center;
		verticalAlign					   = VerticalAlign.Bottom;
		header.layoutElementSettings		= header.GetBaseLayoutElement();
		header.layoutElementSettings.minHeight = 6;
		header.layoutElementSettings.preferredHeight = 6;
		header.SetLayoutElement(header.layoutElementSettings);
		
		bodyContent.layoutGroupSettings							= new GUIHierarchyElementLayoutGroupSettings();
		bodyContent.layoutGroupSettings.padding					= new RectOffset(8,0,-4,-4);
		bodyContent.layoutGroupSettings.paddingMirror			= true;
		bodyContent.layoutGroupSettings.childForceExpandWidth	= true;
		bodyContent.SetVerticalLayoutGroup(bodyContent.layoutGroupSettings);
		
		if(horizontalWrapper == null)
			horizontalWrapper = manager.CreateGUIHierarchyElement("horizontalWrapper", contentWrapper.rectTransform);
		
		horizontalWrapper.layoutGroupSettings							  = new GUIHierarchyElementLayoutGroupSettings();
		horizontalWrapper.layoutGroupSettings.childAlignment				= TextAnchor.MiddleCenter;
		horizontalWrapper.layoutGroupSettings.childAlignmentMirror		  = true;
		horizontalWrapper.SetHorizontalLayoutGroup(horizontalWrapper.layoutGroupSettings);
		
		horizontalWrapper.layoutElementSettings										= new GUIHierarchyElementLayoutElementSettings();
		horizontalWrapper.layoutElementSettings.flexibleWidth							 = 1;
		horizontalWrapper.SetLayoutElement(horizontalWrapper.layoutElementSettings);
		
		if(panelWrapper == null)
			panelWrapper = manager.CreateGUIHierarchyElement("panelWrapper", rectTransform);
		
		panelWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, TextAnchor.UpperLeft, Vector2.zero);
		
		panelWrapper.layoutElementSettings							  = new GUIHierarchyElementLayoutElementSettings();
		panelWrapper.layoutElementSettings.ignoreLayout				 = true;
		panelWrapper.SetLayoutElement(panelWrapper.layoutElementSettings);
		
		// The line button starts with the width-25 icon, the same image SetBrushSize picks for
		// index 1.
		pencilButton	  = CreateDrawToolButton("button_0_pencil", "GUI Draw Pencil", horizontalWrapper.transform);
		colorButton	  = CreateDrawToolButton("button_1_color", "GUI Draw Color", horizontalWrapper.transform);
		lineButton	  = CreateDrawToolButton("button_2_line", "GUI Draw Line Width 25", horizontalWrapper.transform);
		
		// The name takes the current array length. Starting empty, the first separator is
		// "button_3_separator0" and the second is "button_8_separator1".
		separators		  = (GUIHierarchyImage[])separators.AddItem(CreateDrawToolSeparator("button_3_separator" + separators.Length,"GUI Draw Separator"));
		
		screenshotButton	  = CreateDrawToolButton("button_4_screenshot", "GUI Draw Screenshot", horizontalWrapper.transform);
		undoButton	  = CreateDrawToolButton("button_5_undo", "GUI Draw Undo", horizontalWrapper.transform);
		redoButton	  = CreateDrawToolButton("button_6_redo", "GUI Draw Redo", horizontalWrapper.transform);
		deleteButton  = CreateDrawToolButton("button_7_delete", "GUI Draw Delete", horizontalWrapper.transform);
		
		separators		  = (GUIHierarchyImage[])separators.AddItem(CreateDrawToolSeparator("button_8_separator" + separators.Length,"GUI Draw Separator"));
		
		toolCloseButton = CreateDrawToolButton("button_9_toolClose", "GUI Draw Close", horizontalWrapper.transform);
		
		// The -1 sentinel makes the first Update apply colour index 1. lineWidthIndex 1 also
		// differs from lastLineWidthIndex's default of 0, so the width icon is applied too.
		lastBrushColorIndex = -1;
		lastBrushColorIndex = -1;
		SetBrushColorByColorIndex(1);
		SetBrushSizeByLineWidthIndex(1);
	}
	
	/// <summary>
	/// Tool buttons default to a 36 by 36 icon.
	/// </summary>
	public virtual GUIHierarchyButton CreateDrawToolButton(string name, string imageId, Transform parent)
	{
		return CreateDrawToolButton(name, imageId, parent, new Vector2(36,36));
	}
	
	/// <summary>
	/// The button is created with empty text and this GameObject as its click callback object. Its
	/// icon's preferred size comes from the size argument.
	/// </summary>
	public virtual GUIHierarchyButton CreateDrawToolButton(string name, string imageId, Transform parent, Vector2 size)
	{
		GUIHierarchyButton button = null;
		button = manager.CreateGUIHierarchyButton(name, parent, string.Empty, imageId);
		button.SetClickCallbackObject(gameObject);
		
		button.layoutGroupSettings											   = new GUIHierarchyElementLayoutGroupSettings();
		button.SetHorizontalLayoutGroup(button.layoutGroupSettings);
		
		button.iconPadding.layoutGroupSettings								   = new GUIHierarchyElementLayoutGroupSettings();
		button.iconPadding.layoutGroupSettings.padding						   = new RectOffset(0,0,0,0);
		button.iconPadding.layoutGroupSettings.paddingMirror					 = true;
		button.iconPadding.SetHorizontalLayoutGroup(button.iconPadding.layoutGroupSettings);
		
		button.icon.layoutElementSettings										   = new GUIHierarchyElementLayoutElementSettings();
		button.icon.layoutElementSettings.preferredWidth						 = size.x;
		button.icon.layoutElementSettings.preferredHeight						= size.y;
		button.icon.SetLayoutElement(button.icon.layoutElementSettings);
		
		return button;
	}
	
	/// <summary>
	/// Each separator is a 2 by 36 image always parented to horizontalWrapper, so the wrapper must
	/// exist first.
	/// </summary>
	public virtual GUIHierarchyImage CreateDrawToolSeparator(string name, string imageId)
	{
		GUIHierarchyImage image = null;
		image = manager.CreateGUIHierarchyImage(name, horizontalWrapper.transform, imageId);

		image.layoutGroupSettings											   = new GUIHierarchyElementLayoutGroupSettings();
		image.SetHorizontalLayoutGroup(image.layoutGroupSettings);
		
		image.layoutElementSettings											   = new GUIHierarchyElementLayoutElementSettings();
		image.layoutElementSettings.preferredWidth							   = 2;
		image.layoutElementSettings.preferredHeight							  = 36;
		image.SetLayoutElement(image.layoutElementSettings);
		
		return image;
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
		
		if(layoutDefault != null)
			layoutDefault.ResetDrawToolImage();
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
	
	/// <summary>
	/// Only records the index; Update tints the colour button on the next frame.
	/// </summary>
	public virtual void SetBrushColorByColorIndex(int _id)
	{
		brushColorIndex = _id;
	}
	
	/// <summary>
	/// Tints the colour button's icon, doing nothing while any part of that chain is missing.
	/// </summary>
	public virtual void SetBrushColor(Color _color)
	{
		if(colorButton != null && colorButton.icon != null && colorButton.icon.image != null)
			colorButton.icon.image.color = _color;
	}
	
	/// <summary>
	/// Maps width index 0 to 4 onto the icons for 15, 25, 50, 75 and 100. Any other index leaves
	/// the suffix off, and the lookup uses the bare prefix.
	/// </summary>
	public virtual void SetBrushSize(int _id)
	{
		string id = "GUI Draw Line Width ";
		
		switch(_id)
		{
			case 0:
				id += "15";
			break;
			
			case 1:
				id += "25";
			break;
			
			case 2:
				id += "50";
			break;
			
			case 3:
				id += "75";
			break;
			
			case 4:
				id += "100";
			break;
		}
		
		lineButton.icon.SetImageData(manager.GetImageData(id));
		// Applying a size always marks the line button active.
		lineButton.SetActiveState(true);
	}
	
	/// <summary>
	/// Only records the index; Update swaps the line icon on the next frame.
	/// </summary>
	public virtual void SetBrushSizeByLineWidthIndex(int _id)
	{
		lineWidthIndex = _id;
	}
	
	/// <summary>
	/// The params arrive as the pointer event followed by the clicked button. The checks below are
	/// separate ifs, so every matching branch runs.
	/// </summary>
	public override void OnButtonClick(object[] @params)
	{
		base.OnButtonClick(@params);

		PointerEventData eventData = (PointerEventData)@params[0];
		GUIHierarchyButton button = (GUIHierarchyButton)@params[1];
		
		if(button == pencilButton)
		{
			Debug.Log(gameObject.name + " - if(button == pencilButton){" + "");
			k.drawTool.DoSettingDrawMode(!k.drawTool.GetDrawMode());
		}

		if(button == undoButton)
		{
			Debug.Log(gameObject.name + " - if(button == undoButton){" + "");
			k.drawTool.DoUndo();
		}
		
		if(button == redoButton)
		{
			Debug.Log(gameObject.name + " - if(button == redoButton){" + "");
			k.drawTool.DoRedo();
		}
	
		if(button == colorButton)
		{
			Debug.Log(gameObject.name + " - if(button == colorButton){" + "");
			
			// The colour button toggles its panel between shown and hidden.
			if(colorPanel != null)
				if(!colorPanel.IsWindowShown())
					colorPanel.Show();
				else
					colorPanel.Hide();
		}
		
		if(button == lineButton)
		{
			Debug.Log(gameObject.name + " - if(button == lineButton){" + "");
			
			if(linePanel != null)
				if(!linePanel.IsWindowShown())
					linePanel.Show();
				else
					linePanel.Hide();
		}
		
		if(button == screenshotButton)
		{
			Debug.Log(gameObject.name + " - if(button == screenshotButton){" + "");
			
			StartCoroutine(k.drawTool.DoScreenShot());
		}
		
		if(button == toolCloseButton)
		{
			Debug.Log(gameObject.name + " - if(button == toolCloseButton){" + "");
			k.control.SetDrawing(false);
		}
		
		if(button == deleteButton)
		{
			Debug.Log(gameObject.name + " - if(button == deleteButton){" + "");
			k.drawTool.DeleteAll(false);
		}
		
		// A colour panel button's position in the panel's array is used as the colour index sent
		// to the draw tool.
		if(colorPanel != null)
			for(int index = 0; index < colorPanel.buttons.Length; index++)
				if(button == colorPanel.buttons[index])
				{
					k.drawTool.SetBrushColorByColorIndex(index);
					break;
				}
		
		// A width choice is recorded on both the line panel and the draw tool.
		if(linePanel != null)
			for(int index = 0; index < linePanel.buttons.Length; index++)
				if(button == linePanel.buttons[index])
				{
					linePanel.SetBrushSizeByLineWidthIndex(index);
					k.drawTool.SetBrushSizeByLineWidthIndex(index);
					break;
				}
		
		// Any click other than colorButton closes the colour panel, so picking a colour also
		// closes it. The line panel behaves the same way with lineButton.
		if(button != colorButton && colorPanel != null)
			colorPanel.Hide();
		
		if(button != lineButton && linePanel != null)
			linePanel.Hide();
	}

	/// <summary>
	/// These pointer handlers add nothing to the base window's behaviour.
	/// </summary>
	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag(eventData);
	}

	public override  void OnPointerEnter(PointerEventData eventData)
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
