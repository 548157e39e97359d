/*
 * Builds a horizontal row of image cells, one per entry of groupData.imageData, and chooses which
 * cell is active. InitializeHierarchy creates each cell through AddContent and CreateContent,
 * which give it the manager, its data and, if already set, the owning images window. When
 * groupActive is set, it then activates the index requested by SetImageIndex, or index 0 if none
 * was requested. An index requested before the cells exist is held in pendingActiveIndex until
 * they are built.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUIHierarchyWindowImagesGroup : GUIHierarchyElement 
{
	public bool groupActive;

	public GUIHierarchyWindowImagesContent[] contents = new GUIHierarchyWindowImagesContent[0];

	public WindowImageGroupStruct groupData;

	public int contentIndex;
	protected int lastContentIndex;

	protected GUIHierarchyWindowImages guiHierarchyWindowImages;

	/// <summary>
	/// -1 means no index has been requested.
	/// </summary>
	protected int pendingActiveIndex = -1;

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
	}

	public override bool InitializationRequirementsMet()
	{
		// Returns true only before initialization, so the group initializes once.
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

	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();

		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		SetHorizontalLayoutGroup(layoutGroupSettings);

		int i;

		for (i = 0; i < groupData.imageData.Length; i++)
			AddContent(groupData.imageData[i]);

		// groupActive is read only here, so calling SetActive after initialization does not by
		// itself activate a cell.
		if (groupActive)
		{
			if (pendingActiveIndex > -1)
				SetImageIndex(pendingActiveIndex);
			else
				SetImageIndex(0);
		}
	}

	public virtual void AddContent(WindowImageStruct contentData)
	{
		// Each call builds a new array one element longer. Names follow the current count, so
		// cells become content_0, content_1 and so on.
		contents = (GUIHierarchyWindowImagesContent[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyWindowImagesContent), contents, new GUIHierarchyWindowImagesContent[] { CreateContent("content_" + contents.Length, rectTransform, contentData) });
	}

	public virtual GUIHierarchyWindowImagesContent CreateContent(string name, Transform parent, WindowImageStruct contentData)
	{
		RectTransform rect = manager.CreateUIElement(name, parent, null);

		GUIHierarchyWindowImagesContent headerContent = (GUIHierarchyWindowImagesContent)rect.gameObject.AddComponent(typeof(GUIHierarchyWindowImagesContent));
		headerContent.SetManager(manager);
		headerContent.contentData = contentData;

		// If the owning window was not set beforehand, the cell is not registered with it and
		// holds no reference to it, so the cell's UpdateImageSize does nothing.
		if (guiHierarchyWindowImages != null)
		{
			headerContent.SetGUIHierarchyWindowImages(guiHierarchyWindowImages);
			guiHierarchyWindowImages.RegisterContent(headerContent);
		}

		return headerContent;
	}

	public virtual void SetImageIndex(int contentIndex)
	{
		// An index past the current cells, for example 3 when there are two cells, is stored
		// instead of applied.
		if (contentIndex < contents.Length)
			contents[contentIndex].SetContentActive();
		else
			pendingActiveIndex = contentIndex;
	}

	public override void SetActive(bool _groupActive)
	{
		groupActive = _groupActive;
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

	public virtual void SetGUIHierarchyWindowImages(GUIHierarchyWindowImages _guiHierarchyWindowImages)
	{
		guiHierarchyWindowImages = _guiHierarchyWindowImages;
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
}
