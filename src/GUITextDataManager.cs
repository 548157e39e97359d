/*
 * Holds the GUI text objects for the toolbar, control bar and the settings, related, info, help
 * and popup menu pages, inside a MonoBehaviour that builds them fresh in Awake. Callers register
 * incoming structs through the Add and Set methods. These look entries up by id (or with == for
 * info entries) and then update, ignore or append them. Lookups by id return the shared
 * GUITextData label so that callers can write to it. Most wrappers create a new GUITextData and
 * store it in the struct's label field, so struct and wrapper share one object; popup menu
 * wrappers take the struct's own labels instead.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]



public class GUIRelatedPageTextData : GUIPageTextData {

	/// <summary>
	/// Grows by one element per new id through Concat and ToArray, so each addition allocates a new
	/// array, and code holding the old array reference will not see it.
	/// </summary>
	public GUIRelatedPageProjectData[] projects;

	public GUIRelatedPageTextData () {
		projects = new GUIRelatedPageProjectData[0];
	}

	/// <summary>
	/// Called every frame from GUITextDataManager.Update, and passes the call on to each project in
	/// array order.
	/// </summary>
	public virtual void UpdateSprite () {
		int i = 0;

		for (i = 0; i < projects.Length; i ++) {
			projects[i].UpdateSprite();
		}
	}

	/// <summary>
	/// Copies text from relatedStruct into a project that is already stored. The description label
	/// shows rawDescription, while both the description and rawDescription fields are copied. The
	/// label texts are pushed with SetNewText before the fields are stored.
	/// </summary>
	public virtual void UpdateProject (GUIRelatedPageProjectData project, RelatedStruct relatedStruct) {
		project.relatedStruct.label.SetNewText (relatedStruct.title);
		project.relatedStruct.title = relatedStruct.title;

		project.relatedStruct.descriptionLabel.SetNewText (relatedStruct.rawDescription);
		project.relatedStruct.description = relatedStruct.description;
		project.relatedStruct.rawDescription = relatedStruct.rawDescription;
	}

	/// <summary>
	/// Matches by id. A known id updates the stored project in place through UpdateProject, and an
	/// unknown id appends a new wrapper, so there is one project per id as long as every add goes
	/// through here.
	/// </summary>
	public virtual void AddRelatedStruct (RelatedStruct relatedStruct) {
		int i = 0;
		bool success = false;

		for (i = 0; i < projects.Length; i ++) {
			if (projects[i].relatedStruct.id == relatedStruct.id) {
				UpdateProject (projects[i], relatedStruct);
				success = true;
				break;
			}
		}

		if (!success) {
			projects = projects.Concat (new GUIRelatedPageProjectData[] { new GUIRelatedPageProjectData(relatedStruct) }).ToArray();
		}
	}

}

[System.Serializable]

public class GUIInfoPageTextInfoStructData {
	public GUITextData label;
	public InfoStruct infoStruct;
	public HTMLBlock[] htmlBlocks;
	/// <summary>
	/// Creates a new label and writes it into infoStruct.label, replacing any label the struct had,
	/// so the struct and this wrapper reference one GUITextData object.
	/// </summary>
	public GUIInfoPageTextInfoStructData (InfoStruct infoStruct) {
		htmlBlocks = new HTMLBlock[0];

		this.infoStruct = infoStruct;

		label = new GUITextData();
		infoStruct.label = label;
	}

	public virtual void SetHtmlBlocks (HTMLBlock[] _htmlBlocks) {
		htmlBlocks = _htmlBlocks;
	}
}

[System.Serializable]

public class GUIInfoPageTextData : GUIPageTextData {

	public GUIInfoPageTextInfoStructData[] infoStructData;

	public InfoStruct currentInfo;

	public GUIInfoPageTextData () {
		infoStructData = new GUIInfoPageTextInfoStructData[0];
	}

	/// <summary>
	/// The first call only stores a copy made by the InfoStruct copy constructor and does not
	/// consult infoStructData. Later calls look for a registered entry with the same id. On a hit,
	/// currentInfo becomes that registered object and its label text is overwritten with the
	/// incoming text.
	/// </summary>
	public virtual void SetInfo (InfoStruct infoStruct) {
		int i = 0;
		bool success = false;

		if (currentInfo == null) {
			currentInfo = new InfoStruct(infoStruct);
		} else {
			for (i = 0; i < infoStructData.Length; i ++) {
				if (infoStruct.id == infoStructData[i].infoStruct.id) {
					success = true;
					currentInfo = infoStructData[i].infoStruct;
					currentInfo.label.SetText (infoStruct.label.GetText());
					break;
				}
			}
			
			// No registered id matched, so the object currentInfo already points at is rewritten
			// in place with the new id and label text.
			if (!success) {
				currentInfo.id = infoStruct.id;
				currentInfo.label.SetText (infoStruct.label.GetText());
			}
		}
	}

	/// <summary>
	/// Get-or-create: entries are matched with == against the given InfoStruct, not by id. A miss
	/// registers a new wrapper, so this never returns null.
	/// </summary>
	public virtual GUIInfoPageTextInfoStructData GetInfoStructData (InfoStruct infoStruct) {
		int i = 0;

		for (i = 0; i < infoStructData.Length; i ++) {
			if (infoStructData[i].infoStruct == infoStruct) {
				return infoStructData[i];
			}
		}

		return AddInfoStructData (infoStruct);
	}

	public virtual GUIInfoPageTextInfoStructData AddInfoStructData (InfoStruct infoStruct) {
		GUIInfoPageTextInfoStructData data = new GUIInfoPageTextInfoStructData (infoStruct);

		infoStructData = infoStructData.Concat (new GUIInfoPageTextInfoStructData[] { data }).ToArray();

		return data;
	}

	/// <summary>
	/// An InfoStruct with no registered wrapper is ignored; GetInfoStructData can be called first
	/// to make sure one exists.
	/// </summary>
	public virtual void SetHtmlBlocks (InfoStruct infoStruct, HTMLBlock[] htmlBlocks) {
		int i = 0;

		for (i = 0; i < infoStructData.Length; i ++) {
			if (infoStructData[i].infoStruct == infoStruct) {
				infoStructData[i].SetHtmlBlocks(htmlBlocks);
				break;
			}
		}
	}
}

[System.Serializable]

public class GUIHelpPageTextData : GUIPageTextData {
	public GUIHelpPageTextData () {}
}

[System.Serializable]

public class GUIPopupMenuTextData : GUIPageTextData {

	public GUIPopupMenuTextItemData[] items;

	public GUIPopupMenuTextData () {
		items = new GUIPopupMenuTextItemData[0];
	}

	/// <summary>
	/// An item whose id is already present is left as it was, and the incoming struct is dropped
	/// rather than merged.
	/// </summary>
	public virtual void AddItem (PopupMenuItemStruct popupMenuItemStruct) {
		int i = 0;
		bool success = false;

		for (i = 0; i < items.Length; i ++) {
			if (items[i].popupMenuItemStruct.id == popupMenuItemStruct.id) {
				success = true;
				break;
			}
		}
		
		if (!success) {
			items = items.Concat (new GUIPopupMenuTextItemData[] { new GUIPopupMenuTextItemData(popupMenuItemStruct) }).ToArray();
		}
	}

	/// <summary>
	/// Unlike AddItem, a known sub-item id is replaced through Set. When the parent item is
	/// missing, AddItem appends it and the method calls itself once more; that second call finds
	/// the item just added, so the recursion stops after one level.
	/// </summary>
	public virtual void AddSubMenuItem (PopupMenuItemStruct popupMenuItemStruct, SubmenuItemStruct submenuItemStruct) {
		int i = 0;
		int j = 0;
		bool itemFound = false;
		bool subItemFound = false;

		for (i = 0; i < items.Length; i ++) {
			if (items[i].popupMenuItemStruct.id == popupMenuItemStruct.id) {
				for (j = 0; j < items[i].subMenuItems.Length; j ++) {
					if (items[i].subMenuItems[j].submenuItemStruct.id == submenuItemStruct.id) {
						subItemFound = true;
						items[i].subMenuItems[j].Set (submenuItemStruct);
						break;
					}
				}
				
				if (!subItemFound) {
					items[i].subMenuItems = items[i].subMenuItems.Concat (new GUIPopupMenuTextSubMenuItemData[] { new GUIPopupMenuTextSubMenuItemData(submenuItemStruct) }).ToArray();
				}
				itemFound = true;
				break;
			}
		}
		
		if (!itemFound) {
			AddItem (popupMenuItemStruct);
			AddSubMenuItem (popupMenuItemStruct, submenuItemStruct);
		}
	}

	public virtual GUITextData GetItemLabel (string id) {
		for (int i = 0; i < items.Length; i++) {
			if (items[i].popupMenuItemStruct.id == id) {
				return items[i].label;
			}
		}

		return null;
	}

	public virtual GUITextData GetSubMenuItemLabel (string settingId) {
		return GetSubMenuItemLabel (string.Empty, settingId);
	}

	/// <summary>
	/// An empty itemId matches every item, so the first sub-item with subMenuItemId, in item order,
	/// wins; the one-argument overload relies on this. Returns null when nothing matches.
	/// </summary>
	public virtual GUITextData GetSubMenuItemLabel (string itemId, string subMenuItemId) {
		int i = 0;
		int j = 0;

		for (i = 0; i < items.Length; i ++) {
			if (items[i].popupMenuItemStruct.id == itemId || itemId == string.Empty) {
				for (j = 0; j < items[i].subMenuItems.Length; j ++) {
					if (items[i].subMenuItems[j].submenuItemStruct.id == subMenuItemId) {
						return items[i].subMenuItems[j].label;
					}
				}
			}
		}

		return null;
	}

}

[System.Serializable]

public class GUIPopupMenuTextItemData {
	public GUITextData label;
	public GUITextData altLabel;
	public PopupMenuItemStruct popupMenuItemStruct;
	public GUIPopupMenuTextSubMenuItemData[] subMenuItems;

	/// <summary>
	/// Takes the struct's own label and altLabel objects instead of creating new ones, so text set
	/// through them is shared with the struct.
	/// </summary>
	public GUIPopupMenuTextItemData (PopupMenuItemStruct _popupMenuItemStruct) {
		subMenuItems = new GUIPopupMenuTextSubMenuItemData[0];

		popupMenuItemStruct = _popupMenuItemStruct;
		label = _popupMenuItemStruct.label;
		altLabel = _popupMenuItemStruct.altLabel;
	}
}

[System.Serializable]

public class GUIPopupMenuTextSubMenuItemData {
	public GUITextData label;
	public GUITextData altLabel;
	public SubmenuItemStruct submenuItemStruct;

	public GUIPopupMenuTextSubMenuItemData (SubmenuItemStruct _submenuItemStruct) {
		Set(_submenuItemStruct);
	}

	/// <summary>
	/// Also used by AddSubMenuItem to replace an existing entry, reassigning all three fields from
	/// the new struct.
	/// </summary>
	public virtual void Set (SubmenuItemStruct _submenuItemStruct) {
		submenuItemStruct = _submenuItemStruct;
		label = _submenuItemStruct.label;
		altLabel = _submenuItemStruct.altLabel;
	}
}
/// <summary>
/// Same layout as the popup menu item wrapper: the labels come from the given struct and the
/// sub-item list starts empty.
/// </summary>
[System.Serializable]

public class GUIEventGUITextItemData {
	public GUITextData label;
	public GUITextData altLabel;
	public PopupMenuItemStruct eventGUIItemStruct;
	public GUIEventGUITextSubMenuItemData[] subMenuItems;
	public GUIEventGUITextItemData (PopupMenuItemStruct _eventGUIItemStruct) {
		subMenuItems = new GUIEventGUITextSubMenuItemData[0];

		eventGUIItemStruct = _eventGUIItemStruct;
		label = _eventGUIItemStruct.label;
		altLabel = _eventGUIItemStruct.altLabel;
	}
}

[System.Serializable]

public class GUIEventGUITextSubMenuItemData {
	public GUITextData label;
	public GUITextData altLabel;
	public SubmenuItemStruct submenuItemStruct;

	public GUIEventGUITextSubMenuItemData (SubmenuItemStruct _submenuItemStruct) {
		Set(_submenuItemStruct);
	}

	public virtual void Set (SubmenuItemStruct _submenuItemStruct) {
		submenuItemStruct = _submenuItemStruct;
		label = _submenuItemStruct.label;
		altLabel = _submenuItemStruct.altLabel;
	}
}

[System.Serializable]

public class GUISettingsPageTextData : GUIPageTextData {
	public GUISettingsPageGroupTextData[] groups;

	public GUISettingsPageTextData () {
		groups = new GUISettingsPageGroupTextData[0];
	}

	/// <summary>
	/// Adds a group only if its id is new; an existing group is kept unchanged.
	/// </summary>
	public virtual void AddSettingsGroupStruct (SettingsGroupStruct settingsGroupStruct) {
		int i = 0;
		bool success = false;

		for (i = 0; i < groups.Length; i ++) {
			if (groups[i].settingsGroupStruct.id == settingsGroupStruct.id) {
				success = true;
				break;
			}
		}
		
		if (!success) {
			groups = groups.Concat (new GUISettingsPageGroupTextData[] { new GUISettingsPageGroupTextData (settingsGroupStruct) }).ToArray();
		}
	}
	
	/// <summary>
	/// A setting whose id already exists in the group is kept as is, and the new struct is ignored.
	/// If the group is missing, it is added and the method recurses once, and that call then finds
	/// it.
	/// </summary>
	public virtual void AddSettingsStruct (SettingsGroupStruct settingsGroupStruct, SettingStruct settingStruct) {
		int i = 0;
		int j = 0;
		bool groupFound = false;
		bool settingFound = false;

		for (i = 0; i < groups.Length; i ++) {
			if (groups[i].settingsGroupStruct.id == settingsGroupStruct.id) {
				for (j = 0; j < groups[i].settings.Length; j ++) {
					if (groups[i].settings[j].settingStruct.id == settingStruct.id) {
						settingFound = true;
						break;
					}
				}
				
				if (!settingFound) {
					groups[i].settings = groups[i].settings.Concat (new GUISettingsPageSettingsTextData[] { new GUISettingsPageSettingsTextData(settingStruct) }).ToArray();
				}
				groupFound = true;
				break;
			}
		}
		
		if (!groupFound) {
			AddSettingsGroupStruct (settingsGroupStruct);
			AddSettingsStruct (settingsGroupStruct, settingStruct);
		}
	}

	public virtual GUITextData GetSettingsGroupLabel (string id) {
		for (int i = 0; i < groups.Length; i++) {
			if (groups[i].settingsGroupStruct.id == id) {
				return groups[i].label;
			}
		}

		return null;
	}

	public virtual GUITextData GetSettingsLabel (string settingId) {
		return GetSettingsLabel (string.Empty, settingId);
	}

	/// <summary>
	/// An empty groupId searches every group and returns the first setting with settingId, which is
	/// how GetSettingsLabel("x") works. Returns null when nothing matches.
	/// </summary>
	public virtual GUITextData GetSettingsLabel (string groupId, string settingId) {
		int i = 0;
		int j = 0;

		for (i = 0; i < groups.Length; i ++) {
			if (groups[i].settingsGroupStruct.id == groupId || groupId == string.Empty) {
				for (j = 0; j < groups[i].settings.Length; j ++) {
					if (groups[i].settings[j].settingStruct.id == settingId) {
						return groups[i].settings[j].label;
					}
				}
			}
		}

		return null;
	}

}

[System.Serializable]

public class GUISettingsPageGroupTextData {
	public GUITextData label;
	public SettingsGroupStruct settingsGroupStruct;
	public GUISettingsPageSettingsTextData[] settings;

	/// <summary>
	/// Creates a new label and stores it in the struct's label field too, replacing any label it
	/// had.
	/// </summary>
	public GUISettingsPageGroupTextData (SettingsGroupStruct _settingsGroupStruct) {
		settings = new GUISettingsPageSettingsTextData[0];

		settingsGroupStruct = _settingsGroupStruct;
		
		label = new GUITextData();
		_settingsGroupStruct.label = label;
	}
}

[System.Serializable]

public class GUISettingsPageSettingsTextData {
	public GUITextData label;
	public SettingStruct settingStruct;


	public GUISettingsPageSettingsTextData (SettingStruct _settingStruct) {
		settingStruct = _settingStruct;
		
		label = new GUITextData();
		_settingStruct.label = label;
	}
}

[System.Serializable]

public class GUIControlButtonTextData {
	public GUITextData label;
	public ControlButtonStruct controlButtonStruct;

	public GUIControlButtonTextData (ControlButtonStruct _controlButtonStruct) {
		controlButtonStruct = _controlButtonStruct;

		label = new GUITextData();
		_controlButtonStruct.label = label;
	}
}

[System.Serializable]

public class GUIControlBarTextData {
	public GUIControlButtonTextData[] controlButtons;

	public GUIControlBarTextData () {
		controlButtons = new GUIControlButtonTextData[0];
	}

	/// <summary>
	/// Appends without checking ids, so adding the same id twice keeps both entries, and
	/// GetControlButtonLabel then returns the first one.
	/// </summary>
	public virtual void AddControlButtonStruct (ControlButtonStruct controlButtonStruct) {
		controlButtons = controlButtons.Concat (new GUIControlButtonTextData[] { new GUIControlButtonTextData(controlButtonStruct) }).ToArray();
	}

	public virtual GUITextData GetControlButtonLabel (string id) {
		for (int i = 0; i < controlButtons.Length; i++) {
			if (controlButtons[i].controlButtonStruct.id == id) {
				return controlButtons[i].label;
			}
		}

		return null;
	}
}

[System.Serializable]

public class GUIToolBarTextData {
	public GUITextData title;

	public GUIToolBarTextData () {
		title = new GUITextData();
	}
}

[System.Serializable]

public class GUITextDataManager : MonoBehaviour {

	public GUIToolBarTextData toolBar;
	public GUIControlBarTextData controlBar;
	public GUISettingsPageTextData settingsPage;
	public GUIRelatedPageTextData relatedPage;
	public GUIInfoPageTextData infoPage;
	public GUIHelpPageTextData helpPage;
	public GUIPopupMenuTextData popupMenu;

	/// <summary>
	/// Replaces every page object with a new empty one and discards whatever the serialized fields
	/// held, so any registrations made before Awake are lost.
	/// </summary>
	public virtual void Awake() {
		toolBar = new GUIToolBarTextData();
		controlBar = new GUIControlBarTextData();
		settingsPage = new GUISettingsPageTextData();
		relatedPage = new GUIRelatedPageTextData();
		infoPage = new GUIInfoPageTextData();
		helpPage = new GUIHelpPageTextData();
		popupMenu = new GUIPopupMenuTextData();
	}

	public virtual void Start() {}

	/// <summary>
	/// Refreshes the related page's sprites every frame.
	/// </summary>
	public virtual void Update () {
		relatedPage.UpdateSprite();
	}
}
