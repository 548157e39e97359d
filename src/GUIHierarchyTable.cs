/*
 * Builds and lays out a table of rows and cells from nodes of the language XML data, and runs
 * every frame in both play mode and the editor. Inspector flags in edit are consumed by UpdateEdit
 * on each Update, and two countdown fields delay SetNode and UpdateAutoLayout by a few frames.
 * Layout flows through UpdateTableLayout, which recomputes per-column minimum widths from cell
 * text and reapplies row layout, while UpdateAutoLayout repeats it until the minimums stop
 * changing. Drafts let a table be captured as a tree of draft objects with GetDraft and rebuilt
 * from one with UseDraft.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class GUIHierarchyTable : GUIHierarchyTableElement {
    /// <summary>
    /// One-shot toggles set from the inspector; UpdateEdit clears each flag before acting on it, so
    /// each request runs once.
    /// </summary>
    public GUIHierarchyTableEditStruct edit = new GUIHierarchyTableEditStruct();
    public bool updateCellLabels;
    /// <summary>
    /// Recomputed minimum per column, parallel by index to columnWidth; the effective width is the
    /// larger of the two.
    /// </summary>
    public int[] columnWidthMinimum = new int[0];
    public int[] columnWidth = new int[0];
    /// <summary>
    /// Parallel by index to columnWidthById; GetColumnWidth and SetNode read both arrays at the
    /// same index.
    /// </summary>
    public GUIHierarchyTableColumnWidthStruct[] columnWidthMinimumById = new GUIHierarchyTableColumnWidthStruct[0];
    public GUIHierarchyTableColumnWidthStruct[] columnWidthById = new GUIHierarchyTableColumnWidthStruct[0];
    public GUIHierarchyTableFontDataStruct[] fontData = new GUIHierarchyTableFontDataStruct[0];
    public GUIHierarchyTableRow[] rows = new GUIHierarchyTableRow[0];
    [TextArea(5, 10)]
    public string xmlDebugString;
    /// <summary>
    /// Child-index path from the root of the language XML data to this table's content node.
    /// </summary>
    public int[] xmlIndexes = new int[0];
    public int[] titleXMLIndexes = new int[0];
    /// <summary>
    /// Chooses whether column minimums come from each cell's text minimum width or from its layout
    /// element's preferred width.
    /// </summary>
    public bool declareMinimumWidthByTextMinWidth = true;
    private string title;
    private bool resourcesCreated;
    private XMLNode titleNode;
    private XMLNode node;
    /// <summary>
    /// Snapshots taken by SetMinimumWidths so CheckMinimumWidths can tell whether a layout pass
    /// changed anything.
    /// </summary>
    private int[] lastColumnWidthMinimum = new int[0];
    private GUIHierarchyTableColumnWidthStruct[] lastColumnWidthMinimumById = new GUIHierarchyTableColumnWidthStruct[0];
    /// <summary>
    /// -1 means idle; any other value counts down once per Update and SetNode runs when it reaches
    /// 0.
    /// </summary>
    private int setNodeCounter = -1;
    private int updateAutoLayoutCounter = -1;

    public override void Awake() {
        base.Awake();

        if (Application.isPlaying) {
            // Clearing this at play start makes the next UpdateTableLayout see a length mismatch
            // and rebuild the by-id structs, unless columnWidthById is empty.
            columnWidthMinimumById = new GUIHierarchyTableColumnWidthStruct[0];
        }
    }

    public virtual string GetTitle() => title;

    /// <summary>
    /// Descends one child per index, recursing with the remaining indexes; [2,0] returns
    /// children[2].children[0]. An empty path, or a first index past the child count, returns the
    /// node reached so far.
    /// </summary>
    public virtual XMLNode GetNodeByIndex(XMLNode node, int[] xmlIndexes) {
        int[] childNodeIndexes = new int[0];
        if (xmlIndexes.Length > 0 && xmlIndexes[0] < node.children.Length) {
            node = node.children[xmlIndexes[0]];
            for (int i = 1; i < xmlIndexes.Length; ++i) childNodeIndexes = (int[])RuntimeServices.AddArrays(typeof(int), childNodeIndexes, new int[] { xmlIndexes[i] });
            return childNodeIndexes.Length > 0 ? GetNodeByIndex(node, childNodeIndexes) : node;
        }
        return node;
    }

    public virtual void SetNode() {
        // Resolves both nodes from the same language data root, one for the content and one for
        // the title text.
        SetNode(GetNodeByIndex(kData.language.dataXML, xmlIndexes));

        titleNode = GetNodeByIndex(kData.language.dataXML, titleXMLIndexes);
        title = GetNodeText(titleNode);
        
        // Update decrements this each frame, so the layout pass runs on the third Update after
        // this call.
        updateAutoLayoutCounter = 2;
    }

    public virtual void SetNode(XMLNode _node) {
        // Resets minimums back to the configured widths so UpdateTableLayout can shrink them when
        // the new content is narrower.
        for (int i = 0; i < columnWidthMinimumById.Length; ++i) columnWidthMinimumById[i].width = columnWidthById[i].width;
        for (int i = 0; i < columnWidthMinimum.Length; ++i) columnWidthMinimum[i] = columnWidth[i];

        UpdateTableLayout();

        node = _node;

        // The node is stored and passed to rows only after the layout pass above.
        for (int i = 0; i < rows.Length; ++i) rows[i].SetNode(_node);
    }

    public override void SetSiblingIndexes() {
        base.SetSiblingIndexes();
        for (int i = 0; i < rows.Length; ++i) {
            // Rows take consecutive indexes continuing from the counter the base call left.
            rows[i].SetSiblingIndex(siblingIndexCounter);
            ++siblingIndexCounter;
        }
    }


    public override void Start() {
        base.Start();
    }

    public virtual void UpdateEdit() {
        if (manager != null) {
            if (edit.setNode) {
                edit.setNode = false;
                SetNode();
            }

            if (edit.addRow) {
                edit.addRow = false;
                AddRow();
            }

            if (edit.createDraft) {
                edit.createDraft = false;
                if (edit.draft == null) CreateDraft();
            }

            if (edit.useDraft) {
                edit.useDraft = false;
                if (edit.draft != null) UseDraft(edit.draft);
            }
        } else {
            // When no manager is set the edit flags stay pending; they are handled on a later
            // Update once the lookup has found one.
            manager = (GUIHierarchyManager)FindObjectOfType(typeof(GUIHierarchyManager));
            UnityEngine.Debug.LogWarning(" /!\\ " + gameObject.name + " - manager = FindObjectOfType(GUIHierarchyManager);");
        }

        if (updateAutoLayout) {
            UpdateAutoLayout();
            updateAutoLayout = false;
        }
    }

    public override void UseDraft(GUIHierarchyTableElementDraft draft) {
        // Only an empty table is built from a draft, so reapplying a draft does not duplicate
        // rows.
        if (rows.Length == 0) {
            base.UseDraft(draft);

            if (parentRectTransform != null) {
                SetParent(parentRectTransform);
                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;
                transform.localScale = Vector3.one;
            }

            // Array assignment shares the draft's array rather than copying its contents.
            columnWidth = draft.columnWidth;
            GUIHierarchyTableFontDataStruct fontDataStruct = null;
            for (int i = 0; i < draft.fontData.Length; ++i) {
                fontDataStruct = new GUIHierarchyTableFontDataStruct();
                fontDataStruct.UseDraft(draft.fontData[i]);
                // Appends to whatever font data the table already holds.
                fontData = (GUIHierarchyTableFontDataStruct[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableFontDataStruct), fontData, new GUIHierarchyTableFontDataStruct[] { fontDataStruct });
            }

            GUIHierarchyTableColumnWidthStruct columnWidthStruct = null;
            for (int i = 0; i < draft.columnWidthById.Length; ++i) {
                columnWidthStruct = new GUIHierarchyTableColumnWidthStruct();
                columnWidthStruct.UseDraft(draft.columnWidthById[i]);
                columnWidthById = (GUIHierarchyTableColumnWidthStruct[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableColumnWidthStruct), columnWidthById, new GUIHierarchyTableColumnWidthStruct[] { columnWidthStruct });
            }

            xmlIndexes = draft.xmlIndexes;
            titleXMLIndexes = draft.titleXMLIndexes;

            for (int i = 0; i < draft.children.Length; ++i) {
                // Because rows started empty, rows[i] is the row AddRow just created for draft
                // child i.
                AddRow();
                rows[i].SetManager(manager);
                rows[i].UseDraft(draft.children[i]);
            }
        }

        // Runs on every call, even when rows already existed, so SetNode follows three Updates
        // later.
        setNodeCounter = 2;
        readyForLayoutUpdate = true;
    }

    public virtual void CreateDraft() => edit.draft = GetDraft(this, null);

    /// <summary>
    /// Creates a new draft GameObject, copies the shared element settings, then recurses by element
    /// type: a table into its rows, a row into its cells, a cell into its sub-rows, each child
    /// draft parented to the draft above it.
    /// </summary>
    public virtual GUIHierarchyTableElementDraft GetDraft(GUIHierarchyTableElement guiHierarchyTableElement, GUIHierarchyTableElementDraft draftParent) {
        GUIHierarchyTableElementDraft draft = (GUIHierarchyTableElementDraft)new GameObject("draft_").AddComponent(typeof(GUIHierarchyTableElementDraft));
        GUIHierarchyTable table = null;
        GUIHierarchyTableRow row = null;
        GUIHierarchyTableCell cell = null;

        draft.type = guiHierarchyTableElement.type;
        draft.index = guiHierarchyTableElement.index;
        draft.backgroundSprite = guiHierarchyTableElement.backgroundSprite;
        draft.gridSprite = guiHierarchyTableElement.gridSprite;
        draft.backgroundColor = guiHierarchyTableElement.backgroundColor;
        draft.gridColor = guiHierarchyTableElement.gridColor;
        draft.textColor = guiHierarchyTableElement.textColor;
        draft.cellWidth = guiHierarchyTableElement.cellWidth;
        draft.cellHeight = guiHierarchyTableElement.cellHeight;
        draft.parent = draftParent;

        if (draft.parent != null) draft.transform.SetParent(draft.parent.transform);
        else draft.transform.SetParent(transform.parent);
        // Vector2 values convert implicitly to Vector3 with z set to 0.
        draft.transform.localPosition = Vector2.zero;
        draft.transform.localEulerAngles = Vector2.zero;
        draft.transform.localScale = Vector2.one;

        int i = 0;
        switch (guiHierarchyTableElement.type) {
            case GUIHierarchyTableElementType.Table:
                table = guiHierarchyTableElement as GUIHierarchyTable;
                if (table != null) {
                    draft.columnWidth = table.columnWidth;
                    draft.xmlIndexes = table.xmlIndexes;
                    draft.titleXMLIndexes = table.titleXMLIndexes;

                    // Font and column-width entries are read from this table's arrays and turned
                    // into their draft forms.
                    for (i = 0; i < fontData.Length; ++i) draft.fontData = (GUIHierarchyTableFontDataDraftStruct[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableFontDataDraftStruct), draft.fontData, new GUIHierarchyTableFontDataDraftStruct[] { fontData[i].GetDraft() });
                    for (i = 0; i < columnWidthById.Length; ++i) draft.columnWidthById = (GUIHierarchyTableColumnWidthDraftStruct[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableColumnWidthDraftStruct), draft.columnWidthById, new GUIHierarchyTableColumnWidthDraftStruct[] { columnWidthById[i].GetDraft() });
                }
                for (i = 0; i < table.rows.Length; ++i) draft.children = (GUIHierarchyTableElementDraft[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableElementDraft), draft.children, new GUIHierarchyTableElementDraft[] { GetDraft(table.rows[i], draft) });
                break;
            case GUIHierarchyTableElementType.Row:
                row = guiHierarchyTableElement as GUIHierarchyTableRow;
                for (i = 0; i < row.cells.Length; ++i) draft.children = (GUIHierarchyTableElementDraft[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableElementDraft), draft.children, new GUIHierarchyTableElementDraft[] { GetDraft(row.cells[i], draft) });
                break;
            case GUIHierarchyTableElementType.Cell:
                cell = guiHierarchyTableElement as GUIHierarchyTableCell;
                if (cell != null) {
                    draft.fontId = cell.fontId;
                    draft.columnId = cell.columnId;
                    draft.xmlIndexes = cell.xmlIndexes;
                    draft.constantLabel = cell.constantLabel;
                }
                for (i = 0; i < cell.subRows.Length; ++i) draft.children = (GUIHierarchyTableElementDraft[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableElementDraft), draft.children, new GUIHierarchyTableElementDraft[] { GetDraft(cell.subRows[i], draft) });
                break;
            default: break;
        }

        return draft;
    }

    public virtual void SetFontData(GUIHierarchyTableCell cell) {
        GUIFontDatabaseItem guiFontDatabaseItem = GetGUIFontDatabaseItem(cell.fontId);
        // Leaves the label's current font data unchanged when the id has no entry or the entry has
        // no font.
        if (guiFontDatabaseItem != null && guiFontDatabaseItem.font != null) cell.label.fontData = guiFontDatabaseItem;
    }

    /// <summary>
    /// Returns the database item for the first fontData entry with a matching id, finding a manager
    /// first if none is set; returns null when no entry matches.
    /// </summary>
    public virtual GUIFontDatabaseItem GetGUIFontDatabaseItem(string fontId) {
        for (int i = 0; i < fontData.Length; ++i)
            if (fontData[i].id == fontId) {
                if (manager == null) manager = (GUIHierarchyManager)FindObjectOfType(typeof(GUIHierarchyManager));
                return fontData[i].GetGUIFontDatabaseItem(manager);
            }

        return null;
    }

    public virtual void SetCellLabel(int[] indexPath, string labelString) {
        int[] newIndexPath = new int[0];
        if (indexPath.Length > 0) {
            // The first index picks the row and the rest of the path is forwarded; [1,3] calls
            // rows[1].SetCellLabel([3], label). A first index out of range is ignored.
            for (int i = 1; i < indexPath.Length; ++i) newIndexPath = (int[])RuntimeServices.AddArrays(typeof(int), newIndexPath, new int[] { indexPath[i] });
            if (indexPath[0] < rows.Length) rows[indexPath[0]].SetCellLabel(newIndexPath, labelString);
        }
    }

    public override void Update() {
        base.Update();
        int i = 0;

        //EDIT
        UpdateEdit();

        //DEBUG
        if (Application.isPlaying) {
            // In play mode labels refresh only when the updateCellLabels toggle is set, and the
            // toggle is then cleared.
            if (updateCellLabels) {
                UpdateCellLabels();
                updateCellLabels = false;
            }
        } else {
            // In the editor, labels, row indexes and the element type are refreshed on every
            // frame.
            UpdateCellLabels();
            for (i = 0; i < rows.Length; ++i) rows[i].index = i;
            type = GUIHierarchyTableElementType.Table;
        }


        if (setNodeCounter > -1) {
            if (setNodeCounter == 0) SetNode();
            --setNodeCounter;
        }

        if (updateAutoLayoutCounter > -1) {
            if (updateAutoLayoutCounter == 0) UpdateAutoLayout();
            --updateAutoLayoutCounter;
        }
    }

    public override void UpdateTableLayout() {
        // Starts empty, so the length check below always allocates a fresh zeroed array whenever
        // columns exist and every minimum is rebuilt.
        columnWidthMinimum = new int[0];
        int i = 0;
        int j = 0;

        // Rows lay themselves out first so the cell widths measured below are current.
        for (i = 0; i < rows.Length; ++i) rows[i].UpdateTableLayout();

        SetManager(manager);
        base.UpdateTableLayout();

        if (columnWidthMinimum.Length != columnWidth.Length) columnWidthMinimum = new int[columnWidth.Length];
        // By-id structs are rebuilt only when the two arrays differ in length.
        if (columnWidthMinimumById.Length != columnWidthById.Length) InitializeColumnWidthStructs();

        bool doUpdateLayout = false;
        float minWidth = 0;
        // Each column's minimum is the largest ceiling of a cell's width across rows; rows with
        // too few cells are skipped. Widths 37.2 and 40.5 give 41, rounded up to even gives 42,
        // and a configured width of 50 makes the minimum 50.
        for (i = 0; i < columnWidthMinimum.Length; ++i) {
            minWidth = 0;
            for (j = 0; j < rows.Length; ++j) {
                if (i < rows[j].cells.Length && rows[j].cells[i] != null && rows[j].cells[i].layoutElement != null)
                    if (declareMinimumWidthByTextMinWidth) { if (minWidth < rows[j].cells[i].GetTextMinWidth()) minWidth = Mathf.Ceil(rows[j].cells[i].GetTextMinWidth()); }
                    else { if (minWidth < rows[j].cells[i].layoutElement.preferredWidth) minWidth = Mathf.Ceil(rows[j].cells[i].layoutElement.preferredWidth); }
            }

            // The comparison uses the value before it is rounded up to even.
            if (columnWidthMinimum[i] != minWidth) {
                if (minWidth % 2 != 0) minWidth += 1;
                columnWidthMinimum[i] = (int)Mathf.Max(columnWidth[i], minWidth);
                doUpdateLayout = true;
            }
        }

        // Same computation for id-based columns, over the cells registered with each column rather
        // than a column index.
        for (i = 0; i < columnWidthMinimumById.Length; ++i) {
            minWidth = 0;
            for (j = 0; j < columnWidthMinimumById[i].cells.Length; ++j) {
                if (columnWidthMinimumById[i].cells[j] != null && columnWidthMinimumById[i].cells[j].layoutElement != null)
                    if (declareMinimumWidthByTextMinWidth) { if (minWidth < columnWidthMinimumById[i].cells[j].GetTextMinWidth()) minWidth = Mathf.Ceil(columnWidthMinimumById[i].cells[j].GetTextMinWidth()); }
                    else { if (minWidth < columnWidthMinimumById[i].cells[j].layoutElement.preferredWidth) minWidth = Mathf.Ceil(columnWidthMinimumById[i].cells[j].layoutElement.preferredWidth); }
            }

            if (columnWidthMinimumById[i].width != minWidth) {
                if (minWidth % 2 != 0) minWidth += 1;
                columnWidthMinimumById[i].width = (int)Mathf.Max(columnWidthById[i].width, minWidth);
                doUpdateLayout = true;
            }
        }

        // Rows are laid out again only when some minimum changed.
        if (doUpdateLayout) { for (i = 0; i < rows.Length; ++i) rows[i].UpdateTableLayout(); }
    }

    /// <summary>
    /// Registers cells into columnWidthById, then makes columnWidthMinimumById a same-length set of
    /// copies, keeping the two arrays parallel.
    /// </summary>
    public virtual void InitializeColumnWidthStructs() {
        FillColumnWidthStructs();
        columnWidthMinimumById = new GUIHierarchyTableColumnWidthStruct[columnWidthById.Length];
        for (int i = 0; i < columnWidthById.Length; ++i) columnWidthMinimumById[i] = new GUIHierarchyTableColumnWidthStruct(columnWidthById[i]);
    }

    public virtual void FillColumnWidthStructs() { for (int i = 0; i < rows.Length; ++i) FillColumnWidthStructs(rows[i]); }

    public virtual void FillColumnWidthStructs(GUIHierarchyTableRow row) { for (int i = 0; i < row.cells.Length; ++i) FillColumnWidthStructs(row.cells[i]); }

    /// <summary>
    /// Walks cells depth-first through their sub-rows; cells with an empty columnId are not
    /// registered.
    /// </summary>
    public virtual void FillColumnWidthStructs(GUIHierarchyTableCell cell) {
        if (cell.columnId != string.Empty) AddCellToColumn(cell);
        for (int i = 0; i < cell.subRows.Length; ++i) FillColumnWidthStructs(cell.subRows[i]);
    }

    /// <summary>
    /// Appends the cell to the first column whose id matches; a cell whose id matches no column is
    /// not added.
    /// </summary>
    public virtual void AddCellToColumn(GUIHierarchyTableCell cell) {
        for (int i = 0; i < columnWidthById.Length; ++i)
            if (columnWidthById[i].columnId == cell.columnId) {
                columnWidthById[i].cells = (GUIHierarchyTableCell[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableCell), columnWidthById[i].cells, new GUIHierarchyTableCell[] { cell });
                break;
            }
    }

    public override void UpdateResources() {
        base.UpdateResources();
        if (manager != null)
            if (useDraftCounter <= -1) {
                if (layoutGroupSettings == null) {
                    layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
                    // One-pixel padding on every side, mirrored.
                    layoutGroupSettings.padding = new RectOffset(1, 1, 1, 1);
                    layoutGroupSettings.paddingMirror = true;
                    SetVerticalLayoutGroup(layoutGroupSettings);
                    resourcesCreated = true;
                }

                if (gridImageElement == null) {
                    gridImageElement = manager.CreateGUIHierarchyImage("gridImage", transform, "GUI Table Strong Grid");
                    gridImageElement.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
                    gridImageElement.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
                    // The grid image is excluded from the vertical layout so it does not take up a
                    // row slot.
                    gridImageElement.layoutElementSettings.ignoreLayout = true;
                    gridImageElement.SetLayoutElement(gridImageElement.layoutElementSettings);
                    resourcesCreated = true;
                }

                if (gridImageElement != null) readyForLayoutUpdate = true;
            }

        // Newly created layout resources trigger one table layout pass, then the flag is cleared.
        if (resourcesCreated) {
            UpdateTableLayout();
            resourcesCreated = false;
        }
    }

    /// <summary>
    /// Needs a manager to create the row object; the new row goes at the end, so its name suffix
    /// equals its index.
    /// </summary>
    public virtual void AddRow() {
        RectTransform newRow = manager.CreateUIElement("row_" + rows.Length, transform);
        GUIHierarchyTableRow rowScript = (GUIHierarchyTableRow)newRow.gameObject.AddComponent(typeof(GUIHierarchyTableRow));

        if (rectTransform == null) rectTransform = (RectTransform)gameObject.GetComponent(typeof(RectTransform));
        newRow.SetParent(rectTransform);
        rowScript.parent = this;
        rowScript.SetManager(manager);

        rowScript.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        rowScript.SetHorizontalLayoutGroup(rowScript.layoutGroupSettings);

        rowScript.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // Rows take their height from this table's cellHeight.
        rowScript.layoutElementSettings.preferredHeight = cellHeight;
        rowScript.SetLayoutElement(rowScript.layoutElementSettings);

        AddHierarchyElement(rowScript);

        if (rows.Length > 0) {
            rowScript.SetManager(manager);
            // In the editor a new row gets as many cells as the current last row; the first row
            // starts with none.
            if (!Application.isPlaying) rowScript.AddCell(rows[rows.Length - 1].cells.Length);
        }

        rows = (GUIHierarchyTableRow[])RuntimeServices.AddArrays(typeof(GUIHierarchyTableRow), rows, new GUIHierarchyTableRow[] { rowScript });
    }

    public virtual void UpdateCellLabels() => UpdateCellLabels(rows);

    /// <summary>
    /// Cells with sub-rows recurse into them; leaf cells get the debug line selected by their XML
    /// index.
    /// </summary>
    public virtual void UpdateCellLabels(GUIHierarchyTableCell[] _cells) {
        for (int i = 0; i < _cells.Length; ++i)
            if (_cells[i].subRows.Length > 0) UpdateCellLabels(_cells[i].subRows);
            else _cells[i].debugLabel = GetDebugLabel(_cells[i].GetXMLIndex());
    }

    /// <summary>
    /// Picks one line of xmlDebugString; for "a\nb", index 1 gives "b" and index 2 gives an empty
    /// string.
    /// </summary>
    public virtual string GetDebugLabel(int rowIndex) {
        string[] xmlLines = xmlDebugString.Split('\n');
        return rowIndex >= 0 && rowIndex < xmlLines.Length ? xmlLines[rowIndex] : string.Empty;
    }

    public virtual void UpdateCellLabels(GUIHierarchyTableRow[] _rows) { for (int i = 0; i < _rows.Length; ++i) UpdateCellLabels(_rows[i].cells); }

    public override int GetChildrenCount() => rows.Length;

    /// <summary>
    /// A cell with a columnId uses the first matching id-based column and the larger of its minimum
    /// and configured widths; otherwise the column index decides.
    /// </summary>
    public override float GetColumnWidth(GUIHierarchyTableCell cell, int columnIdex) {
        if (cell.columnId != string.Empty) {
            for (int i = 0; i < columnWidthMinimumById.Length; ++i)
                if (cell.columnId == columnWidthMinimumById[i].columnId) {
                    return Mathf.Max(columnWidthMinimumById[i].width, columnWidthById[i].width);
                }
        }
        return GetColumnWidth(columnIdex);
    }

    /// <summary>
    /// An index outside either array falls back to cellWidth.
    /// </summary>
    public override float GetColumnWidth(int columnIdex) => columnIdex >= 0 && columnIdex < columnWidth.Length && columnIdex < columnWidthMinimum.Length ? Mathf.Max(columnWidth[columnIdex], columnWidthMinimum[columnIdex]) : cellWidth;

    /// <summary>
    /// The only requirement checked is that initialization has not already happened.
    /// </summary>
    public override bool InitializationRequirementsMet() => !initialized;

    public override bool ReadyToInitialize() {
        bool ret = InitializationAllowed();
        if (ret) {
            ret = InitializationRequirementsMet();
        }
        return ret;
    }

    public override void Initialize() {
        base.Initialize();
        // Registers each existing row as a hierarchy element.
        for (int i = 0; i < rows.Length; ++i) AddHierarchyElement(rows[i]);
    }

    public override void InitializeHierarchy() => base.InitializeHierarchy();

    public override void SetManager(GUIHierarchyManager _manager) {
        manager = _manager;
        SetManager();
    }

    public override void SetManager() {
        base.SetManager();
        for (int i = 0; i < rows.Length; ++i) rows[i].SetManager(manager);
    }

    public override void SetupAutoLayout() => base.SetupAutoLayout();

    /// <summary>
    /// Snapshots the minimums, recomputes the layout, then repeats the pass while any minimum
    /// changed, stopping once a pass leaves them stable.
    /// </summary>
    public override void UpdateAutoLayout() {
        base.UpdateAutoLayout();
        SetMinimumWidths();
        UpdateTableLayout();
        CheckMinimumWidths();
    }

    public virtual void SetMinimumWidths() {
        // Keeping the reference is enough here because UpdateTableLayout replaces
        // columnWidthMinimum with a new array instead of writing into this one.
        lastColumnWidthMinimum = columnWidthMinimum;
        lastColumnWidthMinimumById = new GUIHierarchyTableColumnWidthStruct[columnWidthMinimumById.Length];
        // These structs are changed in place by UpdateTableLayout, so each one is copied before
        // the pass.
        for (int i = 0; i < columnWidthMinimumById.Length; ++i) lastColumnWidthMinimumById[i] = new GUIHierarchyTableColumnWidthStruct(columnWidthMinimumById[i]);
    }

    public virtual void CheckMinimumWidths() {
        bool doUpdateLayout = false;
        int i = 0;

        if (!doUpdateLayout)
            for (i = 0; i < columnWidthMinimum.Length; ++i)
                if (i >= lastColumnWidthMinimum.Length || lastColumnWidthMinimum[i] != columnWidthMinimum[i]) {
                    doUpdateLayout = true;
                    break;
                }
        if (!doUpdateLayout)
            for (i = 0; i < columnWidthMinimumById.Length; ++i)
                if (i >= lastColumnWidthMinimumById.Length || lastColumnWidthMinimumById[i].width != columnWidthMinimumById[i].width) {
                    doUpdateLayout = true;
                    break;
                }

        // Recursion continues until a pass produces the same minimums as the snapshot.
        if (doUpdateLayout) UpdateAutoLayout();
    }

    public override void LateUpdateAutoLayout() => base.LateUpdateAutoLayout();

    public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType) => base.ForceUpdateAutoLayout(changeType);

    public override void UpdateLayoutOrientation() => base.UpdateLayoutOrientation();

    public virtual void Main() { }
}
