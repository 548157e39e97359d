/*
 * Draws a screen-wide tool bar at the top of the screen with Unity's immediate-mode GUI and slides
 * it in and out by animating its visible height. Show, Hide and Change set a start height, a
 * target height and a ToolBarState. Update advances the slide each frame and settles the state,
 * and a finished Changing close reopens through Show. OnGUI lays out the title area (exit icon,
 * bundle history arrows, title label) and the tool buttons, mirrored for right-to-left text, and
 * raises events for clicks and slider moves. Initialize must run first, or OnGUI and
 * RefreshButtons do nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

//'/Teltatix Assets NG/Service/Service/ToolBar
[AddComponentMenu("Teltatix Assets NG/Service/Service/ToolBar")]
[Serializable]
public class kToolBar : kAsset
{
	/// <summary>
	/// Chooses what GetDefaultTitleText returns: the language title, the current control button's
	/// label, or both joined around the separator.
	/// </summary>
	public TitleShowElements showTitleElements;

	/// <summary>
	/// Scales Time.deltaTime when smoothTime advances, so at 1 a slide takes about one second.
	/// </summary>
	public float speed;
	
	/// <summary>
	/// Points at the shared GUITextData once SetTitleText runs; its raw text is the source and its
	/// display text is what the label draws.
	/// </summary>
	private GUITextData title;
	
	/// <summary>
	/// Opening, Closing and Changing are the moving states that Update animates; None lasts until
	/// Initialize sets Closed.
	/// </summary>
	private ToolBarState barState;
	
	/// <summary>
	/// Progress of the current slide, reset to 0 by Show, Hide and Change; SmoothStep clamps it, so
	/// values above 1 just hold the target.
	/// </summary>
	private float smoothTime;
	
	/// <summary>
	/// Placed by OnGUI and used by the mouse and touch hit tests.
	/// </summary>
	private Rect barRect;
	
	private Rect titleRect;
	
	private Rect buttonsRect;
	
	/// <summary>
	/// Width of the visible tool buttons as measured in the last OnGUI; -1 until then, which forces
	/// the button styles to load.
	/// </summary>
	private float buttonsWidth;
	
	private GUIStyle toolbuttonStyle;
	
	private GUIStyle toolbuttonsStyle;
	
	private GUIStyle sliderStyle;

	/// <summary>
	/// These three heights count the visible part of the bar in pixels: 0 is hidden and the "Tool
	/// Bar" style's fixedHeight is fully shown.
	/// </summary>
	private float fromPositionY;

	private float toPositionY;
	
	private float currentPositionY;

	/// <summary>
	/// lastRTL and lastSkin stay frozen while the bar is Closing or Changing, so a language or skin
	/// switch does not redraw the bar in mid-slide.
	/// </summary>
	private bool lastRTL;
	
	private GUISkin lastSkin;
	
	/// <summary>
	/// Set on a left MouseDown over a button; a click fires only if MouseUp lands on the same
	/// button.
	/// </summary>
	private ToolButtonStruct clickedButton;
	
	/// <summary>
	/// Cleared at the start of each OnGUI, so at most one change event is raised per GUI event.
	/// </summary>
	private bool guiChangeHandled;
	
	/// <summary>
	/// When true, the title icon uses the "Exit" style if the skin has one, and pressing it starts
	/// the quit request.
	/// </summary>
	private bool exitIconVisible;

	private GUISkin skin;

	private GUIStyle exitButtonStyle;

	private GUIStyle barStyle;

	private ToolButtonStruct[] buttons;

	private Texture2D iconEnabled;

	private Texture2D iconDisabled;

	private GUIStyle labelStyle;

	private GUIStyle iconStyle;

	private GUIStyle backButtonStyle;

	private GUIStyle backButtonInactiveStyle;

	private GUIStyle forwardButtonStyle;

	private GUIStyle forwardButtonInactiveStyle;

	private GUISkin currentSkin;

	private string titleText;

	private string buttonText;

	private GUIStyle titleStyle;

	private float iOSStatusBarHeight;

	private bool isIpad;

	private float oldStatusBarValue;

	private ScreenOrientation lastScreenOrientation;

	/// <summary>
	/// bundleHistoryId indexes a history of bundleHistoryLength entries; the arrows are drawn only
	/// when hasBundleHistory is true.
	/// </summary>
	private bool hasBundleHistory;

	private int bundleHistoryLength;

	private int bundleHistoryId;

	public kToolBar()
	{
		showTitleElements = TitleShowElements.TitleOnly;
		speed = 1f;
		title = new GUITextData();
		barState = ToolBarState.None;
		barRect = kConstants.NULLRECT;
		titleRect = kConstants.NULLRECT;
		buttonsRect = kConstants.NULLRECT;
		buttonsWidth = -1;
	}

	public virtual void Awake()
	{
		// Sends a request to the render player at startup; the component starts disabled, and Show
		// enables it.
		k.service.SendMessageToRenderPlayer("RequestForBundleHistory");
		if (SystemInfo.deviceModel.Contains("iPad"))
		{
			isIpad = true;
		}
		lastScreenOrientation = Screen.orientation;
		SetEnabled(false);
		exitIconVisible = false;
		exitIconVisible = true;
	}

	/// <summary>
	/// Picks a fixed height from a few exact screen widths; any other width gets 40.
	/// </summary>
	public virtual void CalculateStatusBarHeight()
	{
		if (Screen.width == 1920 || Screen.width == 1080)
		{
			iOSStatusBarHeight = 52.173912f;
		}
		else if (Screen.width == 2208 || Screen.width == 1242)
		{
			iOSStatusBarHeight = 60;
		}
		else
		{
			iOSStatusBarHeight = 40;
		}
	}

	public virtual void SetExitIconVisible(bool _exitIconVisible)
	{
		exitIconVisible = _exitIconVisible;
	}

	public virtual void Update()
	{
		// Opened, Closed and None leave the position alone.
		if (barState == ToolBarState.Opening || barState == ToolBarState.Closing || barState == ToolBarState.Changing)
		{
			smoothTime += Time.deltaTime * speed;
			// Example: at speed 1, 0.5 s into opening a 60-pixel bar, SmoothStep gives 0.5, so the
			// visible height is 30.
			currentPositionY = Mathf.Lerp(fromPositionY, toPositionY, Mathf.SmoothStep(0, 1, smoothTime));
			// Snaps to the target within 0.01 pixels, or at once when the OnGUI path is off, since
			// nothing is drawn to animate.
			if (Mathf.Abs(currentPositionY - toPositionY) < 0.01f || k.service.UsingOnGUI() == false)
			{
				currentPositionY = toPositionY;
				if (barState == ToolBarState.Opening)
				{
					barState = ToolBarState.Opened;
					// Button rects are recalculated at the final, fully open position.
					kService.toolButtons.UpdateRects();
				}
				else
				{
					if (barState == ToolBarState.Closing)
                    {
						barState = ToolBarState.Closed;
						// Disabling here also raises the tool bar hide event.
						HideImmediate();
					}
					else
					{
						if (barState == ToolBarState.Changing)
                        {
							// Setting Closed first matters, because Show refuses to start while
							// the state is Changing.
							barState = ToolBarState.Closed;
							StartCoroutine(Show());
						}
					}
				}
			}
			// Re-reading the style each frame lets a skin change during opening retarget the final
			// height.
			barStyle = kService.skinManager.GetCurrentGUISkin().GetStyle("Tool Bar");
			if (barState == ToolBarState.Opening && barStyle != null)
			{
				toPositionY = barStyle.fixedHeight;
			}
		}
	}

	public override void Initialize()
	{
		base.Initialize();
		// The base call comes first and the guard makes the body run once; Closed is the state
		// Show accepts.
		if (!initialized)
		{
			kService.toolButtons.Initialize();
			currentPositionY = 0;
			barState = ToolBarState.Closed;
			initialized = true;
		}
	}

	/// <summary>
	/// A coroutine that must run through StartCoroutine. It does nothing without a current skin or
	/// while the bar is already Opening, Opened or Changing.
	/// </summary>
	public virtual IEnumerator Show()
	{
		currentSkin = k.skinManager.GetCurrentGUISkin();
		if (currentSkin && barState != ToolBarState.Opening && barState != ToolBarState.Opened && barState != ToolBarState.Changing)
		{
			barStyle = currentSkin.GetStyle("Tool Bar");
			fromPositionY = 0;
			toPositionY = barStyle.fixedHeight;
			currentPositionY = fromPositionY;
			smoothTime = 0;
			// The bar is enabled at height 0, fully above the screen, and stays there until the
			// state becomes Opening below.
			SetEnabled(true);
			if (k.service.UsingOnGUI())
			{
				yield return new WaitForSeconds(0.2f);
			}
			if (kService.control.automated.changeTitle)
			{
				// The title is rebuilt from current data only when automated title change is on;
				// otherwise the last set title stays.
				SetTitleText(GetDefaultTitleText(false), GetDefaultTitleText(true));
			}
			UpdateTitle();
			barState = ToolBarState.Opening;
			kService.events.DoToolBarShow();
		}
	}

	public virtual void Hide()
	{
		currentSkin = kService.skinManager.GetCurrentGUISkin();
		// Starts from the current height, so hiding during an opening slide reverses it smoothly;
		// the close ends in HideImmediate from Update.
		if (enabled && currentSkin && barState != ToolBarState.Closing && barState != ToolBarState.Closed && barState != ToolBarState.Changing)
		{
			fromPositionY = currentPositionY;
			toPositionY = 0;
			smoothTime = 0;
			barState = ToolBarState.Closing;
		}
	}

	public virtual void HideImmediate()
	{
		// Disabling triggers OnDisable, which resets heights, rects and state to Closed.
		SetEnabled(false);
		kService.events.DoToolBarHide();
	}

	public virtual void Change()
	{
		// Closes the bar like Hide, but Update then reopens it with Show. Because OnGUI keeps the
		// old skin and direction during Changing, the switch shows only after the reopen.
		if (enabled && barState != ToolBarState.Closing && barState != ToolBarState.Closed && barState != ToolBarState.Changing)
		{
			fromPositionY = currentPositionY;
			toPositionY = 0;
			smoothTime = 0;
			barState = ToolBarState.Changing;
		}
	}

	public virtual void SetTitleText(string _text, string _rawText)
	{
		// Only the raw text is stored; UpdateTitle derives the displayed text (right-to-left
		// conversion, ellipsis) from it, and the event receives the raw text.
		k.guiTextDataManager.toolBar.title.SetNewText(_rawText);
		title = k.guiTextDataManager.toolBar.title;
		UpdateTitle();
		k.events.DoTitleChanged(_rawText);
	}

	public virtual string GetTitleText()
	{
		// Rebuilds the title before reading it, so each call also raises the title changed event.
		SetTitleText(GetDefaultTitleText(false), GetDefaultTitleText(true));
		return title.GetText();
	}

	public virtual string GetTitleRawText()
	{
		return title.GetRawText();
	}

	public virtual Rect GetRect()
	{
		return barRect;
	}

	public virtual ToolBarState GetState()
	{
		return barState;
	}

	public virtual int GetVisibleHeight()
    {
		// Truncates, so a height of 29.8 during a slide reports 29.
		return (int)currentPositionY;
	}

	public virtual bool IsMouseOverBar()
	{
		bool flag = this.enabled;
		if (flag)
		{
			// The mouse position is converted with kUtils.ReverseY before the test against
			// barRect, which is in GUI coordinates.
			flag = barRect.Contains(kUtils.ReverseY(Input.mousePosition));
		}
		return flag;
	}

	public virtual bool IsTouchOverBar()
	{
		bool flag = this.enabled;
		if (flag)
		{
			flag = Input.touchCount > 0;
		}
		if (flag)
		{
			// Only the most recent touch is tested.
			flag = barRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
		}
		return flag;
	}

	public virtual string GetDefaultTitleText(bool isRaw)
	{
		string result = String.Empty;
		// These calls also overwrite the titleText and buttonText fields.
		titleText = ((!isRaw) ? GetCurrentTitleText() : GetCurrentTitleRawText());
		buttonText = ((!isRaw) ? GetCurrentButtonText() : GetCurrentButtonRawText());
		TitleShowElements titleShowElements = showTitleElements;
		if (titleShowElements == TitleShowElements.TitleOnly)
		{
			result = titleText;
		}
		else
		{
			if (titleShowElements == TitleShowElements.ButtonOnly)
			{
				result = buttonText;
			}
			else if (titleShowElements == TitleShowElements.TitleAndButton)
			{
				// Example: with title "Home" and button "Map", left-to-right gives "Home",
				// separator, "Map", and right-to-left display text puts "Map" first. Raw text
				// always puts the title first.
				if (isRaw || !kService.data.IsRightToLeft())
				{
					result = titleText + " " + kConstants.TITLE_TEXT_SEPARATOR + " " + buttonText;
				}
				else
				{
					result = buttonText + " " + kConstants.TITLE_TEXT_SEPARATOR + " " + titleText;
				}
			}
		}
		// Any values outside the three handled cases leave the result empty; newlines are removed
		// in every case.
		return kUtils.RemoveNewlines(result);
	}

	public virtual void RefreshButtons()
	{
		// Does nothing before Initialize; the screen resize and orientation handlers call it.
		if (initialized)
		{
			kService.toolButtons.UpdateRects();
			UpdateTitle();
		}
	}

	public virtual void SetBundleHistory(int _bundleHistoryLength, int _bundleHistoryId)
	{
		bundleHistoryLength = _bundleHistoryLength;
		bundleHistoryId = _bundleHistoryId;

		// Example: length 3 and id 0 shows the arrows with back inactive and forward active;
		// length 1 hides them.
		hasBundleHistory = _bundleHistoryLength > 1 ? true : false;
	}

	private string GetCurrentTitleText()
	{
		string text = kConstants.STRING_TRIPLE_DOTS;
		try
		{
			// Any exception, such as a missing "title" key, is logged and leaves the triple-dots
			// fallback.
			text = kJson.JsonToString(kData.language.dbinit["title"]);
			// Escaped "\n" sequences in the data become real newlines, which GetDefaultTitleText
			// later strips.
			text = text.Replace("\\n", "\n");
			if (k.data.IsRightToLeft())
			{
				text = kConverter.TextToRTL(text);
			}
		}
		catch (Exception _e)
		{
			UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
		}
		return text;
	}

	private string GetCurrentTitleRawText()
	{
		string text = kConstants.STRING_TRIPLE_DOTS;
		try
		{
			text = kJson.JsonToString(kData.language.dbinit["title"]);
			text = text.Replace("\\n", "\n");
		}
		catch (Exception _e)
		{
			UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
		}
		return text;
	}

	private string GetCurrentButtonText()
	{
		string text = kConstants.STRING_TRIPLE_DOTS;
		// Without a current control button the triple-dots text is kept.
		ControlButtonStruct currentButton = kService.controlButtons.GetCurrentButton();
		if (currentButton != null)
		{
			text = currentButton.label.GetText();
		}
		return text;
	}

	private string GetCurrentButtonRawText()
	{
		string text = kConstants.STRING_TRIPLE_DOTS;
		ControlButtonStruct currentButton = kService.controlButtons.GetCurrentButton();
		if (currentButton != null)
		{
			text = currentButton.label.GetRawText();
		}
		return text;
	}

	private void UpdateTitle()
	{
		// Styles and fitting are handled only on the OnGUI path.
		if (k.service.UsingOnGUI())
		{
			currentSkin = kService.skinManager.GetCurrentGUISkin();
			if (currentSkin)
			{
				titleStyle = new GUIStyle(currentSkin.GetStyle("Tool Bar Title"));
				labelStyle = currentSkin.GetStyle("Tool Bar Title Label");
				backButtonStyle = currentSkin.GetStyle("Tool Bar Button Back");
				backButtonInactiveStyle = currentSkin.GetStyle("Tool Bar Button Back Inactive");
				forwardButtonStyle = currentSkin.GetStyle("Tool Bar Button Forward");
				forwardButtonInactiveStyle = currentSkin.GetStyle("Tool Bar Button Forward Inactive");
				iconStyle = currentSkin.GetStyle("Tool Bar Title Icon");
				if (exitIconVisible && currentSkin.GetStyle("Tool Bar Title Icon Exit") != null)
				{
					iconStyle = currentSkin.GetStyle("Tool Bar Title Icon Exit");
				}

				// Full width of the title as the label would draw it, converted first for
				// right-to-left text.
				int num2 = (int)(labelStyle.CalcSize(new GUIContent((!k.data.IsRightToLeft()) ? title.GetRawText() : kConverter.TextToRTL(title.GetRawText())))).x;
				// Space the title area spends around the label: the icon width, the title padding
				// and the icon and label margins.
				int num3 = (int)((float)(iconStyle.fixedWidth + titleStyle.padding.left + titleStyle.padding.right + iconStyle.margin.left + iconStyle.margin.right + labelStyle.margin.left + labelStyle.margin.right));
				int num4 = num2 + num3;
				// Room left for the label after the chrome, the buttons and the history arrows
				// when shown. Example: screen 800, chrome 100, buttons 300, no history gives 400,
				// so a 450-pixel title is ellipsized to fit 400.
				int num5 = (int)((float)Screen.width - (float)num3 - buttonsWidth - ((!hasBundleHistory) ? 0 : (backButtonStyle.fixedWidth + backButtonStyle.margin.horizontal + forwardButtonStyle.fixedWidth + forwardButtonStyle.margin.horizontal)));
				bool flag = (float)num2 > (float)num5;
				if (flag)
				{
					num2 = num5;
					title.SetText(kUtils.EllipsizeString((!k.data.IsRightToLeft()) ? title.GetRawText() : kConverter.TextToRTL(title.GetRawText()), (float)num5, labelStyle));
				}
				else
				{
					title.SetText((!k.data.IsRightToLeft()) ? title.GetRawText() : kConverter.TextToRTL(title.GetRawText()));
				}
			}
		}
	}

	public virtual void OnGUI()
	{
		if (initialized)
		{
			if (k.service.UsingOnGUI())
			{
				guiChangeHandled = false;
				bool flag = kService.data.IsRightToLeft();
				skin = kService.skinManager.GetCurrentGUISkin();
				// Direction and skin are taken fresh only while the bar is not sliding closed.
				if (barState != ToolBarState.Closing && barState != ToolBarState.Changing)
				{
					lastRTL = flag;
					lastSkin = skin;
				}
				// Button styles are reloaded when the GUI skin differs from the one drawn with, or
				// before the first measure.
				if (GUI.skin != lastSkin || buttonsWidth == -1)
				{
					toolbuttonStyle = lastSkin.GetStyle("Tool Bar Button");
					sliderStyle = lastSkin.GetStyle("Tool Bar Slider");
					toolbuttonsStyle = new GUIStyle(lastSkin.GetStyle("Tool Bar Buttons"));
				}
				GUI.skin = lastSkin;
				GUI.depth = (int)kConstants.GUI_DEPTH_TOOLBAR;
				barStyle = GUI.skin.GetStyle("Tool Bar");
				// The top sits at currentPositionY minus the full height, so at 0 the bar is
				// entirely above the screen, and at full height its top is at 0.
				barRect = new Rect(0, (float)currentPositionY - (float)barStyle.fixedHeight, (float)Screen.width, (float)barStyle.fixedHeight);
				buttons = kToolButtons.buttons;
				float num = 0;
				bool flag2;
				int i = 0;
				ToolButtonStruct[] array = buttons;
				// Example: two visible plain buttons 40 wide with 4-pixel margins each side, plus
				// 10-pixel padding each side, total 116; a slider adds its own width and margins.
				for (int num2 = array.Length; i < num2; i++)
				{
					if (array[i].visible)
					{
						if (array[i].type == ToolButtonType.Slider)
						{
							num += sliderStyle.fixedWidth + sliderStyle.margin.left + sliderStyle.margin.right;
						}
						num += toolbuttonStyle.fixedWidth + toolbuttonStyle.margin.left + toolbuttonStyle.margin.right;
					}
				}
				num += toolbuttonsStyle.padding.left + toolbuttonsStyle.padding.right;
				// The title is refitted only when the buttons' width changes.
				if (buttonsWidth != num)
				{
					buttonsWidth = num;
					UpdateTitle();
				}
				GUILayout.BeginArea(barRect, barStyle);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				// In right-to-left mode the buttons come first, so they sit on the left and the
				// title on the right.
				if (lastRTL)
				{
					GUIDrawButtons(lastRTL, Event.current);
					GUIDrawTitle(lastRTL, Event.current);
				}
				else
				{
					GUIDrawTitle(lastRTL, Event.current);
					GUIDrawButtons(lastRTL, Event.current);
				}
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
				bool flag3 = Input.touchCount > 0;
				if (!flag3)
				{
					flag3 = Input.GetButton("Fire1");
				}
				if (!flag3)
				{
					flag3 = Input.GetButton("Fire2");
				}
				if (!flag3)
				{
					flag3 = Input.GetButton("Fire3");
				}
				flag2 = flag3;
				// While a touch or any Fire button is held, a non-layout, non-repaint event inside
				// the bar is marked used, so GUI code handling it afterwards sees it as consumed.
				if (((Event.current.type != EventType.Layout) && (Event.current.type != EventType.Repaint)) && barRect.Contains(Event.current.mousePosition))
				{
					if (flag2)
					{
						Event.current.Use();
					}
				}
			}
		}

	}

	public virtual bool HasBundleHistory()
	{
		return hasBundleHistory;
	}

	public virtual bool BundleHistoryBackAvailable()
	{
		return bundleHistoryId > 0;
	}

	public virtual bool BundleHistoryForwardAvailable()
	{
		// With a length of 0 or 1 and id 0 this is false, matching no history.
		return bundleHistoryId < bundleHistoryLength - 1;
	}

	private void GUIDrawTitle(bool isRTL, Event @event)
	{
		// Styles come from the skin being drawn with, while titleStyle comes from UpdateTitle.
		labelStyle = GUI.skin.GetStyle("Tool Bar Title Label");
		iconStyle = GUI.skin.GetStyle("Tool Bar Title Icon");
		if (exitIconVisible && GUI.skin.GetStyle("Tool Bar Title Icon Exit") != null)
		{
			iconStyle = GUI.skin.GetStyle("Tool Bar Title Icon Exit");
		}
		GUILayout.BeginVertical(string.Empty, titleStyle, new GUILayoutOption[0]);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		// The label's MaxWidth is its own measured width, so it does not stretch past the text.
		int num = (int)(labelStyle.CalcSize(new GUIContent(title.GetText()))).x;
		if (isRTL)
		{
			// Right-to-left order mirrors the other branch: space, label, forward, back, exit
			// icon.
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(title.GetText(), labelStyle, new GUILayoutOption[1] { GUILayout.MaxWidth((float)num) }))
            {
				// Pressing the title speaks the raw text, or the display text when the raw text is
				// empty.
				k.textToSpeech.GetSpeechByType((title.GetRawText() != string.Empty) ? title.GetRawText() : title.GetText(), "Title");
			}
			if (hasBundleHistory && k.service.HasRenderPlayer())
			{
				if (GUILayout.Button(string.Empty, !BundleHistoryForwardAvailable() ? forwardButtonInactiveStyle : forwardButtonStyle, new GUILayoutOption[0]))
				{
					// Bundle navigation is sent only after the scene has started.
					if (kGlobals.sceneStarted == true)
					{
						k.service.SendMessageToRenderPlayer("LoadNextBundle");
					}
				}
				if (GUILayout.Button(string.Empty, !BundleHistoryBackAvailable() ? backButtonInactiveStyle : backButtonStyle, new GUILayoutOption[0]))
				{
					if (kGlobals.sceneStarted == true)
					{
						k.service.SendMessageToRenderPlayer("LoadPreviousBundle");
					}
				}
			}
			// The icon is drawn whatever the flag, but only acts when exitIconVisible is true.
			if (GUILayout.Button(string.Empty, iconStyle, new GUILayoutOption[0]) && exitIconVisible)
				{
					k.service.SendMessageToRenderPlayer("ClearBundleUrlHistory");
					if (kService.fromMenu3D)
					{
						// When coming from the 3D menu, the quit action is set before the request
						// starts.
						k.service.quitAction = ServiceQuitAction.QuitDialogeAndEvent;
					}
					StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.ToolBarExitButton));
				}
		}
		else
		{
			if (GUILayout.Button(string.Empty, iconStyle, new GUILayoutOption[0]) && exitIconVisible)
			{
				k.service.SendMessageToRenderPlayer("ClearBundleUrlHistory");
				if (kService.fromMenu3D)
				{
					k.service.quitAction = ServiceQuitAction.QuitDialogeAndEvent;
				}
				StartCoroutine(k.service.ApplicationQuitRequest(ApplicationQuitEvent.ToolBarExitButton));
			}
			if (hasBundleHistory && k.service.HasRenderPlayer())
			{
				if (GUILayout.Button(string.Empty, bundleHistoryId <= 0 ? backButtonInactiveStyle : backButtonStyle, new GUILayoutOption[0]))
				{
					if (kGlobals.sceneStarted == true)
					{
						k.service.SendMessageToRenderPlayer("LoadPreviousBundle");
					}
				}

				if (GUILayout.Button(string.Empty, bundleHistoryId >= bundleHistoryLength - 1 ? forwardButtonInactiveStyle : forwardButtonStyle, new GUILayoutOption[0]))
				{
					if (kGlobals.sceneStarted == true)
					{
						k.service.SendMessageToRenderPlayer("LoadNextBundle");
					}
				}
			}
			if (GUILayout.Button(title.GetText(), labelStyle, new GUILayoutOption[1]
			{
					GUILayout.MaxWidth((float)num)
			}))
            {
				k.textToSpeech.GetSpeechByType((title.GetRawText() != string.Empty) ? title.GetRawText() : title.GetText(), "Title");
			}
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		if (@event.type == EventType.Repaint)
		{
			// Layout rects are valid only during Repaint, so the rect is captured then.
			titleRect = GUILayoutUtility.GetLastRect();
		}
	}

	private void GUIDrawButtons(bool isRTL, Event @event)
	{
		int i;
		// Only the sliders' changes count here, not a click on the title drawn before the buttons.
		GUI.changed = false;
		GUILayout.BeginVertical(string.Empty, toolbuttonsStyle, new GUILayoutOption[0]);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		if (isRTL)
		{
			// Iterating backwards puts the first button at the far right.
			i = buttons.Length - 1;
			for (; i >= 0; i--)
			{
				GUIDrawButton(buttons[i], isRTL, @event);
			}
		}
		else
		{
			i = 0;
			for (; i < buttons.Length; i++)
			{
				GUIDrawButton(buttons[i], isRTL, @event);
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		if (@event.type == EventType.Repaint)
		{
			buttonsRect = GUILayoutUtility.GetLastRect();
		}
	}

	private void GUIDrawButton(ToolButtonStruct button, bool isRTL, Event @event)
	{
		if (button.visible)
		{
			try
			{
				if (isRTL)
				{
					if (button.type == ToolButtonType.Slider)
					{
						// Passing max as the left value makes the slider grow leftward; it is
						// drawn before its icon here and after it in the other branch.
						button.sliderValue = GUILayout.HorizontalSlider(button.sliderValue, button.sliderMax, button.sliderMin, "Tool Bar Slider", "Tool Bar Slider Thumb", new GUILayoutOption[0]);
					}

					// Right-to-left icons fall back to the normal ones when not set.
					iconEnabled = ((!(button.iconEnabledRTL != null)) ? button.iconEnabled : button.iconEnabledRTL);
					iconDisabled = ((!(button.iconDisabledRTL != null)) ? button.iconDisabled : button.iconDisabledRTL);
					GUILayout.Box((!button.GetState()) ? iconDisabled : iconEnabled, "Tool Bar Button", new GUILayoutOption[0]);

					// A button's rect is captured once, on the first Repaint, and stays until set
					// back to NULLRECT.
					if (button.rect == kConstants.NULLRECT)
					{
						if (@event.type == EventType.Repaint)
						{
							button.rect = GUILayoutUtility.GetLastRect();
						}
					}
				}
				else
				{
					iconEnabled = button.iconEnabled;
					iconDisabled = button.iconDisabled;
					GUILayout.Box((!button.GetState()) ? iconDisabled : iconEnabled, "Tool Bar Button", new GUILayoutOption[0]);

					if (button.rect == kConstants.NULLRECT)
					{
						if (@event.type == EventType.Repaint)
						{
							button.rect = GUILayoutUtility.GetLastRect();
						}
					}
					if (button.type == ToolButtonType.Slider)
					{
						button.sliderValue = GUILayout.HorizontalSlider(button.sliderValue, button.sliderMin, button.sliderMax, "Tool Bar Slider", "Tool Bar Slider Thumb", new GUILayoutOption[0]);
					}
				}
				// GUI.changed was cleared before the buttons, so the first button seen with it set
				// is the slider that moved.
				if (!guiChangeHandled && GUI.changed)
				{
					k.events.DoToolButtonChange(button, button.sliderValue);
					guiChangeHandled = true;
				}
				if (button.rect != kConstants.NULLRECT)
				{
					// A left press inside the rect after scene start is remembered; the click
					// fires on release over the same button.
					if (@event.type == EventType.MouseDown && @event.button == 0 && button.rect.Contains(@event.mousePosition) && kGlobals.sceneStarted == true)
					{
						clickedButton = button;
					}
					else
					{
						if (@event.type == EventType.MouseUp && @event.button == 0 && clickedButton == button && button.rect.Contains(@event.mousePosition))
						{
							k.events.DoToolButtonClick(button);
							clickedButton = null;
						}
					}
				}
				else
				{
					// A button without a rect yet clears any pending press.
					clickedButton = null;
				}
			}
			catch (Exception _e)
			{

			}
		}
	}

	public virtual void OnDisable()
	{
		// Resets to a closed bar at height 0, so the next Show slides in from the top.
		fromPositionY = 0;
		toPositionY = 0;
		currentPositionY = 0;
		smoothTime = 0;
		lastRTL = false;
		lastSkin = null;
		barRect = kConstants.NULLRECT;
		titleRect = kConstants.NULLRECT;
		buttonsRect = kConstants.NULLRECT;
		clickedButton = null;
		barState = ToolBarState.Closed;
	}

	public virtual void OnScreenResize(object[] @params)
	{
		// Refreshes only when the fourth parameter is true.
		if (RuntimeServices.UnboxBoolean(@params[3]))
		{
			RefreshButtons();
		}
	}

	public virtual void OnScreenOrientationChanged(object[] @params)
	{
		// Refit the buttons and title to the new screen shape.
		RefreshButtons();
	}

	public virtual void Main()
	{
	}
}

/// <summary>
/// Pairs a button id with a requested state; hasBeenSet starts false.
/// </summary>
[Serializable]
public class PendingButtonStateStruct
{
	public string id;

	public bool state;

	public bool hasBeenSet;

	public PendingButtonStateStruct(string _id, bool _state)
	{
		id = _id;
		state = _state;
	}
}

/// <summary>
/// Pairs a button id with a requested visibility; hasBeenSet starts false.
/// </summary>
[Serializable]
public class PendingButtonVisibilityStruct
{
	public string id;

	public bool visibility;

	public bool hasBeenSet;

	public PendingButtonVisibilityStruct(string _id, bool _visibility)
	{
		id = _id;
		visibility = _visibility;
	}
}
