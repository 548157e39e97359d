using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the OnGUI pages (help, info, related, settings, export): a full-height panel that slides
/// in from the screen's edge (the left one in right-to-left mode) with a title and a scrolling
/// content drawn by the subclass's Content. currentPositionX is the offset from the open place:
/// 0 when opened, the page width when closed.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Page")]
public class kPage : kGUIBase {
	public string id = string.Empty;
	public PageStyle style = PageStyle.Dark;
	public float speed = 2f;
	[HideInInspector]
	public GUITextData title;
	protected PageState pageState = PageState.Closed;
	protected bool guiUpdated;
	protected bool isScrolling;
	protected bool canScroll = true;
	protected bool isMouseOverSlider;
	/// <summary>The page width; -1 keeps the width of the skin's page style.</summary>
	protected int defaultWidth = -1;
	protected float currentPositionX;
	/// <summary>contentScrollRect: the whole scrolled content; contentEntireRect: the visible view.</summary>
	protected Rect contentScrollRect = kConstants.NULLRECT;
	protected Rect contentEntireRect = kConstants.NULLRECT;
	protected Rect pageRect = kConstants.NULLRECT;
	protected Rect titleRect = kConstants.NULLRECT;
	protected Vector2 scrollPosition = Vector2.zero;
	private float fromPositionX;
	private float toPositionX;
	private float smoothTime;
	private Vector2 lastDragPosition;

	public virtual void Awake() {
		title = new GUITextData();
	}

	public override void Initialize() {
		base.Initialize();
		UpdateRects();
		currentPositionX = GetPageWidth();
		pageState = PageState.Closed;
		EndInitialization();
	}

	public virtual void Update() {
		if (pageState == PageState.Opening || pageState == PageState.Closing) {
			smoothTime += Time.deltaTime * speed;
			currentPositionX = Mathf.Lerp(fromPositionX, toPositionX, Mathf.SmoothStep(0, 1, smoothTime));
			// Without OnGUI nothing is drawn, so the slide ends at once.
			if (Mathf.Abs(currentPositionX - toPositionX) < 0.5f || !k.service.UsingOnGUI()) {
				currentPositionX = toPositionX;
				pageState = (pageState == PageState.Opening) ? PageState.Opened : PageState.Closed;
			}
		}
	}

	public virtual void OnDisable() {
		isScrolling = false;
	}

	public virtual string GetId() {
		return id;
	}

	/// <summary>Slides the page in; the coroutine ends when the page is open.</summary>
	public virtual IEnumerator Show() {
		enabled = true;
		if (pageState != PageState.Opened && pageState != PageState.Opening) {
			UpdateRects();
			StartSlide(PageState.Opening, 0);
		}
		while (pageState == PageState.Opening) yield return null;
	}

	public virtual void ShowImmediate() {
		enabled = true;
		UpdateRects();
		currentPositionX = 0;
		pageState = PageState.Opened;
	}

	public virtual void Hide() {
		if (pageState != PageState.Closed && pageState != PageState.Closing) StartSlide(PageState.Closing, GetPageWidth());
		isScrolling = false;
	}

	public virtual void HideImmediate() {
		currentPositionX = GetPageWidth();
		pageState = PageState.Closed;
		isScrolling = false;
	}

	public virtual bool IsMouseOverPage() {
		return pageState != PageState.Closed && pageRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
	}

	public virtual bool IsTouchOverPage() {
		if (pageState == PageState.Closed) return false;
		for (int i = 0; i < Input.touchCount; i++) {
			Vector2 position = Input.GetTouch(i).position;
			if (pageRect.Contains(new Vector2(position.x, Screen.height - position.y))) return true;
		}
		return false;
	}

	public override bool IsMouseOver() {
		return IsMouseOverPage();
	}

	public override bool IsTouchOver() {
		return IsTouchOverPage();
	}

	/// <summary>The title from the language's service data ("&lt;id&gt;/title"), or the id; converted for display in a right-to-left language.</summary>
	public virtual string GetPageTitle() {
		string path = id + "/title";
		if (kData.language != null && kJson.JsonContainsKey(kData.language.service, path)) {
			string text = kJson.JsonToString(kJson.JsonGetData(kData.language.service, path));
			return k.data.IsRightToLeft() ? kConverter.TextToRTL(text) : text;
		}
		return id;
	}

	/// <summary>"Page Dark" or "Page Light": the page style, and the prefix of its Title and Content styles.</summary>
	public virtual string GetPageStylePrefix() {
		return "Page " + style.ToString();
	}

	public virtual GUIStyle GetPageStyle() {
		GUISkin guiSkin = kService.skinManager.GetCurrentGUISkin();
		GUIStyle pageStyle = new GUIStyle(guiSkin.GetStyle(GetPageStylePrefix()));
		if (defaultWidth > -1) pageStyle.fixedWidth = defaultWidth;
		return pageStyle;
	}

	protected virtual int GetPageWidth() {
		int width = defaultWidth;
		if (width < 0) {
			GUISkin guiSkin = kService.skinManager != null ? kService.skinManager.GetCurrentGUISkin() : null;
			if (guiSkin) width = (int)guiSkin.GetStyle(GetPageStylePrefix()).fixedWidth;
		}
		// A style without a fixed width takes a third of the screen.
		if (width <= 0) width = Screen.width / 3;
		return Mathf.Min(width, Screen.width);
	}

	/// <summary>The width left for the content inside the page and content paddings.</summary>
	public virtual int GetContentMaxWidth() {
		int width = GetPageWidth();
		GUISkin guiSkin = kService.skinManager.GetCurrentGUISkin();
		if (guiSkin) {
			GUIStyle pageStyle = guiSkin.GetStyle(GetPageStylePrefix());
			GUIStyle contentStyle = guiSkin.GetStyle(GetPageStylePrefix() + " Content");
			width -= pageStyle.padding.left + pageStyle.padding.right + contentStyle.padding.left + contentStyle.padding.right + contentStyle.margin.left + contentStyle.margin.right;
			width -= (int)guiSkin.verticalScrollbar.fixedWidth;
		}
		return Mathf.Max(width, 0);
	}

	public virtual void ResetScrollPosition() {
		scrollPosition = Vector2.zero;
	}

	/// <summary>Places the page: full screen height, at the right edge (left in right-to-left mode).</summary>
	public virtual void UpdateRects() {
		PlacePage();
	}

	/// <summary>The page's rect at its slide position; the rects that the content measured stay.</summary>
	private void PlacePage() {
		int width = GetPageWidth();
		// A closed or closing page stays fully off screen at the new width.
		if (pageState == PageState.Closed) currentPositionX = width;
		if (pageState == PageState.Closing) toPositionX = width;
		float x = (k.data != null && k.data.IsRightToLeft()) ? -currentPositionX : Screen.width - width + currentPositionX;
		// A new size lays the content out anew, so the rects measured before are stale.
		if (pageRect.width != width || pageRect.height != Screen.height) guiUpdated = false;
		pageRect = new Rect(x, 0, width, Screen.height);
	}

	public virtual void OnGUI() {
		if (!initialized || pageState == PageState.Closed || !k.service.UsingOnGUI()) return;
		GUISkin guiSkin = kService.skinManager.GetCurrentGUISkin();
		if (!guiSkin) return;
		GUI.skin = guiSkin;
		bool isRTL = k.data.IsRightToLeft();
		Event @event = Event.current;
		PlacePage();
		GUIStyle titleStyle = guiSkin.GetStyle(GetPageStylePrefix() + " Title");
		GUIStyle contentStyle = guiSkin.GetStyle(GetPageStylePrefix() + " Content");
		GUILayout.BeginArea(pageRect, GetPageStyle());
		GUILayout.Label(title != null ? title.GetText() : string.Empty, titleStyle);
		if (@event.type == EventType.Repaint) titleRect = GUILayoutUtility.GetLastRect();
		GUILayout.EndArea();
		float top = titleRect != kConstants.NULLRECT ? titleRect.yMax : titleStyle.fixedHeight;
		contentEntireRect = new Rect(pageRect.x, pageRect.y + top, pageRect.width, pageRect.height - top);
		Rect viewRect = new Rect(0, 0, contentEntireRect.width - guiSkin.verticalScrollbar.fixedWidth, Mathf.Max(contentScrollRect.height, contentEntireRect.height));
		canScroll = true;
		scrollPosition = GUI.BeginScrollView(contentEntireRect, scrollPosition, viewRect, GUIStyle.none, guiSkin.verticalScrollbar);
		GUILayout.BeginArea(new Rect(0, 0, viewRect.width, 100000));
		GUILayout.BeginVertical(contentStyle);
		Content(isRTL, @event);
		GUILayout.EndVertical();
		if (@event.type == EventType.Repaint) {
			contentScrollRect = GUILayoutUtility.GetLastRect();
			guiUpdated = true;
		}
		GUILayout.EndArea();
		GUI.EndScrollView();
		DragScroll(@event);
	}

	/// <summary>Drawn inside the scroll view by the subclasses; the base draws nothing.</summary>
	protected virtual void Content(bool isRTL, Event @event) {
	}

	/// <summary>Reads the page's texts from the language data; the base page has none.</summary>
	public virtual void UpdateTexts() {
	}

	public virtual void UpdateTexts(SettingsGroupStruct group) {
	}

	public virtual void UpdateTexts(SettingStruct setting) {
	}

	public virtual void OnSkinChanged(object[] @params) {
		guiUpdated = false;
		UpdateRects();
		contentScrollRect = kConstants.NULLRECT;
		titleRect = kConstants.NULLRECT;
	}

	public virtual void OnLanguageChanged(object[] @params) {
		if (title != null && initialized) title.SetText(GetPageTitle());
		if (initialized) UpdateTexts();
		ResetScrollPosition();
		UpdateRects();
	}

	private void StartSlide(PageState state, float to) {
		pageState = state;
		fromPositionX = currentPositionX;
		toPositionX = to;
		smoothTime = 0;
	}

	/// <summary>A drag inside the content scrolls it, unless the content took the input (canScroll false).</summary>
	private void DragScroll(Event @event) {
		if (@event.type == EventType.MouseDown && contentEntireRect.Contains(@event.mousePosition)) {
			lastDragPosition = @event.mousePosition;
		} else if (@event.type == EventType.MouseDrag && canScroll && !isMouseOverSlider && contentEntireRect.Contains(@event.mousePosition)) {
			scrollPosition.y -= @event.mousePosition.y - lastDragPosition.y;
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, contentScrollRect.height - contentEntireRect.height));
			lastDragPosition = @event.mousePosition;
			isScrolling = true;
		} else if (@event.type == EventType.MouseUp) {
			isScrolling = false;
			isMouseOverSlider = false;
		}
	}
}
