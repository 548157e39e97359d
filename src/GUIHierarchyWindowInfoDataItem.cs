using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;

/// <summary>
/// One panel of the info window: an optional header button between two separator lines, an optional
/// image and an optional text label, all built from the itemData it is handed.
/// </summary>
[System.Serializable]
public class GUIHierarchyWindowInfoDataItem : GUIHierarchyElement
{
	// playback data
	public bool updateDataItems; //indicates whether the text label needs to be updated
	/// <summary>
	/// Folding writes to itemData.closed directly, so the open or closed state lives in the data
	/// object and is kept when the sheet hands the same data back.
	/// </summary>
	public WindowInfoItemData itemData; //used to store text data

	// hierarchy details
	public GUIHierarchyWindowInfo guiHierarchyWindowInfo; //master info window containing the manager

	// graphic elements
	public GUIHierarchyButton headerButton; //header button if present
	/// <summary>
	/// The wrapper, not the label, is what folding hides, because the wrapper carries the padding.
	/// </summary>
	public GUIHierarchyElement textLabelWrapper; //the default text label wrapper
	public GUIHierarchyLabel textLabel; //the default text label
	public GUIHierarchyElement imageElementWrapper; //the default image wrapper
	public GUIHierarchyImage imageElement; //the default image element
	/// <summary>
	/// A thin image line; InitializeHierarchy only creates it when there is header text.
	/// </summary>
	public GUIHierarchyImage upperSeparator; //separator between header and content if header is present
	public GUIHierarchyImage lowerSeparator; //separator between item and other elements
	
	//references
	protected GUIHierarchyWindowContent hierarchyWindowContent; //content manager containing all graphical elements

	//data
	protected float maxWidth; //maximum width of this data item
	/// <summary>
	/// Recomputed every Update from the header label's text, so setting this field from outside has
	/// no lasting effect.
	/// </summary>
	protected bool headerVisible; //whether the header is currently visible
	protected bool labelVisible; //whether the label is currently visible

	//Called by Unity just before any of the Update methods is called the first time.
	public override void Awake() 
	{
		//do base awake
		base.Awake ();
	}

	// Use this for anything that only gets executed once!
	public override void Start () 
	{
		//do base start
		base.Start ();
	}
	
	// Update is called once per frame
	public override void Update () 
	{
		//do base update
		base.Update ();
		
		//if item data and a header button are present
		if(itemData != null && headerButton != null)
		{
			//update the header state appropriately
			if(itemData.closed != headerButton.GetActiveState())
				UpdateHeaderButton();

			//if the closable state has changed, change the icon padding's visible component status
			if(headerButton.iconPadding != null && itemData.closable != headerButton.iconPadding.gameObject.activeSelf)
				headerButton.iconPadding.gameObject.SetActive(itemData.closable);
		}

		//if the item is to be updated
		if(updateDataItems == true)
		{
			//update the item
			UpdateDataItems();
			
			//note that the item was updated
			updateDataItems = false;
		}

		//if a header button is defined
		if(headerButton != null)
		{
			// A header only counts as visible when its label has text; an empty header hides the
			// button and both separators together.
			headerVisible = false;
			if(headerButton.label != null && headerButton.label.label.HasText()) headerVisible = true;

			// activeSelf is checked first so SetActive is only called on a real change, not on
			// every frame.
			if(headerButton.gameObject.activeSelf == true && headerVisible == false)
			{
				headerButton.gameObject.SetActive(false);
				upperSeparator.gameObject.SetActive(false);
				lowerSeparator.gameObject.SetActive(false);
			}
			// Showing the header brings back both separators, even when the item is folded.
			if(headerButton.gameObject.activeSelf == false && headerVisible == true)
			{
				headerButton.gameObject.SetActive(true);
				upperSeparator.gameObject.SetActive(true);
				lowerSeparator.gameObject.SetActive(true);
			}
		
			
			//if there's an image, re-enable the upper separator if it's been marked as hidden
			if(imageElement != null && upperSeparator.gameObject.activeSelf == false)
				upperSeparator.gameObject.SetActive(true);
		}

		//if a label is defined
		if(textLabel != null)
		{
			// The label is hidden while its text is empty, so an empty text leaves no padded gap.
			labelVisible = false;
			if(textLabel.label.HasText()) labelVisible = true;

			if(textLabel.gameObject.activeSelf == true && labelVisible == false)
				textLabel.gameObject.SetActive(false);
			if(textLabel.gameObject.activeSelf == false && labelVisible == true)
				textLabel.gameObject.SetActive(true);
		}
	}

	//returns true if this element hasn't been initialized
	public override bool InitializationRequirementsMet()
	{
		//return true if the component hasn't been initialized
		return(!initialized);
	}

	//returns true if initialization is allowed, calling InitializationAllowed and InitializationRequirementsMet
	public override bool ReadyToInitialize()
	{
		//check whether initialization is allowed
		bool result = InitializationAllowed();	
		
		//if initialization is allowed
		if(result)
		{
			//check initialization requirements
			result = InitializationRequirementsMet();
		}
		
		return result;
	}

	//initializes the GUI element
	public override void Initialize()
	{
		//perform base intialize
		base.Initialize();
	}

	//initializes the hierarchy
	public override void InitializeHierarchy()
	{
		//perform base class hierarchy initialization
		base.InitializeHierarchy();
	
		//setup main content wrapper
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		// Forces every child row to stretch across the full width of the item.
		layoutGroupSettings.childForceExpandWidth = true;
		SetVerticalLayoutGroup(layoutGroupSettings);
		
		//if a header is desired
		if(itemData.headerData != null && itemData.headerData.text != string.Empty)
		{
			//setup upper separator
			if(upperSeparator == null)
				upperSeparator = manager.CreateGUIHierarchyImage("upperSeparator", transform, "GUI Help Link");
			// minHeight 1 with flexibleWidth 1 draws a one-unit-high line across the whole width.
			upperSeparator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			upperSeparator.layoutElementSettings.minHeight = 1;
			upperSeparator.layoutElementSettings.flexibleWidth = 1;
			upperSeparator.SetLayoutElement(upperSeparator.layoutElementSettings);
			// MinSize keeps the line at its minimum height of 1.
			upperSeparator.contentSizeFitter = (ContentSizeFitter)upperSeparator.gameObject.AddComponent(typeof(ContentSizeFitter));
			upperSeparator.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
			upperSeparator.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

			//setup header
			headerButton = manager.CreateGUIHierarchyButton("headerButton", rectTransform, "GUI Window Button Highlight", "GUI Text Game Window Button Compact");
				//setup icon
				headerButton.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				// A fixed 26 by 26 slot for the fold arrow icon.
				headerButton.icon.layoutElementSettings.preferredWidth = 26;
				headerButton.icon.layoutElementSettings.preferredHeight = 26;
				headerButton.icon.SetLayoutElement(headerButton.icon.layoutElementSettings);
				//if an icon padding was found
				if(headerButton.iconPadding != null)
				{
					//setup the icon backing's rect transform
					headerButton.iconPadding.CreateRectTransformData(TextAnchor.MiddleLeft, Vector2.zero);
					//setup the icon backing's layout settings
					headerButton.iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
					// The padding is 4 on the right only, so the arrow sits a little away from the
					// label.
					headerButton.iconPadding.layoutGroupSettings.padding = new RectOffset(0, 4, 0, 0);
					headerButton.iconPadding.layoutGroupSettings.paddingMirror = true;
					headerButton.iconPadding.layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
					headerButton.iconPadding.layoutGroupSettings.childAlignmentMirror = true;
					headerButton.iconPadding.SetHorizontalLayoutGroup(headerButton.iconPadding.layoutGroupSettings);
					//setup the icon backing's layout element settings
					headerButton.iconPadding.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
					// With ignoreLayout set, the header's horizontal layout does not take the
					// padding object into account.
					headerButton.iconPadding.layoutElementSettings.ignoreLayout = true;
					headerButton.iconPadding.SetLayoutElement(headerButton.iconPadding.layoutElementSettings);
					//setup the icon backing's content size fitter settings
					if(headerButton.iconPadding.contentSizeFitter == null)
					{
						// An existing ContentSizeFitter is reused before a new one is added, so a
						// second fitter is never added.
						headerButton.iconPadding.contentSizeFitter = (ContentSizeFitter)headerButton.iconPadding.gameObject.GetComponent(typeof(ContentSizeFitter));
						if(headerButton.iconPadding.contentSizeFitter == null)
							headerButton.iconPadding.contentSizeFitter = (ContentSizeFitter)headerButton.iconPadding.gameObject.AddComponent(typeof(ContentSizeFitter));
					}
					headerButton.iconPadding.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
					headerButton.iconPadding.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
					//show the icon padding only if this element is closable
					headerButton.iconPadding.gameObject.SetActive(itemData.closable);
				}
				//setup the function this element will call when clicked
				headerButton.SetClickCallbackObject(gameObject);
				//setup header's label
				headerButton.label = manager.CreateGUIHierarchyLabel("textLabel_" + itemData.headerData.label.GetText(), headerButton.rectTransform, "label");
				// The header shares the data's label object, so it shows whatever that label
				// holds.
				headerButton.label.label = itemData.headerData.label;
				headerButton.label.fontData.alignment = TextAnchor.MiddleLeft;
			//setup header's layout settings
			headerButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			// Padding of 10 left and right and 5 top and bottom around the header contents.
			headerButton.layoutGroupSettings.padding = new RectOffset(10, 10, 5, 5);
			headerButton.layoutGroupSettings.paddingMirror = true;
			headerButton.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
			headerButton.layoutGroupSettings.childAlignmentMirror = true;
			headerButton.SetHorizontalLayoutGroup(headerButton.layoutGroupSettings);
			
			//setup lower separator
			if(lowerSeparator == null)
				lowerSeparator = manager.CreateGUIHierarchyImage("lowerSeparator", transform, "GUI Help Link");
			lowerSeparator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			lowerSeparator.layoutElementSettings.minHeight = 1;
			lowerSeparator.layoutElementSettings.flexibleWidth = 1;
			lowerSeparator.SetLayoutElement(lowerSeparator.layoutElementSettings);
			lowerSeparator.contentSizeFitter = (ContentSizeFitter)lowerSeparator.gameObject.AddComponent(typeof(ContentSizeFitter));
			lowerSeparator.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
			lowerSeparator.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

			//if this window has a content manager assigned
			if(hierarchyWindowContent != null)
			{
				//add graphic elements of header and separator - needed for independent alpha control
				hierarchyWindowContent.AddHierarchyGraphic(upperSeparator);
				hierarchyWindowContent.AddHierarchyGraphic(headerButton);
				hierarchyWindowContent.AddHierarchyGraphic(lowerSeparator);
			}
		}

		//if an image is desired
		if(itemData.imageData != null && itemData.imageData.image != null)
		{
			// The wrapper's padding of 4 on each side is subtracted when maxWidth is computed
			// below.
			imageElementWrapper = manager.CreateGUIHierarchyElement("imageElementWrapper", rectTransform);
			imageElementWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			imageElementWrapper.layoutGroupSettings.padding = new RectOffset(4, 4, 4, 4);
			imageElementWrapper.layoutGroupSettings.paddingMirror = true;
			imageElementWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
			imageElementWrapper.layoutGroupSettings.childAlignmentMirror = true;
			imageElementWrapper.SetHorizontalLayoutGroup(imageElementWrapper.layoutGroupSettings);
			
			// The image data name is empty; the sprite or raw image is assigned further down.
			imageElement = manager.CreateGUIHierarchyImage("imageElement", imageElementWrapper.rectTransform, string.Empty);
			
			//if this window has a content manager assigned
			if(hierarchyWindowContent != null)
			{
				//add graphic element of image - needed for independent alpha control
				hierarchyWindowContent.AddHierarchyGraphic(imageElement);
			}
			
			//compute maximum width
			if(guiHierarchyWindowInfo != null && guiHierarchyWindowInfo.body != null && guiHierarchyWindowInfo.body != null)
				maxWidth = guiHierarchyWindowInfo.width - guiHierarchyWindowInfo.body.layoutGroupSettings.padding.left - guiHierarchyWindowInfo.body.layoutGroupSettings.padding.right - imageElementWrapper.layoutGroupSettings.padding.left - imageElementWrapper.layoutGroupSettings.padding.right;
			
			imageElement.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			// The width is clamped to maxWidth and the height follows the image's aspect ratio.
			// For example, a window width of 400, body padding of 10+10 and wrapper padding of 4+4
			// give a maxWidth of 372. An image 200×100 at scale 2 asks for 400, which is clamped
			// to 372, so the height is 100×372/200 = 186. While maxWidth is still 0, the width and
			// the height are both 0.
			imageElement.layoutElementSettings.preferredWidth = Mathf.Min(maxWidth, itemData.imageData.image.width * itemData.imageData.scale);
			imageElement.layoutElementSettings.preferredHeight = itemData.imageData.image.height * (imageElement.layoutElementSettings.preferredWidth / itemData.imageData.image.width);
			imageElement.SetLayoutElement(imageElement.layoutElementSettings);
			
			// A RenderTexture goes to the raw image. Any other image type must be a Texture2D, or
			// the cast throws.
			if(((System.Object)itemData.imageData.image).GetType() != typeof(RenderTexture))
				imageElement.image.sprite = manager.CreateSprite((Texture2D)itemData.imageData.image);
			else
				imageElement.SetRawImage(itemData.imageData.image);
			// The sprite or raw image only takes effect after this refresh.
			imageElement.DoUpdateSprite();
			
			//set this window info item to the status that the data item currently has
			imageElement.gameObject.SetActive(!itemData.closed);
		}
		
		//if text is desired
		if(itemData.textData != null && itemData.textData.label != null)
		{
			//create the text label wrapper
			textLabelWrapper = manager.CreateGUIHierarchyElement("textLabelWrapper", transform);
			// The text wrapper also has 4 on each side, so maxWidth comes out the same as it does
			// for the image.
			textLabelWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			textLabelWrapper.layoutGroupSettings.padding = new RectOffset(4, 4, 5, 5);
			textLabelWrapper.layoutGroupSettings.paddingMirror = true;
			textLabelWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
			textLabelWrapper.layoutGroupSettings.childAlignmentMirror = true;
			textLabelWrapper.SetHorizontalLayoutGroup(textLabelWrapper.layoutGroupSettings);
			
			//set this window info item to the status that the data item currently has
			textLabelWrapper.gameObject.SetActive(!itemData.closed);

			//create the label
			textLabel = manager.CreateGUIHierarchyLabel("textLabel_" + itemData.textData.label.GetText(), textLabelWrapper.rectTransform, "label");
			
			//if this window has a content manager assigned
			if(hierarchyWindowContent != null)
			{
				//add graphic element of label - needed for independent alpha control
				hierarchyWindowContent.AddHierarchyGraphic(textLabel);
			}

			//compute maximum width
			if(guiHierarchyWindowInfo != null && guiHierarchyWindowInfo.body != null && guiHierarchyWindowInfo.body != null)
				maxWidth = guiHierarchyWindowInfo.width - guiHierarchyWindowInfo.body.layoutGroupSettings.padding.left - guiHierarchyWindowInfo.body.layoutGroupSettings.padding.right - textLabelWrapper.layoutGroupSettings.padding.left - textLabelWrapper.layoutGroupSettings.padding.right;
			
			//setup the label
			textLabel.label = itemData.textData.label;
			// The label shares the data's label object, so a change of text shows up without a
			// rebuild.
			textLabel.fontData.alignment = TextAnchor.MiddleLeft;
		}
	}

	//updates the data items if updates are needed
	public virtual void UpdateDataItems()
	{
		
	}

	//updates a data item
	public virtual void UpdateDataItem(WindowInfoItemData _itemData)
	{
		//store the supplied item data
		itemData = _itemData;
		
		//if the supplied item data is valid
		if(itemData != null)
		{
			//update the header button if present
			if(headerButton != null && itemData.headerData != null)
				headerButton.label.label = itemData.headerData.label;
				
			//update the text label if present
			if(textLabel != null && itemData.textData != null)
				textLabel.label = itemData.textData.label;
				
			//update the image element if present
			if(itemData.imageData != null && itemData.imageData.image != null && imageElement != null)
			{
				// Same rule as in InitializeHierarchy: a RenderTexture goes to the raw image, and
				// anything else must be a Texture2D.
				if(((System.Object)itemData.imageData.image).GetType() != typeof(RenderTexture))
					imageElement.image.sprite = manager.CreateSprite((Texture2D)itemData.imageData.image);
				else
					imageElement.SetRawImage(itemData.imageData.image);
				
				// A maxWidth of 0 means it was never computed, so the scaled width is used without
				// a clamp.
				if(maxWidth > 0)
					imageElement.layoutElementSettings.preferredWidth = Mathf.Min(maxWidth, itemData.imageData.image.width * itemData.imageData.scale);
				else
					imageElement.layoutElementSettings.preferredWidth = itemData.imageData.image.width * itemData.imageData.scale;
				// The height keeps the aspect ratio of the current width, for example
				// 100×(300/200) = 150.
				imageElement.layoutElementSettings.preferredHeight = itemData.imageData.image.height * (imageElement.layoutElementSettings.preferredWidth / itemData.imageData.image.width);
				imageElement.SetLayoutElement(imageElement.layoutElementSettings);
				
				imageElement.DoUpdateSprite();
			}
		}
	}

	//functions to set various required parameters
	public virtual void SetGUIHierarchyWindowInfo(GUIHierarchyWindowInfo _guiHierarchyWindowInfo){ guiHierarchyWindowInfo = _guiHierarchyWindowInfo; }

	//sets the manager for this GUI element and all other GUI elements it uses
	public override void SetManager(GUIHierarchyManager _manager)
	{
		//setup this GUI element
		manager = _manager;		
		//setup other reference element
		SetManager();
	}

	//sets the manager for other GUI elements
	public override void SetManager()
	{
		base.SetManager();
	}

	//sets the window content controller for this GUI element and all other GUI elements it uses
	public virtual void SetWindowContent(GUIHierarchyWindowContent _hierarchyWindowContent)
	{
		//setup this GUI element
		hierarchyWindowContent = _hierarchyWindowContent;
		
		//add elements if not already present so alpha changes are consistent
		if(hierarchyWindowContent.GraphicIncluded((System.Object)headerButton as Graphic) == false)
			hierarchyWindowContent.AddHierarchyGraphic(headerButton);
		// Each element is only added when it is not already included, so calling this again does
		// not register a graphic twice.
		if(hierarchyWindowContent.GraphicIncluded((System.Object)upperSeparator as Graphic) == false)
			hierarchyWindowContent.AddHierarchyGraphic(upperSeparator);
		if(hierarchyWindowContent.GraphicIncluded((System.Object)lowerSeparator as Graphic) == false)
			hierarchyWindowContent.AddHierarchyGraphic(lowerSeparator);
		if(hierarchyWindowContent.GraphicIncluded((System.Object)textLabel as Graphic) == false)
			hierarchyWindowContent.AddHierarchyGraphic(textLabel);
		if(hierarchyWindowContent.GraphicIncluded((System.Object)imageElement as Graphic) == false)
			hierarchyWindowContent.AddHierarchyGraphic(imageElement);
	}

	//setup auto layout conditions for assigned elements
	public override void SetupAutoLayout()
	{
		base.SetupAutoLayout();
	}

	//update auto layout conditions for assigned elements
	public override void UpdateAutoLayout()
	{
		base.UpdateAutoLayout();
	}

	//update auto layout conditions for assigned elements after lateupdate is called
	public override void LateUpdateAutoLayout()
	{
		base.LateUpdateAutoLayout();
	}

	//force an update of auto layout conditions for assigned elements given a changeTYpe
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}

	//update the orientaion of layout groups if needed
	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}
	
	//handle button click events
	public virtual void OnButtonClick(object[] _params)
	{
		//the pointer event data
		PointerEventData pointerEventData = (PointerEventData)_params[0];
		//the button that was clicked
		GUIHierarchyButton button = (GUIHierarchyButton)_params[1];
		
		//if this button is our header button
		if(headerButton == button && itemData.closable == true)
		{
			// A click on the header only folds or unfolds the item when itemData.closable is set.
			SwitchHeaderButton();
		}
	}

	//updates the header's visual appearance
	public virtual void UpdateHeaderButton()
	{
		//update the main toggle active state: active if this element is closed
		headerButton.SetActiveState(itemData.closed);
		
		//if this element is closed
		if(itemData.closed == true)
		{
			//if this element has an icon
			if(headerButton.icon != null)
				//set the icon image to full arrow
				headerButton.icon.SetImageData(manager.imageDataManager.GetImageData("GUI Text Game Window Button Full"));
		}
		//otherwise this element is not closed
		else
		{
			//if this element has an icon
			if(headerButton.icon != null)
				//set the icon image to compact arrow
				headerButton.icon.SetImageData(manager.imageDataManager.GetImageData("GUI Text Game Window Button Compact"));
		}
		
		//hide or show deependent parts of this data item
		if(itemData.closed == true)
		{
			//set the visible state of the text label to false if it's active
			if(textLabelWrapper != null && textLabelWrapper.gameObject.activeSelf == true)
				textLabelWrapper.gameObject.SetActive(false);
			//set the visible state of the image element to false if it's active
			if(imageElement != null && imageElement.gameObject.activeSelf == true)
			{
				// Folding hides the image and the text wrapper, but the header and the upper
				// separator stay.
				imageElement.gameObject.SetActive(false);
			}
			//also deactivate the lower separator
			if(lowerSeparator != null && lowerSeparator.gameObject.activeSelf == true)
			{
				// The lower separator is hidden only here; the visibility check in Update turns it
				// back on while the header has text.
				lowerSeparator.gameObject.SetActive(false);
			}
		}
		else
		{
			//set the visible state of the text label to true if it's currently inactive
			if(textLabelWrapper != null && textLabelWrapper.gameObject.activeSelf == false)
				textLabelWrapper.gameObject.SetActive(true);
			//set the visible state of the image element to true if it's currently inactive
			if(imageElement != null && imageElement.gameObject.activeSelf == false)
			{
				// Unfolding restores every part that folding hid.
				imageElement.gameObject.SetActive(true);
			}
			//activate the lower separator
			if(lowerSeparator != null && lowerSeparator.gameObject.activeSelf == false)
			{
				lowerSeparator.gameObject.SetActive(true);
			}
		}
	}

	//switches the state of the header button
	public virtual void SwitchHeaderButton()
	{
		//switch the item's closed state
		itemData.closed = !itemData.closed;
		
		//update the header's visual appearance
		UpdateHeaderButton();
	}
}
