using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Boo.Lang.Runtime;

/// <summary>
/// Holds one data item per entry in data.items, stacked vertically.
/// </summary>
[System.Serializable]
public class GUIHierarchyWindowInfoDataSheet : GUIHierarchyElement
{
	//playback data
	public GUIHierarchyWindowInfoDataItem[] dataItems; //data items for this window info element
	/// <summary>
	/// itemOrder maps each display position to an index into items, so it must hold at least as
	/// many entries as items.
	/// </summary>
	public WindowInfoContentData data; //data for this window info element

	//hierarchy details
	public GUIHierarchyWindowInfo guiHierarchyWindowInfo; //master info window containing the manager	

	//references
	protected GUIHierarchyWindowContent hierarchyWindowContent; //content manager containing all graphical elements

	//flags
	protected bool doUpdateDataSheet; //indicates whether the data sheet needs to be updated

	//Contructor. Initializes lists
	public GUIHierarchyWindowInfoDataSheet()
	{
 		// Starts empty so CreateDataItems can append to it and dataItems.Length can be used for
 		// naming.
 		dataItems = new GUIHierarchyWindowInfoDataItem[0]; //list of data items for this window info element
	}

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
		
		//if the data sheet update should be performed
		if(doUpdateDataSheet == true)
		{
			//perform data sheet update
			DoUpdateDataSheet();
			
			//reset flag
			doUpdateDataSheet = false;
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
		layoutGroupSettings.childForceExpandWidth = true;
		SetVerticalLayoutGroup(layoutGroupSettings);
		
		// data must already be assigned here, because items and itemOrder are read right away.
		CreateDataItems();
	}
	
	//updates the window info data sheet	
	public virtual void UpdateDataSheet(WindowInfoContentData _data)
	{
		//supplied data overwrites existing data
		data = _data;
	
		//flags this window info data sheet to do an update
		doUpdateDataSheet = true;
	}

	//performs the windows info data sheet update
	public virtual void DoUpdateDataSheet()
	{
		//for all data items
		for(int i = 0; i < dataItems.Length; i++)
		{
			//if there is item data for this index
			if(i < data.items.Length)
			{
				//reset the active state of the data item
				if(dataItems[i].gameObject.activeSelf == false)
					dataItems[i].gameObject.SetActive(true);
			
				//update the data item
				dataItems[i].UpdateDataItem(data.items[data.itemOrder[i]]);
			}
			//else disable this window info data item
			else
			{
				//reset the active state of the data item
				if(dataItems[i].gameObject.activeSelf == true)
					dataItems[i].gameObject.SetActive(false);
			}
		}	
	}
	
	//creates a data item for each item data entry
	public virtual void CreateDataItems()
	{
		//for all data items
		for(int i = 0; i < data.items.Length; i++)
		{
			//create the new data item and place it into this window info element's list of data items
			dataItems = (GUIHierarchyWindowInfoDataItem[])RuntimeServices.AddArrays(typeof(GUIHierarchyWindowInfoDataItem), dataItems, new GUIHierarchyWindowInfoDataItem[]{ CreateDataItem(data.items[data.itemOrder[i]]) });
		}
	}
	
	//create an item data item
	public virtual GUIHierarchyWindowInfoDataItem CreateDataItem(WindowInfoItemData itemData)
	{
		// Items are named by creation count, dataItem_0, dataItem_1 and so on.
		RectTransform newTransform = manager.CreateUIElement("dataItem_" + dataItems.Length, rectTransform);
		GUIHierarchyWindowInfoDataItem newDataItem = (GUIHierarchyWindowInfoDataItem)newTransform.gameObject.AddComponent(typeof(GUIHierarchyWindowInfoDataItem));
		//assign the correct GUI manager for all subcomponents
		newDataItem.SetManager(manager);
		
		//link the item data
		newDataItem.itemData = itemData;
		// The window info is passed on before Initialize so the item can compute maxWidth from the
		// window's width.
		newDataItem.SetGUIHierarchyWindowInfo(guiHierarchyWindowInfo);
		
		//add it to the hierarchy
		AddHierarchyElement(newDataItem);
		
		//initialize the new item
		newDataItem.Initialize();
		
		//if a window content manager has been assigned, assign it to this data item
		if(hierarchyWindowContent != null)
			newDataItem.SetWindowContent(hierarchyWindowContent);
		
		// The caller appends the returned item to dataItems.
		return newDataItem;
	}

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
		
		//for all data items
		for(int i = 0; i < dataItems.Length; i++)
			dataItems[i].SetWindowContent(_hierarchyWindowContent);
	}

	//sets the window info for this GUI element
	public virtual void SetGUIHierarchyWindowInfo(GUIHierarchyWindowInfo _guiHierarchyWindowInfo)
	{
		//setup this GUI element
		guiHierarchyWindowInfo = _guiHierarchyWindowInfo;		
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
}
