/*
 * Turns one page's rows into a panel of two-column label rows. The page object, holding a title, a
 * raw title, an index and the rows, is shared with the window. The panel keeps one row component
 * per entry; UpdateLabels hides spare rows and adds missing ones. UpdateLabels and
 * SetContentActive arm the arrangeColumns countdown and Update runs it down. Once every row has
 * measured text, ArrangeColumns gives the two-column rows matching left and right widths and
 * widens the window to fit.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[System.Serializable]
public class GUIHierarchyWindowContentStruct
{
	public string title;
	public string rawTitle;

	public int contentIndex;

	public GUIHierarchyWindowDataStruct[]	data;

	public GUIHierarchyWindowContentStruct()
	{
		data = new GUIHierarchyWindowDataStruct[0];
	}

	public GUIHierarchyWindowContentStruct(int _contentIndex, string _title, string _rawtitle)
	{
		data		= new GUIHierarchyWindowDataStruct[0];

		contentIndex	= _contentIndex;
		title			= _title;
		rawTitle		= _rawtitle;
	}

	/// <summary>
	/// Changes only the title fields and the index; the row array is kept.
	/// </summary>
	public virtual void		Set(int _contentIndex, string _title, string _rawtitle)
	{
		contentIndex	= _contentIndex;
		title			= _title;
		rawTitle		= _rawtitle;
	}
}

[System.Serializable]
public class GUIHierarchyWindowDataContent : GUIHierarchyWindowContent
{
	/// <summary>
	/// Set by Update when a row's raw text differs from the page data. It is acted on only while no
	/// arrangement is pending.
	/// </summary>
	public bool												updateLabels;

	public GUIHierarchyWindowDataRow[]						rows;
	public GUIHierarchyWindowContentStruct					contentData;

	/// <summary>
	/// Countdown to column arrangement: -1 means idle, a positive value is frames still to wait,
	/// and 0 means waiting for every row to be ready.
	/// </summary>
	public int												arrangeColumns;
	protected int											arrangeColumnsDelay;
	
	protected GUIHierarchyWindowDataStruct[]				dataBuffer;
	
	protected int											dataIndex;

	protected GUIHierarchyWindowData						guiHierarchyWindowData;

	/// <summary>
	/// Becomes true once every row is ready and is never reset. Later arrangements then run as soon
	/// as the countdown reaches 0.
	/// </summary>
	protected bool											rowsInitialized;

	protected float											maximumLeftColumnWidth;
	protected float											maximumRightColumnWidth;

	protected GUIHierarchyLabelLayoutElement[]				leftBaseLayoutElements;
	protected GUIHierarchyLabelLayoutElement[]				rightBaseLayoutElements;
	protected GUIHierarchyLabelLayoutElement				tempBaseLayoutElement;

	protected float											horizontalPadding;
	
	protected float											leftLabelPadding;
	protected float											rightLabelPadding;

	public GUIHierarchyWindowDataContent()
	{
		rows			= new GUIHierarchyWindowDataRow[0];
		contentData		= new GUIHierarchyWindowContentStruct();
		arrangeColumns	= -1;
		arrangeColumnsDelay = 1;
		
		dataBuffer		= new GUIHierarchyWindowDataStruct[0];

		leftBaseLayoutElements	= new GUIHierarchyLabelLayoutElement[0];
		rightBaseLayoutElements	= new GUIHierarchyLabelLayoutElement[0];
	}

	public override void	Awake()
	{
		base.Awake();
	}

	public override void	Start()
	{
		base.Start();
	}

	public override void	Update()
	{
		base.Update();

		int i;

		// Compares raw text only for rows that have page data. The first mismatch is enough, for
		// example when the window has loaded new entries the panel has not yet copied.
		for(i = 0; i < rows.Length && i < contentData.data.Length; i++)
		{
			if(contentData.data[i].rawData1 != rows[i].data.rawData1)
			{
				updateLabels = true;
				break;
			}
			if(contentData.data[i].rawData2 != rows[i].data.rawData2)
			{
				updateLabels = true;
				break;
			}
		}

		// A refresh arms the countdown again, so flagged refreshes wait while an arrangement is
		// pending.
		if(updateLabels && arrangeColumns < 0)
		{
			UpdateLabels();

			updateLabels = false;
		}

		// With the delay of 1, the Update after UpdateLabels lowers 1 to 0. The next one arranges
		// the columns, or, if rows are not ready, checks again each frame with the counter held at
		// 0.
		if(arrangeColumns == 0 && initialized)
		{
			if(rowsInitialized)
			{
				ArrangeColumns();

				arrangeColumns = -1;
			}
			else
			{
				if(rows.Length > 0)
				{
					int rowsDone = 0;
					for(i = 0; i < rows.Length; i++)
					{
						if(rows[i].initialized)
						{
							// A row is ready when it is initialized, has text in either label and
							// either label reports a positive preferred width.
							if(rows[i].itemLeftLabel.label.GetText() != string.Empty || rows[i].itemRightLabel.label.GetText() != string.Empty)
							{
								if(rows[i].itemLeftLabel.labelLayoutElement.preferredWidth > 0 || rows[i].itemRightLabel.labelLayoutElement.preferredWidth > 0)
								{
									rowsDone++;
								}
							}
						}
					}
					
					if(rowsDone == rows.Length)
					{
						rowsInitialized = true;
					}
				}
			}
		}

		if(arrangeColumns > 0)
		{
			arrangeColumns--;
		}
	}

	/// <summary>
	/// Shows every row first and then hides the surplus again. With 5 rows and 3 entries, rows 3
	/// and 4 end up hidden and rows 0 to 2 receive the entries.
	/// </summary>
	public virtual void	UpdateLabels()
	{
		int i;

		for(i = 0; i < rows.Length; i++)
		{
			ShowRow(i);
		}

		// Rows are added only once the content has built its own; with no data rows nothing is
		// hidden or added, so old rows stay visible.
		if(initialized && contentData.data.Length > 0)
		{
			if(rows.Length > contentData.data.Length)
			{
				for(i = contentData.data.Length; i < rows.Length; i++)
				{
					HideRow(i);
				}
			}
			else if(rows.Length < contentData.data.Length)
			{
				for(i = rows.Length; i < contentData.data.Length; i++)
				{
					AddRow(i);
				}
			}
		}

		for(i = 0; i < rows.Length && i < contentData.data.Length; i++)
		{
			// Rows take the page's current entry objects, which also makes the raw-text check in
			// Update match again.
			rows[i].data = contentData.data[i];
			rows[i].UpdateLabels();
		}

		arrangeColumns = arrangeColumnsDelay;
	}

	public override void	SetContentActive()
	{
		base.SetContentActive();

		arrangeColumns = arrangeColumnsDelay;

		ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType.None);
		
		guiHierarchyWindow.SetTitle(contentData.title, contentData.rawTitle);
	}

	public override bool	InitializationRequirementsMet()
	{
		// Needs no data: a panel may initialize once even with no rows.
		bool requirementMet = !initialized;

		return requirementMet;
	}

	public override bool	ReadyToInitialize()
	{
		bool readyToInitialize = InitializationAllowed();

		if(readyToInitialize)
		{
			readyToInitialize = InitializationRequirementsMet();
		}

		return readyToInitialize;
	}

	public override void	Initialize()
	{
		base.Initialize();

		for(int i = 0; i < rows.Length; i++)
		{
			AddHierarchyElement(rows[i]);
		}
	}

	public override void	InitializeHierarchy()
	{
		base.InitializeHierarchy();

		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		layoutGroupSettings.padding			= new RectOffset(10,10,0,5);
		layoutGroupSettings.paddingMirror	= true;
		layoutGroupSettings.childForceExpandWidth = false;
		SetVerticalLayoutGroup(layoutGroupSettings);

		// Sizes the panel to the preferred size of its rows in both directions; the window reads
		// this back as the panel's rect width.
		contentSizeFitter = (ContentSizeFitter)gameObject.AddComponent(typeof(ContentSizeFitter));
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

		CreateData();

		UpdateLabels();
	}

	/// <summary>
	/// Builds one row per entry and arranges the columns at once; the countdown arranges them again
	/// after measuring. This expects rows to be empty, since AddRow appends.
	/// </summary>
	public virtual void	CreateData()
	{
		for(int i = 0; i < contentData.data.Length; i++)
		{
			AddRow(i);
		}

		ArrangeColumns();
	}

	public virtual void	ShowRow(int index)
	{
		if(!rows[index].gameObject.activeSelf)
		{
			rows[index].gameObject.SetActive(true);
		}
	}

	public virtual void	HideRow(int index)
	{
		if(rows[index].gameObject.activeSelf)
		{
			rows[index].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Appends at the end whatever the index is; callers pass the next free index so names match
	/// positions.
	/// </summary>
	public virtual void	AddRow(int index)
	{
		rows = (GUIHierarchyWindowDataRow[])RuntimeServices.AddArrays(typeof(GUIHierarchyWindowDataRow), rows, new GUIHierarchyWindowDataRow[] { CreateRow("row_" + index, rectTransform, index) });
	}

	public virtual GUIHierarchyWindowDataRow	CreateRow(string name, Transform parent, int index)
	{
		RectTransform rectTransform;
		GUIHierarchyWindowDataRow row;

		rectTransform = manager.CreateUIElement(name, parent);

		row	= (GUIHierarchyWindowDataRow)rectTransform.gameObject.AddComponent(typeof(GUIHierarchyWindowDataRow));
		row.SetManager(manager);
		row.SetGUIHierarchyWindowData(guiHierarchyWindowData);
		row.SetGUIHierarchyWindowDataContent(this);
		
		// The index must lie within the page's entries. The row holds the entry object itself.
		row.data = contentData.data[index];

		AddHierarchyElement(row);

		row.Initialize();

		return row;
	}

	public override void	SetManager(GUIHierarchyManager _manager)
	{
		manager	= _manager;

		SetManager();
	}

	public override void	SetManager()
	{
		base.SetManager();
	}

	public virtual void	SetGUIHierarchyWindowData(GUIHierarchyWindowData _guiHierarchyWindowData)
	{
		guiHierarchyWindowData	= _guiHierarchyWindowData;

		for(int i = 0; i < rows.Length; i++)
		{
			rows[i].SetGUIHierarchyWindowData(_guiHierarchyWindowData);
		}
	}

	public override void	SetupAutoLayout()
	{
		base.SetupAutoLayout();
	}

	public override void	UpdateAutoLayout()
	{
		base.UpdateAutoLayout();
	}

	public override void	LateUpdateAutoLayout()
	{
		base.LateUpdateAutoLayout();
	}

	public override void	ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void	UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}

	/// <summary>
	/// Gives matching widths to rows whose left and right cells are both active. The first pass
	/// finds the widest left and right labels among those rows. The second pass gives each such
	/// cell a minimum width of its own label plus padding, a preferred width of its column maximum
	/// plus padding, and the taller label's height, so both cells line up. Cells in rows that use
	/// only one side get -1 settings.
	/// </summary>
	public virtual void	ArrangeColumns()
	{
		int i;

		maximumLeftColumnWidth	= 0;
		maximumRightColumnWidth	= 0;

		leftBaseLayoutElements	= new GUIHierarchyLabelLayoutElement[0];
		rightBaseLayoutElements	= new GUIHierarchyLabelLayoutElement[0];

		for(i = 0; i < rows.Length; i++)
		{
			rows[i].itemLeftLabel.UpdateLabelLayoutElement();
			rows[i].itemRightLabel.UpdateLabelLayoutElement();
		}

		for(i = 0; i < rows.Length; i++)
		{
			if(rows[i] != null)
			{
				if(rows[i].itemLeftElement)
				{
					// A left label counts toward the left column only when its row's right cell is
					// active, and the reverse holds for right labels.
					if(rows[i].itemRightElement.gameObject.activeSelf)
					{
						tempBaseLayoutElement = rows[i].itemLeftLabel.labelLayoutElement;

						leftBaseLayoutElements = (GUIHierarchyLabelLayoutElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyLabelLayoutElement), leftBaseLayoutElements, new GUIHierarchyLabelLayoutElement[] { tempBaseLayoutElement });

						if(tempBaseLayoutElement.preferredWidth > maximumLeftColumnWidth)
						{
							maximumLeftColumnWidth = tempBaseLayoutElement.preferredWidth;
						}
					}
				}
				
				if(rows[i].itemRightElement)
				{
					if(rows[i].itemLeftElement.gameObject.activeSelf)
					{
						tempBaseLayoutElement = rows[i].itemRightLabel.labelLayoutElement;

						rightBaseLayoutElements = (GUIHierarchyLabelLayoutElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyLabelLayoutElement), rightBaseLayoutElements, new GUIHierarchyLabelLayoutElement[] { tempBaseLayoutElement });

						if(tempBaseLayoutElement.preferredWidth > maximumRightColumnWidth)
						{
							maximumRightColumnWidth = tempBaseLayoutElement.preferredWidth;
						}
					}
				}
			}
		}

		float arrangedLeftWidth		= 0;
		float arrangedRightWidth	= 0;


		for(i = 0; i < rows.Length; i++)
		{
			if(rows[i] != null)
			{
				if(rows[i].itemLeftElement)
				{
					leftLabelPadding = rows[i].itemLeftElement.layoutGroupSettings.padding.left + rows[i].itemLeftElement.layoutGroupSettings.padding.right;

					rows[i].itemLeftElement.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
					arrangedLeftWidth = maximumLeftColumnWidth + leftLabelPadding;
					
					if(rows[i].itemRightElement.gameObject.activeSelf)
					{
						rows[i].itemLeftElement.layoutElementSettings.minWidth = rows[i].itemLeftLabel.labelLayoutElement.preferredWidth + leftLabelPadding;
						rows[i].itemLeftElement.layoutElementSettings.preferredWidth = arrangedLeftWidth;
						rows[i].itemLeftElement.layoutElementSettings.minHeight = rows[i].itemLeftLabel.labelLayoutElement.preferredHeight;
						rows[i].itemLeftElement.layoutElementSettings.preferredHeight = Mathf.Max(rows[i].itemLeftLabel.labelLayoutElement.preferredHeight, rows[i].itemRightLabel.labelLayoutElement.preferredHeight);
					}
					else
					{
						rows[i].itemLeftElement.layoutElementSettings.minWidth = -1;
						rows[i].itemLeftElement.layoutElementSettings.preferredWidth = -1;
						rows[i].itemLeftElement.layoutElementSettings.minHeight = -1;
						rows[i].itemLeftElement.layoutElementSettings.preferredHeight = -1;
					}
					
					rows[i].itemLeftElement.SetLayoutElement(rows[i].itemLeftElement.layoutElementSettings);
				}

				if(rows[i].itemRightElement)
				{
					rightLabelPadding = rows[i].itemRightElement.layoutGroupSettings.padding.left + rows[i].itemRightElement.layoutGroupSettings.padding.right;

					arrangedRightWidth = maximumRightColumnWidth + rightLabelPadding;

					rows[i].itemRightElement.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();

					if(rows[i].itemLeftElement.gameObject.activeSelf)
					{
						rows[i].itemRightElement.layoutElementSettings.minWidth = rows[i].itemRightLabel.labelLayoutElement.preferredWidth + rightLabelPadding;
						rows[i].itemRightElement.layoutElementSettings.preferredWidth = arrangedRightWidth;
						rows[i].itemRightElement.layoutElementSettings.minHeight = rows[i].itemRightLabel.labelLayoutElement.preferredHeight;
						rows[i].itemRightElement.layoutElementSettings.preferredHeight = Mathf.Max(rows[i].itemLeftLabel.labelLayoutElement.preferredHeight, rows[i].itemRightLabel.labelLayoutElement.preferredHeight);
					}
					else
					{
						rows[i].itemRightElement.layoutElementSettings.minWidth = -1;
						rows[i].itemRightElement.layoutElementSettings.preferredWidth = -1;
						rows[i].itemRightElement.layoutElementSettings.minHeight = -1;
						rows[i].itemRightElement.layoutElementSettings.preferredHeight = -1;
					}
					
					rows[i].itemRightElement.SetLayoutElement(rows[i].itemRightElement.layoutElementSettings);
				}
			}
		}

		if(guiHierarchyWindowData != null)
		{
			// The window only ever widens. Left 80 + 8 padding = 88, right 120 + 8 = 128, panel
			// padding 10 + 10 = 20: 88 + 128 + 14 + 20 = 250. A width of 200 becomes 250 and 300
			// stays. The padding used is that of the last row holding each element.
			guiHierarchyWindowData.width = (int)Mathf.Max(guiHierarchyWindowData.width, arrangedLeftWidth + arrangedRightWidth + 14 + layoutGroupSettings.padding.left + layoutGroupSettings.padding.right);
		}
	}
}
