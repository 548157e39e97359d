/*
 * Builds and maintains one row of a two-column data window: a horizontal container holding a left
 * and a right cell, each wrapping a text label filled from the row's data. InitializeHierarchy
 * creates any missing cells and labels through the manager, sizes each cell from its label's
 * preferred size, and records their order. Initialize registers them as child elements and hands
 * both labels to the content object as graphics. UpdateLabels is the refresh path: it rewrites
 * texts and colors, hides empty cells, realigns the row, and caps label widths from the column
 * widths in guiHierarchyWindowData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[Serializable()]
public class GUIHierarchyWindowDataRow : GUIHierarchyElement {
	
	public bool updateLabels;
	
	public GUIHierarchyWindowDataStruct data=new GUIHierarchyWindowDataStruct();
	
	public GUIHierarchyElement itemLeftElement;
	public GUIHierarchyElement itemRightElement;
	public GUIHierarchyElement itemRightElementPadding;
	
	public GUIHierarchyLabel itemLeftLabel;
	public GUIHierarchyLabel itemRightLabel;
	
	public GUIHierarchyWindowData guiHierarchyWindowData;
	public GUIHierarchyWindowDataContent guiHierarchyWindowDataContent;
	
	/// <summary>
	/// Sum of the matching cell's left and right layout padding, added to the label's preferred
	/// width, e.g. 4 + 4 = 8; set only when InitializeHierarchy creates that cell itself, otherwise
	/// left as it was.
	/// </summary>
	protected float leftLabelPadding;
	protected float rightLabelPadding;
	
	/// <summary>
	/// Last max widths handed to the labels, computed as column width divided by kGlobals.skinSize;
	/// written only by UpdateLabels.
	/// </summary>
	protected float column1MaxWidth;
	protected float column2MaxWidth;

	/// <summary>
	/// These lifecycle overrides only forward to the base class.
	/// </summary>
	public override void Awake() {
		base.Awake();
	}

	public override void Start() {
		base.Start();
	}
	
	public override void Update () {
		base.Update();
	}
	
	/**
	* Keeps itemLeftElement and itemRightElement in sync
	*/
	public virtual void UpdateLabels() {
		
		// When k.data.IsRightToLeft() is true the raw texts are shown instead of data1 and data2;
		// each label is reset before its new text is set and updated right after.
		if (k.data.IsRightToLeft()) {
			
			if (itemLeftLabel!=null) {
				itemLeftLabel.label.Reset();
				itemLeftLabel.label.SetNewText( data.rawData1 );
				itemLeftLabel.Update();
			}
			
			if (itemRightLabel!=null) {
				itemRightLabel.label.Reset();
				itemRightLabel.label.SetNewText( data.rawData2 );
				itemRightLabel.Update();
			}
			
		} else {
		
			if (itemLeftLabel!=null) {
				itemLeftLabel.label.Reset();
				itemLeftLabel.label.SetNewText( data.data1 );
				itemLeftLabel.Update();
			}
			
			if (itemRightLabel!=null) {
				itemRightLabel.label.Reset();
				itemRightLabel.label.SetNewText( data.data2 );
				itemRightLabel.Update();
			}
			
		}
		
		if (itemLeftLabel!=null) {
			// Color.clear means no custom color: the label keeps whatever font data it already
			// has, so a color applied by an earlier call is not undone here.
			if (data.color1!=Color.clear) {
				itemLeftLabel.fontData.color = data.color1;
				itemLeftLabel.UseCustomFontData();
			}
		}
		
		if (itemRightLabel!=null) {
			if (data.color2!=Color.clear) {
				itemRightLabel.fontData.color = data.color2;
				itemRightLabel.UseCustomFontData();
			}
		}
		
		// Shall we show the element?
		if (itemLeftLabel.label.GetText()==string.Empty) {
			if (itemLeftElement.gameObject.activeSelf) itemLeftElement.gameObject.SetActive(false);
		} else {
			if (!itemLeftElement.gameObject.activeSelf) itemLeftElement.gameObject.SetActive(true);
		}
		// With no right text the left cell's content aligns to its left edge and the right cell is
		// hidden; with right text the left content aligns right, against the boundary with the
		// right cell.
		if (itemRightLabel.label.GetText()==string.Empty) {
			itemLeftElement.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
			itemLeftElement.SetHorizontalLayoutGroup( itemLeftElement.layoutGroupSettings );
			itemLeftLabel.fontData.alignment = TextAnchor.MiddleLeft;
			if (itemRightElement.gameObject.activeSelf) itemRightElement.gameObject.SetActive(false);
		} else {
			itemLeftElement.layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
			itemLeftElement.SetHorizontalLayoutGroup(itemLeftElement.layoutGroupSettings);
			itemLeftLabel.fontData.alignment = TextAnchor.MiddleRight;
			if (!itemRightElement.gameObject.activeSelf) itemRightElement.gameObject.SetActive(true);
		}
		// Both cells visible centers the pair in the row; otherwise the single remaining cell is
		// pushed right when k.data.IsRightToLeft() is true, else left.
		if (itemLeftElement.gameObject.activeSelf && itemRightElement.gameObject.activeSelf) {
			layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
			SetHorizontalLayoutGroup( layoutGroupSettings );
		} else {
			if (k.data.IsRightToLeft()) layoutGroupSettings.childAlignment = TextAnchor.MiddleRight; else layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
			SetHorizontalLayoutGroup( layoutGroupSettings );
		}

		// Update Max Width per column
		if (itemLeftElement.gameObject.activeSelf && itemRightElement.gameObject.activeSelf) {
			column1MaxWidth = (guiHierarchyWindowData.GetColumn1Width() + 0)/ kGlobals.skinSize;
			column2MaxWidth = (guiHierarchyWindowData.GetColumn2Width() + 0)/ kGlobals.skinSize;
			itemLeftLabel.SetMaxWidth( column1MaxWidth );
			itemRightLabel.SetMaxWidth( column2MaxWidth );
		} else { if (!itemLeftElement.gameObject.activeSelf && itemRightElement.gameObject.activeSelf) {
			column2MaxWidth = (guiHierarchyWindowData.GetColumn1Width() + guiHierarchyWindowData.GetColumn2Width() + 0)/ kGlobals.skinSize;
			itemRightLabel.SetMaxWidth( Mathf.Max(guiHierarchyWindowData.GetMinimumHeaderWidth(),column2MaxWidth) );
		} else { if (itemLeftElement.gameObject.activeSelf && !itemRightElement.gameObject.activeSelf) {
			column1MaxWidth = (guiHierarchyWindowData.GetColumn1Width() + guiHierarchyWindowData.GetColumn2Width() + 0)/ kGlobals.skinSize;
			itemLeftLabel.SetMaxWidth( Mathf.Max(guiHierarchyWindowData.GetMinimumHeaderWidth(),column1MaxWidth) );
		} }	}
		
	}
	
	/// <summary>
	/// True only while not yet initialized, so the row passes this check a single time.
	/// </summary>
	public override bool InitializationRequirementsMet() {
		return !initialized;
	}
	
	public override bool ReadyToInitialize() {
		// InitializationAllowed is checked first; the requirement check runs only when it passes.
		bool requirement = InitializationAllowed();
		if(requirement) {
			requirement = InitializationRequirementsMet();
		}
		return requirement;
	}
	
	/// <summary>
	/// Registers both cells, the padding element and both labels as children, then gives the labels
	/// to the content object; it uses these references as they stand, so they must be set
	/// beforehand.
	/// </summary>
	public override void Initialize() {
		base.Initialize();
		AddHierarchyElement( itemLeftElement );
		AddHierarchyElement( itemRightElement );
		AddHierarchyElement( itemRightElementPadding );
		AddHierarchyElement( itemLeftLabel );
		AddHierarchyElement( itemRightLabel );
		guiHierarchyWindowDataContent.AddHierarchyGraphic( itemLeftLabel );
		guiHierarchyWindowDataContent.AddHierarchyGraphic( itemRightLabel );
	}
	
	public override void InitializeHierarchy() {
		
		base.InitializeHierarchy();
		
		// Root Horizontal Layout Group
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
		layoutGroupSettings.childAlignmentMirror = true;
		layoutGroupSettings.padding = new RectOffset( 0, 0, 2, 2 );
		layoutGroupSettings.paddingMirror = true;
		layoutGroupSettings.childForceExpandWidth = false;
		SetHorizontalLayoutGroup( layoutGroupSettings );
		
		// Left Element
		if (itemLeftElement==null) {
			itemLeftElement = manager.CreateGUIHierarchyElement( "itemLeftElement", rectTransform );
			itemLeftElement.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			itemLeftElement.layoutGroupSettings.padding = new RectOffset( 4, 4, 0, 0 );
			itemLeftElement.layoutGroupSettings.paddingMirror = true;
			itemLeftElement.layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
			itemLeftElement.layoutGroupSettings.childAlignmentMirror = true;
			itemLeftElement.SetHorizontalLayoutGroup( itemLeftElement.layoutGroupSettings );
			leftLabelPadding = itemLeftElement.layoutGroupSettings.padding.left+itemLeftElement.layoutGroupSettings.padding.right;
		}
		
		if (itemLeftLabel==null) {
			itemLeftLabel = manager.CreateGUIHierarchyLabel( "itemLeftLabel", itemLeftElement.rectTransform, "label" );
			itemLeftLabel.fontData.alignment = TextAnchor.MiddleRight;
			itemLeftLabel.CreateRectTransformData(TextAnchor.MiddleCenter,Vector2.zero);
		}
		
		// Text and sizing apply only when the label has an inner label object. The cell's minimum
		// and preferred width are the label's preferred width plus padding, e.g. 120 + 8 = 128;
		// heights match the label's preferred height exactly.
		if (itemLeftLabel!=null && RuntimeServices.EqualityOperator(itemLeftLabel.label, null)==false) {
			itemLeftLabel.label.SetText( data.data1 );
			itemLeftLabel.label.SetRawText( data.rawData1 );
			// Unlike UpdateLabels, this initial cap comes straight from the column's configured
			// maxWidth, with no skinSize division.
			itemLeftLabel.SetMaxWidth( guiHierarchyWindowData.GetWindowData().texts.column1.maxWidth );
			itemLeftElement.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			itemLeftElement.layoutElementSettings.minWidth = (itemLeftLabel.labelLayoutElement.preferredWidth + leftLabelPadding);
			itemLeftElement.layoutElementSettings.minHeight = (itemLeftLabel.labelLayoutElement.preferredHeight );
			itemLeftElement.layoutElementSettings.preferredWidth = (itemLeftLabel.labelLayoutElement.preferredWidth + leftLabelPadding);
			itemLeftElement.layoutElementSettings.preferredHeight = itemLeftLabel.labelLayoutElement.preferredHeight;
			itemLeftElement.SetLayoutElement( itemLeftElement.layoutElementSettings );
		}
		
		// Right Element
		if (itemRightElement==null) {
			itemRightElement = manager.CreateGUIHierarchyElement("itemRightElement", rectTransform );
			itemRightElement.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			itemRightElement.layoutGroupSettings.padding = new RectOffset( 4, 4, 0, 0 );
			itemRightElement.layoutGroupSettings.paddingMirror = true;
			itemRightElement.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
			itemRightElement.layoutGroupSettings.childAlignmentMirror = true;
			itemRightElement.SetHorizontalLayoutGroup( itemRightElement.layoutGroupSettings );
			rightLabelPadding = itemRightElement.layoutGroupSettings.padding.left+itemRightElement.layoutGroupSettings.padding.right;
		}
		
		// The right side mirrors the left with opposite alignment: its cell and label align
		// content to the left.
		if (!itemRightLabel) {
			itemRightLabel = manager.CreateGUIHierarchyLabel( "itemRightLabel", itemRightElement.rectTransform, "label" );
			itemRightLabel.fontData.alignment = TextAnchor.MiddleLeft;
			itemRightLabel.CreateRectTransformData(TextAnchor.MiddleCenter,Vector2.zero);
		}
		
		if (itemRightLabel!=null && RuntimeServices.EqualityOperator(itemRightLabel.label, null)==false) {
			itemRightLabel.label.SetText( data.data2 );
			itemRightLabel.label.SetRawText( data.rawData2 );
			itemRightLabel.SetMaxWidth( guiHierarchyWindowData.GetWindowData().texts.column2.maxWidth );
			itemRightElement.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			itemRightElement.layoutElementSettings.minWidth = (itemRightLabel.labelLayoutElement.preferredWidth + rightLabelPadding);
			itemRightElement.layoutElementSettings.minHeight = (itemRightLabel.labelLayoutElement.preferredHeight );
			itemRightElement.layoutElementSettings.preferredWidth = (itemRightLabel.labelLayoutElement.preferredWidth + rightLabelPadding);
			itemRightElement.layoutElementSettings.preferredHeight = itemRightLabel.labelLayoutElement.preferredHeight;
			itemRightElement.SetLayoutElement( itemRightElement.layoutElementSettings );
		}
		
		GUIHierarchyElementRectTransformOrder items = new GUIHierarchyElementRectTransformOrder();
		// Left is appended before right, fixing the two cells' order within the row's rect
		// transform.
		items.elements = (GUIHierarchyElement[]) ( RuntimeServices.AddArrays( typeof(GUIHierarchyElement), items.elements, new GUIHierarchyElement[] { itemLeftElement } ) );
		items.elements = (GUIHierarchyElement[]) ( RuntimeServices.AddArrays( typeof(GUIHierarchyElement), items.elements, new GUIHierarchyElement[] { itemRightElement } ) );
		AddRectTransformOrder(items);
		
	}
	
	/// <summary>
	/// Stores the manager, then runs the parameterless overload, which defers to the base class.
	/// </summary>
	public override void SetManager(GUIHierarchyManager _manager) {
		manager = _manager;
		SetManager();
	}
	
	public override void SetManager() {
		base.SetManager();
	}
	
	/// <summary>
	/// The window data supplies the initial max widths, the column widths and the minimum header
	/// width used by UpdateLabels.
	/// </summary>
	public virtual void SetGUIHierarchyWindowData( GUIHierarchyWindowData _guiHierarchyWindowData ) {
		guiHierarchyWindowData = _guiHierarchyWindowData;
	}
	
	/// <summary>
	/// The content object receives both labels in Initialize, so it must be set before that call.
	/// </summary>
	public virtual void SetGUIHierarchyWindowDataContent( GUIHierarchyWindowDataContent _guiHierarchyWindowDataContent ) {
		guiHierarchyWindowDataContent = _guiHierarchyWindowDataContent;
	}

	/// <summary>
	/// The layout passes add nothing beyond the base class behaviour.
	/// </summary>
	public override void SetupAutoLayout() {
		base.SetupAutoLayout();
	}
	
	public override void UpdateAutoLayout() {
		base.UpdateAutoLayout();
	}
	
	public override void LateUpdateAutoLayout() {
		base.LateUpdateAutoLayout();
	}
	
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType) {
		base.ForceUpdateAutoLayout(changeType);
	}
	
	public override void UpdateLayoutOrientation() {
		base.UpdateLayoutOrientation();
	}

}
