/*
 * Shows a window of info data sheets, one per WindowInfoContentData entry, each wrapped in its own
 * window content so that one sheet at a time can be made active. InitializeHierarchy sets up a
 * vertical wrapper and builds the sheets. A later SetData either builds the sheets, if none exist,
 * or flags an update. DoContentChange applies that update by reusing existing sheets and adding
 * sheets for any extra entries. The active sheet follows contentIndex, which Update polls, so a
 * changed field value takes effect on the next frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUIHierarchyWindowInfo : GUIHierarchyWindow
{
	/// <summary>
	/// Hides the base data field; the sheets are built from these entries.
	/// </summary>
	public new WindowInfoContentData[] data = new WindowInfoContentData[0];
	public int contentIndex;

	public GUIHierarchyWindowInfoDataSheet[] dataSheets = new GUIHierarchyWindowInfoDataSheet[0];
	public GUIHierarchyWindowContent[] dataContents = new GUIHierarchyWindowContent[0];

	protected int lastContentIndex;
	/// <summary>
	/// Set by SetData and cleared by DoContentChange once the sheets are updated.
	/// </summary>
	protected bool updateDataSheets;

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();

		// lastContentIndex starts at 0, so an initial index of 0 is not applied here;
		// CreateDataSheets activates it instead.
		if (contentIndex != lastContentIndex)
		{
			SetContentIndex(contentIndex);

			lastContentIndex = contentIndex;
		}
	}

	public override bool InitializationRequirementsMet()
	{
		return !initialized;
	}

	public override bool ReadyToInitialize()
	{
		bool readyToInitialize = InitializationAllowed();

		if (readyToInitialize)
			readyToInitialize = InitializationRequirementsMet();

		return readyToInitialize;
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	public override void InitializeCustomWindow()
	{
		base.InitializeCustomWindow();
	}

	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();

		widthReference = GUIHierarchyWindowSizeReference.Window;

		contentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		// Adds five units of padding above and below, and the forced width expansion makes each
		// sheet span the wrapper.
		contentWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 5, 5);
		contentWrapper.layoutGroupSettings.paddingMirror = true;
		contentWrapper.layoutGroupSettings.childForceExpandWidth = true;
		contentWrapper.SetVerticalLayoutGroup(contentWrapper.layoutGroupSettings);

		CreateDataSheets();
	}

	public virtual void SetData(WindowInfoContentData[] _data)
	{
		data = _data;

		// Before initialization the data is only stored, because InitializeHierarchy builds the
		// sheets.
		if (initialized)
		{
			if (dataSheets.Length == 0)
				CreateDataSheets();
			else
				updateDataSheets = true;
		}

		StartContentChange();
	}

	public virtual void UpdateDataSheets()
	{
		int i;

		// The loop runs over the existing sheets and indexes data with the same counter. Sheets
		// beyond the new data keep their previous data, and extra entries get new sheets.
		for (i = 0; i < dataSheets.Length && i < data.Length; i++)
			dataSheets[i].UpdateDataSheet(data[i]);

		// Example: with two sheets and three entries, sheets 0 and 1 are updated, then dataSheet_2
		// is created and only it gets a new content, so existing sheets keep their contents.
		int existing = dataSheets.Length;

		for (i = existing; i < data.Length; i++)
			dataSheets = (GUIHierarchyWindowInfoDataSheet[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyWindowInfoDataSheet), dataSheets, new GUIHierarchyWindowInfoDataSheet[] { CreateDataItem("dataSheet_" + i, contentWrapper.rectTransform, data[i]) });

		for (i = existing; i < dataSheets.Length; i++)
			dataContents = (GUIHierarchyWindowContent[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyWindowContent), dataContents, new GUIHierarchyWindowContent[] { CreateDataContent(dataSheets[i]) });
	}

	public virtual void CreateDataSheets()
	{
		int i;

		// Sheets are appended here, and this method is reached only while dataSheets is empty.
		for(i = 0; i < data.Length; i++)
			dataSheets = (GUIHierarchyWindowInfoDataSheet[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyWindowInfoDataSheet), dataSheets, new GUIHierarchyWindowInfoDataSheet[] { CreateDataItem("dataSheet_" + i, contentWrapper.rectTransform, data[i]) });

		for (i = 0; i < dataSheets.Length; i++)
			dataContents = (GUIHierarchyWindowContent[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyWindowContent), dataContents, new GUIHierarchyWindowContent[] { CreateDataContent(dataSheets[i]) });

		// An index beyond the built contents is skipped; Update or SetContentIndex can apply it
		// later.
		if (contentIndex < dataContents.Length)
			dataContents[contentIndex].SetContentActive();
	}

	public virtual GUIHierarchyWindowContent CreateDataContent(GUIHierarchyWindowInfoDataSheet dataSheet)
	{
		// The content is first made a sibling of the sheet, then the sheet moves inside it, giving
		// the nesting wrapper, content, sheet.
		RectTransform rect = manager.CreateUIElement("content_" + dataSheet.name, dataSheet.rectTransform.parent, null);

		GUIHierarchyWindowContent content = (GUIHierarchyWindowContent)rect.gameObject.AddComponent(typeof(GUIHierarchyWindowContent));
		// The content's title comes from the sheet's title label.
		content.title = dataSheet.data.title.label;
		content.SetManager(manager);

		dataSheet.SetParent(content.rectTransform);
		dataSheet.SetWindowContent(content);

		RegisterContent(content);

		AddHierarchyElement(content);

		content.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		content.SetHorizontalLayoutGroup(content.layoutGroupSettings);

		return content;
	}

	public virtual GUIHierarchyWindowInfoDataSheet CreateDataItem(string name, Transform parent, WindowInfoContentData data)
	{
		RectTransform rect = manager.CreateUIElement(name, parent, null);

		GUIHierarchyWindowInfoDataSheet dataSheet = (GUIHierarchyWindowInfoDataSheet)rect.gameObject.AddComponent(typeof(GUIHierarchyWindowInfoDataSheet));
		dataSheet.SetManager(manager);
		dataSheet.data = data;
		// Gives the sheet a back reference to this window.
		dataSheet.SetGUIHierarchyWindowInfo(this);

		AddHierarchyElement(dataSheet);

		return dataSheet;
	}

	public virtual void SetContentIndex(int _contentIndex)
	{
		contentIndex = _contentIndex;

		// An out-of-range index is stored in contentIndex but not applied here.
		if (contentIndex < dataContents.Length)
			dataContents[contentIndex].SetContentActive();
	}

	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}

	public override void SetManager(GUIHierarchyManager _manager)
	{
		manager = _manager;
		
		SetManager();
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

	public override void StartContentChange()
	{
		base.StartContentChange();
	}

	public override void DoContentChange()
	{
		base.DoContentChange();

		// The sheets are updated during the content change that SetData started.
		if(updateDataSheets)
		{
			UpdateDataSheets();

			updateDataSheets = false;
		}
	}

	public override void EndContentChange()
	{
		base.EndContentChange();
	}
}
