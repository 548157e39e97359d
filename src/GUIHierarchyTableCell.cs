/*
 * Drives one cell of a nested UI table: a text label, background and grid images, and optional
 * sub-rows that hold further cells. SetNode resolves an XML node through the xmlIndexes path, puts
 * its text into the label and hands that node down to every sub-row. UpdateTableLayout works
 * bottom-up: sub-rows first, then the cell measures its own text and sizes its layout element from
 * the table's column width and the parent row's height. In the editor, Update polls flags in the
 * edit struct to add or remove sub-rows, while UseDraft builds sub-rows from a draft tree. The
 * owning table is found lazily in Update, and SetNode and GetMaxSubRowWidth use it directly.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[System.Serializable()]
[ExecuteInEditMode]
public class GUIHierarchyTableCell : GUIHierarchyTableElement
{
	public string columnId;
	/// <summary>
	/// Holds one-shot editor requests (add/remove sub-row, set up label) that UpdateEdit and Update
	/// clear after acting on them, plus the draft last passed to UseDraft.
	/// </summary>
	public GUIHierarchyTableCellEditStruct edit;
	public string fontId;
	public string constantLabel;
	public GUIHierarchyImage image;
	public GUIHierarchyLabel label;
	/// <summary>
	/// Nested rows in display order; SetCellLabel paths, GetIndex and sibling ordering all use
	/// these array positions.
	/// </summary>
	public GUIHierarchyTableRow[] subRows;
	public string debugLabel;
	/// <summary>
	/// Child-index path from the node given to SetNode down to this cell's node; empty means that
	/// node itself. A non-empty path also keeps the label active in UpdateResources.
	/// </summary>
	public int[] xmlIndexes;
	
	/// <summary>
	/// Scratch cursor for the parent walks in Update and GetPreferredWidth.
	/// </summary>
	private GUIHierarchyTableElement usedParent;
	/// <summary>
	/// Label's preferred size plus layout padding, computed in UpdateTableLayout; when the label is
	/// hidden the width falls back to the widest sub-row.
	/// </summary>
	private float textMinWidth;
	private float textMinHeight;
	private GUIHierarchyTable table;
	/// <summary>
	/// Text received by SetCellLabel before the label exists; UpdateResources applies it right
	/// after creating the label.
	/// </summary>
	private string pendingLabelString;
	private XMLNode node;
	/// <summary>
	/// When false, SetCellLabel ignores every call, including ones meant to be forwarded to
	/// sub-rows.
	/// </summary>
	public bool setCellLabel;
	
	public GUIHierarchyTableCell()
	{
		columnId = string.Empty;
		edit = new GUIHierarchyTableCellEditStruct();
		fontId = string.Empty;
		constantLabel = string.Empty;
		subRows = new GUIHierarchyTableRow[0];
		xmlIndexes = new int[0];
		pendingLabelString = string.Empty;
		setCellLabel = true;
	}
	public override void Awake ()
	{
		base.Awake ();
		if(Application.isPlaying)
		{
			// Play mode start-up text: constantLabel wins, then debugLabel, otherwise the label is
			// blanked.
			if(label != null && label.label != null)
			{
				if(constantLabel != string.Empty){ label.label.SetText(constantLabel); }
				else if(debugLabel != string.Empty){ label.label.SetText(debugLabel); }
				else{ label.label.SetText(string.Empty); }
			}
		}
		
	}
	
	/// <summary>
	/// Each call consumes the first index, copies the rest into newIndexes and recurses. Example:
	/// {2,0} from root gives root.children[2].children[0]. An index that is negative or past the
	/// children stops the descent and returns the node reached so far, so {-1} returns the node
	/// itself.
	/// </summary>
	public virtual XMLNode GetNodeByIndex (XMLNode node, int[] xmlIndexes)
	{
		int[] newIndexes = new int[0];int i;
		XMLNode returnedNode;
		if(xmlIndexes.Length > 0 && xmlIndexes[0] >= 0 && xmlIndexes[0] < node.children.Length){
			node = node.children[xmlIndexes[0]];
			for(i=1; i<xmlIndexes.Length;i++){ newIndexes = (int[])RuntimeServices.AddArrays(typeof(int), newIndexes, new int[]{xmlIndexes[i]}); }
			if(newIndexes.Length > 0){ returnedNode = GetNodeByIndex(node, newIndexes);
			}else{ returnedNode = node; }
		}else{ returnedNode = node; }
		return returnedNode;
	}
	public virtual void SetNode (XMLNode _node)
	{
		// The resolved node is kept, and sub-rows get it rather than _node, so their own paths are
		// relative to this cell's node.
		node = GetNodeByIndex(_node, xmlIndexes);
		if(label != null && label.label != null)
		{
			label.SetManager(manager);
			table.SetFontData(this);
			// A constant label overrides whatever text the node carries.
			if(constantLabel != string.Empty ){ label.label.SetText(constantLabel);
				}else{ label.label.SetNewText(GetNodeText(node));}
		}else{ UnityEngine.Debug.Log(gameObject.name + " - label = null OR label.label = null"); }
		int i;
		for(i=0;i<subRows.Length;i++){ subRows[i].SetNode(node);}
	}
	public override void SetSiblingIndexes ()
	{
		// After the base class places its elements, the label and then each sub-row in array order
		// take consecutive sibling indexes from the shared counter.
		base.SetSiblingIndexes ();
		if(label != null)
		{
			label.SetSiblingIndex(siblingIndexCounter);
			siblingIndexCounter++;
		}
		int i;
		for(i=0;i<subRows.Length;i++){ subRows[i].SetSiblingIndex(siblingIndexCounter);
			siblingIndexCounter++;}
	}
	
	public override void Start ()
	{
		base.Start ();
		if(Application.isPlaying)
		{
		
		}
	}
	/// <summary>
	/// Edit requests wait until a manager exists; in edit mode without one, the first manager in
	/// the scene is looked up and the requests run on a later frame.
	/// </summary>
	public virtual void UpdateEdit ()
	{
		if(manager != null)
		{
			if(edit.addSubRow)
			{
				AddSubRow();
				edit.addSubRow = false;
			}
			if(edit.removeSubRow)
			{
				RemoveSubRow(edit.removeSubRowIndex);
				edit.removeSubRow = false;
			}
		}else if(!Application.isPlaying){ manager = (GUIHierarchyManager)FindObjectOfType(typeof(GUIHierarchyManager)); }
		if(updateAutoLayout)
		{
			UpdateAutoLayout();
			updateAutoLayout = false;
		}
	}
	public override void Update ()
	{
		base.Update ();
		UpdateEdit ();
		if(Application.isPlaying)
		{
			if(label != null && label.text != null)
			{
				// Cells without an XML path fall back to their constant label whenever the
				// displayed text is blank.
				if(xmlIndexes.Length <= 0)
				{
					if(label.text.text == string.Empty){ label.label.SetText(constantLabel); }
				}
			}
			if(edit.setupLabel){
				if(label != null && label.label != null){ SetupLabel(label.label.GetText());}
				edit.setupLabel = false;
			}
		}else{
			// Edit mode only: keeps each sub-row's index equal to its array slot, previews the
			// label text, and gives leaf cells 6,6,4,4 padding while cells with sub-rows get none
			// so the nested rows fill the cell.
			int i;
			for(i=0;i<subRows.Length;i++){ subRows[i].index = i;}
			if(label != null)
			{
				label.name = "cell_label";
				if(label.text != null)
				{
					if(constantLabel != string.Empty){ label.text.text = constantLabel;
					}else{ label.text.text = debugLabel;}
				}
			}
			if(verticalLayoutGroup != null)
			{
				if(subRows.Length == 0){ verticalLayoutGroup.padding = new RectOffset(6,6,4,4);
				}else{ verticalLayoutGroup.padding = new RectOffset(0,0,0,0);}
			}
			type = GUIHierarchyTableElementType.Cell;
		}
		if(table == null)
		{
			usedParent = parent;
			// There is no break, so the last Table found while climbing, the outermost one,
			// becomes the table.
			while(usedParent != null)
			{
				if(usedParent.type == GUIHierarchyTableElementType.Table){ table = (GUIHierarchyTable)usedParent;}
				usedParent = usedParent.parent;
			}
		}
	}
	/// <summary>
	/// Returns 0 with no sub-rows; the table's flag decides whether sub-rows are compared by text
	/// minimum width or by preferred width.
	/// </summary>
	public virtual float GetMaxSubRowWidth ()
	{
		int i;float returnWidth=0;
		for(i=0; i<subRows.Length;i++)
		{
			if(table.declareMinimumWidthByTextMinWidth){ returnWidth = Mathf.Max(returnWidth, subRows[i].GetTextMinWidth()); 
			}else{ returnWidth = Mathf.Max(returnWidth, subRows[i].GetPreferredWidth()); }
		}
		return returnWidth;
	}
	
	public virtual void SetFontId (string _fontId)
	{
		// Only the first adoption sticks: once fontId is non-empty, later calls neither change it
		// nor reach the sub-rows.
		if(fontId == string.Empty)
		{
			fontId = _fontId;
			int i;
			for(i=0; i<subRows.Length;i++){ subRows[i].SetFontId(_fontId); }	
		}
	}
	
	public override void UpdateTableLayout ()
	{
		int i;
		// Sub-rows are laid out first so their layout elements already carry the minimum heights
		// that GetMinimumHeight adds up below.
		for(i=0; i<subRows.Length;i++)
		{
			if(fontId != string.Empty){ subRows[i].SetFontId(fontId); }
			subRows[i].UpdateTableLayout();
		}
		base.UpdateTableLayout ();
		if(label != null)
		{
			if(label.text != null && label.gameObject.activeSelf)
			{
				textMinWidth = label.text.preferredWidth;
				textMinHeight = label.text.preferredHeight;
				if(verticalLayoutGroup != null)
				{
					// Example: preferred text width 80 with padding 6 + 6 gives textMinWidth 92.
					textMinWidth += verticalLayoutGroup.padding.left + verticalLayoutGroup.padding.right;
					textMinHeight += verticalLayoutGroup.padding.top + verticalLayoutGroup.padding.bottom;
				}else{ verticalLayoutGroup = (VerticalLayoutGroup)gameObject.GetComponent(typeof(VerticalLayoutGroup)); }
				if(GetTextColor() != Color.clear){ label.text.color = GetTextColor(); }
			}else if(subRows.Length > 0){ textMinWidth = GetMaxSubRowWidth(); }
		}
		// Play mode writes through the settings object, while edit mode writes straight into an
		// existing LayoutElement; both use the column width as the minimum and at least the text
		// width as the preferred width.
		if(Application.isPlaying)
		{
			if(layoutElementSettings == null){ layoutElementSettings = new GUIHierarchyElementLayoutElementSettings(); }
			if(table != null && parent != null){ layoutElementSettings.minWidth = table.GetColumnWidth(this, parent.GetIndex(this)); }
			layoutElementSettings.preferredWidth = Mathf.Max(GetPreferredWidth(), textMinWidth);
			layoutElementSettings.preferredHeight = parent.GetPreferredHeight(true);
			layoutElementSettings.minHeight = GetMinimumHeight();
			SetLayoutElement(layoutElementSettings);
		}else if(layoutElement != null)
		{
			if(table != null && parent != null){ layoutElement.minWidth = table.GetColumnWidth(this, parent.GetIndex(this)); }
			layoutElement.preferredWidth = Mathf.Max(GetPreferredWidth(), textMinWidth);
			layoutElement.preferredHeight = parent.GetPreferredHeight(true);
			layoutElement.minHeight = GetMinimumHeight();
		} 
		if(layoutGroupSettings == null){ layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings(); }
		if(label != null)
		{ 
			if(label.fontData != null)
			{
				layoutGroupSettings.childAlignment = label.fontData.alignment;
				layoutGroupSettings.childAlignmentMirror = true;
			}
			// The label is shown again on every layout pass; SetCellLabel hides it after a text
			// change until this runs.
			label.visibility = 1;
			label.UpdateVisibility();
		}
		// Same padding rule that Update applies in edit mode: none around sub-rows, 6,6,4,4 around
		// plain text.
		if(subRows.Length > 0){
			layoutGroupSettings.padding = new RectOffset(0,0,0,0);
			layoutGroupSettings.paddingMirror = true;
		}else{ 
			layoutGroupSettings.padding = new RectOffset(6,6,4,4);
			layoutGroupSettings.paddingMirror = true;
		}
		SetVerticalLayoutGroup(layoutGroupSettings);
	}
	/// <summary>
	/// Needs a manager. The new row is named from the current count, so the third row is "row_2",
	/// gets a horizontal layout with preferred height cellHeight, and is appended last.
	/// </summary>
	public virtual void AddSubRow()
	{
		RectTransform rTemp = manager.CreateUIElement("row_" + subRows.Length, transform);
		GUIHierarchyTableRow tableRow = (GUIHierarchyTableRow)rTemp.gameObject.AddComponent(typeof(GUIHierarchyTableRow));
		if(rectTransform == null){ rectTransform = (RectTransform)gameObject.GetComponent(typeof(RectTransform)); }
		rTemp.SetParent(rectTransform);
		tableRow.parent = this;
		tableRow.SetManager(manager);
		tableRow.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		tableRow.SetHorizontalLayoutGroup(tableRow.layoutGroupSettings);
		
		tableRow.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		tableRow.layoutElementSettings.preferredHeight = cellHeight;
		tableRow.SetLayoutElement(tableRow.layoutElementSettings);
		AddHierarchyElement(tableRow);
		if(subRows.Length > 0)
		{
			tableRow.SetManager(manager);
			// In the editor a new row copies the cell count of the previous last row so columns
			// stay aligned.
			if(!Application.isPlaying){ tableRow.AddCell(subRows[subRows.Length-1].cells.Length); }
		}
		subRows = (GUIHierarchyTableRow[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableRow), subRows, new GUIHierarchyTableRow[]{tableRow});
	}
	public virtual void RemoveSubRow (int removeSubRowIndex)
	{
		// Out-of-range indexes are ignored. Unity disallows Destroy in edit mode, hence
		// DestroyImmediate there; rows after the removed one shift down one slot.
		if(removeSubRowIndex >= 0 && removeSubRowIndex < subRows.Length)
		{
			GUIHierarchyTableRow[] newSubRows = new GUIHierarchyTableRow[0];int i;
			if(Application.isPlaying){ Destroy(subRows[removeSubRowIndex].gameObject);
			}else{ DestroyImmediate(subRows[removeSubRowIndex].gameObject); }
			for(i=0; i<subRows.Length; i++){ 
				if(i != removeSubRowIndex){ newSubRows = (GUIHierarchyTableRow[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableRow), newSubRows, new GUIHierarchyTableRow[]{subRows[i]});}
			}
			subRows = newSubRows;
		}
	}
	public override void UseDraft (GUIHierarchyTableElementDraft draft)
	{
		// A draft with an empty fontId keeps the current one. xmlIndexes is assigned the draft's
		// array by reference.
		edit.draft = draft;
		base.UseDraft (draft);
		int i;
		if(draft.fontId != string.Empty){ fontId = draft.fontId; }
		columnId = draft.columnId;
		constantLabel = draft.constantLabel;
		xmlIndexes = draft.xmlIndexes;
		// One sub-row is added per draft child, and draft child i is applied to subRows[i].
		for(i=0; i<draft.children.Length; i++)
		{
			AddSubRow();
			subRows[i].SetManager(manager);
			subRows[i].UseDraft(draft.children[i]);
		}
	}
	
	/// <summary>
	/// The first index picks a sub-row and the rest of the path is passed to it; for example, {1,0}
	/// calls subRows[1].SetCellLabel({0}, text). An empty path targets this cell.
	/// </summary>
	public virtual void SetCellLabel (int[] indexPath, string labelString)
	{
		if(setCellLabel)
		{
			int[] newIndexPath = new int[0];
			int i;
			if(indexPath.Length > 0)
			{
				for(i=1; i<indexPath.Length; i++){ newIndexPath = (int[])RuntimeServices.AddArrays(typeof(int), newIndexPath, new int[]{indexPath[i]});}
				if(indexPath[0] < subRows.Length){ subRows[indexPath[0]].SetCellLabel(newIndexPath, labelString); }
			}else{
				// Sets the path to {-1}: UpdateResources then keeps the label active and Update
				// skips the constant-label fallback, while GetNodeByIndex treats -1 as "stay on
				// the current node".
				if(xmlIndexes.Length == 0){ xmlIndexes = (int[])RuntimeServices.AddArrays(typeof(int), xmlIndexes, new int[]{ -1 });}
				if(label != null && label.label != null)
				{
					if(label.label.GetText() != labelString)
					{
						SetupLabel(labelString);
						// Hidden until the next UpdateTableLayout sets visibility back to 1.
						label.visibility = 0;
						label.UpdateVisibility();
					}
				}else{ pendingLabelString = labelString; }
			}
		}
	}
	
	public virtual void SetupLabel(string labelString)
	{
		if(label != null){
			label.label.SetText(labelString, labelString);
		}else if(subRows.Length > 0){
		}
	}
	
	public override void UpdateResources ()
	{
		base.UpdateResources ();
		Color tempC;
		// Child elements are only built once a manager exists and useDraftCounter is at or below
		// -1.
		if(manager != null && useDraftCounter <= -1)
		{
			if(backgroundImageElement == null)
			{
				// Background and grid images are created fully transparent and excluded from
				// layout so they do not change the cell's size.
				backgroundImageElement = manager.CreateGUIHierarchyImage("backgroundImage", transform, "GUI Table Background");
				backgroundImageElement.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
				backgroundImageElement.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				backgroundImageElement.layoutElementSettings.ignoreLayout = true;
				backgroundImageElement.SetLayoutElement(backgroundImageElement.layoutElementSettings);
				backgroundImageElement.Initialize();
				backgroundImageElement.visibility = 0;
				float aTemp = 0;
				tempC = backgroundImageElement.image.color;
				tempC.a = aTemp;
				backgroundImageElement.image.color = tempC;
			}else if(subRows.Length > 0 && backgroundImageElement.gameObject.activeSelf){ backgroundImageElement.gameObject.SetActive(false); }
			if(label == null)
			{
				label = manager.CreateGUIHierarchyLabel("label", transform, "label");
				label.Initialize();
				if(pendingLabelString != string.Empty){ SetupLabel(pendingLabelString); }
			}
			// The label is shown only for cells bound to data or carrying a constant label.
			if(xmlIndexes.Length > 0 || constantLabel != string.Empty)
			{
				if(!label.gameObject.activeSelf){ label.gameObject.SetActive(true); }
			}else{ if(label.gameObject.activeSelf){ label.gameObject.SetActive(false); }}
			if(gridImageElement == null)
			{
				gridImageElement = manager.CreateGUIHierarchyImage("gridImage", transform, "GUI Table Grid");
				gridImageElement.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
				gridImageElement.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				gridImageElement.layoutElementSettings.ignoreLayout = true;
				gridImageElement.SetLayoutElement(gridImageElement.layoutElementSettings);
				gridImageElement.Initialize();
				gridImageElement.visibility = 0;
				float aTemp = 0;
				tempC = gridImageElement.image.color;
				tempC.a = aTemp;
				gridImageElement.image.color = tempC;
			}
			// Layout updates are allowed only once background, label and grid all exist.
			if(backgroundImageElement != null && label != null && gridImageElement != null){ readyForLayoutUpdate = true; }
		}
	}
	public virtual float GetTextMinWidth ()
	{
		return textMinWidth;
	}
	/// <summary>
	/// Example: sub-row minimum heights 20 and 24 with text height 30 give max(44, 30) = 44.
	/// Sub-rows without a layout element count as 0.
	/// </summary>
	public virtual float GetMinimumHeight ()
	{
		float subRowTotalHeight = 0;
		int i;
		for(i=0; i<subRows.Length;i++)
		{
			if(subRows[i].layoutElement != null){ subRowTotalHeight += subRows[i].layoutElement.minHeight; }
		}
		return Mathf.Max(subRowTotalHeight, textMinHeight);
	}
	/// <summary>
	/// Returns 0 for an empty path; a path set to {-1} by SetCellLabel returns -1.
	/// </summary>
	public virtual int GetXMLIndex ()
	{
		int returnedValue;
		if(xmlIndexes.Length > 0){
			returnedValue = xmlIndexes[0];
		}else{ returnedValue = 0; }
		return returnedValue;
	}
	/// <summary>
	/// Matches by transform; returns -1 when the element is not one of this cell's sub-rows.
	/// </summary>
	public override int GetIndex (GUIHierarchyTableElement element)
	{
		int returnedIndex = -1;int i;
		for(i=0; i<subRows.Length; i++)
		{
			if(subRows[i].transform == element.transform){ returnedIndex = i; break;}
		}
		return returnedIndex;
	}
	public override int GetChildrenCount ()
	{
		return subRows.Length;
	}
	/// <summary>
	/// An explicit cellWidth wins. Otherwise each ancestor is checked in order: a Cell ancestor
	/// splits its preferred width evenly across the parent row's children (300 over 3 cells gives
	/// 100), the root gives its column width, and an ancestor with a positive cellWidth gives that.
	/// It returns -1 when there is no parent.
	/// </summary>
	public override float GetPreferredWidth ()
	{
		float returnedWidth = -1;
		if(cellWidth > 0){ returnedWidth = cellWidth;
		}else{
			usedParent = parent;
			while(usedParent != null)
			{
				if(usedParent.type == GUIHierarchyTableElementType.Cell)
				{
					returnedWidth = usedParent.GetLayoutElement().preferredWidth / parent.GetChildrenCount();
					break;
				}else if(usedParent.parent == null){ 
					returnedWidth = usedParent.GetColumnWidth(this, parent.GetIndex(this));
					break;
				}else if(usedParent.cellWidth > 0){
					returnedWidth = usedParent.cellWidth;
					break;
				}
				usedParent = usedParent.parent;
			}
		}
		return returnedWidth;
	}
	/// <summary>
	/// The only requirement is that the cell has not been initialized yet.
	/// </summary>
	public override bool InitializationRequirementsMet ()
	{
		return !initialized;
	}
	public override bool ReadyToInitialize ()
	{
		bool returnedValue;
		returnedValue = InitializationAllowed();
		if(returnedValue)
		{
			returnedValue = InitializationRequirementsMet();
		}
		return returnedValue;
	}
	public override void Initialize ()
	{
		base.Initialize ();
		int i;
		// Sub-rows already in the array, such as serialized ones, are registered as hierarchy
		// elements.
		for(i=0; i<subRows.Length; i++)
		{
			AddHierarchyElement(subRows[i]);
		}
	}
	public override void InitializeHierarchy ()
	{
		base.InitializeHierarchy ();
	}
	
	public override void SetManager (GUIHierarchyManager _manager)
	{
		// The manager is stored first so the parameterless overload can pass it to every sub-row.
		manager = _manager;
		SetManager();
	}
	
	public override void SetManager ()
	{
		base.SetManager ();
		int i;
		for(i=0; i<subRows.Length; i++)
		{
			subRows[i].SetManager(manager);
		}
	}
	#region auto layout functions
	public override void SetupAutoLayout ()
	{
		base.SetupAutoLayout ();
	}
	public override void UpdateAutoLayout ()
	{
		base.UpdateAutoLayout ();
	}
	public override void LateUpdateAutoLayout ()
	{
		base.LateUpdateAutoLayout ();
	}
	
	public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout (changeType);
	}
	
	public override void UpdateLayoutOrientation ()
	{
		base.UpdateLayoutOrientation ();
	}
	#endregion
	public virtual void Main ()
	{
	}
	
	
	
}
