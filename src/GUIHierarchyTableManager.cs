/*
 * Defines the editable draft data for tables and the row element that builds its cells from that
 * data. Drafts are scene components that form a tree through children and carry sizes, colors, and
 * font and column settings; the manager component only holds an array of them. A row applies a
 * draft by copying its own fields through the base class, then creating one cell per child draft
 * through the hierarchy manager and handing each cell its child draft. Row layout pushes styling
 * to the cells first and then sets the row's own heights from them. Inspector flags in the edit
 * struct add or remove cells during Update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Boo.Lang.Runtime;


/// <summary>
/// Font settings kept under an id in a draft; a new instance defaults to size 14 in white.
/// </summary>
[System.Serializable]
public class GUIHierarchyTableFontDataDraftStruct
{
    public string id;
    public int fontSize;
    public Color color;
    public FontStyle fontStyle;
    public TextAnchor alignment;

    public GUIHierarchyTableFontDataDraftStruct()
    {
        this.fontSize = 14;
        this.color = Color.white;
    }
}

/// <summary>
/// Pairs a column id with a width, alongside the index-based columnWidth array.
/// </summary>
[System.Serializable]
public class GUIHierarchyTableColumnWidthDraftStruct
{
    public string columnId;
    public int width;

    public GUIHierarchyTableColumnWidthDraftStruct()
    {
    }
}

/// <summary>
/// Blueprint copied onto a GUIHierarchyTableElement by UseDraft. Its children describe the next
/// level down, so a row draft's children become that row's cells.
/// </summary>
[System.Serializable] 
[ExecuteInEditMode()]
public class GUIHierarchyTableElementDraft : MonoBehaviour 
{
	public GUIHierarchyTableElementType type;
	public int index;
	
	public Sprite backgroundSprite;
	public Sprite gridSprite;
	
	public Color backgroundColor;
	public Color gridColor;
	public Color textColor;
	
	public float cellWidth;
	public float cellHeight;

    public GUIHierarchyTableElementDraft[] children;
	public int[] columnWidth;
    public GUIHierarchyTableColumnWidthDraftStruct[] columnWidthById;

	public GUIHierarchyTableFontDataDraftStruct[] fontData;
	public int[] titleXMLIndexes;
	
	public string fontId;
	public string columnId;
	public string constantLabel;
	public int[] xmlIndexes;
	
	public GUIHierarchyTableElementDraft parent;
	
	public GUIHierarchyTableElementDraft() : base()
	{
		this.type = GUIHierarchyTableElementType.None;
		this.backgroundColor = Color.clear;
		this.gridColor = Color.clear;
		this.textColor = Color.clear;
		// Arrays start empty rather than null, so loops over them, such as the row's UseDraft loop
		// over children, work on a draft that has none.
		this.children = new GUIHierarchyTableElementDraft[0];
		this.columnWidth = new int[0];
        this.columnWidthById = new GUIHierarchyTableColumnWidthDraftStruct[0];
		this.fontData = new GUIHierarchyTableFontDataDraftStruct[0];
		this.titleXMLIndexes = new int[0];
		this.fontId = string.Empty;
		this.xmlIndexes = new int[0];
	}
	
	public virtual void Awake () 
	{
        if(Application.isPlaying)
		{
		}
	}
	
	public virtual void Start () 
	{
		if(Application.isPlaying)
		{
		}
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		// Renaming runs only in the editor. Names follow the element naming rule with a draft_
		// prefix, for example draft_cell_2_3.
		if(Application.isPlaying)
		{
			return;
		}
		
		this.gameObject.name = "draft_"+this.type.ToString().ToLower();
		if(this.type == GUIHierarchyTableElementType.Cell)
		{
			if(this.parent != null)
			{
				this.gameObject.name += "_"+this.parent.index+"_"+this.index;
			}
		}
		else if(this.type == GUIHierarchyTableElementType.Row)
		{
			this.gameObject.name += "_"+this.index;
		}
		else 
		{
			this.gameObject.name += "_"+this.index;
		}
	}
}

/// <summary>
/// Holds the drafts available to the scene; its lifecycle methods do nothing.
/// </summary>
[System.Serializable] 
[ExecuteInEditMode()]
public class GUIHierarchyTableManager : MonoBehaviour 
{
	public GUIHierarchyTableElementDraft[] drafts;
	
	public GUIHierarchyTableManager() : base() 
	{
		this.drafts = new GUIHierarchyTableElementDraft[0];
	}
	
	public virtual void Awake () 
	{
        if(Application.isPlaying)
		{
		}
	}
	
	public virtual void Start () 
	{
		if(Application.isPlaying)
		{
		}
	}

	// Update is called once per frame
	public virtual void Update () 
	{
		if(Application.isPlaying)
		{
		}
	}
}

/// <summary>
/// Inspector commands read by the row's UpdateEdit; each flag is cleared after it has been applied
/// once.
/// </summary>
[System.Serializable] 
public class GUIHierarchyTableRowEditStruct
{
	public bool addCell;
	public bool removeCell;
	public int removeCellIndex;
	
	public GUIHierarchyTableElementDraft draft;
	
	public GUIHierarchyTableRowEditStruct() : base() 
	{
	}
}

[System.Serializable] 
[ExecuteInEditMode()] 
public class GUIHierarchyTableRow : GUIHierarchyTableElement 
{
	public GUIHierarchyTableRowEditStruct edit;

	public GUIHierarchyTableCell[] cells;
	
	/// <summary>
	/// Scratch reference for the ancestor walk in GetPreferredHeight.
	/// </summary>
	private GUIHierarchyTableElement usedParent;
	
	/// <summary>
	/// Totals from the most recent GetPreferredWidth and GetTextMinWidth calls.
	/// </summary>
	public float rowPreferredWidth;
	public float rowTextMinWidth;
	
	public GUIHierarchyTableRow() : base()
	{
		this.edit = new GUIHierarchyTableRowEditStruct();
		this.cells = new GUIHierarchyTableCell[0];
	}
	
	public override  void Awake () 
	{
		base.Awake();
        if(Application.isPlaying)
		{
		}
	}
	
	/// <summary>
	/// Passes the same node to every cell.
	/// </summary>
	public virtual void SetNode(XMLNode _node)
	{
		for(int i=0; i<this.cells.Length; i++)
		{
			this.cells[i].SetNode(_node);
		}
	}
	
	/// <summary>
	/// Cells take the slots after the image children, so with both images present the first cell
	/// gets index 2.
	/// </summary>
	public override void SetSiblingIndexes()
	{
		base.SetSiblingIndexes();
		
		for(int i=0; i<this.cells.Length; i++)
		{
			this.cells[i].SetSiblingIndex(this.siblingIndexCounter);
			this.siblingIndexCounter++;
		}
	}
	
	public override  void Start () 
	{
		base.Start();
		if(Application.isPlaying)
		{
		}
	}
	
	/// <summary>
	/// Edits need a manager to create cells. In the editor a missing manager is looked up in the
	/// scene, so pending flags wait until a later frame.
	/// </summary>
	public virtual void UpdateEdit()
	{
		if(this.manager != null)
		{
			if(this.edit.addCell)
			{
				this.cells = (GUIHierarchyTableCell[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableCell), this.cells, new GUIHierarchyTableCell[1]{this.CreateCell()});
				this.edit.addCell = false;
			}
			
			if(this.edit.removeCell)
			{
				this.RemoveCell(this.edit.removeCellIndex);
				this.edit.removeCell = false;
			}
		}
		else 
		{
			if(!Application.isPlaying)
			{
				this.manager = (GUIHierarchyManager)FindObjectOfType(typeof(GUIHierarchyManager));
			}
		}
		
		if(this.updateAutoLayout)
		{
			this.UpdateAutoLayout();
			this.updateAutoLayout = false;
		}
	}

	/// <summary>
	/// The first index picks the cell and the rest of the path is passed on, so [2, 0, 1] sends [0,
	/// 1] to cell 2. An empty path, or a first index past the last cell, does nothing.
	/// </summary>
	public virtual void SetCellLabel(int[] indexPath, string labelString)
	{
		int[] nestedIndexPath = new int[0];
		if(indexPath.Length > 0)
		{
			for(int i=1; i<indexPath.Length; i++)
			{
				nestedIndexPath = (int[])RuntimeServices.AddArrays(typeof(int), nestedIndexPath, new int[1]{indexPath[i]});
			}
			if(indexPath[0] < this.cells.Length)
			{
				this.cells[indexPath[0]].SetCellLabel(nestedIndexPath, labelString);
			}
		}
	}
	
	public virtual void AddCell(int count)
	{	
		for(int i=0; i<count; i++)
		{
			this.cells = (GUIHierarchyTableCell[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableCell), this.cells, new GUIHierarchyTableCell[1]{this.CreateCell()});
		}
	}
	
	/// <summary>
	/// Out-of-range indexes are ignored. Destroy is used in play mode and DestroyImmediate in the
	/// editor, where Destroy is not allowed; the array is then rebuilt without that entry, keeping
	/// the order of the others.
	/// </summary>
	public virtual void RemoveCell(int removeCellIndex)
	{
		if(removeCellIndex >= 0 && removeCellIndex < this.cells.Length)
		{
			GUIHierarchyTableCell[] newCells = new GUIHierarchyTableCell[0];
			if(Application.isPlaying)
			{
				GameObject.Destroy(this.cells[removeCellIndex].gameObject);
			}
			else 
			{
				GameObject.DestroyImmediate(this.cells[removeCellIndex].gameObject);
			}
			for(int i=0; i<this.cells.Length; i++)
			{
				if(i != removeCellIndex)
				{
					newCells = (GUIHierarchyTableCell[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableCell), newCells, new GUIHierarchyTableCell[1]{this.cells[i]});
				}
			}
			this.cells = newCells;
		}
	}
	
	/// <summary>
	/// Returns null without a manager. With three existing cells the new object is named cell_3. It
	/// is parented to this row's RectTransform, given 6 px horizontal and 4 px vertical padding in
	/// a vertical layout group, and registered as a hierarchy element, but it is not added to cells
	/// here.
	/// </summary>
	public virtual GUIHierarchyTableCell CreateCell()
	{
		GUIHierarchyTableCell result;
		if(this.manager)
		{
			RectTransform cellRT = this.manager.CreateUIElement((("cell_" + this.cells.Length)), this.transform);
			GUIHierarchyTableCell cell = (GUIHierarchyTableCell)cellRT.gameObject.AddComponent(typeof(GUIHierarchyTableCell));
			if(this.rectTransform == null)
			{
				this.rectTransform = (RectTransform)this.gameObject.GetComponent(typeof(RectTransform));
			}
			cellRT.transform.SetParent(this.rectTransform);
			cell.parent = this;
			cell.SetManager(this.manager);
			
			cell.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			cell.layoutGroupSettings.padding = new RectOffset(6, 6, 4, 4);
			cell.layoutGroupSettings.paddingMirror = true;
			cell.SetVerticalLayoutGroup(cell.layoutGroupSettings);
			
			cell.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			cell.SetLayoutElement(cell.layoutElementSettings);
			
			this.AddHierarchyElement(cell);
			result = cell;
		}
		else 
		{
			result = null;
		}
		return result;
	}
	
	// Update is called once per frame
	public override  void Update () 
	{
		base.Update();
		this.UpdateEdit();
		
		if(Application.isPlaying)
		{
			
		}
		else 
		{
			// In the editor, cells are renumbered by array position and the type is forced to Row,
			// so names stay in step after adds and removals.
			for(int i=0; i<this.cells.Length; i++)
			{
				this.cells[i].index = i;
            }

            this.type = GUIHierarchyTableElementType.Row;
        }
	}
	
	public override void UpdateTableLayout()
	{
		// Cells are styled before the row, so the row's height code reads their layout values
		// afterwards.
		for(int i=0; i<this.cells.Length; i++)
		{
			this.cells[i].UpdateTableLayout();
		}
		
		base.UpdateTableLayout();
		
		if(this.layoutElement != null)
		{
			// The minimum height is cleared before the preferred height is set, and is then taken
			// from the tallest cell.
			this.layoutElement.minHeight = -1;
			this.layoutElement.preferredHeight = this.GetPreferredHeight();
			this.layoutElement.minHeight = this.GetMinimumHeight();
		}
	}
	
	public virtual void SetFontId(string _fontId)
	{
		for(int i=0; i<this.cells.Length; i++)
		{
			this.cells[i].SetFontId(_fontId);
		}
	}
	
	/// <summary>
	/// Stores the draft for the inspector and copies its fields through the base class, then builds
	/// one cell per child draft. Cells that could not be created are skipped, and a count mismatch
	/// is logged.
	/// </summary>
	public override void UseDraft (GUIHierarchyTableElementDraft draft)
	{
		this.edit.draft = draft;
		base.UseDraft (draft);
		for(int i=0; i<draft.children.Length; i++)
		{
			GUIHierarchyTableCell cell = this.CreateCell();
			if(cell == null)
			{
				continue;
			}
			this.cells = (GUIHierarchyTableCell[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableCell), this.cells, new GUIHierarchyTableCell[1]{cell});
			this.cells[i].SetManager(this.manager);
			this.cells[i].UseDraft(draft.children[i]);
		}
		if(this.cells.Length != draft.children.Length)
		{
			UnityEngine.Debug.LogWarning(this.gameObject.name + " - cells.Length ("+this.cells.Length+") != draft.children.Length ("+draft.children.Length+")" + string.Empty);
		}
	}
	
	public override void UpdateResources()
	{
		base.UpdateResources();
		
		// The first call with a background sprite creates the image, which ignores layout, and
		// leaves the row not ready. The next call finds the image and marks the row ready, so the
		// deferred table layout starts one frame later.
		if(this.backgroundSprite != null && this.backgroundImageElement == null)
		{
			this.backgroundImageElement = this.manager.CreateGUIHierarchyImage("backgroundImage", this.transform, "???");
			this.backgroundImageElement.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
			
			this.backgroundImageElement.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
			this.backgroundImageElement.layoutElementSettings.ignoreLayout = true;
			this.backgroundImageElement.SetLayoutElement(this.backgroundImageElement.layoutElementSettings);
			
			this.backgroundImageElement.Initialize();
			
			this.backgroundImageElement.image.sprite = this.backgroundSprite;
		}
		else 
		{
			this.readyForLayoutUpdate = true;
		}
	}
	
	/// <summary>
	/// Gives the largest cell minimum height, or -1 when there are no cells or no layout elements.
	/// Any positive remainder modulo 2 adds 1: 31 becomes 32, 30.5 becomes 31.5, and -1 stays -1.
	/// </summary>
	public virtual float GetMinimumHeight()
	{
		float maxHeight = -1;
		for(int i=0; i<this.cells.Length; i++)
		{
			if(this.cells[i].layoutElement != null)
			{
				maxHeight = Mathf.Max(maxHeight, this.cells[i].layoutElement.minHeight);
			}
		}
		
		if(maxHeight%2 > 0)
		{
			maxHeight += 1;
		}
		
		return maxHeight;
	}
	
	public override int GetChildrenCount()
	{
		return this.cells.Length;
	}
	
	/// <summary>
	/// Matches by transform and returns -1 when the element is not one of this row's cells.
	/// </summary>
	public override int GetIndex(GUIHierarchyTableElement element)
	{
		for(int i=0; i<this.cells.Length; i++)
		{
			if(this.cells[i].transform == element.transform)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Sums, for each cell, the larger of its layout minimum width and its text minimum width, and
	/// keeps the total in rowTextMinWidth.
	/// </summary>
	public virtual float GetTextMinWidth()
	{
		rowTextMinWidth = 0;
		for(int i=0; i<this.cells.Length; i++)
		{
			rowTextMinWidth += Mathf.Max(this.cells[i].layoutElement.minWidth, this.cells[i].GetTextMinWidth());
		}
		return rowTextMinWidth;
	}
	
	/// <summary>
	/// Sums the larger of each cell's minimum and preferred width. For example, cells with 40
	/// min/60 preferred and 80 min/50 preferred give 60 + 80 = 140.
	/// </summary>
	public override float GetPreferredWidth()
	{
        rowPreferredWidth = 0;
		for(int i=0; i<this.cells.Length; i++)
		{
			rowPreferredWidth += Mathf.Max(this.cells[i].layoutElement.minWidth, this.cells[i].layoutElement.preferredWidth);
		}
		return rowPreferredWidth;
    }

	/// <summary>
	/// With maximize set, the result is never below the current minimum height.
	/// </summary>
	public override float GetPreferredHeight(bool maximize)
	{
		float preferredHeight = -1;
		if(maximize && this.layoutElement != null)
		{
			preferredHeight = Mathf.Max(this.GetPreferredHeight(), this.layoutElement.minHeight);
		}
		else 
		{
			preferredHeight = this.GetPreferredHeight();
		}
		
		return preferredHeight;
	}
	
	/// <summary>
	/// A positive cellHeight on the row itself wins. Otherwise the code walks up the parents: the
	/// first Row ancestor yields its preferred height divided by the direct parent's child count
	/// (60 over 3 children gives 20), and an ancestor with a positive cellHeight yields that
	/// height. With neither, the result stays -1. The same modulo-2 rounding as GetMinimumHeight
	/// then applies.
	/// </summary>
	public override float GetPreferredHeight()
	{
		float preferredHeight = -1;

		if(this.cellHeight > 0)
		{
			preferredHeight = cellHeight;
		}
		else 
		{
			this.usedParent = this.parent;
			
			while(this.usedParent != null)
			{
				if(this.usedParent.type == GUIHierarchyTableElementType.Row)
				{
					preferredHeight = this.usedParent.GetLayoutElement().preferredHeight/this.parent.GetChildrenCount();
					break;
				}
				else if(this.usedParent.cellHeight > 0)
				{
					preferredHeight = this.usedParent.cellHeight;
					break;
				}
				this.usedParent = this.usedParent.parent;
			}
		}
		
		if(preferredHeight%2 > 0)
		{
			preferredHeight += 1;
		}
		
		return preferredHeight;
	}
	
	public override bool InitializationRequirementsMet()
	{
		return !this.initialized;
	}
	public override bool ReadyToInitialize ()
	{
		bool result = this.InitializationAllowed();
		if (result) 
		{
			result = this.InitializationRequirementsMet();
		} 
		return result;
	}
	
	/// <summary>
	/// After base initialization, each existing cell is registered as a hierarchy element.
	/// </summary>
	public override void Initialize ()
	{
		 base.Initialize ();
		
		for(int i=0; i<this.cells.Length; i++)
		{
			this.AddHierarchyElement(this.cells[i]);
		}
	}
	
	public override void InitializeHierarchy ()
	{
		 base.InitializeHierarchy ();
	}
	
	public override void SetManager (GUIHierarchyManager _manager)
	{
		this.manager = _manager;
		this.SetManager();
	}
	
	/// <summary>
	/// After the base setup, passes this row's manager to every cell.
	/// </summary>
	public override void SetManager ()
	{
		 base.SetManager ();
		 
		for(int i=0; i<this.cells.Length; i++)
		{
			this.cells[i].SetManager(this.manager);
		}
	}
	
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
}
