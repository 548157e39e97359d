/*
 * Keeps row data for each page of a two-column data window and builds one content panel per page.
 * AddContentData stores a page's title and rows in contentData and creates or retitles its panel
 * in contents. After initialization, adding a page also runs a content change: StartContentChange
 * builds the panel, and EndContentChange activates it or leaves the activation in setContentActive
 * until AddContent creates that panel. Each Update measures the widest left and right labels of
 * the current panel and passes them to the attached WindowData.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[System.Serializable]
public class GUIHierarchyWindowData : GUIHierarchyWindow
{
	public GUIHierarchyWindowDataContent[]	contents;
	public int								contentIndex;

	public GUIHierarchyWindowDataContent	currentContent;

	/// <summary>
	/// Pages indexed by page number. Each panel holds the same object as its contentData, so rows
	/// replaced here are seen by that panel.
	/// </summary>
	protected GUIHierarchyWindowContentStruct[]	contentData;

	protected WindowData	windowData;

	protected bool			addContent;

	protected float			newWidth;
	protected float			columnWidth1;
	protected float			columnWidth2;

	protected float			size1;
	protected float			size2;

	/// <summary>
	/// Frame countdown read in Update. Labels refresh when it reaches 0, and it then rests at -1.
	/// Because the field starts at 0, the first Update refreshes at once.
	/// </summary>
	protected int			updateLabels;

	protected float			lastContentWidth;

	/// <summary>
	/// Page whose activation waits for its panel to exist, or -1 when none is waiting.
	/// </summary>
	protected int			setContentActive;

	private float 	minimumHeaderWidth;
	private float 	lastMinimumHeaderWidth;

	public GUIHierarchyWindowData()
	{
		contents	= new GUIHierarchyWindowDataContent[0];
		contentData	= new GUIHierarchyWindowContentStruct[0];

		newWidth		= -1;
		columnWidth1	= -1;
		columnWidth2	= -1;

		size1			= 100;
		size2			= 100;

		setContentActive = -1;
	}

	public override void	Awake()
	{
		base.Awake();

	}

	public virtual WindowData	GetWindowData()
	{
		return windowData;
	}

	public virtual void	SetContentIndex(int _contentIndex)
	{
		contentIndex = _contentIndex;
	}

	/// <summary>
	/// Grows contentData with empty entries until the index exists, so index 3 on an empty array
	/// appends four entries. It sets the title and then fills rows through AddData, which reads
	/// contentIndex and so needs it set first. A panel is created or retitled here only when
	/// contents already reaches this index; otherwise Initialize, StartContentChange or Update
	/// builds it.
	/// </summary>
	public virtual void	AddContentData(int _contentIndex, string _title, string _rawtitle, WindowDataStruct[] _data)
	{
		contentIndex = _contentIndex;

		for(int i = contentData.Length; i <= _contentIndex; i++)
		{
			contentData = (GUIHierarchyWindowContentStruct[])RuntimeServices.AddArrays(typeof(GUIHierarchyWindowContentStruct), contentData, new GUIHierarchyWindowContentStruct[] { new GUIHierarchyWindowContentStruct() });
		}

		contentData[_contentIndex].Set(_contentIndex, _title, _rawtitle);

		AddData(_data);

		if(_contentIndex < contents.Length)
		{
			if(contents[_contentIndex] == null)
			{
				AddContent(_contentIndex);
			}

			if(contents[_contentIndex] != null)
			{
				contents[_contentIndex].SetTitleText(_title, _rawtitle);
			}
		}

		// Before initialization, Initialize builds every panel at once instead.
		if(initialized)
		{
			addContent = true;

			StartContentChange();
		}

		windowContentIndex = _contentIndex;
	}

	/// <summary>
	/// Rebuilds the rows of page contentIndex as new objects copied field by field, each marked
	/// visible and linked to this window. Because the array is reset first, every row is appended
	/// and its dataIndex is the new length, so the first row gets 1 and the third gets 3.
	/// </summary>
	public virtual void	AddData(WindowDataStruct[] _data)
	{
		int i;

		GUIHierarchyWindowDataStruct data = null;

		contentData[contentIndex].data = new GUIHierarchyWindowDataStruct[0];

		for(i = 0; i < _data.Length; i++)
		{
			if(i < contentData[contentIndex].data.Length)
			{
				data = contentData[contentIndex].data[i];
			}
			else
			{
				data = new GUIHierarchyWindowDataStruct();

				contentData[contentIndex].data = (GUIHierarchyWindowDataStruct[])RuntimeServices.AddArrays(typeof(GUIHierarchyWindowDataStruct), contentData[contentIndex].data, new GUIHierarchyWindowDataStruct[] { data });
			}

			data.data1		= _data[i].data1;
			data.data2		= _data[i].data2;
			data.rawData1	= _data[i].rawData1;
			data.rawData2	= _data[i].rawData2;
			data.color1		= _data[i].color1;
			data.color2		= _data[i].color2;
			data.rtl1		= _data[i].rtl1;
			data.rtl2		= _data[i].rtl2;

			data.visible			= true;

			data.dataIndex			= contentData[contentIndex].data.Length;
			data.guiHierarchyWindowData	= this;
		}
	}

	public override void	Start()
	{
		base.Start();
	}

	public override void	Update()
	{
		base.Update();

		if(updateLabels >= 0)
		{
			if(updateLabels == 0)
			{
				UpdateLabels();
			}

			updateLabels--;
		}

		this.minimumHeaderWidth = GetMinimumHeaderWidth();
		if(this.minimumHeaderWidth != this.lastMinimumHeaderWidth)
		{
			UpdateLabels();
			this.lastMinimumHeaderWidth = this.minimumHeaderWidth;
		}

		// Column sizes are measured only when a WindowData is attached, and they are recomputed
		// from zero every frame.
		if(windowData != null && contentIndex < contents.Length)
		{
			size1 = 0;
			size2 = 0;

			if(contentIndex > -1 && contentIndex < contents.Length && contents[contentIndex] != null)
			{
				for(int i = 0; i < contents[contentIndex].rows.Length; i++)
				{
					// Takes the widest preferred label on each side, so left labels of 60 and 90
					// give size1 = 90.
					size1 = Mathf.Max(size1, contents[contentIndex].rows[i].itemLeftLabel.labelLayoutElement.preferredWidth);
					size2 = Mathf.Max(size2, contents[contentIndex].rows[i].itemRightLabel.labelLayoutElement.preferredWidth);
				}
			}
			else
			{
				// When the current panel is missing, this tries to build panels for pages past the
				// end of contents; AddContent skips pages that have no rows.
				for(int i = contents.Length; i < contentData.Length; i++)
				{
					AddContent(i);
				}
			}

			windowData.CalcColumnsWidth(new Vector2(size1, 0), new Vector2(size2, 0));
		}
	}

	public override bool	InitializationRequirementsMet()
	{
		// Only a window that is not yet initialized and holds at least one page may initialize.
		bool requirementMet = !initialized;

		if(requirementMet)
		{
			requirementMet = contentData.Length > 0;
		}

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

		widthReference = GUIHierarchyWindowSizeReference.Window;

		for(int i = 0; i < contentData.Length; i++)
		{
			AddContent(i);
		}

		// The current page must have a panel at this point, because its slot is used directly.
		contents[contentIndex].SetContentActive();

		// Six Updates count this from 6 down to 0, so labels refresh on the seventh.
		updateLabels = 6;
	}

	public override void	InitializeCustomWindow()
	{
		base.InitializeCustomWindow();

		if(customWindow)
		{
			windowData = (WindowData)customWindow.gameObject.GetComponent(typeof(WindowData));
			windowData.SetGUIHierarchyWindowData(this);
		}
	}

	public override void	InitializeHierarchy()
	{
		base.InitializeHierarchy();

		layoutElementSettings = GetBaseLayoutElement();
		layoutElementSettings.preferredWidth = 400;
		layoutElementSettings.preferredHeight = 200;
		SetLayoutElement(layoutElementSettings);
		
		body.layoutElementSettings = body.GetBaseLayoutElement();
		body.layoutElementSettings.preferredHeight = 999999;
		body.SetLayoutElement(body.layoutElementSettings);

		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		SetVerticalLayoutGroup(layoutGroupSettings);
	}

	/// <summary>
	/// Pads contents with null slots until the index fits. It then creates a panel only if the slot
	/// is empty and the page has at least one row, so a repeat call for the same page does nothing.
	/// The index must already exist in contentData. Last, it applies any activation that
	/// EndContentChange deferred, once that panel exists.
	/// </summary>
	public virtual void	AddContent(int contentIndex)
	{
		GUIHierarchyWindowDataContent[] empty = new GUIHierarchyWindowDataContent[1];

		while(contentIndex >= contents.Length)
		{
			contents = (GUIHierarchyWindowDataContent[])RuntimeServices.AddArrays(typeof(GUIHierarchyWindowDataContent), contents, empty);
		}

		if(contentIndex < contents.Length && contents[contentIndex] == null && contentData[contentIndex] != null && contentData[contentIndex].data.Length > 0)
		{
			contents[contentIndex] = CreateContent("content_" + contentIndex, contentWrapper != null ? contentWrapper.rectTransform : rectTransform, contentData[contentIndex], contentIndex);
			contents[contentIndex].SetTitleText(contentData[contentIndex].title, contentData[contentIndex].rawTitle);
		}

		if(setContentActive > -1 && setContentActive < contents.Length && contents[setContentActive] != null)
		{
			contents[setContentActive].SetContentActive();
			setContentActive = -1;
		}
	}

	/// <summary>
	/// Adds the panel component to a new UI object and gives it the manager, this window and the
	/// page object itself before registering it.
	/// </summary>
	public virtual GUIHierarchyWindowDataContent	CreateContent(string name, Transform parent, GUIHierarchyWindowContentStruct contentData, int contentIndex)
	{
		RectTransform rectTransform;
		GUIHierarchyWindowDataContent content;

		rectTransform = manager.CreateUIElement(name, parent);

		content = (GUIHierarchyWindowDataContent)rectTransform.gameObject.AddComponent(typeof(GUIHierarchyWindowDataContent));
		content.SetManager(manager);
		content.SetGUIHierarchyWindowData(this);
		content.contentData	= contentData;

		RegisterContent(content, contentIndex);

		return content;
	}

	public override void	UpdateSprite()
	{
		base.UpdateSprite();
	}

	public override float	GetMinimumContentWidth()
	{
		// Keeps the current panel's width unless it is exactly 100, in which case the last kept
		// width is used. Before any width is kept, only the outer width is returned, since
		// lastContentWidth starts at 0.
		if(contentIndex >= 0 && contentIndex < contents.Length && contents[contentIndex] != null)
		{
			if(contents[contentIndex].rectTransform.rect.width != 100)
			{
				lastContentWidth = contents[contentIndex].rectTransform.rect.width;
			}
		}
		
		return lastContentWidth + GetContentOuterWidth();
	}

	public virtual float	GetColumn1Width()
	{	
		return columnWidth1;
	}

	public virtual float	GetColumn2Width()
	{	
		return columnWidth2;
	}

	/// <summary>
	/// Stores the width in skin units, rounded down: with skinSize 2, 251 becomes 125. Labels
	/// refresh only when that value changes after a positive one was already stored, so the first
	/// call refreshes nothing. width is written on every call.
	/// </summary>
	public virtual void	SetContentWidth(float _newWidth, float _columnWidth1, float _columnWidth2)
	{
		float _newWidthnew = Mathf.Floor(_newWidth / kGlobals.skinSize);
		if(newWidth != _newWidthnew)
		{
			if(newWidth > 0)
			{
				UpdateLabels();
			}

			newWidth = _newWidthnew;
		}

		width = (int)newWidth;

		if(columnWidth1 != _columnWidth1)
		{
			columnWidth1 = _columnWidth1;
		}

		if(columnWidth2 != _columnWidth2)
		{
			columnWidth2 = _columnWidth2;
		}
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

	public override void	SetupAutoLayout()
	{
		base.SetupAutoLayout();
	}

	public override void	UpdateAutoLayout()
	{
		base.UpdateAutoLayout();
	}

	public override void	ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void	UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}

	public override void	StartContentChange()
	{
		if(addContent)
		{
			AddContent(contentIndex);
			addContent = false;
		}
		
		base.StartContentChange();
	}

	public virtual void	UpdateLabels()
	{
		for(int i = 0; i < contents.Length; i++)
		{
			if(contents[i] != null)
			{
				contents[i].UpdateLabels();
			}
		}
	}

	public override void	DoContentChange()
	{
		base.DoContentChange();

		UpdateLabels();

		// If the panel is missing, only a warning is logged.
		if(contentIndex < contents.Length && contents[contentIndex] != null)
		{
			SetTitle(contents[contentIndex].contentData.title);
		}
		else
		{
			Debug.LogWarning("contents[" + contentIndex + "] == null");
		}
	}

	public override void	EndContentChange()
	{
		base.EndContentChange();

		if(contentIndex < contents.Length && contents[contentIndex] != null)
		{
			contents[contentIndex].SetContentActive();
		}
		else
		{
			// Activation waits for the next AddContent call that creates this panel.
			setContentActive = contentIndex;
		}
	}
}
