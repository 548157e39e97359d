/*
 * Window component with a header, an optional footer and a content area, each styled from the
 * current skin according to windowType and laid out left to right or right to left. OnGUI caches
 * the header, content and footer styles and opens GUI.Window. WindowFunc then draws the header,
 * footer and content in that order, because the content height is taken from the footer rect set
 * during the same draw. Subclasses fill Content and Footer. ResizeToContentSize turns a wanted
 * content size into a window size using the paddings and the rects from the last draw. Update
 * watches for a press and release on the title and passes the raw title to text-to-speech.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomIconStyleStruct
{
	public GUIStyle LeftToRight = new GUIStyle(GUIStyle.none);
	public GUIStyle RightToLeft = new GUIStyle(GUIStyle.none);
}

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Window")]
public class kWindow : kCustomWindow {
	
	public bool closable = true;
	public WindowIconType iconType = WindowIconType.None;
	public CustomIconStyleStruct customIconStyle = new CustomIconStyleStruct();
	public WindowTitleAlign titleAlign = WindowTitleAlign.Side;
	public WindowType windowType = WindowType.Header;
	
	/// <summary>
	/// title is what the header shows; rawTitle is what gets spoken and falls back to title when
	/// empty.
	/// </summary>
	protected string title = string.Empty;
	protected string rawTitle = string.Empty;
	
	protected GUIStyle headerStyle;
	protected GUIStyle contentStyle;
	protected GUIStyle footerStyle;
	
	/// <summary>
	/// Recomputed on each draw; GetContentSizeOffset reads the values from the most recent one.
	/// </summary>
	protected Rect headerRect;
	protected Rect contentRect;
	protected Rect footerRect;
	
	protected float minimumHeaderWidth;
	
	/// <summary>
	/// True from a Fire1 press over the title until the release, or until a drag starts.
	/// </summary>
	protected bool titleClicked;
	protected Rect titleRect;
	protected Rect closeRect;
	
	protected virtual GUIStyle GetCurrentWindowStyle()
	{
		// A missing skin or an unmatched windowType yields GUIStyle.none.
		GUIStyle st = GUIStyle.none;
		GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
		if(currentSkin) {
			switch(windowType)
			{
			case WindowType.Header:
				st = currentSkin.GetStyle("Window With Header");
				break;
			case WindowType.HeaderAndFooter:
				st = currentSkin.GetStyle("Window With Header And Footer");
				break;
			case WindowType.Quiz:
				st = currentSkin.GetStyle("Window Quiz");
				break;
			}
		}
		return st;
	}
	
	protected virtual GUIStyle GetCurrentContentStyle()
	{
		GUIStyle st = GUIStyle.none;
		GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
		if(currentSkin) {
			switch(windowType)
			{
			case WindowType.Header:
				st = currentSkin.GetStyle("Window Content");
				break;
			case WindowType.HeaderAndFooter:
				st = currentSkin.GetStyle("Window Content With Footer");
				break;
			case WindowType.Quiz:
				st = currentSkin.GetStyle("Window Content Quiz");
				break;
			}
		}
		return st;
	}
	
	protected virtual GUIStyle GetCurrentFooterStyle()
	{
		// Header windows have no footer, so they get GUIStyle.none.
		GUIStyle st = GUIStyle.none;
		GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
		if(currentSkin) {
			switch(windowType)
			{
			case WindowType.HeaderAndFooter:
				st = currentSkin.GetStyle("Window Footer");
				break;
			case WindowType.Quiz:
				st = currentSkin.GetStyle("Window Footer Quiz");
				break;
			}
		}
		return st;
	}
	
	protected virtual GUIStyle GetCurrentIconStyle(bool isRTL)
	{
		GUIStyle st = GUIStyle.none;
		GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
		if(currentSkin) {
			switch(iconType)
			{
			case WindowIconType.Quiz:
				st = currentSkin.GetStyle("Window Icon Quiz");
				break;
			case WindowIconType.OtherGame:
				st = currentSkin.GetStyle("Window Icon OtherGame");
				break;
			case WindowIconType.TextGame:
				st = currentSkin.GetStyle("Window Icon TextGame");
				break;
			case WindowIconType.Eye:
				st = currentSkin.GetStyle("Window Icon Eye");
				break;
			case WindowIconType.Custom:
				// Only the Custom type differs by direction; the skin icons are the same in both.
				st = !isRTL ? customIconStyle.LeftToRight : customIconStyle.RightToLeft;
				break;
			}
		}
		return st;
	}
	
	protected virtual void ResizeToContentSize(int newContentWidth, int newContentHeight) {
		Vector2 windowOffset = GetContentSizeOffset();
		
		// For example a 300 by 200 content size with an offset of (20, 90) asks for 320 by 290;
		// SetSize is skipped when the size is already the same.
		int newWidth = (int) (newContentWidth + windowOffset.x);
		int newHeight = (int) (newContentHeight + windowOffset.y);
		
		if(width != newWidth || height != newHeight) SetSize(newWidth, newHeight);
	}
	
	/// <summary>
	/// Width adds the content's horizontal padding. Height adds the header rect height and padding,
	/// the content's vertical padding, and for footer types the footer rect height and padding.
	/// With a 30 high header, 5 and 5 header padding, 10 and 10 content padding and no footer, the
	/// result is (20, 60). The rects come from the last draw, so the result is right only after
	/// one.
	/// </summary>
	protected virtual Vector2 GetContentSizeOffset() {
		Vector2 windowOffset = Vector2.zero;
		
		GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
		if(currentSkin) {
			// Add user spacing to size
			GUIStyle headerStyle = currentSkin.GetStyle("Window Header");
			GUIStyle contentStyle = GetCurrentContentStyle();
			
			windowOffset.x = contentStyle.padding.left + contentStyle.padding.right;
			
			switch(windowType)
			{
			case WindowType.HeaderAndFooter:
				// This writes the shared footerStyle field, which OnGUI refreshes on the next
				// draw.
				footerStyle = currentSkin.GetStyle("Window Footer");
				windowOffset.y = footerRect.height + footerStyle.padding.top + footerStyle.padding.bottom;
				break;
			case WindowType.Quiz:
				footerStyle = currentSkin.GetStyle("Window Footer Quiz");
				windowOffset.y = footerRect.height + footerStyle.padding.top + footerStyle.padding.bottom;
				break;
			}
			
			windowOffset.y += headerRect.height + headerStyle.padding.top + headerStyle.padding.bottom;
			windowOffset.y += contentStyle.padding.top + contentStyle.padding.bottom;
		}
		
		return windowOffset;
	}
	
	public override void Update() {
		base.Update();
		
		if(kGlobals.windowsVisible) {
			// A title click counts only when both the press and the release happen over the title.
			if(!titleClicked &&
			    Input.GetButtonDown("Fire1") &&
			    IsMouseOverTitle())
			{
				titleClicked = true;
			}
			
			if(titleClicked &&
				Input.GetButtonUp("Fire1")) 
			{
				if(IsMouseOverTitle()) {
					// Copies title into rawTitle the first time it is spoken while rawTitle is
					// empty, so later title changes made without SetTitle with two arguments are
					// not picked up.
					if(kUtils.StringEmpty(rawTitle)) rawTitle = title;
					k.textToSpeech.GetSpeechByType(rawTitle, "WindowTitle");
				}
				titleClicked = false;
			}
			
			// Starting a drag cancels the pending title click.
			if(titleClicked && isDragged)
			{
				titleClicked = false;
			}
		}
	}
	
	public virtual bool IsMouseOverTitle() {
		return windowRect !=null && 
				titleRect != null &&
				headerStyle != null &&
				new Rect(windowRect.x + titleRect.x + headerStyle.padding.left, windowRect.y + titleRect.y, titleRect.width, titleRect.height).Contains(kUtils.ReverseY(Input.mousePosition)) &&
				enabled;
	}
	
	public virtual void OnGUI()
	{
	    // Draws nothing while windows are globally hidden.
	    if(initialized && kGlobals.windowsVisible && k.service.UsingOnGUI()) {
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = depth;
			
			float oldAlpha = currentAlpha;
			Color oldGUIColor = GUI.color;
			oldGUIColor.a = oldAlpha;
			GUI.color = oldGUIColor;
			GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, pivotPoint);
			
			StickToScreen();
			
			// These cached styles are read by WindowFunc, the GUIDraw methods and
			// IsMouseOverTitle.
			headerStyle = GUI.skin.GetStyle("Window Header");
			contentStyle = GetCurrentContentStyle();
			footerStyle = GetCurrentFooterStyle();
			
			windowRect = GUI.Window(internalId, windowRect, WindowFunc, string.Empty, GetCurrentWindowStyle());
			
			KeepOnScreen();
			
			if(Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint) {
				if (windowRect.Contains(Event.current.mousePosition)) {
					Event.current.Use();	
				}
			}
			
			float newAlpha = 1.0f;
			Color newGUIColor = GUI.color;
			newGUIColor.a = newAlpha;
			GUI.color = newGUIColor;
		}
	}
	
	protected virtual void WindowFunc(int windowID) {
		bool isRTL = kService.data.IsRightToLeft();
		
		// keep opacity on windows
		float oldAlpha = currentAlpha;
		Color oldGUIColor = GUI.color;
		oldGUIColor.a = oldAlpha;
		GUI.color = oldGUIColor;
		
		if(isDragged && !IsMouseOverWindow()) {
			isDragged = false;
			kService.input.SetGUIDragging(false);
		}
		if(isDragged) SetMoved(true);
				
		// The footer is drawn before the content because GUIDrawContent sizes the content from
		// footerRect.y.
		GUIDrawHeader(isRTL, Event.current);
		if(windowType == WindowType.HeaderAndFooter || windowType == WindowType.Quiz) {
			GUIDrawFooter(isRTL, Event.current);
		}
		GUIDrawContent(isRTL, Event.current);
		
		if(draggable && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint) {
			// Only the header strip, fixedHeight high, starts a window drag.
			Rect localClickRect = new Rect(0, 0, windowRect.width, headerStyle.fixedHeight);	
			isDragged = Event.current.type == EventType.MouseDown;
			kService.input.SetGUIDragging(isDragged);
			GUI.DragWindow(localClickRect);
		}
	}

	protected virtual void GUIDrawHeader(bool isRTL, Event @event) {
		// The header sits inside its padding. For a 400 wide window with 10 and 10 side padding, 5
		// and 5 vertical padding and fixedHeight 40, this gives Rect(10, 5, 380, 30).
		headerRect = new Rect(headerStyle.padding.left, headerStyle.padding.top, windowRect.width - headerStyle.padding.left - headerStyle.padding.right, headerStyle.fixedHeight - headerStyle.padding.top - headerStyle.padding.bottom);
		GUILayout.BeginArea(headerRect);
		Header(new Rect(0, 0, headerRect.width, headerRect.height), isRTL, @event);
		GUILayout.EndArea();
	}
	
	protected virtual void GUIDrawContent(bool isRTL, Event @event) {	
		// With a footer, the content ends above footerRect.y; without one, it fills the window
		// below the header. For example a 300 high window with a 40 high header and 10 and 10
		// content padding gives 300 - 40 - 20 = 240.
		contentRect = new Rect(contentStyle.padding.left, headerRect.height + contentStyle.padding.top, windowRect.width - contentStyle.padding.left - contentStyle.padding.right, windowType == WindowType.HeaderAndFooter || windowType == WindowType.Quiz ? footerRect.y - headerRect.height - contentStyle.padding.top - contentStyle.padding.bottom : windowRect.height - headerStyle.fixedHeight - contentStyle.padding.top - contentStyle.padding.bottom);
		GUILayout.BeginArea(contentRect);
		Content(new Rect(0, 0, contentRect.width, contentRect.height), isRTL, @event);
		GUILayout.EndArea();
	}
	
	protected virtual void GUIDrawFooter(bool isRTL, Event @event) {
		// For a 300 high window with footer fixedHeight 50 and 5 and 5 vertical padding, y = 300 -
		// 5 - 50 + 5 = 250 and the height is 45.
		footerRect = new Rect(footerStyle.padding.left, windowRect.height - footerStyle.padding.bottom - footerStyle.fixedHeight + footerStyle.padding.top, windowRect.width - footerStyle.padding.left - footerStyle.padding.right, footerStyle.fixedHeight - footerStyle.padding.top);
		GUILayout.BeginArea(footerRect);
		Footer(new Rect(0, 0, footerRect.width, footerRect.height), isRTL, @event);
		GUILayout.EndArea();
	}
	
	protected virtual void UpdateMinimumHeaderWidth(Rect rect, bool isRTL, Event @event) {
		// Adds up the space the title needs alongside the icon and close button. When there is no
		// icon or no close button, the title's margin on that side is added instead. The result is
		// widened by the difference between the window width and the header rect width.
		minimumHeaderWidth = 0f;
		float iconWidth = 0f;
		float closeWidth = 0f;
		
		GUIStyle currentIconStyle = GetCurrentIconStyle(isRTL);
		GUIStyle closeStyle = GUI.skin.GetStyle("Window Close Button");
		
		if(closable) {
			closeWidth = closeStyle.fixedWidth + closeStyle.margin.left + closeStyle.margin.right;
		}
		
		if(iconType != WindowIconType.None) {
			iconWidth = currentIconStyle.fixedWidth + currentIconStyle.margin.left + currentIconStyle.margin.right;
		}
		
		GUIStyle titleStyle = GUI.skin.GetStyle("Window Title Label");
		Vector2 titleSize = titleStyle.CalcSize(new GUIContent(title));
		
		minimumHeaderWidth += titleSize.x;
		if(iconType == WindowIconType.None) minimumHeaderWidth += !isRTL ? titleStyle.margin.left : titleStyle.margin.right;
		if(!closable) minimumHeaderWidth += !isRTL ? titleStyle.margin.right : titleStyle.margin.left;
		
		if(titleAlign == WindowTitleAlign.Side) {
			minimumHeaderWidth += iconWidth;
			minimumHeaderWidth += closeWidth;
		}
		else {
			// Centred titles reserve twice the wider of the icon and close widths, so there is
			// equal room on both sides. For example icon 30 and close 24 add 60.
			minimumHeaderWidth += Mathf.Max(iconWidth, closeWidth) * 2;	
		}
		
		minimumHeaderWidth += width - rect.width;
	}
	
	protected virtual void Header(Rect rect, bool isRTL, Event @event) {
		
		UpdateMinimumHeaderWidth(rect, isRTL, @event);
		
		GUIStyle closeStyle = GUI.skin.GetStyle("Window Close Button");
		if(closable) {
			// The close button sits at the right edge left to right and at the left edge right to
			// left; a click calls Hide(true, true).
			closeRect = new Rect(!isRTL ? (rect.width - closeStyle.fixedWidth - closeStyle.margin.right) : closeStyle.margin.left, closeStyle.margin.top, closeStyle.fixedWidth, closeStyle.fixedHeight);
			if(GUI.Button(closeRect, string.Empty, closeStyle)) {
				Hide(true, true);
			}
		}
		
		Rect iconRect;
		GUIStyle currentIconStyle = GetCurrentIconStyle(isRTL);
		// The size comes from the style with empty content, so it reflects the style's fixed size
		// or padding.
		Vector2 iconSize = currentIconStyle.CalcSize(new GUIContent(string.Empty));
		if(iconType != WindowIconType.None) {
			float left;
			if(isRTL) left = rect.width - currentIconStyle.margin.right - iconSize.x; else left = currentIconStyle.margin.left;
			iconRect = new Rect(left, currentIconStyle.margin.top, iconSize.x, iconSize.y);
			GUI.Box(iconRect, string.Empty, currentIconStyle);
		}
		
		GUIStyle titleStyle = GUI.skin.GetStyle("Window Title Label");
		Vector2 titleSize = titleStyle.CalcSize(new GUIContent(title));
		switch(titleAlign) {
		case WindowTitleAlign.Side:
			// Left to right, the title follows the icon; right to left, it is placed leftward from
			// the icon at the right edge. Without an icon it sits against the title margin.
			if(iconType != WindowIconType.None) titleRect = new Rect(!isRTL ? (currentIconStyle.margin.left + iconSize.x + currentIconStyle.margin.right) : (rect.width - currentIconStyle.margin.right - iconSize.x - currentIconStyle.margin.left - titleSize.x), titleStyle.margin.top, titleSize.x, titleSize.y); else titleRect = new Rect(!isRTL ? (titleStyle.margin.left) : (rect.width - titleStyle.margin.right - titleSize.x), titleStyle.margin.top, titleSize.x, titleSize.y);
			GUI.Label(titleRect, title, titleStyle);
			break;
		case WindowTitleAlign.Center:
			// The centred title is pushed right past the icon and close widths, so it is truly
			// centred only when there is room. Width 400 and title 100 give max(icon width, 150) =
			// 150. This case ignores isRTL.
			int left = titleStyle.margin.left;
			int right = left;
			if(iconType != WindowIconType.None) left = (int)(currentIconStyle.fixedWidth + currentIconStyle.margin.left + currentIconStyle.margin.right);
			if(closable) left = (int)Mathf.Max(left, closeStyle.fixedWidth + closeStyle.margin.left + closeStyle.margin.right);
			left = (int)Mathf.Max(left, rect.width * 0.5f - titleSize.x * 0.5f);
			titleRect = new Rect(left, titleStyle.margin.top, titleSize.x, titleSize.y);
			GUI.Label(titleRect, title, titleStyle);
			break;
		}
	}
	
	protected virtual void Content(Rect rect, bool isRTL, Event @event) {}
	
	protected virtual void Footer(Rect rect, bool isRTL, Event @event) {}
	
	public virtual void SetClosable(object[] @params) {
		// params[0] must hold a boxed bool; the cast throws otherwise.
		bool _closable = (bool) @params[0];
		SetClosable(_closable);
	}
	
	public virtual void SetClosable(bool _closable) {
		closable = _closable;
	}
	
	public virtual void SetTitle(string _title) {
		// Also forwards the title to guiHierarchyWindow when one is set.
		title = _title;
		if(guiHierarchyWindow) {
			guiHierarchyWindow.SetTitle(title);	
		}
	}
	
	public virtual void SetTitle(string _title, string _rawTitle) {
		title = _title;
		rawTitle = _rawTitle;
		if(guiHierarchyWindow) {
			guiHierarchyWindow.SetTitle(title, rawTitle);	
		}
	}
	
	public virtual void SetRawTitle(string _rawTitle) {
		// Unlike SetTitle, this does not forward anything to guiHierarchyWindow.
		rawTitle = _rawTitle;
	}
	
	public virtual string GetTitle() {
		return title;
	}
	
	public virtual string GetRawTitle() {
		return rawTitle;
	}
	
	public override void Main() {}
}
