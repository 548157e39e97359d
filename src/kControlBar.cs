/*
 * Update runs once per frame: it fades logoAlpha and retargets the scroll when the current button
 * changes, then eases scrollX toward the clamped target. OnGUI runs once per GUI event. DrawBar
 * recomputes the bar, icon and button rects from the skin's styles and draws the buttons inside a
 * clipped group shifted left by scrollX. Each button's layout rect is cached on its first Repaint
 * and extends contentWidth; clicks, drags, hover and thumbnails are then tested against those
 * cached rects. ResetRects drops the cache on skin, language or screen changes, so the next
 * Repaint measures again.
 */
using UnityEngine;

/// <summary>
/// The OnGUI control bar at the bottom of the screen: the kControlButtons buttons and separators on
/// the left (scrolled when they overflow, the current one centred), the kControlIcons icons on the
/// right. A click raises DoControlButtonClick / DoControlIconClick; hovering a button shows its
/// thumbnail after thumbnailDelay seconds. In full screen the bar is hidden and the "WaterMarkLogo"
/// icon fades in at the corner instead, hidden while drawing or taking a screenshot.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlBar")]
public class kControlBar : kGUIBase {
	/// <summary>
	/// Seconds the pointer must rest on a button before its thumbnail appears.
	/// </summary>
	public float thumbnailDelay = 0.5f;
	/// <summary>
	/// Per-second factor for the scroll easing in Update. With deltaTime 0.02 it gives t = 0.2, so
	/// scrollX covers a fifth of the remaining distance each frame.
	/// </summary>
	public float scrollSpeed = 10f;
	/// <summary>
	/// Alpha change per second; at 2 the logo fades fully in or out in 0.5 s.
	/// </summary>
	public float logoFadeSpeed = 2f;
	private const string WATERMARK_LOGO_ID = "WaterMarkLogo";
	/// <summary>
	/// These four rects stay NULLRECT until the first DrawBar or DrawLogo, and the hit tests use
	/// their last drawn values in GUI coordinates.
	/// </summary>
	private Rect barRect = kConstants.NULLRECT;
	private Rect buttonsRect = kConstants.NULLRECT;
	private Rect iconsRect = kConstants.NULLRECT;
	private Rect logoRect = kConstants.NULLRECT;
	/// <summary>
	/// The widest right edge of any recorded button, in scrolled content coordinates. It only grows
	/// through Mathf.Max and sets the scroll limit.
	/// </summary>
	private float contentWidth;
	/// <summary>
	/// Pixels the button content is shifted left; 0 shows the first button at the group's left
	/// edge.
	/// </summary>
	private float scrollX;
	private float desiredScrollX;
	/// <summary>
	/// Last button that was centred. Update recentres only when the current button differs from it,
	/// so a manual drag is not undone every frame.
	/// </summary>
	private ControlButtonStruct centredButton;
	/// <summary>
	/// Button pressed on MouseDown. A click needs the matching MouseUp on the same button, and a
	/// drag needs a pressed button.
	/// </summary>
	private ControlButtonStruct clickedButton;
	private ControlIconStruct clickedIcon;
	private ControlButtonStruct hoverButton;
	private float hoverStartTime;
	/// <summary>
	/// Set by DragScroll while a pressed button is dragged, so releasing that button scrolls
	/// instead of clicking.
	/// </summary>
	private bool dragged;
	private float lastDragX;
	/// <summary>
	/// Logo alpha in the range 0 to 1. Besides the fade, it decides whether DrawLogo runs and
	/// whether logoRect counts as a hit area.
	/// </summary>
	private float logoAlpha;

	public virtual bool IsMouseOverBar() {
		// Input.mousePosition counts y from the bottom while barRect is in GUI space counting from
		// the top, so the position goes through kUtils.ReverseY first.
		return IsBarVisible() && barRect.Contains(kUtils.ReverseY(Input.mousePosition));
	}

	public virtual bool IsTouchOverBar() {
		if (!IsBarVisible()) return false;
		// Any single touch inside the bar is enough.
		for (int i = 0; i < Input.touchCount; i++) if (barRect.Contains(kUtils.ReverseY(Input.GetTouch(i).position))) return true;
		return false;
	}

	/// <summary>Over the bar's icons, or over the watermark logo while it shows.</summary>
	public virtual bool IsMouseOverIcons() {
		Vector2 position = kUtils.ReverseY(Input.mousePosition);
		// logoRect keeps its last position after the logo fades, so it counts only while logoAlpha
		// is above zero.
		return (IsBarVisible() && iconsRect.Contains(position)) || (logoAlpha > 0 && logoRect.Contains(position));
	}

	/// <summary>The bar's top while it shows, else the screen's bottom.</summary>
	public virtual int GetTop() {
		// With Screen.height 1080 and a 40 px bar, barRect.y is 1040, so this returns 1040. While
		// the bar is hidden or not yet drawn, it returns 1080.
		return IsBarVisible() && barRect != kConstants.NULLRECT ? (int)barRect.y : Screen.height;
	}

	/// <summary>
	/// The kGUIBase hover test covers the bar only, not the watermark logo.
	/// </summary>
	public override bool IsMouseOver() {
		return IsMouseOverBar();
	}

	public override bool IsTouchOver() {
		return IsTouchOverBar();
	}

	public virtual void Update() {
		// The logo is wanted only in full screen, when not drawing or taking a screenshot, and
		// when kControlIcons has an icon with that id.
		bool logoVisible = kGlobals.fullScreen && !kGlobals.drawing && !kGlobals.screenshot && GetIcon(WATERMARK_LOGO_ID) != null;
		// Drawing and screenshots hide the logo at once; leaving full screen fades it out.
		if (kGlobals.drawing || kGlobals.screenshot) logoAlpha = 0;
		else logoAlpha = Mathf.MoveTowards(logoAlpha, logoVisible ? 1 : 0, Time.deltaTime * logoFadeSpeed);
		// currentButton is null when no kControlButtons service exists.
		ControlButtonStruct currentButton = k.controlButtons != null ? k.controlButtons.GetCurrentButton() : null;
		// The button's rect must already be recorded. After ResetRects clears centredButton, the
		// current button is recentred once its new rect is measured.
		if (currentButton != centredButton && currentButton != null && currentButton.rect != kConstants.NULLRECT) {
			centredButton = currentButton;
			// Example: a button centred at x 500 in a 600 px wide buttons area gives a target of
			// 500 - 300 = 200.
			desiredScrollX = currentButton.rect.center.x - buttonsRect.width / 2;
		}
		// Clamped between 0 and the overflow. With contentWidth 700 and a width of 600 the limit
		// is 100, so the 200 above becomes 100. When nothing overflows, the target is 0.
		desiredScrollX = Mathf.Clamp(desiredScrollX, 0, Mathf.Max(0, contentWidth - buttonsRect.width));
		scrollX = Mathf.Lerp(scrollX, desiredScrollX, Mathf.Clamp01(Time.deltaTime * scrollSpeed));
	}

	public virtual void OnGUI() {
		// Nothing is drawn, and GUI.skin is left as it was, until the OnGUI path is active and the
		// buttons are initialised.
		if (!k.service.UsingOnGUI() || k.controlButtons == null || !k.controlButtons.IsInitialized()) return;
		// GUI.skin is global GUI state, so it is set on every OnGUI call to pick up the current
		// skin.
		GUI.skin = k.skinManager.GetCurrentGUISkin();
		if (IsBarVisible()) DrawBar(Event.current);
		// The logo is independent of the bar. It still draws while fading out after full screen
		// ends, when the bar is already back.
		if (logoAlpha > 0) DrawLogo(Event.current);
	}

	public virtual void OnSkinChanged(object[] @params) {
		// Skin, language and screen changes each only drop the cached rects; the next Repaint
		// measures them again.
		ResetRects();
	}

	public virtual void OnLanguageChanged(object[] @params) {
		ResetRects();
	}

	public virtual void OnScreenResize(object[] @params) {
		ResetRects();
	}

	private bool IsBarVisible() {
		// Checks the same conditions as the OnGUI guard, and also hides the bar in full screen and
		// during screenshots.
		return k.service.UsingOnGUI() && !kGlobals.fullScreen && !kGlobals.screenshot && k.controlButtons != null && k.controlButtons.IsInitialized();
	}

	private void ResetRects() {
		// Clears the rect of every button, visible or not, and forgets centredButton so the
		// current button is centred again.
		foreach (ControlButtonStruct button in kControlButtons.buttons) button.ResetRect();
		centredButton = null;
	}

	private void DrawBar(Event @event) {
		GUIStyle barStyle = GUI.skin.GetStyle("Control Bar");
		GUIStyle iconStyle = GUI.skin.GetStyle("Control Icon");
		// The bar height comes from the "Control Bar" style's fixedHeight, which is 40 in the skin
		// StartScene builds.
		float height = barStyle.fixedHeight;
		barRect = new Rect(0, Screen.height - height, Screen.width, height);
		float iconsWidth = 0;
		// Each bar icon adds its width plus both margins; three 32 px icons with 2 px margins give
		// 3 × 36 = 108.
		foreach (ControlIconStruct icon in kControlIcons.icons) if (IsBarIcon(icon)) iconsWidth += iconStyle.fixedWidth + iconStyle.margin.left + iconStyle.margin.right;
		bool isRTL = k.data.IsRightToLeft();
		// Example with a 1000 px screen and 108 px of icons. Left to right, the icons sit at x 892
		// and the buttons span 0 to 892. Right to left, the icons sit at 0 and the buttons start
		// at 108 with width 892.
		iconsRect = new Rect(isRTL ? 0 : Screen.width - iconsWidth, barRect.y, iconsWidth, height);
		buttonsRect = new Rect(isRTL ? iconsWidth : 0, barRect.y, Screen.width - iconsWidth, height);
		// The background is drawn first so the buttons and icons paint over it.
		GUI.Box(barRect, string.Empty, barStyle);
		// The buttons scroll inside their clipped group.
		GUI.BeginGroup(buttonsRect);
		// The area starts at -scrollX and is at least as wide as the group, so button rects stay
		// in content coordinates whatever the scroll.
		GUILayout.BeginArea(new Rect(-scrollX, 0, Mathf.Max(contentWidth, buttonsRect.width) + 1, height));
		GUILayout.BeginHorizontal();
		foreach (ControlButtonStruct button in kControlButtons.buttons) if (button.visible) DrawButton(button, @event);
		// When the buttons do not fill the width, the flexible space keeps them at the start.
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		GUI.EndGroup();
		// DragScroll is called after EndGroup, so its mouse positions are in screen space for both
		// MouseDown and MouseDrag.
		DragScroll(@event);
		GUILayout.BeginArea(iconsRect);
		GUILayout.BeginHorizontal();
		foreach (ControlIconStruct icon in kControlIcons.icons) {
			if (!IsBarIcon(icon)) continue;
			GUILayout.Box(icon.state ? icon.iconEnabled : icon.iconDisabled, iconStyle);
			Rect rect = GUILayoutUtility.GetLastRect();
			// A click needs the left button pressed and released on the same icon; a press alone
			// only remembers the icon.
			if (@event.type == EventType.MouseDown && @event.button == 0 && rect.Contains(@event.mousePosition)) clickedIcon = icon;
			else if (@event.type == EventType.MouseUp && @event.button == 0 && clickedIcon == icon && rect.Contains(@event.mousePosition)) {
				clickedIcon = null;
				// DoControlIconClick sends OnControlIconClick, which flips the state in
				// kControlIcons, followed by the icon's own message.
				k.events.DoControlIconClick(icon);
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		// The thumbnail is drawn last so it appears above everything in the bar.
		DrawThumbnail(@event);
	}

	private void DrawButton(ControlButtonStruct button, Event @event) {
		if (button.IsSeparator()) {
			// Only Line uses the line style; any other separator style falls back to the space
			// style.
			if (button.separatorStyle == ControlSeparatorStyle.Line) GUILayout.Box(string.Empty, GUI.skin.GetStyle("Control Separator Line"));
			else GUILayout.Box(string.Empty, GUI.skin.GetStyle("Control Separator Space"));
		} else if (button.type == ControlButtonType.Image) {
			GUILayout.Box(button.state ? button.iconEnabled : button.iconDisabled, GUI.skin.GetStyle("Control Button Image"));
		} else {
			string stateName = button.state ? kConstants.ENABLED : kConstants.DISABLED;
			// The style name is composed, e.g. a fixed button with state false uses "Control
			// Button Fixed " + kConstants.DISABLED. In the skin StartScene builds, fixed styles
			// are 120 px wide and the others size to their content.
			GUILayout.BeginHorizontal(GUI.skin.GetStyle("Control Button " + (button.isFixed ? "Fixed " : string.Empty) + stateName));
			if (button.hasIcon) GUILayout.Box(button.state ? button.iconEnabled : button.iconDisabled, GUI.skin.GetStyle("Control Button Icon"));
			// A button without a label object shows an empty label.
			GUILayout.Label(button.label != null ? button.label.GetText() : string.Empty, GUI.skin.GetStyle("Control Button Label"));
			GUILayout.EndHorizontal();
		}
		// Layout rects are final only during Repaint. In the Layout event, GetLastRect returns a
		// placeholder, so the rect is recorded only here.
		if (@event.type == EventType.Repaint) {
			Rect rect = GUILayoutUtility.GetLastRect();
			// The first measured rect is kept until ResetRects, so later Repaints do not move a
			// button's hit area.
			if (button.rect == kConstants.NULLRECT) button.rect = rect;
			contentWidth = Mathf.Max(contentWidth, rect.xMax);
		}
		// Separators never click, and a button cannot be clicked before its rect is recorded.
		if (button.IsSeparator() || button.rect == kConstants.NULLRECT) return;
		// A press starts a click only after kGlobals.sceneStarted, and it clears any drag flag
		// left from an earlier press.
		if (@event.type == EventType.MouseDown && @event.button == 0 && button.rect.Contains(@event.mousePosition) && kGlobals.sceneStarted) {
			clickedButton = button;
			dragged = false;
		} else if (@event.type == EventType.MouseUp && @event.button == 0 && clickedButton == button) {
			clickedButton = null;
			// The click fires only when the pointer did not drag and was released inside the
			// button. lastButton is read here, before receivers have a chance to change the
			// current button.
			if (!dragged && button.rect.Contains(@event.mousePosition)) k.events.DoControlButtonClick(button, k.controlButtons.GetCurrentButton());
		}
		// The hover start time is recorded on the Repaint in which the pointer first enters a new
		// button.
		if (@event.type == EventType.Repaint && button.rect.Contains(@event.mousePosition) && hoverButton != button) {
			hoverButton = button;
			hoverStartTime = Time.time;
		}
	}

	/// <summary>The hovered button's thumbnail above it, once the pointer rested on it thumbnailDelay seconds; none for the active button.</summary>
	private void DrawThumbnail(Event @event) {
		if (hoverButton == null) return;
		// Converts the content rect to screen space. For example, group x 108, button x 300 and
		// scrollX 100 put the button at x 308.
		Rect screenRect = new Rect(buttonsRect.x + hoverButton.rect.x - scrollX, buttonsRect.y + hoverButton.rect.y, hoverButton.rect.width, hoverButton.rect.height);
		if (!screenRect.Contains(@event.mousePosition) || !barRect.Contains(@event.mousePosition)) {
			// Leaving the button or the bar clears the hover, but only on Repaint, so the other
			// events in the same frame still see it.
			if (@event.type == EventType.Repaint) hoverButton = null;
			return;
		}
		if (hoverButton.thumbnail == null || hoverButton.state || Time.time - hoverStartTime < thumbnailDelay) return;
		Texture2D thumbnail = hoverButton.thumbnail;
		// Centres the thumbnail over the button and clamps it to the screen. A 200 px thumbnail
		// over a button centred at 358 starts at x 258; near the right edge it stops at
		// Screen.width - 200.
		float x = Mathf.Clamp(screenRect.center.x - thumbnail.width / 2, 0, Mathf.Max(0, Screen.width - thumbnail.width));
		// Sits directly above the bar: its bottom edge is barRect.y.
		GUI.Box(new Rect(x, barRect.y - thumbnail.height, thumbnail.width, thumbnail.height), thumbnail, GUI.skin.GetStyle("Control Button Thumbnail"));
	}

	private void DrawLogo(Event @event) {
		ControlIconStruct logo = GetIcon(WATERMARK_LOGO_ID);
		if (logo == null || logo.iconEnabled == null) return;
		GUIStyle logoStyle = GUI.skin.GetStyle("Control Icon Watermark");
		// In left-to-right layouts the logo sits at the right corner, x = Screen.width - texture
		// width - right margin. In right-to-left layouts it sits at x = left margin. Both place it
		// the bottom margin above the screen's bottom edge.
		logoRect = new Rect(k.data.IsRightToLeft() ? logoStyle.margin.left : Screen.width - logo.iconEnabled.width - logoStyle.margin.right, Screen.height - logo.iconEnabled.height - logoStyle.margin.bottom, logo.iconEnabled.width, logo.iconEnabled.height);
		Color color = GUI.color;
		float alpha = color.a;
		// Only the alpha of GUI.color changes, and it is restored right after drawing so later GUI
		// calls are not faded.
		color.a = logoAlpha;
		GUI.color = color;
		GUI.DrawTexture(logoRect, logo.iconEnabled);
		color.a = alpha;
		GUI.color = color;
		// The logo reacts to a MouseUp alone, with no press tracking, and raises the same event as
		// a bar icon.
		if (@event.type == EventType.MouseUp && @event.button == 0 && logoRect.Contains(@event.mousePosition)) k.events.DoControlIconClick(logo);
	}

	/// <summary>A drag along the overflowing buttons scrolls them; a drag is no click.</summary>
	private void DragScroll(Event @event) {
		// Every MouseDown records x, even outside the buttons, so the first drag step measures
		// from the press point.
		if (@event.type == EventType.MouseDown) lastDragX = @event.mousePosition.x;
		// Scrolling needs a pressed button and buttons that overflow the area.
		if (@event.type == EventType.MouseDrag && clickedButton != null && contentWidth > buttonsRect.width) {
			// Dragging right gives a positive delta, which lowers the scroll, so the content
			// follows the pointer.
			desiredScrollX -= @event.mousePosition.x - lastDragX;
			lastDragX = @event.mousePosition.x;
			// scrollX is set at once so the content tracks the pointer without easing; Update
			// clamps the target on the next frame.
			scrollX = desiredScrollX;
			dragged = true;
		}
	}

	private bool IsBarIcon(ControlIconStruct icon) {
		// The watermark logo is left out of the bar, because DrawLogo draws it separately.
		return icon.visible && icon.id != WATERMARK_LOGO_ID;
	}

	private ControlIconStruct GetIcon(string id) {
		// Returns null when no kControlIcons service exists.
		return k.controlIcons != null ? k.controlIcons.GetIcon(id) : null;
	}
}
