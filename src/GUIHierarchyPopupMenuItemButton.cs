/*
 * Builds one clickable part of a popup menu row. Depending on type, it lays itself out as an icon
 * slot, a text label or a submenu arrow, and InitializeHierarchy creates the child padding, icon
 * image or label that this part needs. Unless iconId is preset, the icon's image id is derived
 * from the ids of the owning popupMenuItem and its submenu data. Each frame, Update watches
 * activeState; when the button becomes active under a TextMode parent, it pushes its icon image up
 * to that parent. Clicks are raised as popup-item or submenu-item events, tagged with the region
 * that matches type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class GUIHierarchyPopupMenuItemButton : GUIHierarchyButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
	/// <summary>
	/// Chooses the layout, which children are created, how the icon id gets its suffix and which
	/// click region is reported.
	/// </summary>
	public GUIHierarchyPopupMenuItemButtonType type;
	/// <summary>
	/// Row this button belongs to; its item and submenu data supply icon ids, label text and click
	/// event payloads.
	/// </summary>
	public GUIHierarchyPopupMenuItem popupMenuItem;

	/// <summary>
	/// When left empty, InitializeHierarchy derives the id; a value set beforehand is used as is.
	/// </summary>
	public string iconId = string.Empty;

	/// <summary>
	/// Update reassigns this every frame from popupMenuItem, so while an item is set, a value
	/// passed to SetParentPopupMenuItem only lasts until the next frame.
	/// </summary>
	GUIHierarchyPopupMenuItem parentPopupMenuItem;

	/// <summary>
	/// Previous activeState, kept so that Update reacts only to changes and not on every frame.
	/// </summary>
	bool lastActiveState;

	public virtual void SetItem (GUIHierarchyPopupMenuItem _item) {
		popupMenuItem = _item;
	}

	public override void Awake () {
		base.Awake();
	}

	public override void Start () {
		base.Start();
	}

	public override void Update () {
		base.Update();

		if (popupMenuItem) {
			parentPopupMenuItem = popupMenuItem.GetParentPopupMenuItem();

			// The state is recorded only when an icon exists, so a change seen before the icon is
			// created is still handled once the icon appears.
			if ((lastActiveState != activeState) && (icon != null)) {
				if (activeState) {
					// Only a switch to active copies the image; the parent row's icon then shows
					// this button's image, and becoming inactive leaves it unchanged.
					if (parentPopupMenuItem && (parentPopupMenuItem.popupMenuTextItemData.popupMenuItemStruct.id == "TextMode")) parentPopupMenuItem.SetIconImageData(icon.GetImageData());
				}

				lastActiveState = activeState;
			}
		}
	}

	public virtual void SetParentPopupMenuItem (GUIHierarchyPopupMenuItem _parentPopupMenuItem) {
		parentPopupMenuItem = _parentPopupMenuItem;
	}

	public override bool InitializationRequirementsMet () {
		// The only requirement is not having been initialized yet, so this button does not wait on
		// any other object.
		return !initialized;
	}

	public override bool ReadyToInitialize () {
		var ready = InitializationAllowed();
		// InitializationRequirementsMet is consulted only when initialization is allowed at all.
		if (ready) ready = InitializationRequirementsMet();
		return ready;
	}

	public override void Initialize () {
		base.Initialize();
		// Depending on type, InitializeHierarchy creates either the icon and padding or the label,
		// so some of these three can be unset when registered.
		AddHierarchyElement(icon);
		AddHierarchyElement(iconPadding);
		AddHierarchyElement(label);
	}

	public override void InitializeHierarchy () {
		base.InitializeHierarchy();

		switch (type) {
			case GUIHierarchyPopupMenuItemButtonType.Icon:
			case GUIHierarchyPopupMenuItemButtonType.IconLeft:
			case GUIHierarchyPopupMenuItemButtonType.IconRight:
				layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				layoutGroupSettings.childAlignmentMirror = true;
				layoutGroupSettings.childForceExpandHeight = true;
				// Double-sized submenu icons are centred in their slot, and all other icons are
				// aligned left.
				if (popupMenuItem && (popupMenuItem.popupMenuTextSubMenuItemData != null) && (popupMenuItem.popupMenuTextSubMenuItemData.submenuItemStruct.type == SubmenuItemType.DoubleSizedIcon)) layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
				else layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
				SetHorizontalLayoutGroup(layoutGroupSettings);

				layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				layoutElementSettings.preferredHeight = 32;
				// Only double-sized submenu icons get a preferred width, 54, which widens the
				// slot; other icon slots set only their 32 height.
				if (popupMenuItem && (popupMenuItem.popupMenuTextSubMenuItemData != null) && (popupMenuItem.popupMenuTextSubMenuItemData.submenuItemStruct.type == SubmenuItemType.DoubleSizedIcon)) layoutElementSettings.preferredWidth = 54;
				SetLayoutElement(layoutElementSettings);
				break;
			case GUIHierarchyPopupMenuItemButtonType.Label:
				layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
				layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
				layoutGroupSettings.paddingMirror = true;
				layoutGroupSettings.childAlignmentMirror = true;
				layoutGroupSettings.childForceExpandWidth = true;
				SetHorizontalLayoutGroup(layoutGroupSettings);
				break;
			case GUIHierarchyPopupMenuItemButtonType.SubmenuIcon:
				SetEmptyImage(true);	// Set this so we don't need to have an icon on the button itself.

				layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
				layoutGroupSettings.childAlignmentMirror = true;
				SetHorizontalLayoutGroup(layoutGroupSettings);

				layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				layoutElementSettings.preferredWidth = 25;
				layoutElementSettings.preferredHeight = 25;
				SetLayoutElement(layoutElementSettings);
				break;
		}

		// Icon and submenu-arrow types get a padding wrapper with an image inside it, while the
		// Label type gets a text label instead.
		if (type != GUIHierarchyPopupMenuItemButtonType.Label) {
			if (!iconPadding) iconPadding = manager.CreateGUIHierarchyElement("iconPadding", transform);

			switch (type) {
				case GUIHierarchyPopupMenuItemButtonType.Icon:
				case GUIHierarchyPopupMenuItemButtonType.IconRight:
					iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
					// Icon and IconRight keep a 5 unit gap on one side of the image, while
					// IconLeft and SubmenuIcon have no padding.
					iconPadding.layoutGroupSettings.padding = new RectOffset(0, 5, 0, 0);
					iconPadding.layoutGroupSettings.paddingMirror = true;
					iconPadding.layoutGroupSettings.childForceExpandHeight = true;
					iconPadding.SetHorizontalLayoutGroup(iconPadding.layoutGroupSettings);
					break;
				case GUIHierarchyPopupMenuItemButtonType.IconLeft:
					iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
					iconPadding.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
					iconPadding.layoutGroupSettings.paddingMirror = true;
					iconPadding.layoutGroupSettings.childForceExpandHeight = true;
					iconPadding.SetHorizontalLayoutGroup(iconPadding.layoutGroupSettings);
					break;
				case GUIHierarchyPopupMenuItemButtonType.SubmenuIcon:
					iconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
					iconPadding.layoutGroupSettings.padding = new RectOffset(0, 0, 0, 0);
					iconPadding.layoutGroupSettings.paddingMirror = true;
					iconPadding.SetHorizontalLayoutGroup(iconPadding.layoutGroupSettings);
					break;
			}

			// The fitter sizes the padding wrapper to its content's preferred size, i.e. the 25x25
			// or 6x10 icon plus padding; the reference is kept in the button's own
			// contentSizeFitter field.
			contentSizeFitter = (ContentSizeFitter) iconPadding.gameObject.AddComponent(typeof(ContentSizeFitter));
			contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
			contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

			if (!icon) {
				switch (type) {
					case GUIHierarchyPopupMenuItemButtonType.Icon:
					case GUIHierarchyPopupMenuItemButtonType.IconLeft:
					case GUIHierarchyPopupMenuItemButtonType.IconRight:
						// Example: a plain item with id Save gets "GUI Popup Menu Icon Save", and
						// a plain TextMode item gets the shared TextModeCommon id; for a submenu
						// entry the parent item's id picks the naming rule, and any id not listed
						// below leaves iconId empty.
						if (iconId == string.Empty) {
							if (popupMenuItem == null || popupMenuItem.popupMenuTextSubMenuItemData == null || popupMenuItem.popupMenuTextSubMenuItemData.submenuItemStruct.type == SubmenuItemType.None) {
								iconId = "GUI Popup Menu Icon " + popupMenuItem.popupMenuTextItemData.popupMenuItemStruct.id;
								if (popupMenuItem.popupMenuTextItemData.popupMenuItemStruct.id == "TextMode") iconId = "GUI Popup Menu Icon TextModeCommon";
							}
							else {
								switch (popupMenuItem.popupMenuTextItemData.popupMenuItemStruct.id) {
									case "Texts":
										iconId = "GUI Submenu Icon Default";
										break;
									case "TextMode":
										// Example: submenu entry id X on an IconLeft button gives
										// "GUI Submenu Icon X Left"; a plain Icon type gets no
										// suffix.
										iconId = "GUI Submenu Icon " + popupMenuItem.popupMenuTextSubMenuItemData.submenuItemStruct.id;
										switch (type) {
											case GUIHierarchyPopupMenuItemButtonType.IconLeft:
												iconId = iconId + " Left";
												break;
											case GUIHierarchyPopupMenuItemButtonType.IconRight:
												iconId = iconId + " Right";
												break;
										}
										break;
									case "Languages":
										// For Languages entries, the submenu data is expected to
										// carry a LanguageStruct whose id selects the icon.
										var languageStruct = popupMenuItem.popupMenuTextSubMenuItemData.submenuItemStruct.data as LanguageStruct;
										if (type == GUIHierarchyPopupMenuItemButtonType.IconLeft) {
											iconId = "GUI Settings Toggle Icon";
											// The left slot shows a settings toggle icon, with the
											// narrated variant used when narration exists for that
											// language.
											if (k.audioListener.HasNarration(languageStruct.id)) iconId += " " + kConstants.SETTING_TOGGLE_IMAGE_NARRATED;
										}
										else {
											iconId = "GUI Submenu Icon Default " + languageStruct.id;
										}
										break;
								}
							}
						}

						icon = manager.CreateGUIHierarchyImage("icon", iconPadding.transform, iconId);

						layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
						layoutElementSettings.preferredWidth = 25;
						layoutElementSettings.preferredHeight = 25;
						icon.SetLayoutElement(layoutElementSettings);
						break;
					case GUIHierarchyPopupMenuItemButtonType.SubmenuIcon:
						// The submenu arrow uses one fixed image id, whatever the row.
						icon = manager.CreateGUIHierarchyImage("icon", iconPadding.transform, "GUI Popup Menu Submenu Icon");

						icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
						icon.layoutElementSettings.preferredWidth = 6;
						icon.layoutElementSettings.preferredHeight = 10;
						icon.SetLayoutElement(icon.layoutElementSettings);
						break;
				}
			}
		}
		else {
			// A label is created only when there is an item to take its text from.
			if (!label && popupMenuItem) {
				label = manager.CreateGUIHierarchyLabel("popupMenuItemLabel", transform, "Popup Menu Item Label");
				label.fontData.horizontalOverflow = HorizontalWrapMode.Overflow;

				label.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				// The label is narrower when the row also holds a submenu or right-icon button,
				// leaving room for them.
				if ((popupMenuItem.subMenuButton != null) || (popupMenuItem.iconRightButton != null)) label.layoutElementSettings.preferredWidth = 75;
				else label.layoutElementSettings.preferredWidth = 100;
				label.SetLayoutElement(label.layoutElementSettings);

				label.contentSizeFitter = (ContentSizeFitter) label.gameObject.AddComponent(typeof(ContentSizeFitter));
				// Width follows the text's preferred size while height stays driven by the layout;
				// horizontal overflow lets long text run past the bounds instead of wrapping.
				label.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
				label.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
			}

			if (label) {
				// Submenu entries show their own label, and plain items show the item label.
				if (popupMenuItem == null || popupMenuItem.popupMenuTextSubMenuItemData == null || popupMenuItem.popupMenuTextSubMenuItemData.submenuItemStruct.type == SubmenuItemType.None) label.label = popupMenuItem.popupMenuTextItemData.label;
				else label.label = popupMenuItem.popupMenuTextSubMenuItemData.label;
			}
		}
	}

	public override void UpdateSprite () {
		base.UpdateSprite();
	}

	public override void SetManager () {
		base.SetManager();
	}

	public override void SetupAutoLayout () {
		base.SetupAutoLayout();
	}

	public override void BeforeUpdateAutoLayout () {
		base.BeforeUpdateAutoLayout();
	}

	public override void UpdateAutoLayout () {
		// BeforeUpdateAutoLayout is run before every layout pass, ahead of the base update.
		BeforeUpdateAutoLayout();
		base.UpdateAutoLayout();
	}

	public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType) {
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void UpdateLayoutOrientation () {
		base.UpdateLayoutOrientation();
	}

	/// <summary>
	/// Maps all three icon types to the single Icon region; the parameter shadows the type field,
	/// so callers can ask about any type.
	/// </summary>
	public virtual PopupMenuItemRegion GetPopupMenuItemRegion (GUIHierarchyPopupMenuItemButtonType type) {
		var region = PopupMenuItemRegion.None;

		switch (type) {
			case GUIHierarchyPopupMenuItemButtonType.Icon:
			case GUIHierarchyPopupMenuItemButtonType.IconLeft:
			case GUIHierarchyPopupMenuItemButtonType.IconRight:
				region = PopupMenuItemRegion.Icon;
				break;
			case GUIHierarchyPopupMenuItemButtonType.Label:
				region = PopupMenuItemRegion.Label;
				break;
			case GUIHierarchyPopupMenuItemButtonType.SubmenuIcon:
				region = PopupMenuItemRegion.SubmenuIcon;
				break;
		}

		return(region);
	}

	/// <summary>
	/// Unlike the popup mapping, the left and right icons keep distinct regions, and SubmenuIcon
	/// maps to None.
	/// </summary>
	public virtual SubmenuItemRegion GetSubmenuItemRegion (GUIHierarchyPopupMenuItemButtonType type) {
		var region = SubmenuItemRegion.None;

		switch (type) {
			case GUIHierarchyPopupMenuItemButtonType.Icon:
				region = SubmenuItemRegion.Icon;
				break;
			case GUIHierarchyPopupMenuItemButtonType.IconLeft:
				region = SubmenuItemRegion.IconLeft;
				break;
			case GUIHierarchyPopupMenuItemButtonType.IconRight:
				region = SubmenuItemRegion.IconRight;
				break;
			case GUIHierarchyPopupMenuItemButtonType.Label:
				region = SubmenuItemRegion.Label;
				break;
		}

		return(region);
	}

	public override void OnClick () {
		base.OnClick();

		// A plain item raises a popup-item click with its popup region; a submenu entry raises a
		// submenu click carrying both the item and entry structs.
		if (popupMenuItem == null || popupMenuItem.popupMenuTextSubMenuItemData == null || popupMenuItem.popupMenuTextSubMenuItemData.submenuItemStruct.type == SubmenuItemType.None) kService.events.DoPopupMenuItemClick(popupMenuItem.popupMenuTextItemData.popupMenuItemStruct, GetPopupMenuItemRegion(type));
		else kService.events.DoSubmenuItemClick(popupMenuItem.popupMenuTextItemData.popupMenuItemStruct, popupMenuItem.popupMenuTextSubMenuItemData.submenuItemStruct, GetSubmenuItemRegion(type));
	}

	public override void OnPointerClick (PointerEventData eventData) {
		base.OnPointerClick(eventData);

		// Same dispatch as OnClick, run for pointer clicks after the base handler.
		if (popupMenuItem == null || popupMenuItem.popupMenuTextSubMenuItemData == null || popupMenuItem.popupMenuTextSubMenuItemData.submenuItemStruct.type == SubmenuItemType.None) kService.events.DoPopupMenuItemClick(popupMenuItem.popupMenuTextItemData.popupMenuItemStruct, GetPopupMenuItemRegion(type));
		else kService.events.DoSubmenuItemClick(popupMenuItem.popupMenuTextItemData.popupMenuItemStruct, popupMenuItem.popupMenuTextSubMenuItemData.submenuItemStruct, GetSubmenuItemRegion(type));
	}
}
