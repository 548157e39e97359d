using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The interface framework (GUIHierarchyManager and GUIHierarchyLayoutDefault), through the start program.
public class InterfaceTests {
	// The control bar logo asks for fullscreen: the bars close; the watermark logo asks for the window again: they open.
	// (The screens go to standard output and the log to standard error, so the screens are told apart by count.)
	[Fact]
	public void TheLogoClickSwitchesFullscreenAndTheBarsHideAndShow() {
		string output = PlayerRun.Run("frames 40\nclick controlBarLogo\nframes 30\nscreen\nclick waterMarkLogo\nframes 30\nscreen\nquit\n");
		Assert.Contains("OnControlIconClick ControlBarLogo", output);
		Assert.Contains("OnControlIconClick WaterMarkLogo", output);
		Assert.Equal(1, Count(output, "toolBar: The Water Cycle"));
		Assert.Equal(1, Count(output, "controlBar: Overview"));
	}

	// The watermark logo clicked while the bars still close: they open once the closing has ended.
	[Fact]
	public void TheBarsComeBackAfterAQuickFullscreenToggle() {
		string output = PlayerRun.Run("frames 40\nclick controlBarLogo\nframes 5\nclick waterMarkLogo\nframes 40\nscreen\nquit\n");
		Assert.Contains("toolBar: The Water Cycle", output);
		Assert.Contains("controlBar: Overview", output);
	}

	// A drag that starts over an interface element (the left contrast bar) is not free for the 3D scene: the camera
	// stays; the same drag over the free scene turns it.
	[Fact]
	public void APointerOverTheInterfaceIsNotFreeForTheScene() {
		string drag = "mouse {0} {1}\nframes 2\nmouse {0} {1} left down\nmouse {2} {1}\nmouse {3} {1}\nmouse {3} {1} left up\nframes 5\nscreen\n";
		string overBar = PlayerRun.Run("frames 40\n" + string.Format(drag, 30, 60, 100, 180) + "quit\n");
		string overScene = PlayerRun.Run("frames 40\n" + string.Format(drag, 640, 300, 710, 790) + "quit\n");
		Assert.Contains("camera: Main Camera at (0.0, 2.0, -10.0) turned (6, 0, 0)", overBar);
		Assert.DoesNotContain("camera: Main Camera at (0.0, 2.0, -10.0) turned (6, 0, 0)", overScene);
	}

	// A settings click on Skins_Contrast swaps the databases and keeps the new index: the inspector then shows 1,
	// so setting 1 there changes nothing (SetSkinIndex runs once for index 1).
	[Fact]
	public void ASettingsClickOnASkinSwitchesTheSkinAndKeepsItsIndex() {
		string output = PlayerRun.Run("frames 40\nclick button_04(Settings)\nframes 30\nclick setting_Skins_Contrast\nframes 5\nset Canvas GUIHierarchyManager skinIndex 1\nframes 5\nscreen\nquit\n");
		Assert.Contains("Canvas - SetSkinIndex Contrast", output);
		Assert.Equal(1, Count(output, "Canvas - SetSkinIndex 1"));
		Assert.Contains("page[Settings]: Contrast", output);
	}

	// A settings click on SkinSize_150 scales the interface step by step: the windows are faded out during the
	// change and shown again at its end.
	[Fact]
	public void ASettingsClickOnASizeFadesTheWindowsWhileTheInterfaceScales() {
		string output = PlayerRun.Run("frames 40\nclick button_04(Settings)\nframes 30\nclick setting_SkinSize_150\nscreen\nframes 60\nscreen\nquit\n");
		Assert.Contains("Canvas - SetSkinSize 150", output);
		Assert.Contains("Layout - SetWindowAlpha 0", output);
		Assert.Contains("Layout - SetWindowAlpha 1", output);
		Assert.Equal(1, Count(output, "window[Data Window](WindowData): Water on Earth"));
		Assert.Equal(2, Count(output, "toolBar: The Water Cycle"));
	}

	// A skin index changed in the inspector goes through SetSkinIndex: the second skin's databases are applied
	// everywhere and the interface stays; an index past the skins keeps the current skin.
	[Fact]
	public void AnInspectorSkinIndexSwitchesTheSkinAndAnIndexPastTheSkinsKeepsIt() {
		string output = PlayerRun.Run("frames 40\nset Canvas GUIHierarchyManager skinIndex 1\nframes 5\nset Canvas GUIHierarchyManager skinIndex 5\nframes 5\nscreen\nquit\n");
		int first = output.IndexOf("Canvas - SetSkinIndex 1"), second = output.IndexOf("Canvas - SetSkinIndex 5");
		Assert.True(first > 0 && second > first);
		Assert.DoesNotContain("Exception", output.Substring(first, second - first));
		Assert.DoesNotContain("Exception", output.Substring(second));
		Assert.Contains("toolBar: The Water Cycle", output);
		Assert.Contains("controlBar: Overview", output);
	}

	// The viewport between the bars is handed to k.screen (the layout's virtualScreenRectOffset): the open settings page
	// (its pageWidth 300, less 4) takes its width off the right; closed, the viewport reaches the right edge again.
	[Fact]
	public void TheViewportSitsBetweenTheBarsMinusTheOpenPage() {
		string get = "get Layout GUIHierarchyLayoutDefault virtualScreenRectOffset\n";
		string output = PlayerRun.Run("frames 40\n" + get + "click button_04(Settings)\nframes 30\n" + get + "click button_04(Settings)\nframes 30\n" + get + "quit\n");
		Assert.Equal(2, Count(output, "virtualScreenRectOffset: left=0 right=1280 top=44 bottom=676"));
		Assert.Contains("virtualScreenRectOffset: left=0 right=984 top=44 bottom=676", output);
	}

	// The "table" control button opens the table window: its draft became a table whose title and cells come from
	// data.xml's <table>.
	[Fact]
	public void TheTableControlButtonOpensATableFilledFromTheData() {
		string output = PlayerRun.Run("frames 40\nscreen\nclick button_09(table)\nframes 40\nscreen\nquit\n");
		Assert.Equal(1, Count(output, "window[TableWindow](WindowTable): Where the water is stored"));
		foreach (string cell in new[] { "Store", "Share", "Oceans", "97%", "Ice", "2%" })
			Assert.Contains("window[TableWindow](WindowTable): " + cell + "\n", output.Replace("\r", ""));
	}

	// On the joystick-navigated walk camera the virtual joystick shows: a drag upwards moves the stick and the camera
	// forwards; released, the stick springs back to the centre. A stick held still to the right keeps turning the camera
	// until its release stops it.
	[Fact]
	public void AJoystickDragMovesTheCameraAndTheStickSpringsBack() {
		string output = PlayerRun.Run("frames 40\nclick button_10(walk)\nframes 60\nscreen\nmouse 68 112\nmouse 68 112 left down\nmouse 68 130 left down\nmouse 68 160 left down\n"
			+ "get joystickStick RectTransform m_Pivot\nmouse 68 160 left up\nframes 10\nget joystickStick RectTransform m_Pivot\nscreen\n"
			+ "mouse 68 112\nmouse 68 112 left down\nmouse 98 112 left down\nmouse 128 112 left down\nframes 30\nscreen\nframes 30\nscreen\nmouse 128 112 left up\nframes 90\nscreen\nframes 30\nscreen\nquit\n");
		var cameras = Regex.Matches(output, "camera: .*").Select(m => m.Value).ToArray();
		Assert.StartsWith("camera: Walk Camera at (0.0, 2.0, -8.0)", cameras[0]);
		Assert.Contains("m_Pivot: (0.5, 0.2)\n", output.Replace("\r", ""));
		Assert.Contains("m_Pivot: (0.5, 0.5)\ncamera:", output.Replace("\r", ""));
		Assert.DoesNotContain("camera: Walk Camera at (0.0, 2.0, -8.0)", cameras[1]);
		Assert.NotEqual(cameras[2], cameras[3]);
		Assert.Equal(cameras[4], cameras[5]);
	}

	// On a camera that it does not navigate (the start's orbit camera) the joystick is hidden (its objects inactive),
	// and a drag there turns the orbit camera instead.
	[Fact]
	public void TheJoystickIsHiddenOnACameraThatItDoesNotNavigate() {
		string output = PlayerRun.Run("frames 40\nmouse 68 112 left down\nmouse 168 160 left down\nget joystickStick RectTransform m_Pivot\nmouse 168 160 left up\nframes 5\nscreen\nquit\n");
		Assert.Contains("not found: joystickStick", output);
		Assert.DoesNotContain("camera: Main Camera at (0.0, 2.0, -10.0) turned (6, 0, 0)", output);
	}

	// In Hebrew (right-to-left) the layout mirrors: the control buttons' order turns round (the first at the right),
	// the page is anchored at the left edge and the viewport leaves room for it there.
	[Fact]
	public void ARightToLeftLanguageMirrorsOrderAnchorsAndTheViewport() {
		string get = "get button_00(overview) RectTransform m_AnchoredPosition\nget button_10(walk) RectTransform m_AnchoredPosition\nget page[Settings] RectTransform m_AnchorMin\n";
		string output = PlayerRun.Run("frames 40\nclick button_04(Settings)\nframes 30\n" + get + "click setting_Languages_he\nframes 40\n" + get
			+ "get Layout GUIHierarchyLayoutDefault virtualScreenRectOffset\nquit\n").Replace("\r", "");
		string ltr = output.Substring(0, output.IndexOf("m_AnchorMin")), rtl = output.Substring(output.IndexOf("m_AnchorMin") + 1);
		Assert.Contains("m_AnchoredPosition: (55.0, -22.0)\nm_AnchoredPosition: (1084.0, -22.0)", ltr);
		Assert.Contains("m_AnchoredPosition: (1084.0, -22.0)\nm_AnchoredPosition: (55.0, -22.0)", rtl);
		Assert.Contains("m_AnchorMin: (1.0, 0.0)", output);
		Assert.Contains("m_AnchorMin: (0.0, 0.0)", rtl);
		Assert.Contains("virtualScreenRectOffset: left=296 right=1280 top=44 bottom=676", rtl);
		// The labels' right-to-left conversion finds the style of each label's font id.
		Assert.DoesNotContain("GUIFontDatabaseItem.GetGUIStyle", output);
	}

	// A real pointer click (mouse X Y) reaches the bar button under it: the close-up control button at the bottom bar
	// changes the camera, the settings tool button at the top right opens its page.
	[Fact]
	public void ARealPointerClickReachesTheBarButtonUnderIt() {
		string output = PlayerRun.Run("frames 40\nmouse 419 22\nmouse 1267 698\nframes 60\nscreen\nquit\n");
		Assert.Contains("scene: OnControlButtonClick closeup", output);
		Assert.Contains("scene: OnToolButtonClick Settings", output);
		Assert.Contains("camera: Closeup Camera", output);
		Assert.Contains("page[Settings]: Interface size", output);
	}

	// Opening a related 3D scene turns kGlobals.texts off: the layout fades all 2D labels out.
	[Fact]
	public void TheLabelsFadeOutWhenTheTextsAreTurnedOff() {
		string output = PlayerRun.Run("frames 40\nscreen\nclick button_02(Related)\nframes 60\nclick project_rain\nframes 60\nscreen\nquit\n");
		Assert.Contains("scene: OnExecuteRelated rain", output);
		Assert.Equal(1, Count(output, "label: Cloud"));
		Assert.Equal(1, Count(output, "label: Sea"));
	}

	// On the OnGUI path the joystick draws itself on the walk camera: a drag up from its pad moves the camera forwards.
	[Fact]
	public void OnGUIAJoystickDragMovesTheCamera() {
		string output = PlayerRun.Run("frames 40\nclick Walk\nframes 60\nscreen\nmouse 64 64\nmouse 64 64 left down\nmouse 64 100 left down\nmouse 64 110 left down\nmouse 64 110 left up\nframes 10\nscreen\nquit\n", "--ongui");
		Assert.Contains("camera: Walk Camera at (0.0, 2.0, -8.0)", output);
		Assert.DoesNotContain("camera: Walk Camera at (0.0, 2.0, -8.0)", output.Substring(output.LastIndexOf("camera:")));
	}

	// The scene's own note, marked with GUIHierarchyVirtualScreenLink, leaves its canvas for the layout's custom UI
	// wrapper on the virtual screen, and still shows.
	[Fact]
	public void SceneUIMarkedWithAVirtualScreenLinkMovesOntoTheVirtualScreen() {
		string output = PlayerRun.Run("frames 40\nget SceneUI/sceneNote RectTransform m_SizeDelta\nget customUIWrapper/sceneNote RectTransform m_SizeDelta\nscreen\nquit\n").Replace("\r", "");
		Assert.Contains("not found: SceneUI/sceneNote RectTransform m_SizeDelta\nm_SizeDelta:", output);
		Assert.Contains("sceneNote: North", output);
	}

	// The volume slider runs in the reading direction: dragged to the left edge it gives 0 left-to-right, and 1 once the
	// language is Hebrew (right-to-left).
	[Fact]
	public void ASliderFlipsItsValueRightToLeft() {
		string drag = "drag toolButtonSliderVolume 0 698\nframes 5\nget toolButtonSliderVolume GUIHierarchySlider transformedValue\n";
		string output = PlayerRun.Run("frames 40\n" + drag + "click button_04(Settings)\nframes 30\nclick setting_Languages_he\nframes 40\n" + drag + "quit\n").Replace("\r", "");
		int first = output.IndexOf("transformedValue: ");
		Assert.StartsWith("transformedValue: 0\n", output.Substring(first));
		Assert.StartsWith("transformedValue: 1\n", output.Substring(output.IndexOf("transformedValue: ", first + 1)));
	}

	// The Info window dragged over the Data window's close button: a real pointer click on that button goes to the Info
	// window; once a click on the part of the Data window that shows (its left edge) brings it to the front, the same
	// click reaches its close button.
	[Fact]
	public void AClickOnAWindowBringsItToTheFrontOfThePointer() {
		string close = "mouse 205 652\nframes 30\nscreen\n";
		string output = PlayerRun.Run("frames 30\ndrag window[Info](WindowInfo) 161 550\nmouse 100 500\nframes 3\n" + close + "mouse 40 600\nframes 3\n" + close + "quit\n");
		Assert.Equal(1, Count(output, "window[Data Window](WindowData): Water on Earth"));
		Assert.Equal(2, Count(output, "window[Info](WindowInfo): Water facts"));
	}

	// A page is as high as its place between the bars: at 100 % the settings fit and its scroll bar hides; at an
	// interface size of 150 % they are longer than the page, the bar shows, and the wheel and a drag over the page
	// scroll the content (its y offset), the wheel back up to the top.
	[Fact]
	public void ALongPageScrollsWithTheWheelAndADragAndItsScrollBarShowsOnlyThen() {
		string panel = "page[Settings]/layoutContainer/scrollPanel";
		string bar = "get " + panel + "/scrollBar GUIHierarchyScrollBar scrollVisibility\n";
		string content = "get " + panel + "/scrollContentRect/contentWrapper RectTransform m_AnchoredPosition\n";
		string drag = "mouse 1000 300 left down\nmouse 1000 320 left down\nmouse 1000 340 left down\nmouse 1000 360 left down\nmouse 1000 360 left up\nframes 30\n";
		string output = PlayerRun.Run("frames 40\nclick button_04(Settings)\nframes 40\n" + bar + "click setting_SkinSize_150\nframes 60\n" + bar + content
			+ "mouse 1000 300\nwheel -1\nframes 10\n" + content + "wheel 3\nframes 10\n" + content + drag + content + "quit\n");
		var bars = Regex.Matches(output, "scrollVisibility: (\\S+)").Select(m => m.Groups[1].Value).ToArray();
		var offsets = Regex.Matches(output, @"m_AnchoredPosition: \(0\.0, ([0-9.-]+)\)").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
		Assert.Equal(new[] { "0", "1" }, bars);
		Assert.Equal(4, offsets.Length);
		Assert.Equal(0f, offsets[0]);
		Assert.True(offsets[1] > 40f);
		Assert.Equal(0f, offsets[2]);
		Assert.True(offsets[3] > 10f);
	}

	// The Cloud label moved (inspector position) just below the Sea label on screen: nearer to the camera it is sorted
	// in front of Sea, and a click where the two overlap selects it (Ctrl+C copies its text); farther away Sea stays
	// in front and takes the click.
	[Fact]
	public void OverlappingLabelsSortByDepthAndTheNearerTakesTheClick() {
		string select = "mouse 750 233\nframes 15\nmouse 900 500 up\nframes 3\nkey LeftControl C\nframes 5\nquit\n";
		string nearer = PlayerRun.Run("frames 130\nset Cloud Transform position 1.6,-0.55,-2\nframes 10\n" + select);
		string farther = PlayerRun.Run("frames 130\nset Cloud Transform position 2.6,-2.15,3\nframes 10\n" + select);
		Assert.Contains("GUIUtility.systemCopyBuffer: Cloud", nearer);
		Assert.DoesNotContain("GUIUtility.systemCopyBuffer: Sea", nearer);
		Assert.Contains("GUIUtility.systemCopyBuffer: Sea", farther);
		Assert.DoesNotContain("GUIUtility.systemCopyBuffer: Cloud", farther);
	}

	// A screenshot (the draw tool's screenshot mode) tells the layout first: the labels' and the overlay's canvases go
	// into world space before the current camera for the shot, and then back to the overlay; the draw tool goes on (its
	// close button brings the bars back) and the labels still show.
	[Fact]
	public void AScreenshotPlacesTheLabelAndOverlayCanvasesBeforeTheCameraForTheShotAndTheDrawToolGoesOn() {
		string data = PlayerRun.CopyOfTheSampleData(), folder = Path.GetDirectoryName(data);
		try {
			string get = "get 3_canvas_text2D Canvas m_RenderMode\nget 8_canvas_overlay Canvas m_RenderMode\nget 3_canvas_text2D Canvas worldCamera\n";
			string output = PlayerRun.Run("frames 40\n" + get + "click icon_00(Draw)\nframes 40\nclick button_4_screenshot\nframes 10\nclick takeScreenshotButton\nframes 10\n"
				+ get + "click button_9_toolClose\nframes 20\nscreen\nquit\n", "--data \"" + data + "\"").Replace("\r", "");
			Assert.Contains("m_RenderMode: ScreenSpaceOverlay\nm_RenderMode: ScreenSpaceOverlay\nworldCamera: \n", output);
			Assert.Contains("m_RenderMode: ScreenSpaceOverlay\nm_RenderMode: ScreenSpaceOverlay\nworldCamera: Main Camera\n", output);
			Assert.DoesNotContain("not found: button_9_toolClose", output);
			Assert.Contains("toolBar: The Water Cycle", output);
			Assert.Contains("label: Cloud", output);
		} finally {
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}

	// The VR panel's setup (its inspector flag) moves every canvas of the interface onto its quad in world space, at the
	// world canvas size; the interface still shows.
	[Fact]
	public void TheVRPanelSetupPutsTheCanvasesOntoItsQuad() {
		string output = PlayerRun.Run("frames 40\nget VRPanelQuad/4_canvas_windows Canvas m_RenderMode\nset VRPanel GUIHierarchyVirtualRealityPanelHandler setup true\nframes 5\n"
			+ "get VRPanelQuad/4_canvas_windows Canvas m_RenderMode\nget VRPanelQuad/3_canvas_text2D RectTransform m_SizeDelta\nget VRPanelQuad/5_canvas_toolBar_controlBar_watermark Canvas m_RenderMode\nscreen\nquit\n").Replace("\r", "");
		Assert.Contains("not found: VRPanelQuad/4_canvas_windows Canvas m_RenderMode\nm_RenderMode: WorldSpace\nm_SizeDelta: (980.0, 610.0)\nm_RenderMode: WorldSpace\n", output);
		Assert.Contains("toolBar: The Water Cycle", output);
		Assert.Contains("label: Cloud", output);
	}

	static int Count(string text, string part) {
		int count = 0;
		for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + part.Length)) count++;
		return count;
	}

	// The scene's search box (an input field on the virtual screen): the typed text shows, and its clear button empties it.
	[Fact]
	public void TheInputFieldsClearButtonEmptiesTheTypedText() {
		string output = PlayerRun.Run("frames 40\nset inputFieldElement InputField text rain cloud\nscreen\nclick searchField/clearButton\nscreen\nquit\n").Replace("\r", "");
		int second = output.IndexOf("camera: ", output.IndexOf("camera: ") + 1);
		Assert.Contains("inputLabel: rain cloud", output.Substring(0, second));
		Assert.DoesNotContain("inputLabel:", output.Substring(second));
		Assert.DoesNotContain("not found", output);
	}
}
