using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SpeechServiceStandIn;
using Xunit;

public class LabelsTests {
	[Fact]
	public void AClickOnAControlButtonSpeaksItsLabelThroughTheSpeechService() {
		using var service = new SpeechService();
		string output = PlayerRun.RunWithProxy(service.proxy, "frames 30\nset TextToSpeech kTextToSpeech testMode true\nclick button_02(layers)\nframes 60\nquit\n");
		Assert.Contains("Layers [en] - ControlButton", output);
		Assert.Equal(new[] { "en 1 0 Layers " }, service.requests.ToArray());
		Assert.DoesNotContain("Error decoding audio", output);
		Assert.DoesNotContain("at kTextToSpeech", output);
	}

	// On OnGUI a click on the English title (a left-to-right text keeps no raw text) speaks it and changes no tool
	// button; the help page speaks its English contents.
	[Fact]
	public void OnGUIAClickOnTheEnglishToolBarTitleAndTheHelpPageAreSpoken() {
		using var service = new SpeechService();
		string output = PlayerRun.RunWithProxy(service.proxy, "frames 30\nclick The Water Cycle\nframes 60\nclick GUI Tool Button Icon Help Disabled\nframes 60\nquit\n", "--ongui");
		Assert.Contains("en 1 0 The Water Cycle ", service.requests);
		Assert.Contains("en 4 0 How to use. ", service.requests);
		Assert.DoesNotContain("OnToolButtonChange", output);
	}

	// The chunk count in the URL also counts the empty chunk after the last sentence, which is not fetched.
	[Fact]
	public void ALabelOfTwoSentencesIsFetchedInTwoChunks() {
		string data = PlayerRun.CopyOfTheSampleData();
		string dbinit = Path.Combine(data, "languages", "en", "dbinit.json");
		File.WriteAllText(dbinit, File.ReadAllText(dbinit).Replace("\"text\": \"Sea\"", "\"text\": \"Sea. Water evaporates from it.\""));
		using var service = new SpeechService();
		string output = PlayerRun.RunWithProxy(service.proxy, "frames 130\nclick Sea\nframes 60\nquit\n", "--data " + data);
		// The chunks are downloaded at the same time, so they may reach the service in either order.
		Assert.Equal(new[] { "en 3 0 Sea. ", "en 3 1 Water evaporates from it. " }, service.requests.OrderBy(r => r).ToArray());
		Assert.DoesNotContain("Error decoding audio", output);
	}

	[Fact]
	public void TheLabelsShowTheirTextsFromTheLanguageDataAndAClickOnOneSpeaksIt() {
		using var service = new SpeechService();
		string output = PlayerRun.RunWithProxy(service.proxy, "frames 130\nscreen\nclick Sea\nframes 60\nquit\n");
		Assert.Contains("label: Cloud", output);
		Assert.Contains("label: Sea", output);
		Assert.Contains("label: Mountain", output);
		Assert.Equal(new[] { "en 1 0 Sea " }, service.requests.ToArray());
	}

	// The start command without an HTTP proxy setting brings up the speech stand-in itself: a clicked label is spoken.
	[Fact]
	public void WithoutAProxySettingTheProgramStartsTheSpeechStandInAndAClickedLabelIsSpoken() {
		string output = PlayerRun.RunWithProxy(null, "frames 130\nset TextToSpeech kTextToSpeech testMode true\nclick Sea\nframes 60\nget TextToSpeech kTextToSpeech speechData\nquit\n");
		Assert.Matches(@"speechData\[0\]: chunk=Sea .* endTime=0\.\d+", output);
	}

	[Fact]
	public void AClickOnTheHintRegionOfALabelShowsItsHint() {
		string output = PlayerRun.Run("frames 130\nscreen\nclick Sea/hint\nframes 20\nscreen\nquit\n");
		int second = output.LastIndexOf("label: Cloud");
		Assert.DoesNotContain("Most evaporation happens here.", output.Substring(0, second));
		Assert.Contains("Most evaporation happens here.", output.Substring(second));
	}

	[Fact]
	public void ALongClickOnTheSceneOpensThePopupMenuButNotOverTheInterface() {
		string output = PlayerRun.Run("frames 130\nmouse 640 360 long\nframes 10\nscreen\nquit\n");
		Assert.Contains("popupMenu: Labels", output);
		output = PlayerRun.Run("frames 130\nmouse 30 700 long\nframes 10\nscreen\nquit\n");
		Assert.DoesNotContain("popupMenu:", output);
		// A click at the same point a while before is no first half of a double click.
		output = PlayerRun.Run("frames 130\nmouse 640 360\nframes 30\nmouse 640 360 long\nframes 10\nscreen\nquit\n");
		Assert.Contains("popupMenu: Labels", output);
	}

	[Fact]
	public void ALabelWhoseTextKeyIsMissingShowsThreeDotsAndTheWarning() {
		string data = PlayerRun.CopyOfTheSampleData();
		string dbinit = Path.Combine(data, "languages", "en", "dbinit.json");
		File.WriteAllText(dbinit, File.ReadAllText(dbinit).Replace(",\n\t\t\t{ \"text\": \"Sea\", \"hint\": \"Most evaporation happens here.\" },\n\t\t\t{ \"text\": \"Lake\", \"hint\": \"A lake holds fresh water.\" }", ""));
		string output = PlayerRun.Run("frames 130\nscreen\nquit\n", "--data " + data);
		Assert.Contains(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + " (labels/1)", output);
		Assert.Contains("label: ...", output);
		Assert.Contains("label: Cloud", output);
	}

	// A download that fails (a closed port) leaves its chunk not playing, and the next click's speech is asked for.
	[Fact]
	public void AFailedSpeechDownloadIsSkippedAndTheProgramGoesOn() {
		var closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		string output = PlayerRun.RunWithProxy("http://127.0.0.1:" + port, "frames 30\nset TextToSpeech kTextToSpeech testMode true\nclick button_02(layers)\nframes 30\nclick button_00(overview)\nframes 30\nget TextToSpeech kTextToSpeech speechData\nquit\n");
		Assert.DoesNotContain("at kTextToSpeech", output);
		Assert.Contains("Overview [en] - ControlButton", output);
		Assert.Contains("speechData[0]: chunk=Layers  speechType=ControlButton isPlaying=False", output);
		Assert.Contains("speechData[1]: chunk=Overview  speechType=ControlButton isPlaying=False", output);
	}

	// The popup menu's language submenu lists the loaded languages; Hebrew reloads the bars, titles and labels
	// from its data, mirrored (kConverter.TextToRTL).
	[Fact]
	public void ChoosingHebrewInThePopupLanguageSubmenuReloadsTheTextsRightToLeft() {
		string output = PlayerRun.Run("frames 40\nmouse 400 300 left long\nframes 10\nclick item_1_Languages\nframes 10\nscreen\nclick popupSubMenu_Languages/item_1_Languages\nframes 30\nscreen\nquit\n");
		Assert.Contains("popupSubMenu_Languages: English", output);
		string after = output.Substring(output.LastIndexOf("camera:"));
		Assert.Contains("toolBar: \u05DD\u05D9\u05DE\u05D4 \u05E8\u05D5\u05D6\u05D7\u05DE", after);
		Assert.Contains("label: \u05DF\u05E0\u05E2", after);
		Assert.DoesNotContain("toolBar: The Water Cycle", after);
	}

	// The settings page gets a language item for each language that loads, and choosing one switches to it: the pages'
	// titles and texts, the gallery's caption and the table's title follow, converted for right-to-left display.
	[Fact]
	public void TheSettingsPageListsTheLanguagesAndSwitchesToTheChosenOne() {
		string output = PlayerRun.Run("frames 40\nclick button_04(Settings)\nframes 30\nscreen\nclick setting_Languages_he\nframes 30\nscreen\n"
			+ "click button_03(Help)\nframes 60\nclick button_09(table)\nframes 40\nscreen\nquit\n");
		string[] screens = output.Split("camera:");
		Assert.Contains("page[Settings]: English", screens[1]);
		Assert.Contains("label: \u05DF\u05E0\u05E2", screens[2]);
		Assert.DoesNotContain("controlBar: Overview", screens[2]);
		Assert.Contains("page[Settings]: תורדגה", screens[2]);
		Assert.Contains("page[Settings]: טסקט לדוג", screens[2]);
		Assert.Contains("window[Gallery](WindowImages): םיה", screens[2]);
		Assert.Contains("page[Help]: שמתשהל ךיא", screens[3]);
		Assert.Contains("window[TableWindow](WindowTable): םינסחואמ םימה הפיא", screens[3]);
	}

	// The popup text-mode submenu sets the mode through k.control: "No labels" hides them, "All labels" shows them.
	[Fact]
	public void ThePopupTextModeSubmenuHidesAndShowsTheLabels() {
		string open = "mouse 400 300 left long\nframes 10\nclick item_2_TextMode\nframes 10\n";
		string output = PlayerRun.Run("frames 40\n" + open + "click popupSubMenu_TextMode/item_2_TextMode\nframes 20\nscreen\n" + open + "click popupSubMenu_TextMode/item_0_TextMode\nframes 20\nscreen\nquit\n");
		int second = output.LastIndexOf("camera:");
		int first = output.LastIndexOf("camera:", second - 1);
		Assert.DoesNotContain("label: Cloud", output.Substring(first, second - first));
		Assert.Contains("label: Cloud", output.Substring(second));
	}
	// With Hebrew chosen, English is the secondary language: the flag of a label swaps it back to English alone.
	[Fact]
	public void AClickOnALabelsFlagSwapsItToTheSecondaryLanguage() {
		string output = PlayerRun.Run("frames 40\nclick button_04(Settings)\nframes 30\nclick setting_Languages_he\nframes 60\nscreen\nclick Sea/flag\nframes 20\nscreen\nquit\n");
		int second = output.LastIndexOf("camera:");
		Assert.DoesNotContain("label: Sea", output.Substring(0, second));
		Assert.Contains("label: Sea", output.Substring(second));
		Assert.Contains("label: \u05DF\u05E0\u05E2", output.Substring(second));
	}

	// The 3D label River (data.xml, translation id "river") has a web link; the 2D label Mountain a scene link.
	[Fact]
	public void AWebLinkGoesToOpenURLAndASceneLinkOpensTheRelatedDialog() {
		string output = PlayerRun.Run("frames 130\nscreen\nmouse 502 329\nframes 15\nclick Mountain/link\nframes 20\nscreen\nquit\n");
		Assert.Contains("label3D: [Link (River)] at (502, 329)", output);
		Assert.Contains("Application.OpenURL: http://localhost/river.html", output);
		Assert.Contains("window[Dialog](kWindowDialog): Open the related scene?", output.Substring(output.LastIndexOf("camera:")));
	}

	// A JSON label takes no translation id from data.xml, so it gets no link of an XML label: Cloud (JSON, index 0) has
	// none, while Mountain (XML, index 0) has its scene link.
	[Fact]
	public void AJsonLabelHasNoLinkOfTheXmlLabelAtItsIndices() {
		string output = PlayerRun.Run("frames 130\nget Cloud kText2D hasLink\nget Mountain kText2D hasLink\nquit\n").Replace("\r", "");
		Assert.Contains("hasLink: False\nhasLink: True\n", output);
	}

	[Fact]
	public void CtrlCCopiesTheSelectedLabelsTextAndNothingWithoutASelection() {
		// The left Ctrl key is also the Fire1 button: the pointer rests away from the labels, and each press gets
		// time to end as a click on nothing.
		string output = PlayerRun.Run("frames 130\nmouse 900 500 up\nkey LeftControl C\nframes 15\nclick Sea\nframes 10\nkey LeftControl C\nframes 15\nmouse 547 329\nframes 15\nmouse 900 500 up\nframes 3\nkey LeftControl C\nframes 5\nquit\n");
		var copies = output.Split('\n').Where(l => l.StartsWith("GUIUtility.systemCopyBuffer:")).ToArray();
		Assert.Equal(new[] { "GUIUtility.systemCopyBuffer: Sea", "GUIUtility.systemCopyBuffer: River" }, copies);
	}

	// The Lake label stands behind the data window at the top left, stuck to its line: the stick areas move it
	// out along the line, clear of it, where a click selects it; at its own place the window takes the click.
	[Fact]
	public void AStuckLabelBehindTheWindowsMovesClearOfThemAlongItsLine() {
		string output = PlayerRun.Run("frames 130\nget Lake kText2D isStuck\nmouse 105 604\nframes 15\nmouse 900 500 up\nframes 3\nkey LeftControl C\nframes 15\nmouse 188 541\nframes 15\nmouse 900 500 up\nframes 3\nkey LeftControl C\nframes 5\nquit\n");
		Assert.Contains("isStuck: True", output);
		var copies = output.Split('\n').Where(l => l.StartsWith("GUIUtility.systemCopyBuffer:")).ToArray();
		Assert.Equal(new[] { "GUIUtility.systemCopyBuffer: Lake" }, copies);
	}

	// In the extra-hidden mode the labels' texts are hidden; a double click (two quick clicks) shows one.
	[Fact]
	public void ADoubleClickShowsAHiddenLabelInTheExtraHiddenModeButNotASingleClick() {
		string open = "mouse 400 300 left long\nframes 10\nclick item_2_TextMode\nframes 10\n";
		string output = PlayerRun.Run("frames 40\n" + open + "click popupSubMenu_TextMode/item_2_TextMode\nframes 20\nclick Sea\nframes 20\nscreen\nclick Sea\nclick Sea\nframes 20\nscreen\nquit\n");
		int second = output.LastIndexOf("camera:");
		Assert.DoesNotContain("label: Sea", output.Substring(0, second));
		Assert.Contains("label: Sea", output.Substring(second));
		Assert.DoesNotContain("label: Cloud", output.Substring(second));
	}

	// The 3D label and its pointer line show; in the extra-visible mode a double click hides it and another
	// shows it again; in the common mode a double click leaves it.
	[Fact]
	public void The3DLabelShowsWithItsLineAndADoubleClickHidesItOnlyInTheExtraModes() {
		string open = "mouse 400 300 left long\nframes 10\nclick item_2_TextMode\nframes 10\n";
		string output = PlayerRun.Run("frames 130\nmouse 547 329 double\nframes 20\nscreen\nmouse 900 500 up\n" + open + "click popupSubMenu_TextMode/item_1_TextMode\nframes 20\nmouse 547 329 double\nframes 20\nscreen\nmouse 547 329 double\nframes 20\nscreen\nquit\n");
		string[] screens = output.Split("camera:").Skip(1).ToArray();
		Assert.Contains("label3D: River at (547, 329)", screens[0]);
		Assert.Contains("line: River to River peak (Cone)", screens[0]);
		Assert.DoesNotContain("label3D: River", screens[1]);
		Assert.Contains("label: Cloud", screens[1]);
		Assert.Contains("label3D: River", screens[2]);
	}

	// The OnGUI path: the 2D labels are the GUIText parts; the 3D label and its link work as in uGUI.
	[Fact]
	public void TheOnGUIPathShowsTheLabelsAndOpensTheWebLink() {
		string output = PlayerRun.Run("frames 130\nscreen\nmouse 502 329\nframes 15\nquit\n", "--ongui");
		Assert.Contains("GUIText: Cloud", output);
		Assert.Contains("GUIText: Mountain", output);
		Assert.Contains("label3D: River", output);
		Assert.Contains("Application.OpenURL: http://localhost/river.html", output);
	}
	// OnGUI: a click on a GUIText label selects it for Ctrl+C, a click on its hint icon shows the hint.
	[Fact]
	public void TheOnGUILabelsTakeTextAndHintClicks() {
		string output = PlayerRun.Run("frames 130\nmouse 492 484\nframes 30\nscreen\nmouse 450 486\nframes 15\nmouse 900 500 up\nframes 3\nkey LeftControl C\nframes 15\nquit\n", "--ongui");
		Assert.Contains("GUIUtility.systemCopyBuffer: Cloud", output);
		Assert.Contains("Label: Water vapour condenses into droplets.", output);
	}

	const string Census = "window[CensusWindow](WindowInfo): ";
	const string OpenCensus = "frames 30\nset CensusWindow WindowInfo enabled true\nframes 30\n";

	// The census window (hidden at start, opened by its inspector check box) shows data.xml's <census> sheet as
	// XMLDataConverter reshapes it: cim as the title, each paired field as header and text, the population
	// filled into its template with the postfix, its number grouped by XMLNumberConverter.
	[Fact]
	public void TheCensusWindowShowsTheReshapedSheetWithGroupedNumbers() {
		string output = PlayerRun.Run("frames 30\nscreen\n" + OpenCensus + "screen\nquit\n");
		string[] screens = output.Split("camera:").Skip(1).ToArray();
		Assert.DoesNotContain(Census, screens[0]);
		foreach (string text in new[] { "A town by the sea", "Town", "Harbour Bay", "Country", "Waterland", "Year", "1850", "Population", "1 234 567 people" })
			Assert.Contains(Census + text + Environment.NewLine, screens[1]);
	}

	// After a switch to Hebrew the window shows the Hebrew sheet, right to left, and its number is grouped
	// again (the number converter runs again after a language change); back in English it stays grouped.
	[Fact]
	public void AfterALanguageSwitchTheCensusWindowShowsTheOtherSheetWithGroupedNumbers() {
		string output = PlayerRun.Run(OpenCensus + "click button_04(Settings)\nframes 30\nclick setting_Languages_he\nframes 60\nscreen\nclick setting_Languages_en\nframes 60\nscreen\nquit\n");
		string[] screens = output.Split("camera:").Skip(1).ToArray();
		Assert.Contains(Census + "םיה ףוח לע ריע", screens[0]);
		Assert.Contains(Census + "םיבשות 1 234 567", screens[0]);
		Assert.DoesNotContain(Census + "A town by the sea", screens[0]);
		Assert.Contains(Census + "1 234 567 people", screens[1]);
	}

	// OnGUI: the census window shows the same reshaped sheet, and the Hebrew settings item turns it to Hebrew.
	[Fact]
	public void TheOnGUICensusWindowShowsTheReshapedSheetInBothLanguages() {
		string output = PlayerRun.Run(OpenCensus + "screen\nclick GUI Tool Button Icon Settings Disabled\nframes 30\nclick עברית\nframes 60\nscreen\nquit\n", "--ongui");
		string[] screens = output.Split("camera:").Skip(1).ToArray();
		Assert.Contains("Label: A town by the sea", screens[0]);
		Assert.Contains("Label: Harbour Bay", screens[0]);
		Assert.Contains("Label: 1 234 567 people", screens[0]);
		Assert.Contains("Label: םיבשות 1 234 567", screens[1]);
	}
}
