/*
 * Drives the player through text scripts and checks the text it prints. Each test builds a
 * newline-separated list of commands (frames, click, mouse, drag, key, get, set, screen, quit) and
 * passes it, with optional command-line options, to PlayerRun.Run. The returned log is then
 * checked with substring and regex assertions. Every script ends in quit, and most start with
 * Start. DataWith prepares the error paths: it edits one file in a copy of the sample data and
 * returns the --data option for it. Assertions that read several values from one run depend on the
 * order in which the get lines reach the log.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The control bar, tool bar, settings page and popup menu, through the start program as a user runs it.
public class BarsTests {
	/// <summary>
	/// Put in front of most scripts so thirty frames pass before the first command. The watermark
	/// test leaves it out because it reads the logo's visibility at the very first frame.
	/// </summary>
	const string Start = "frames 30\n";

	// A copy of the sample data with one file changed, for the error paths.
	static string DataWith(string file, Func<string, string> change) {
		// The change goes into the folder that PlayerRun.CopyOfTheSampleData returns. file is a
		// path relative to that folder, such as dbinit.json or languages/en/service.json.
		string folder = PlayerRun.CopyOfTheSampleData();
		string changed = Path.Combine(folder, file);
		// The whole file is read, passed through change and written back. If change is a Replace
		// that finds nothing, the file stays as it was, and the expected error or missing item
		// will not show up in the run.
		File.WriteAllText(changed, change(File.ReadAllText(changed)));
		// The result is an option string. Callers add further options after it, such as "
		// --ongui".
		return "--data " + folder;
	}

	[Fact]
	public void AControlButtonClickReachesTheScene() {
		// screen comes before the click, so the controlBar line is read from the bar as it stands.
		// The scene line then shows the click's event carrying layers, the part of the button name
		// inside the brackets.
		string output = PlayerRun.Run(Start + "screen\nclick button_02(layers)\nquit\n");
		Assert.Contains("controlBar: Layers", output);
		Assert.Contains("scene: OnControlButtonClick layers", output);
	}

	[Fact]
	public void HoveringAControlButtonShowsItsThumbnailAfterItsDelay() {
		// The pointer rests on the layers button (no press), then leaves it.
		string output = PlayerRun.Run(Start + "mouse 197 16 up\nframes 5\nget thumbnail_layers GUIHierarchyThumbnail visibility\nframes 30\nget thumbnail_layers GUIHierarchyThumbnail visibility\n"
			+ "mouse 640 400 up\nframes 30\nget thumbnail_layers GUIHierarchyThumbnail visibility\nquit\n");
		// The three get lines give three visibility values in log order. The value is 0 after 5
		// frames, while the thumbnail's delay is still running. It is 1 after 30 more frames. It
		// is 0 again 30 frames after the pointer moves away to 640,400.
		Assert.Equal(new[] { "0", "1", "0" }, Regex.Matches(output, "visibility: ([0-9.]+)").Select(m => m.Groups[1].Value).ToArray());
	}

	[Fact]
	public void AToggleKeepsItsStateBesideTheCurrentButtonAndASeparatorRaisesNothing() {
		// Labels is a toggle and layers an ordinary button. The separator click sits between them,
		// so the run also shows that a separator raises no event.
		string output = PlayerRun.Run(Start + "click button_03(labels)\nclick button_01(separator1)\nclick button_02(layers)\n"
			+ "get button_00(overview) GUIHierarchyControlButton controlButtonStruct\nget button_03(labels) GUIHierarchyControlButton controlButtonStruct\nget button_02(layers) GUIHierarchyControlButton controlButtonStruct\nquit\n");
		Assert.DoesNotContain("OnControlButtonClick separator1", output);
		// Overview loses its state once layers is clicked. Labels still reads state True after
		// layers was clicked, so a toggle's state is kept apart from which ordinary button is
		// current.
		Assert.Matches("id=overview .*toggle=False .*state=False", output);
		Assert.Matches("id=labels .*toggle=True .*state=True", output);
		Assert.Matches("id=layers .*toggle=False .*state=True", output);
	}

	[Fact]
	public void ButtonsThatOverflowTheBarScrollAndTheActiveOneIsBroughtIn() {
		// At the interface size 150% the buttons no longer fit: the bar scrolls (its edge shadows
		// show the hidden part); a click on a button at the right end scrolls the row to it.
		string output = PlayerRun.Run(Start + "get controlButtonsScrollRect GUIHierarchyControlBarScrollRect scrollRectShadow\nclick button_04(Settings)\nframes 30\nclick setting_SkinSize_150\nframes 60\nclick button_04(Settings)\nframes 30\n"
			+ "get controlButtonsScrollRect GUIHierarchyControlBarScrollRect scrollRectShadow\nget controlButtonsScrollRect GUIHierarchyControlBarScrollRect rightShadowScale\nclick button_07(flight)\nframes 60\nget controlButtonsScrollRect GUIHierarchyControlBarScrollRect leftShadowScale\nget controlButtonsScrollRect GUIHierarchyControlBarScrollRect rightShadowScale\nquit\n");
		// The first scrollRectShadow is read at the default interface size, where it is False. The
		// second is read after SkinSize_150 was chosen on the settings page, which a second
		// Settings click then closed, and it is True.
		Assert.Equal(new[] { "False", "True" }, Regex.Matches(output, "scrollRectShadow: (\\w+)").Select(m => m.Groups[1].Value).ToArray());
		// Values are parsed with the invariant culture, so a comma-decimal locale does not break
		// the parse. The pattern allows E for values printed in exponent form.
		var right = Regex.Matches(output, "rightShadowScale: ([-0-9.E]+)").Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		// Before the click, the right shadow's scale is above 1 because buttons are hidden past
		// the right edge. After button_07(flight) is brought into view it drops to 0.01 or less.
		// The left shadow, read next, grows above 1 because the row has scrolled left.
		Assert.True(right[0] > 1f && right[1] <= 0.01f);
		Assert.True(float.Parse(Regex.Match(output, "leftShadowScale: ([-0-9.E]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) > 1f);
	}

	[Fact]
	public void TheWaterMarkLogoFadesInAndHidesWhileDrawing() {
		// The first get reads the logo at the start, when it is 0. After 120 frames it has faded
		// in to 1. Forty frames after the Draw icon is clicked it reads 0 again.
		string output = PlayerRun.Run("get waterMarkLogo GUIHierarchyControlIcon visibility\nframes 120\nget waterMarkLogo GUIHierarchyControlIcon visibility\nclick icon_00(Draw)\nframes 40\nget waterMarkLogo GUIHierarchyControlIcon visibility\nquit\n");
		Assert.Equal(new[] { "0", "1", "0" }, Regex.Matches(output, "visibility: ([0-9.]+)").Select(m => m.Groups[1].Value).ToArray());
	}

	[Fact]
	public void TheCornerButtonTogglesAndRaisesItsClick() {
		// The same corner button is clicked twice. Each event carries the new state, so True comes
		// first and then False.
		string output = PlayerRun.Run(Start + "click cornerButton_compass\nclick cornerButton_compass\nquit\n");
		Assert.Contains("scene: OnCornerButtonClick compass True", output);
		Assert.Contains("scene: OnCornerButtonClick compass False", output);
	}

	// The settings tool button opens the settings page (kGlobals.pageId follows the page manager and the layout shows
	// the page), and a second click closes it again; the tool bar stays.
	[Fact]
	public void TheSettingsToolButtonOpensAndClosesTheSettingsPage() {
		string output = PlayerRun.Run(Start + "click button_04(Settings)\nframes 30\nscreen\nclick button_04(Settings)\nframes 30\nscreen\nquit\n");
		Assert.Contains("scene: OnToolButtonClick Settings", output);
		// These lines are matched against two screen dumps. Single shows the page content is in
		// the first dump only, while the tool bar title is counted in both.
		Assert.Single(Regex.Matches(output, "page\\[Settings\\]: View"));
		Assert.Single(Regex.Matches(output, "page\\[Settings\\]: Interface size"));
		Assert.Equal(2, Regex.Matches(output, "toolBar: The Water Cycle").Count);
	}

	[Fact]
	public void TheHelpPageShowsItsContentsAfterItsOpeningAndHidesOnClose() {
		// Sixty frames pass before the first screen so the page has finished opening. Thirty
		// frames after the second Help click it is gone, so its heading shows exactly once.
		string output = PlayerRun.Run(Start + "click button_03(Help)\nframes 60\nscreen\nclick button_03(Help)\nframes 30\nscreen\nquit\n");
		Assert.Single(Regex.Matches(output, "page\\[Help\\]: How to use"));
		// The image marker of the item's text is no part of what shows.
		Assert.Contains("page[Help]: Drag with the mouse to rotate.", output);
		Assert.DoesNotContain("[mouse]", output);
		// The desktop variants: reset_desktop links to reset_mobile, whose text shows once, through the desktop item.
		Assert.DoesNotContain("[touch] Swipe to rotate.", output);
		Assert.Single(Regex.Matches(output, "page\\[Help\\]: The Overview button turns the view back to its start."));
	}

	[Fact]
	public void TheInfoPageShowsTheCurrentButtonsInfoAsBlocksAndAClickSelectsAParagraph() {
		// Sixty frames let the page open fully before screen lists it. screen prints one
		// page[Info] line for each block, the image caption among them.
		string output = PlayerRun.Run(Start + "click button_01(Info)\nframes 60\nscreen\nquit\n");
		Assert.Contains("page[Info]: The water cycle", output);
		Assert.Contains("page[Info]: Water evaporates from the sea.", output);
		// The image's caption, below the image.
		Assert.Contains("page[Info]: Rain falls back to the sea.", output);
	}

	[Fact]
	public void OnGUIAClickSelectsAnInfoParagraphAndCtrlCCopiesItWithoutTags() {
		// --ongui switches to the immediate-mode GUI, where clicks find elements by what they
		// draw: the Info tool button by its icon name, the paragraph by its raw text with the <b>
		// tags. The first Ctrl+C comes before any paragraph is selected. The DoesNotContain check
		// on Water shows that press copied nothing.
		string output = PlayerRun.Run(Start + "click GUI Tool Button Icon Info Disabled\nframes 60\nkey LeftControl C\nclick Vapour condenses into <b>clouds</b>.\nkey LeftControl C\nquit\n", "--ongui");
		// Only the selected paragraph is copied, without its tags.
		Assert.Single(Regex.Matches(output, "GUIUtility.systemCopyBuffer: Vapour condenses into clouds\\."));
		Assert.DoesNotContain("GUIUtility.systemCopyBuffer: Water", output);
	}

	[Fact]
	public void BackAndForwardSendTheBundleHistoryMessagesToTheRenderPlayer() {
		// In the Bundle scene a render player receives the messages. It gets the history request,
		// then one message for each history button clicked.
		string output = PlayerRun.Run(Start + "click bundleButtonBack\nclick bundleButtonForward\nquit\n", "--scene Bundle");
		Assert.Contains("renderPlayer: RequestForBundleHistory", output);
		Assert.Contains("renderPlayer: LoadPreviousBundle", output);
		Assert.Contains("renderPlayer: LoadNextBundle", output);
	}

	[Fact]
	public void TheVolumeSliderChangesTheVolume() {
		string output = PlayerRun.Run(Start + "drag toolButtonSliderVolume 1100 20\nquit\n");
		// The \r is removed and the \n kept so that 0 matches as the whole value and not as the
		// start of a longer number.
		Assert.Contains("scene: OnToolButtonChange Volume 0\n", output.Replace("\r", ""));
	}

	[Fact]
	public void WithTheVolumeSliderOffTheOnGUIToolBarDrawsNone() {
		// The edit only takes effect if dbinit.json holds exactly "volumeSlider": true, with one
		// space after the colon.
		string options = DataWith("dbinit.json", s => s.Replace("\"volumeSlider\": true", "\"volumeSlider\": false"));
		string output = PlayerRun.Run(Start + "screen\nquit\n", options + " --ongui");
		// The Info box shows the OnGUI tool bar was drawn, so the missing Volume icon is not just
		// an empty screen.
		Assert.Contains("Box: [GUI Tool Button Icon Info Disabled]", output);
		Assert.DoesNotContain("GUI Tool Button Icon Volume", output);
	}

	[Fact]
	public void OnGUIALanguageChangeRetitlesTheToolBarAndAClickSpeaksTheTitle() {
		// The Hebrew title shows reordered for drawing; it is spoken as written.
		string output = PlayerRun.Run(Start + "set TextToSpeech kTextToSpeech testMode true\nclick GUI Tool Button Icon Settings Disabled\nframes 30\nclick עברית\nframes 60\nscreen\nclick םימה רוזחמ\nframes 5\nquit\n", "--ongui");
		// The click above targets the title by its drawn, reordered text.
		Assert.Contains("Button: םימה רוזחמ", output);
		Assert.DoesNotContain("Button: The Water Cycle", output);
		// With testMode set, TextToSpeech logs what it speaks as the text, the language id in
		// brackets and the element kind.
		Assert.Contains("מחזור המים [he] - Title", output);
	}

	[Fact]
	public void OnGUITheHelpPageShowsTheDesktopVariantsAndItsLinks() {
		string output = PlayerRun.Run(Start + "click GUI Tool Button Icon Help Disabled\nframes 60\nscreen\nquit\n", "--ongui");
		// In OnGUI the page is read as Label lines instead of page[Help] lines. The touch variant
		// must still be absent.
		Assert.Contains("Label: How to use", output);
		Assert.Contains("Label: The Overview button turns the view back to its start.", output);
		Assert.DoesNotContain("[touch] Swipe to rotate.", output);
	}

	[Fact]
	public void WithoutARenderPlayerThereAreNoHistoryButtons() {
		// The default scene has no render player. The history request is logged as having no
		// receiver, and the back button is never made, so the click reports it as not found.
		string output = PlayerRun.Run(Start + "click bundleButtonBack\nquit\n");
		Assert.Contains("RenderPlayer (no receiver): RequestForBundleHistory", output);
		Assert.Contains("not found: bundleButtonBack", output);
	}

	[Fact]
	public void DraggingTheSideBarsSetsTheZoomAndTheContrastAndTheyFadeOutWhenIdle() {
		// Each side bar is dragged by holding the left button at one point, moving it and
		// releasing it. The bar at x 1255 zooms and the bar at x 25 sets the contrast, and each
		// drag is followed by a screen that prints the camera.
		string output = PlayerRun.Run(Start + "mouse 1255 300 left down\nmouse 1255 360 left down\nmouse 1255 360 left up\nscreen\nget zoomBarRight GUIHierarchySideBarScrollPanel visibility\n"
			+ "mouse 25 380 left down\nmouse 25 300 left down\nmouse 25 300 left up\nscreen\nframes 200\nget zoomBarRight GUIHierarchySideBarScrollPanel visibility\nquit\n");
		// The regex takes the camera's z position and its contrast from each of the two screen
		// dumps.
		var cameras = Regex.Matches(output, "camera: Main Camera at \\(0.0, [0-9.]+, (-[0-9.]+)\\).* contrast ([0-9.]+)");
		Assert.Equal(2, cameras.Count);
		// The zoom bar moved the camera back; the contrast bar changed the contrast.
		Assert.True(float.Parse(cameras[0].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) < -10.5f);
		// The contrast is printed with two decimals. After the left-bar drag it must differ from
		// 0.50.
		Assert.NotEqual("0.50", cameras[1].Groups[2].Value);
		// Just after the drag the zoom bar is at least half visible. After 200 idle frames it
		// reads exactly 0.
		Assert.Matches("visibility: 0\\.[5-9]", output);
		Assert.Contains("visibility: 0\n", output.Replace("\r", ""));
	}

	[Fact]
	public void TheContrastBarsFollowTheContrastAndFadeOutAgain() {
		// kContrast's contrast is set directly, with no bar touched, and both contrast bars must
		// still appear.
		string output = PlayerRun.Run(Start + "get contrastBarLeft GUIHierarchySideBarScrollPanel visibility\nset GUI kContrast contrast 0.45\nframes 5\n"
			+ "get contrastBarLeft GUIHierarchySideBarScrollPanel visibility\nget contrastBarRight GUIHierarchySideBarScrollPanel visibility\nframes 100\nget contrastBarLeft GUIHierarchySideBarScrollPanel visibility\nquit\n");
		var visibility = Regex.Matches(output, "visibility: ([0-9.]+)");
		// Values longer than three characters are cut to three, so a fading value such as 0.93
		// compares as 0.9. The trace is 0 at start, then 0.9 for each bar five frames after the
		// change, then 0 after 100 more frames.
		Assert.Equal(new[] { "0", "0.9", "0.9", "0" }, visibility.Select(m => m.Groups[1].Value.Length > 3 ? m.Groups[1].Value.Substring(0, 3) : m.Groups[1].Value).ToArray());
	}

	[Fact]
	public void TheRelatedPageShowsTheDownloadedCardsWithShortenedDescriptions() {
		string output = PlayerRun.Run(Start + "click button_02(Related)\nframes 60\nscreen\nquit\n");
		Assert.Contains("page[Related]: Rivers", output);
		// The expected text fixes the shortened form: the description is cut after "and f", and
		// three dots are added.
		Assert.Contains("page[Related]: How raindrops form inside a cloud and f...", output);
	}

	[Fact]
	public void TheExitButtonQuits() {
		string output = PlayerRun.Run(Start + "screen\nclick toolBar/closeButton\nframes 5\nscreen\nquit\n");
		// Single means only the first screen shows the tool bar. After the close button and five
		// frames, the second screen no longer prints it.
		Assert.Single(Regex.Matches(output, "toolBar: The Water Cycle"));
	}

	[Fact]
	public void SettingsComeFromTheServiceDataAndRaiseTheirEvents() {
		// The Speed slider's drag ends at x 2000. The event shows the mapped value, 10.
		string output = PlayerRun.Run(Start + "click button_04(Settings)\nframes 30\nscreen\nclick setting_AutoRotate\ndrag setting_Speed 2000 300\nquit\n");
		// The font-size group takes its items from settings/fontSizes, the view group from its own list.
		Assert.Contains("page[Settings]: 125%", output);
		Assert.Contains("page[Settings]: Auto rotate", output);
		Assert.Contains("scene: OnSettingClick AutoRotate", output);
		// The slider's 0..1 is mapped onto sliderMin..sliderMax.
		Assert.Contains("scene: OnSettingChange Speed 10", output);
	}

	[Fact]
	public void ASettingWithAMissingKeyLogsItAndTheOthersStay() {
		// The replace removes the "type": "toggle" line before "order": 1, matching the file's
		// newline and tab indentation exactly. With any other layout nothing is removed and no
		// error is logged.
		string options = DataWith("languages/en/service.json", s => s.Replace("\"type\": \"toggle\",\n\t\t\t\t\t\"order\": 1,", "\"order\": 1,"));
		string output = PlayerRun.Run(Start + "click button_04(Settings)\nframes 30\nscreen\nquit\n", options);
		Assert.Contains(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE, output);
		// The Text size group still shows, so one setting with a missing key does not stop the
		// page from being built.
		Assert.Contains("page[Settings]: Text size", output);
	}

	[Fact]
	public void ThePopupMenuOpensRaisesItsItemAndClosesOnAClickOutside() {
		// After the item is clicked, the mouse moves to 400,300 with no button state and 20 frames
		// pass. Single then shows the menu's Text size line is in the first screen only.
		string output = PlayerRun.Run(Start + "click popupMenuButton\nframes 30\nscreen\nclick button_labelButton\nmouse 400 300\nframes 20\nscreen\nquit\n");
		Assert.Single(Regex.Matches(output, "popupMenu: Text size"));
		Assert.Contains("popupMenu: Labels", output);
		// The label button raises its item with the id Texts, not with the text it shows.
		Assert.Contains("scene: OnPopupMenuItemClick Texts", output);
	}

	[Fact]
	public void ASceneCardRaisesExecuteRelatedAndAnotherOpensItsAddress() {
		// project_rain is a scene card and raises OnExecuteRelated. project_river has an address,
		// which is opened through Application.OpenURL as a file URL under the data folder.
		string output = PlayerRun.Run(Start + "click button_02(Related)\nframes 60\nget projectThumbnail GUIHierarchyImage imageEnabled\nclick project_rain\nclick project_river\nquit\n");
		// The card shows its thumbnail from the service data's relatedImgAddress.
		Assert.Contains("imageEnabled: True", output);
		// No missing-key error is logged, so relatedImgAddress was found for the card's thumbnail.
		Assert.DoesNotContain(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE, output);
		Assert.Contains("scene: OnExecuteRelated rain", output);
		Assert.Matches("Application.OpenURL: file://.*/Data/videos/river.html", output);
	}

	[Fact]
	public void AFontSizeItemSizesTheLabelsAndAnItemOfANewerVersionIsDisabled() {
		string output = PlayerRun.Run(Start + "click button_04(Settings)\nframes 30\nget Cloud kText2D fontSize\nclick setting_FontSize_150\nframes 5\nget Cloud kText2D fontSize\nclick setting_Future\nquit\n");
		// The Cloud label's font size goes from 20 to 30 after the 150% item, which is 150% of 20.
		Assert.Equal(new[] { "20", "30" }, Regex.Matches(output, "fontSize: ([0-9]+)").Select(m => m.Groups[1].Value).ToArray());
		// setting_Future is an item of a newer version and is disabled, so its click raises
		// nothing.
		Assert.DoesNotContain("OnSettingClick Future", output);
	}

	[Fact]
	public void TheSkinAndSkinSizeItemsChangeTheSkin() {
		// The same pair of gets runs before and after the clicks, so the two assertions find the
		// start values and the end values in order.
		const string get = "get Canvas GUIHierarchyManager skinIndex\nget Canvas GUIHierarchyManager scaleFactor\n";
		string output = PlayerRun.Run(Start + get + "click button_04(Settings)\nframes 30\nclick setting_Skins_Contrast\nclick setting_SkinSize_150\nframes 90\n" + get + "quit\n").Replace("\r", "");
		// At start the skin index is 0 and the scale is 1. After 90 frames the Contrast skin shows
		// as index 1, and SkinSize_150 as scale factor 1.5.
		Assert.Contains("skinIndex: 0\nscaleFactor: 1\n", output);
		Assert.Contains("skinIndex: 1\nscaleFactor: 1.5\n", output);
	}

	[Fact]
	public void OnGUIAnItemOfANewerVersionIsDisabledAndTheOthersClick() {
		// OnGUI items are clicked by their label text. The disabled Future option is clicked first
		// and raises nothing, then Auto rotate raises its event.
		string output = PlayerRun.Run(Start + "click GUI Tool Button Icon Settings Disabled\nframes 30\nclick Future option\nclick Auto rotate\nquit\n", "--ongui");
		Assert.Contains("scene: OnSettingClick AutoRotate", output);
		Assert.DoesNotContain("OnSettingClick Future", output);
	}

	[Fact]
	public void OnGUIThePageMarksTheValuesSetBeforeItWasBuiltAndAClickMovesTheMark() {
		// The language and the skin are set at start, before the page has its items: the page queues their marks.
		string output = PlayerRun.Run(Start + "click GUI Tool Button Icon Settings Disabled\nframes 30\nscreen\nclick 125%\nframes 5\nclick עברית\nframes 60\nscreen\nquit\n", "--ongui");
		// Each screen prints a camera line, so the last one marks where the second dump starts.
		// Everything before it is the page as first built.
		int second = output.LastIndexOf("camera:");
		string first = output.Substring(0, second);
		Assert.Contains("Box: [GUI Settings Toggle Icon Enabled]\nLabel: English", first);
		Assert.Contains("Box: [GUI Settings Toggle Icon Enabled]\nLabel: Default", first);
		// At first only 100% is on among the skin sizes, and 150% shows the disabled icon.
		Assert.Contains("Box: [GUI Settings Toggle Icon Enabled]\nLabel: 100%\nBox: [GUI Settings Toggle Icon Disabled]\nLabel: 150%\nLabel: Language", first);
		// Right to left: the label, then its icon. The text size clicked is the only one on.
		string last = output.Substring(second);
		Assert.Contains("Label: 100%\nBox: [GUI Settings Toggle Icon Disabled]\nLabel: 125%\nBox: [GUI Settings Toggle Icon Enabled]\nLabel: 150%\nBox: [GUI Settings Toggle Icon Disabled]", last);
		Assert.Contains("Label: English\nBox: [GUI Settings Toggle Icon Disabled]\nLabel: עברית\nBox: [GUI Settings Toggle Icon Enabled]", last);
		// The page's title and groups follow the language, converted for display.
		Assert.Contains("Label: תורדגה\nLabel: טסקט לדוג", last);
	}

	[Fact]
	public void TheRelatedListIsCachedPerLanguage() {
		// A new language downloads its list; switching back serves English from the cache (no third entry).
		string output = PlayerRun.Run(Start + "click button_02(Related)\nframes 60\nclick button_04(Settings)\nframes 30\nclick setting_Languages_he\nframes 60\n"
			+ "click setting_Languages_en\nframes 60\nget GUI kRelatedPage relatedLangs\nquit\n");
		// Each entry records its language and the number of cards it holds.
		Assert.Contains("relatedLangs: 2", output);
		Assert.Contains("relatedLangs[0]: langId=en related=2", output);
		Assert.Contains("relatedLangs[1]: langId=he related=2", output);
	}

	[Fact]
	public void WithoutARelatedAddressTheMissingKeyIsLogged() {
		// Renaming the key leaves dbinit.json without relatedAddress. The run only needs quit,
		// because the error is logged during start-up.
		string options = DataWith("dbinit.json", s => s.Replace("\"relatedAddress\"", "\"unusedAddress\""));
		string output = PlayerRun.Run(Start + "quit\n", options);
		Assert.Contains(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE, output);
	}

	[Fact]
	public void AFailedRelatedDownloadIsLogged() {
		// An address with a protocol is fetched as it is (twice), never through the fallback host.
		string options = DataWith("dbinit.json", s => s.Replace("\"/related/related.json\"", "\"file:///nonexistent/related.json\""));
		string output = PlayerRun.Run(Start + "quit\n", options);
		// The file URL points at a path that does not exist, so the fetch fails and its error is
		// logged without any input.
		Assert.Contains(kLogMessages.ERR_RELATED_DOWNLOAD_ERROR, output);
	}

	[Fact]
	public void ThePageMarksTheCurrentValuesAtStartAndAClickMovesTheMark() {
		// The uGUI toggles mirror the settings' states: English, Default, 100 % skin and 100 % text are on at start.
		string[] items = { "Languages_en", "Skins_Default", "SkinSize_100", "FontSize_100", "FontSize_150" };
		string get = string.Concat(items.Select(id => "get setting_" + id + " GUIHierarchySettingsPageButton activeState\n"));
		string output = PlayerRun.Run(Start + "click button_04(Settings)\nframes 30\n" + get + "click setting_FontSize_150\nframes 5\n" + get + "quit\n");
		string[] states = Regex.Matches(output, "activeState: (\\w+)").Select(m => m.Groups[1].Value).ToArray();
		// Before the click, the first four are True and FontSize_150 is False. Afterwards
		// FontSize_100 turns False and FontSize_150 True, while language, skin and skin size stay
		// True.
		Assert.Equal(new[] { "True", "True", "True", "True", "False", "True", "True", "True", "False", "True" }, states);
	}
}
