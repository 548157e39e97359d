/*
 * Builds data-driven window bodies for a GUI hierarchy. A layout window turns an array of item
 * descriptions into nested UI elements. A table window shows one table per draft of a table
 * manager. In the layout, each top-level description becomes a data item inside its own content
 * wrapper; each item builds its image or label and then one row per row description, and each row
 * builds its own items through the layout's CreateDataItem, so the tree recurses. Refreshing
 * pushes new descriptions down the same tree by index, minimum widths are padded at each level,
 * and the table window follows the selected table's title every frame.
 */
#pragma warning disable 0219, 0618, 0649, 1591

using UnityEngine;


using Boo.Lang.Runtime;

/// <summary>
/// Window whose body is built from data: data holds the descriptions, dataItems the element built
/// for each, and dataContents the wrapper each item sits in, all indexed alike, with contentIndex
/// choosing the active wrapper.
/// </summary>
[System.Serializable]
public class GUIHierarchyWindowLayout : GUIHierarchyWindow {

    /// <summary>
    /// Setting this makes the next Update push the current data into the existing items; the flag
    /// clears itself after that one refresh.
    /// </summary>
    public bool updateDataItems = false;
    public WindowLayoutDataItemStruct[] data = new WindowLayoutDataItemStruct[0];
    public GUIHierarchyWindowContent[] dataContents = new GUIHierarchyWindowContent[0];
    public GUIHierarchyWindowLayoutDataItem[] dataItems = new GUIHierarchyWindowLayoutDataItem[0];
    public int contentIndex = 0;

    public override void Awake () {
        base.Awake ();
        // Data is emptied here so the first SetLayoutData call stores its array, since that method
        // only stores data while none is held.
        data = new WindowLayoutDataItemStruct[0];
    }

    public override void Start () {
        base.Start ();
    }

    public override void Update () {
        base.Update ();

        if (this.updateDataItems == true) {
            UpdateDataItems ();
            this.updateDataItems = false;
        }
    }

    public override bool InitializationRequirementsMet () {
        // True only while not yet initialized, so ReadyToInitialize can succeed at most once; the
        // other classes here use the same rule.
        return !(this.initialized);
    }

    public override bool ReadyToInitialize () {
        // Requires both that the base allows initialization and that it has not happened yet; the
        // second check is skipped when the first fails.
        bool ready = InitializationAllowed ();

        if (ready) {
            ready = InitializationRequirementsMet ();
        }

        return ready;
    }

    public override void Initialize () {
        base.Initialize ();
    }
    
    public override void InitializeCustomWindow () {
        base.InitializeCustomWindow ();
    }

    public override void InitializeHierarchy () {

        // Sizes are referenced to the window, assigned before the base setup so the value is
        // already in place while it runs.
        this.widthReference = GUIHierarchyWindowSizeReference.Window;
        base.InitializeHierarchy ();
        // Items are built here when data was set before initialization; when data arrives
        // afterwards, SetLayoutData builds them instead.
        CreateDataItems ();
        // The index must not be negative; with no data, or an index at or past the wrapper count,
        // no content is activated.
        if (this.contentIndex < this.dataContents.Length) {
            dataContents[this.contentIndex].SetContentActive ();
        }
    }

    public override void UpdateSprite () {
        base.UpdateSprite ();
    }

    public override float GetMinimumContentWidth () {
        float minimumWidth = 0;

        // The selected item is measured only when the index falls inside dataItems and its slot
        // holds an element; otherwise the result is the padding alone.
        if (this.contentIndex >= 0 && this.contentIndex < this.dataItems.Length && this.dataItems[this.contentIndex] != null) {
            minimumWidth = dataItems[this.contentIndex].GetMinimumContentWidth();
        }

        // Both paddings are added on top of the item width, for example an item minimum of 200
        // with padding 10 and 10 and fix padding 5 and 5 gives 230.
        minimumWidth += bodyLayoutGroupSettings.padding.left + bodyLayoutGroupSettings.padding.right;
        minimumWidth += bodyLayoutGroupSettings.fixPadding.left + bodyLayoutGroupSettings.fixPadding.right;
        return minimumWidth;
    }

    public override void SetManager (GUIHierarchyManager _manager) {
        // The manager is stored before the parameterless overload runs so the base setup finds it
        // in place.
        this.manager = _manager;

        SetManager ();
    }

    public override void SetManager () {
        base.SetManager ();
    }

    public override void SetupAutoLayout () {
        base.SetupAutoLayout ();
    }

    public override void UpdateAutoLayout () {
        base.UpdateAutoLayout ();
    }

    public override void LateUpdateAutoLayout () {
        base.LateUpdateAutoLayout ();
    }
    public override void SetupContentWrapperPadding () {
        // Zero padding on the content wrapper leaves all spacing to each item's own padding.
        this.contentWrapperPadding = new RectOffset (0, 0, 0, 0);
    }

    public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType) {
        
        base.ForceUpdateAutoLayout (changeType);
        
    }

    public override void UpdateLayoutOrientation () {
        base.UpdateLayoutOrientation ();
    }

    public override void StartContentChange () {
        base.StartContentChange ();
    }

    public override void DoContentChange () {
        base.DoContentChange ();
        // After the base change step, the existing items are refreshed from the current data
        // array.
        UpdateDataItems ();
    }

    public override void EndContentChange () {
        base.EndContentChange ();
    }

    public virtual void SetLayoutData (WindowLayoutDataItemStruct[] _data) {
        // The array is stored only while none is held; when data is already present the call
        // starts a content change and this array is not kept here.
        if (this.data.Length == 0) {
            this.data = _data;
        } else {
            StartContentChange();
        }
        // Built here only after initialization and only while no items exist, because
        // CreateDataItems appends and would add a second set; before initialization
        // InitializeHierarchy builds them.
        if (this.initialized == true && this.dataItems.Length == 0) {
            CreateDataItems ();
        }
    }

    public virtual void CreateDataItems () {
        // Items are appended one per description under the content wrapper, named by data index
        // such as dataItem_0; AddArrays returns a new joined array on each pass.
        for(int i = 0; i < this.data.Length; ++i) {
            this.dataItems = (GUIHierarchyWindowLayoutDataItem[])RuntimeServices.AddArrays (typeof(GUIHierarchyWindowLayoutDataItem), this.dataItems, new GUIHierarchyWindowLayoutDataItem[] { CreateDataItem ((("dataItem_" + i)), ((RectTransform)this.contentWrapper.rectTransform), this.data[i]) });

        }
        // The second pass gives each item its own wrapper in the same order, so dataContents[i]
        // holds dataItems[i].
        for(int i = 0; i < this.dataItems.Length; ++i) {
            this.dataContents = (GUIHierarchyWindowContent[])RuntimeServices.AddArrays (typeof(GUIHierarchyWindowContent), this.dataContents, new GUIHierarchyWindowContent[] { CreateDataContent (this.dataItems[i]) });

        }
    }

    public virtual GUIHierarchyWindowContent CreateDataContent (GUIHierarchyWindowLayoutDataItem dataItem) {
        // The wrapper is created beside the item under the item's current parent, named from it
        // such as content_dataItem_0, and the item is then moved inside it.
        RectTransform themeObject = manager.CreateUIElement ((("content_" + dataItem.name)), ((RectTransform)dataItem.rectTransform).parent, null);
        GUIHierarchyWindowContent dataContent = ((GUIHierarchyWindowContent)(themeObject.gameObject.AddComponent (typeof(GUIHierarchyWindowContent))));
        dataContent.title = dataItem.data.titleData.label;
        dataContent.SetManager (this.manager);
        dataItem.SetParent (dataContent.rectTransform);
        // Handing the wrapper to the item lets the item and its rows register their label and
        // image graphics with it.
        dataItem.SetWindowContent (dataContent);
        this.RegisterContent (dataContent);
        AddHierarchyElement (dataContent);
        // A fresh default settings object gives the wrapper a horizontal layout.
        dataContent.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        dataContent.SetHorizontalLayoutGroup (dataContent.layoutGroupSettings);
        return dataContent;
    }

    /// <summary>
    /// Rows call this too for their nested items, so every item at any depth is added as a
    /// hierarchy element of this layout rather than of its row.
    /// </summary>
    public virtual GUIHierarchyWindowLayoutDataItem CreateDataItem (string name, Transform parent, WindowLayoutDataItemStruct data) {
        RectTransform themeObject = manager.CreateUIElement (name, parent, null);
        GUIHierarchyWindowLayoutDataItem dataItem = ((GUIHierarchyWindowLayoutDataItem)(themeObject.gameObject.AddComponent (typeof(GUIHierarchyWindowLayoutDataItem))));
        dataItem.SetManager (this.manager);
        dataItem.data = data;
        // The item keeps this layout so its rows can call back into CreateDataItem.
        dataItem.SetGUIHierarchyWindowLayout (this);
        AddHierarchyElement (dataItem);
        return dataItem;
    }

    public virtual void UpdateDataItems () {

        // Pairs are refreshed by index and the loop stops at the shorter array, so surplus data or
        // surplus items are left as they are.
        for(int i = 0; i < this.dataItems.Length && i < this.data.Length; ++i) {
            this.dataItems[i].UpdateDataItem (this.data[i]);
        }
    }

    public virtual void SetContentIndex (int _contentIndex) {
        // The index is stored even when no wrapper exists for it; it must not be negative, and one
        // at or past the wrapper count activates nothing.
        this.contentIndex = _contentIndex;

        if (this.contentIndex < this.dataContents.Length) {
            this.dataContents[this.contentIndex].SetContentActive ();
        }
    }

}


/// <summary>
/// One described element: its type decides whether it shows an image or a label, and its rows hold
/// nested items; width and refresh both recurse through the rows.
/// </summary>
[System.Serializable]
public class GUIHierarchyWindowLayoutDataItem : GUIHierarchyElement {
    
    public WindowLayoutDataItemStruct data;
    public GUIHierarchyLabel label;
    public GUIHierarchyImage image;
    public GUIHierarchyWindowLayoutDataRow[] rowItems = new GUIHierarchyWindowLayoutDataRow[0];
    public GUIHierarchyWindowLayout guiHierarchyWindowLayout;
    /// <summary>
    /// Wrapper this item's graphics are registered with; it is also passed down to the rows.
    /// </summary>
    protected GUIHierarchyWindowContent hierarchWindowContent;
    /// <summary>
    /// Scale last applied to the image; Update compares it with the data's scale, and starting at
    /// zero lets a set image get sized.
    /// </summary>
    protected float imageScale = 0f;

    
    public override void Awake () {
        base.Awake ();
    }

    public override void Start () {
        base.Start ();
    }

    public override void Update () {
        base.Update ();

        // Rescales only when an image texture is set and its scale differs from the one last
        // applied, so the work runs once per change.
        if (!RuntimeServices.EqualityOperator(data, null) && !RuntimeServices.EqualityOperator(data.imageData, null) && this.data.imageData.image != null && this.imageScale != this.data.imageData.scale) {
            UpdateImageScale ();
        }
    }

    public override bool InitializationRequirementsMet () {
        return !(this.initialized);
    }

    public override bool ReadyToInitialize () {
        bool ready = InitializationAllowed ();

        if (ready) {
            ready = InitializationRequirementsMet ();
        }

        return ready;
    }

    public override void Initialize () {
        base.Initialize ();

        // Hands the wrapper to rows created during hierarchy setup.
        for(int i = 0; i < this.rowItems.Length; ++i) {
            this.rowItems[i].SetWindowContent (this.hierarchWindowContent);
        }

    }

    public virtual void UpdateImageScale () {
        if (this.data.imageData.image != null) {
            if (this.image != null) {
                this.image.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
                // Sizes are the texture size times the scale, rounded down: a 300 by 101 texture
                // at scale 0.5 gives 150 by 50.
                this.image.layoutElementSettings.preferredWidth = (Mathf.Floor (((float)this.data.imageData.image.width) * this.data.imageData.scale));
                this.image.layoutElementSettings.preferredHeight = (Mathf.Floor (((float)this.data.imageData.image.height) * this.data.imageData.scale));
                // The minimum size equals the preferred size, so the layout cannot shrink the
                // image below it.
                this.image.layoutElementSettings.minWidth = (Mathf.Floor (this.image.layoutElementSettings.preferredWidth));
                this.image.layoutElementSettings.minHeight = (Mathf.Floor (this.image.layoutElementSettings.preferredHeight));
                this.image.SetLayoutElement (this.image.layoutElementSettings);
            }
            // The scale is recorded even without an image element, which stops Update from calling
            // this again every frame.
            this.imageScale = this.data.imageData.scale;
        }
    }

    public override void InitializeHierarchy () {
        base.InitializeHierarchy ();
        layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();

        // Items start with padding 10 on each side; image and label types narrow top and bottom
        // below.
        layoutGroupSettings.padding = new RectOffset (10, 10, 10, 10);
        layoutGroupSettings.paddingMirror = true;
        layoutGroupSettings.childAlignment = data.guiStyleAlignment;
        

        // Content and row types add no graphic of their own and only get the padding and rows.
        WindowLayoutDataType switchVariable = this.data.type;
        // content
        if (switchVariable == WindowLayoutDataType.Content) {
        }
        // image
        else if (switchVariable == WindowLayoutDataType.Image) {
            layoutGroupSettings.padding.top = 6;
            layoutGroupSettings.padding.bottom = 6;
            image = ((GUIHierarchyImage)(manager.CreateGUIHierarchyImage ((("image")), this.rectTransform, string.Empty)));
            // Registered now if the wrapper is already known; otherwise SetWindowContent registers
            // it later, skipping graphics already in the wrapper.
            if (this.hierarchWindowContent != null) {
                this.hierarchWindowContent.AddHierarchyGraphic (image);
            }
            if (this.data.imageData.image != null) {
                UpdateImageScale ();
                // The exact type decides: a render texture is shown as a raw image, any other
                // texture is cast to Texture2D and made into a sprite by the manager.
                if (!RuntimeServices.EqualityOperator(this.data.imageData.image.GetType(), typeof(RenderTexture))) {
                    this.image.image.sprite = manager.CreateSprite (((Texture2D)this.data.imageData.image));
                } else {
                    this.image.SetRawImage (this.data.imageData.image);
                }
                this.image.DoUpdateSprite ();
            }
        }
        // label
        else if (switchVariable == WindowLayoutDataType.Label) {
            layoutGroupSettings.padding.top = 2;
            layoutGroupSettings.padding.bottom = 2;
            // The element name carries the label text, as label_ followed by that text.
            label = ((GUIHierarchyLabel)(manager.CreateGUIHierarchyLabel ((("label_" + this.data.labelData.label.GetText ())), this.rectTransform, "label")));
            if (this.hierarchWindowContent != null) {
                this.hierarchWindowContent.AddHierarchyGraphic (label);
            }
            this.label.label = data.labelData.label;
        }
        // row
        else if (switchVariable == WindowLayoutDataType.Row) {
        }
        // The vertical group stacks the graphic above the rows built next.
        SetVerticalLayoutGroup (layoutGroupSettings);
        CreateRows ();
    }


		
	public virtual void CreateRows () {
        // One row element per row description, appended in order.
        for (int i = 0; i < this.data.rows.Length; ++i) {
            this.rowItems = (GUIHierarchyWindowLayoutDataRow[])RuntimeServices.AddArrays (typeof(GUIHierarchyWindowLayoutDataRow), this.rowItems, new GUIHierarchyWindowLayoutDataRow[] { CreateRow (this.data.rows[i]) });

        }
    }

    public virtual GUIHierarchyWindowLayoutDataRow CreateRow (WindowLayoutDataRowStruct row) {
        // Named by the current row count, so rows become row_0, row_1 and so on.
        RectTransform themeObject = manager.CreateUIElement (("row_" + this.rowItems.Length), this.rectTransform, null);
        GUIHierarchyWindowLayoutDataRow _row = ((GUIHierarchyWindowLayoutDataRow)(themeObject.gameObject.AddComponent (typeof(GUIHierarchyWindowLayoutDataRow))));
        _row.SetManager (this.manager);
        _row.row = row;
        // The row receives this item's layout, not the item, because it builds its own items
        // through the layout.
        _row.SetGUIHierarchyWindowLayout (this.guiHierarchyWindowLayout);
        AddHierarchyElement (_row);
        return _row;
    }

    /// <summary>
    /// Replaces the description and refreshes the graphic built for its type; the new data needs
    /// the same type the item was built with, since only that type's element exists, and a scale
    /// change is left to Update.
    /// </summary>
    public virtual void UpdateDataItem (WindowLayoutDataItemStruct _data) {
        this.data = _data;

        WindowLayoutDataType switchVariable = this.data.type;
        // content
        if (switchVariable == WindowLayoutDataType.Content) {
        }
        // image
        else if (switchVariable == WindowLayoutDataType.Image) {
            if (this.data.imageData.image != null) {
                if (!RuntimeServices.EqualityOperator(this.data.imageData.image.GetType(), typeof(RenderTexture))) {
                    this.image.image.sprite = manager.CreateSprite (((Texture2D)this.data.imageData.image));
                } else {
                    this.image.SetRawImage (this.data.imageData.image);
                }
                this.image.DoUpdateSprite ();
            }
        }
        // label
        else if (switchVariable == WindowLayoutDataType.Label) {
            this.label.label = data.labelData.label;
        }
        // row
        else if (switchVariable == WindowLayoutDataType.Row) {
        }
        UpdateRows ();
    }

    public virtual void UpdateRows () {
        for (int i = 0; i < this.rowItems.Length; ++i) {
            // Row i takes rows[i], so the new data needs at least as many rows as were built.
            this.rowItems[i].UpdateRow (this.data.rows[i]);
        }
    }

    public virtual float GetMinimumContentWidth () {
        float minimumWidth = 0;

        // Rows take priority and the widest counts; with no rows the image's minimum width is
        // used, and a label alone counts as zero. Padding follows: rows of 120 and 180 with
        // padding 10 and 10 give 200.
        if (this.rowItems.Length > 0) {
            float width = 0;

            for (int i = 0; i < this.rowItems.Length; ++i) {
                width = rowItems[i].GetMinimumContentWidth ();
                if (width > minimumWidth) {
                    minimumWidth = width;
                }
            }
        } else if (this.image != null && this.image.layoutElement != null) {
            minimumWidth = image.layoutElement.minWidth;
        }

        if (!RuntimeServices.EqualityOperator(this.layoutGroupSettings, null)) {
            minimumWidth += layoutGroupSettings.padding.left + layoutGroupSettings.padding.right;
        }

        return minimumWidth;
    }

    public override void SetManager (GUIHierarchyManager _manager) {
        this.manager = _manager;

        SetManager ();
    }

    public override void SetManager () {
        base.SetManager ();
    }

    /// <summary>
    /// Pushes the wrapper through the rows to nested items, then registers this item's label and
    /// image unless already in the wrapper's graphic array, so it works before or after hierarchy
    /// setup.
    /// </summary>
    public virtual void SetWindowContent (GUIHierarchyWindowContent _hierarchWindowContent) {
        this.hierarchWindowContent = _hierarchWindowContent;

        for(int i = 0; i < this.rowItems.Length; ++i) {
            this.rowItems[i].SetWindowContent (this.hierarchWindowContent);
        }

        if (this.hierarchWindowContent != null) {
            if (!this.hierarchWindowContent.IsGUIHierarchyGraphicInArray (this.label, this.hierarchWindowContent.graphic)) {
                this.hierarchWindowContent.AddHierarchyGraphic (this.label);
            }
            if (!this.hierarchWindowContent.IsGUIHierarchyGraphicInArray (this.image, this.hierarchWindowContent.graphic)) {
                this.hierarchWindowContent.AddHierarchyGraphic (((GUIHierarchyGraphic)this.image));
            }
        }
    }

    public virtual void SetGUIHierarchyWindowLayout (GUIHierarchyWindowLayout _guiHierarchyWindowLayout) {
        this.guiHierarchyWindowLayout = _guiHierarchyWindowLayout;
    }

    public override void SetupAutoLayout () {
        base.SetupAutoLayout ();
    }

    public override void UpdateAutoLayout () {
        base.UpdateAutoLayout ();
    }

    public override void LateUpdateAutoLayout () {
        base.LateUpdateAutoLayout ();
    }

    public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType) {
        
        base.ForceUpdateAutoLayout (changeType);
        
    }

    public override void UpdateLayoutOrientation () {
        base.UpdateLayoutOrientation ();
    }
}

/// <summary>
/// A horizontal row of nested items built from a row description; its width is the sum of its items
/// and refresh goes item by item by index.
/// </summary>
[System.Serializable]
public class GUIHierarchyWindowLayoutDataRow : GUIHierarchyElement {

    /// <summary>
    /// Setting this makes the next Update refresh the items from the current row; it clears itself
    /// afterwards.
    /// </summary>
    public bool updateDataItems = false;
    public WindowLayoutDataRowStruct row;
    public GUIHierarchyWindowLayoutDataItem[] dataItems = new GUIHierarchyWindowLayoutDataItem[0];
    public GUIHierarchyWindowLayout guiHierarchyWindowLayout;
    protected GUIHierarchyWindowContent hierarchWindowContent;

    public override void Awake () {
        base.Awake ();
    }

    public override void Start () {
        base.Start ();
    }

    public override void Update () {
        base.Update ();

        if (this.updateDataItems == true) {
            UpdateDataItems ();
            this.updateDataItems = false;
        }
    }

    public override bool InitializationRequirementsMet () {
        return !(this.initialized);
    }

    public override bool ReadyToInitialize () {
        bool ready = InitializationAllowed ();

        if (ready) {
            ready = InitializationRequirementsMet ();
        }

        return ready;
    }

    public override void Initialize () {
        base.Initialize ();

        // Hands the wrapper to the items built during hierarchy setup.
        for(int i = 0; i < this.dataItems.Length; ++i) {
            this.dataItems[i].SetWindowContent (this.hierarchWindowContent);
        }

    }

    public override void InitializeHierarchy () {
        base.InitializeHierarchy ();
        layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // A row with a single item stretches it across the width; with several, each item keeps
        // its own width.
        if (this.row.items.Length == 1) {
            layoutGroupSettings.childForceExpandWidth = true;
        } else {
            layoutGroupSettings.childForceExpandWidth = false;
        }
        layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
        layoutGroupSettings.childAlignmentMirror = true;
        SetHorizontalLayoutGroup (layoutGroupSettings);
        CreateDataItems ();
    }

    public virtual void UpdateRow (WindowLayoutDataRowStruct _row) {

        this.row = _row;

        UpdateDataItems ();
    }

    public virtual void UpdateDataItems () {
        for(int i = 0; i < this.dataItems.Length; ++i) {
            // Item i takes items[i], so the new row needs at least as many items as were built.
            this.dataItems[i].UpdateDataItem (this.row.items[i]);
        }
    }

    public virtual float GetMinimumContentWidth () {
        float minimumWidth = 0;

        // Items of 80 and 120 give a row of 200; this level adds no padding.
        for(int i = 0; i < this.dataItems.Length; ++i) {
            minimumWidth += dataItems[i].GetMinimumContentWidth ();
        }

        return minimumWidth;
    }

    public virtual void CreateDataItems () {
        // Items are built only when a layout is set, since the layout creates them; without one
        // the row stays empty.
        if (this.guiHierarchyWindowLayout) {
            for(int i = 0; i < this.row.items.Length; ++i) {
                // Names restart at dataItem_0 in each row; the items sit under this row's
                // transform.
                this.dataItems = (GUIHierarchyWindowLayoutDataItem[])RuntimeServices.AddArrays (typeof(GUIHierarchyWindowLayoutDataItem), this.dataItems, new GUIHierarchyWindowLayoutDataItem[] { guiHierarchyWindowLayout.CreateDataItem ((("dataItem_" + i)), this.rectTransform, this.row.items[i]) });

            }
            // Each item is initialized right away, once every item in the row exists.
            for(int i = 0; i < this.dataItems.Length; ++i) {
                this.dataItems[i].Initialize ();
            }
        }
    }

    public override void SetManager (GUIHierarchyManager _manager) {
        this.manager = _manager;

        SetManager ();
    }

    public override void SetManager () {
        base.SetManager ();
    }

    public virtual void SetGUIHierarchyWindowLayout (GUIHierarchyWindowLayout _guiHierarchyWindowLayout) {
        this.guiHierarchyWindowLayout = _guiHierarchyWindowLayout;
    }

    public virtual void SetWindowContent (GUIHierarchyWindowContent _hierarchWindowContent) {
        this.hierarchWindowContent = _hierarchWindowContent;

        for(int i = 0; i < this.dataItems.Length; ++i) {
            this.dataItems[i].SetWindowContent (_hierarchWindowContent);
        }
    }

    public override void SetupAutoLayout () {
        base.SetupAutoLayout ();
    }

    public override void UpdateAutoLayout () {
        base.UpdateAutoLayout ();
    }

    public override void LateUpdateAutoLayout () {
        base.LateUpdateAutoLayout ();
    }

    public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType) {
        
        base.ForceUpdateAutoLayout (changeType);
        
    }

    public override void UpdateLayoutOrientation () {
        base.UpdateLayoutOrientation ();
    }
}


/// <summary>
/// Window showing one table per draft of a table manager, each in its own content wrapper, with
/// tables and the window's content array kept aligned by index.
/// </summary>
[System.Serializable]
public class GUIHierarchyWindowTable : GUIHierarchyWindow {
    
    public GUIHierarchyTable[] tables = new GUIHierarchyTable[0];
    public int tableIndex = 0;
    int lastTableIndex = -1;

    /// <summary>
    /// Found on the custom window in InitializeCustomWindow, or taken from window during Initialize
    /// when still unset.
    /// </summary>
    WindowTable windowTable;
    GUIHierarchyTableManager guiHierarchyTableManager;

    public override void Awake () {
        base.Awake ();
        this.lastTableIndex = tableIndex;
    }

    public override void Start () {
        base.Start ();
    }

    public override void Update () {
        base.Update ();

        // The title's raw text is compared every frame and set only when it differs from the current
        // table's title, so a table title change or a language change appears without another call;
        // the raw text lets a right-to-left title be converted.
        if (this.tableIndex > -1 && this.tableIndex < this.tables.Length && this.tables[this.tableIndex] != null && this.title.label.GetRawText () != this.tables[this.tableIndex].GetTitle ()) {
            SetTitle (this.tables[this.tableIndex].GetTitle (), this.tables[this.tableIndex].GetTitle ());
        }
    }

    /// <summary>
    /// Builds a centered content element with a default horizontal layout to hold one table.
    /// </summary>
    public virtual GUIHierarchyWindowContent CreateContentWrapper (string name, Transform parent) {
        RectTransform themeObject = manager.CreateUIElement (name, parent, null);
        GUIHierarchyWindowContent content = ((GUIHierarchyWindowContent)(themeObject.gameObject.AddComponent (typeof(GUIHierarchyWindowContent))));
        content.SetManager (this.manager);
        content.CreateRectTransformData (TextAnchor.MiddleCenter, Vector2.zero);
        content.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        content.SetHorizontalLayoutGroup (content.layoutGroupSettings);
        return content;
    }

    public virtual void InitializeTableManager (GUIHierarchyTableManager guiHierarchyTableManager) {
        // One slot per draft: tables and windowContents each grow by a null entry when the draft
        // index reaches the table count, keeping both arrays aligned with the drafts.
        for(int i = 0; i < guiHierarchyTableManager.drafts.Length; ++i) {
            if (i >= this.tables.Length) {
                this.tables = (GUIHierarchyTable[])RuntimeServices.AddArrays (typeof(GUIHierarchyTable), this.tables, new GUIHierarchyTable[] { null });
                this.windowContents = (GUIHierarchyWindowContent[])RuntimeServices.AddArrays (typeof(GUIHierarchyWindowContent), this.windowContents, new GUIHierarchyWindowContent[] { null });
            }
            // A table is built only for an empty slot with a draft, so a repeated call leaves
            // built tables alone and a null draft leaves its slot null.
            if (this.tables[i] == null && guiHierarchyTableManager.drafts[i] != null) {
                this.windowContents[i] = (CreateContentWrapper (("tableWrapper_" + i), this.transform));

                // The table lives on a new object with a RectTransform added and is placed under
                // its wrapper before the draft is applied.
                this.tables[i] = ((GUIHierarchyTable)(new GameObject("table").AddComponent (typeof(GUIHierarchyTable))));
                this.tables[i].gameObject.AddComponent (typeof(RectTransform));
                this.tables[i].SetManager (manager);
                this.tables[i].gameObject.transform.SetParent (this.windowContents[i].transform);
                // The third argument grows by ten per slot: 0, 10, 20 and so on.
                this.tables[i].UseDraft (guiHierarchyTableManager.drafts[i], this.windowContents[i].rectTransform, i * 10);
            }
        }
    }

    public override bool InitializationRequirementsMet () {
        return !(this.initialized);
    }

    public override bool ReadyToInitialize () {
        bool ready = InitializationAllowed ();

        if (ready) {
            ready = InitializationRequirementsMet ();
        }

        return ready;
    }

    public override void Initialize () {
        base.Initialize ();

        // The cast of window is used only when InitializeCustomWindow did not already find a
        // component.
        if (this.windowTable == null) {
            this.windowTable = ((WindowTable)(this.window));
        }

        InitializeTableManager (windowTable.guiHierarchyTableManager);
    }
	
    public override void InitializeCustomWindow () {
        base.InitializeCustomWindow ();
        
        // When a custom window exists, its WindowTable component is looked up and told about this
        // window, linking the two both ways.
        if (this.customWindow) {
            windowTable = ((WindowTable)(this.customWindow.gameObject.GetComponent (typeof(WindowTable))));
            this.windowTable.SetGUIHierarchyWindowTable (this);
        }
    }

    public override void InitializeHierarchy () {
        base.InitializeHierarchy ();
    }
    
    public override void UpdateSprite () {
        base.UpdateSprite ();
    }
    
    public override void SetManager (GUIHierarchyManager _manager) {
        this.manager = _manager;
        
        SetManager ();
    }
    
    public override void SetManager () {
        base.SetManager ();
    }
    
    public override void SetupAutoLayout () {
        base.SetupAutoLayout ();
    }
    
    public override void UpdateAutoLayout () {
        base.UpdateAutoLayout ();
    }

    public override void LateUpdateAutoLayout () {
        base.LateUpdateAutoLayout ();
    }

    public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType) {
        
        base.ForceUpdateAutoLayout (changeType);
        
    }
    
    public override void UpdateLayoutOrientation () {
        base.UpdateLayoutOrientation ();
    }

    public override void StartContentChange () {
        base.StartContentChange ();
    }
    
    public override void DoContentChange () {
        base.DoContentChange ();
    }
    
    public override void EndContentChange () {
        base.EndContentChange ();
    }

    public override void OnLanguageChanged (object[] @params) {
        // Each built table refreshes its node; the title catches up in Update through its text
        // comparison.
        for(int i = 0; i < this.tables.Length; ++i) {
            if (this.tables[i] != null) {
                this.tables[i].SetNode ();
            }
        }
    }

    public virtual void SetTableIndex (int index) {
        // Both indexes move together, so the followed title and the window's content index point
        // at the same table slot.
        this.tableIndex = index;
        this.windowContentIndex = index;
    }
}
