/*
 * Shows a fading submenu beside a popup menu item in the immediate-mode GUI and turns clicks on
 * its items into submenu item events. A popup menu item click on the submenu arrow or label shows
 * it for that item: Show stores the parent, lays out menuRect and starts a fade-in. A second click
 * on the same item starts a fade-out. Update eases the alpha each frame and, once faded out, calls
 * HideImmediate, which clears all state. OnGUI draws the visible items, records their rects on a
 * repaint and raises DoSubmenuItemClick on a completed left click.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The submenu of a popup menu item (text sizes, languages, text mode...), opened beside the item
/// by a click on its submenu arrow, or on the label of an item that has only a submenu. The component
/// is enabled while the submenu shows. A click on an item raises DoSubmenuItemClick with the region
/// hit (the left or right flag of a DoubleIcon item, the icon or the label).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Submenu")]
public class kSubmenu : kGUIBase {
	/// <summary>
	/// Fade rate: each frame the alpha moves Time.deltaTime * speed of the remaining way to its
	/// target, e.g. at 60 fps and 20, about a third of it.
	/// </summary>
	public float speed = 20f;
	private PopupMenuItemStruct parent;
	private Rect menuRect = kConstants.NULLRECT;
	private float currentAlpha;
	private GUIFadingState fadingState = GUIFadingState.None;
	/// <summary>
	/// The item a left mouse-down landed on; a click is raised only when the mouse-up lands on that
	/// same item.
	/// </summary>
	private SubmenuItemStruct clickedItem;

	public virtual void Awake() {
		SetEnabled(false);
	}

	public virtual void Update() {
		if (fadingState == GUIFadingState.FadingIn) {
			currentAlpha = Mathf.Lerp(currentAlpha, 1, Time.deltaTime * speed);
			// Lerp only approaches its target, so these thresholds are what end the fades.
			if (currentAlpha > 0.98f) {
				currentAlpha = 1;
				fadingState = GUIFadingState.None;
			}
		} else if (fadingState == GUIFadingState.FadingOut) {
			currentAlpha = Mathf.Lerp(currentAlpha, 0, Time.deltaTime * speed);
			if (currentAlpha < 0.02f) HideImmediate();
		}
	}

	private void Show(PopupMenuItemStruct item) {
		if (item == null || !item.hasSubmenu) return;
		parent = item;
		clickedItem = null;
		UpdateRects();
		fadingState = GUIFadingState.FadingIn;
		SetEnabled(true);
	}

	public virtual void Hide() {
		// Only starts the fade-out; parent and menuRect stay set until Update calls HideImmediate,
		// and a call while hidden does nothing.
		if (enabled) fadingState = GUIFadingState.FadingOut;
	}

	public virtual void HideImmediate() {
		SetEnabled(false);
		fadingState = GUIFadingState.None;
		currentAlpha = 0;
		parent = null;
		clickedItem = null;
		menuRect = kConstants.NULLRECT;
	}

	public virtual PopupMenuItemStruct GetParent() {
		return parent;
	}

	/// <summary>The language data of a submenu item: popupMenu/&lt;item&gt;/submenu/&lt;submenu item&gt;, keys matched as kPopupMenu.GetItemData does; null when missing.</summary>
	public virtual JsonData GetItemData(JsonData jsonData, string itemId, string submenuItemId) {
		JsonData itemData = FindKey(kJson.JsonContainsKey(jsonData, "popupMenu") ? jsonData["popupMenu"] : null, itemId);
		if (itemData == null || !kJson.JsonContainsKey(itemData, "submenu")) return null;
		return FindKey(itemData["submenu"], submenuItemId);
	}

	/// <summary>Places the submenu beside its item: right of the popup menu, or left of it in right-to-left mode, kept on screen.</summary>
	public virtual void UpdateRects() {
		if (parent == null || !k.skinManager) return;
		GUISkin guiSkin = k.skinManager.GetCurrentGUISkin();
		if (!guiSkin) return;
		GUIStyle menuStyle = guiSkin.GetStyle("Submenu");
		GUIStyle itemStyle = guiSkin.GetStyle("Submenu Item");
		GUIStyle iconStyle = guiSkin.GetStyle("Submenu Item Icon");
		float width = menuStyle.fixedWidth;
		float height = menuStyle.padding.top + menuStyle.padding.bottom;
		foreach (SubmenuItemStruct submenuItem in parent.submenu) {
			if (!submenuItem.visible) continue;
			height += itemStyle.fixedHeight + itemStyle.margin.top + itemStyle.margin.bottom;
			// A Common item reserves one icon slot, any other type two; e.g. a label 100 wide with
			// icons 16 wide and margins of 2 gives 120 or 140, plus the menu padding. The widest
			// item wins if it is above the style's fixedWidth.
			float itemWidth = itemStyle.CalcSize(new GUIContent(submenuItem.GetText())).x + (iconStyle.fixedWidth + iconStyle.margin.left + iconStyle.margin.right) * (submenuItem.type == SubmenuItemType.Common ? 1 : 2);
			width = Mathf.Max(width, itemWidth + menuStyle.padding.left + menuStyle.padding.right);
		}
		Rect popupRect = k.popupMenu.GetRect();
		// The item's offset inside the popup menu, less the popup's scroll, lines the submenu up
		// with the item as it is currently scrolled.
		float y = popupRect.y + parent.rect.y - k.popupMenu.GetScrollPosition().y;
		float x = k.data.IsRightToLeft() ? popupRect.x - width : popupRect.xMax;
		// Flipped to the other side of the popup menu when it does not fit there.
		if (x + width > Screen.width) x = popupRect.x - width;
		// When the flipped place runs off the left edge as well, the menu goes back to the right
		// of the popup menu, even if it overflows there.
		if (x < 0) x = popupRect.xMax;
		// Keeps the bottom on screen, e.g. height 200 on a screen 600 high limits y to 400; a menu
		// taller than the screen starts at 0.
		y = Mathf.Clamp(y, 0, Mathf.Max(0, Screen.height - height));
		menuRect = new Rect(x, y, width, height);
		foreach (SubmenuItemStruct submenuItem in parent.submenu) submenuItem.ResetRect();
	}

	public virtual bool IsMouseOverMenu() {
		return enabled && menuRect.Contains(kUtils.ReverseY(Input.mousePosition));
	}

	public virtual void OnGUI() {
		if (!enabled || parent == null || !k.service.UsingOnGUI()) return;
		GUI.skin = k.skinManager.GetCurrentGUISkin();
		GUI.depth = kConstants.GUI_DEPTH_POPUPMENU - 1;
		Color color = GUI.color;
		float alpha = color.a;
		color.a = currentAlpha;
		GUI.color = color;
		bool isRTL = k.data.IsRightToLeft();
		Event @event = Event.current;
		GUILayout.BeginArea(menuRect, GUI.skin.GetStyle("Submenu"));
		foreach (SubmenuItemStruct submenuItem in parent.submenu) {
			if (!submenuItem.visible) continue;
			GUILayout.BeginHorizontal(GUI.skin.GetStyle(submenuItem.state ? "Submenu Item Selected" : "Submenu Item"));
			Texture2D iconLeft = submenuItem.iconLeftState ? submenuItem.iconLeftEnabled : submenuItem.iconLeftDisabled;
			Texture2D iconRight = submenuItem.iconRightState ? submenuItem.iconRightEnabled : submenuItem.iconRightDisabled;
			// In right-to-left mode a two-icon item draws its right icon first and its left icon
			// last, mirroring the pair; a Common item always shows iconLeft.
			GUILayout.Box(isRTL && submenuItem.type != SubmenuItemType.Common ? iconRight : iconLeft, GUI.skin.GetStyle("Submenu Item Icon"));
			GUILayout.Label(submenuItem.GetText(), GUI.skin.GetStyle("Submenu Item Label"));
			if (submenuItem.type != SubmenuItemType.Common) GUILayout.Box(isRTL ? iconLeft : iconRight, GUI.skin.GetStyle("Submenu Item Icon"));
			GUILayout.EndHorizontal();
			// A rect is taken only on a repaint and only while it is NULLRECT; until then the item
			// takes no clicks, nor does any item while a fade runs.
			if (@event.type == EventType.Repaint && submenuItem.rect == kConstants.NULLRECT) submenuItem.SetRect(GUILayoutUtility.GetLastRect());
			if (submenuItem.rect != kConstants.NULLRECT && submenuItem.enabled && fadingState == GUIFadingState.None) {
				if (@event.type == EventType.MouseDown && @event.button == 0 && submenuItem.rect.Contains(@event.mousePosition)) clickedItem = submenuItem;
				else if (@event.type == EventType.MouseUp && @event.button == 0 && clickedItem == submenuItem && submenuItem.rect.Contains(@event.mousePosition)) {
					clickedItem = null;
					k.events.DoSubmenuItemClick(parent, submenuItem, GetRegion(submenuItem, @event.mousePosition, isRTL));
				}
			}
		}
		GUILayout.EndArea();
		color.a = alpha;
		GUI.color = color;
	}

	public virtual void OnPopupMenuItemClick(object[] @params) {
		PopupMenuItemStruct item = @params[0] as PopupMenuItemStruct;
		PopupMenuItemRegion region = (PopupMenuItemRegion)@params[1];
		if (item == null || !item.hasSubmenu || !k.service.UsingOnGUI()) return;
		if (region == PopupMenuItemRegion.SubmenuIcon || region == PopupMenuItemRegion.Label) {
			// A click on the item that already owns the open submenu closes it; a click on any
			// other item reopens the submenu for that item.
			if (enabled && parent == item) Hide();
			else Show(item);
		}
	}

	/// <summary>
	/// New texts or skin styles change the item sizes, so an open submenu is laid out again; a
	/// hidden one is laid out later by Show.
	/// </summary>
	public virtual void OnLanguageChanged(object[] @params) {
		if (enabled) UpdateRects();
	}

	public virtual void OnSkinChanged(object[] @params) {
		if (enabled) UpdateRects();
	}

	/// <summary>
	/// Splits the item's rect by one icon slot at each end, e.g. with rect x 100, width 200 and
	/// slots of 20, x below 120 is the left end and x above 280 the right end. In right-to-left
	/// mode the ends swap, and a Common item takes its icon at the right end.
	/// </summary>
	private SubmenuItemRegion GetRegion(SubmenuItemStruct submenuItem, Vector2 position, bool isRTL) {
		GUIStyle iconStyle = GUI.skin.GetStyle("Submenu Item Icon");
		float iconWidth = iconStyle.fixedWidth + iconStyle.margin.left + iconStyle.margin.right;
		bool onLeft = position.x < submenuItem.rect.x + iconWidth;
		bool onRight = position.x > submenuItem.rect.xMax - iconWidth;
		if (submenuItem.type == SubmenuItemType.Common) return (isRTL ? onRight : onLeft) ? SubmenuItemRegion.Icon : SubmenuItemRegion.Label;
		if (onLeft) return isRTL ? SubmenuItemRegion.IconRight : SubmenuItemRegion.IconLeft;
		if (onRight) return isRTL ? SubmenuItemRegion.IconLeft : SubmenuItemRegion.IconRight;
		return SubmenuItemRegion.Label;
	}

	/// <summary>
	/// Returns the value of the first key equal to id under case-sensitive kUtils.StringsEqual;
	/// returns null for a null or non-object node, or when no key matches.
	/// </summary>
	private static JsonData FindKey(JsonData jsonData, string id) {
		if (jsonData == null || !jsonData.IsObject) return null;
		foreach (KeyValuePair<string, JsonData> keyValuePair in jsonData) {
			if (kUtils.StringsEqual(id, keyValuePair.Key, caseSensitive: true)) return keyValuePair.Value;
		}
		return null;
	}
}
