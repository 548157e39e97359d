using System;
using System.Linq;
using Xunit;

public class MenuLayoutAndTextGameTests {
	const string Menu = "window[MenuWindow](EventGUI)";
	const string SubMenu = "window[MenuWindow](EventGUI)_subMenu_labels";
	const string Layout = "window[LayoutWindow](WindowLayout)";
	const string TextGame = "window[Text Game](kTextGameWindow)";
	const string Labeled = "window[LabeledGallery](WindowImagesLabeled): ";
	// The "menu" control button opens the menu window, its arrow the "Labels" submenu.
	const string OpenMenu = "frames 30\nclick button_08(menu)\nframes 30\n";
	const string OpenLabels = OpenMenu + "click button_1_labels/subMenuButton\nframes 20\n";
	const string StartGame = OpenLabels + "click button_0_game\nframes 60\n";
	// The labels' screen points (drag targets, bottom-up): Cloud, Sea, Mountain and the 3D River.
	static readonly string[] Labels = { "Cloud", "Sea", "Mountain", "River" };
	static readonly string[] Points = { "450 486", "761 239", "828 422", "547 329" };

	static string Last(string output) { return output.Substring(output.LastIndexOf("camera:")); }

	// The words of the text game's buttons, in button order, from the first screen after the start.
	static string[] Words(string output) {
		int start = output.IndexOf(TextGame + ": 0/");
		return output.Substring(start).Split('\n').Skip(3).TakeWhile(l => l.StartsWith(TextGame + ": ")).Select(l => l.Substring(TextGame.Length + 2)).ToArray();
	}

	// The menu window opens from its control button with its title and items from data.xml;
	// the submenu arrow cascades the "Labels" menu beside it.
	[Fact]
	public void TheMenuWindowShowsItsMenuAndCascadesTheSubmenu() {
		string output = PlayerRun.Run("frames 30\nscreen\n" + OpenLabels + "screen\nquit\n");
		string first = output.Substring(0, output.LastIndexOf("camera:"));
		Assert.DoesNotContain(Menu, first);
		Assert.Contains(Menu + ": Water menu", output);
		Assert.Contains(Menu + ": Layout window", output);
		Assert.Contains(Menu + ": Labels", output);
		Assert.Contains(SubMenu + ": Name the labels", output);
		Assert.Contains(SubMenu + ": All labels", output);
	}

	// The layout window's item toggles it (its template events): the page title, the
	// rows' labels; a second click hides it again.
	[Fact]
	public void TheLayoutWindowOpensAndClosesFromItsMenuItem() {
		string output = PlayerRun.Run(OpenMenu + "click button_0_layout\nframes 30\nscreen\nget LayoutWindow WindowLayout horizontalAlign\nget LayoutWindow WindowLayout verticalAlign\nclick button_0_layout\nframes 30\nscreen\nquit\n");
		Assert.Contains(Layout + ": Where the water is", output);
		Assert.Contains("horizontalAlign: Center\nverticalAlign: Center", output.Replace("\r", ""));
		Assert.Contains(Layout + ": Water on Earth", output);
		Assert.Contains(Layout + ": The sea holds most of the water.", output);
		Assert.DoesNotContain(Layout + ": ", Last(output));
	}

	// The labelled gallery opens from its menu item; its step buttons carry the labels
	// of the pictures beside (data.xml's button) and step it.
	[Fact]
	public void TheLabelledGalleryOpensFromItsMenuItemAndItsLabelledButtonsStepIt() {
		string output = PlayerRun.Run(OpenMenu + "click button_2_gallery\nframes 40\nscreen\nclick window[LabeledGallery](WindowImagesLabeled)/buttonRight\nframes 30\nscreen\nquit\n");
		string first = output.Substring(0, output.LastIndexOf("camera:"));
		Assert.Contains(Labeled + "The sea\n" + Labeled + "Sky\n", first);
		Assert.Contains(Labeled + "A cloud\n" + Labeled + "Ocean\n", Last(output));
	}

	// A project whose only language is Hebrew starts without an exception, and the labelled gallery's
	// buttons show their labels turned for right-to-left drawing ("הים", "שמיים").
	[Fact]
	public void InAHebrewProjectTheLabelledGalleryShowsItsTurnedLabels() {
		string output = PlayerRun.Run(OpenMenu + "click button_2_gallery\nframes 40\nscreen\nquit\n", "--data " + PlayerRun.CopyOfTheSampleDataInHebrewOnly());
		Assert.Contains(Labeled + "םיה\n" + Labeled + "םיימש\n", output);
		Assert.DoesNotContain("Exception", output);
	}

	// A change to the submenu, which holds no submenu items, leaves the first menu's items alone: the
	// layout item chosen just before still opens its window once the item's delay has passed.
	[Fact]
	public void AMenuChangeKeepsAnotherMenusItemChangeThatIsStillWaiting() {
		string output = PlayerRun.Run(OpenMenu + "set MenuWindow EventGUI activeChangeDelay 0.5\nclick button_0_layout\nset MenuWindow EventGUI menuIndex 1\nframes 40\nscreen\nquit\n");
		Assert.Contains(Layout + ": Where the water is", Last(output));
	}

	// The "Labels" items are radio buttons reported to the menu's handler: "Name the labels"
	// starts the text game (labels hide, word buttons show), "All labels" ends it.
	[Fact]
	public void TheLabelsMenuStartsAndEndsTheTextGame() {
		string output = PlayerRun.Run(StartGame + "screen\nclick button_1_common\nframes 40\nscreen\nquit\n");
		Assert.Contains("MenuHandler: game active True", output);
		Assert.Contains("MenuHandler: common active True", output);
		Assert.Contains("MenuHandler: game active False", output);
		string game = output.Substring(0, output.LastIndexOf("camera:"));
		Assert.Contains(TextGame + ": Name the labels", game);
		Assert.Contains(TextGame + ": 0/3", game);
		Assert.Equal(3, Words(output).Length);
		Assert.DoesNotContain("label: Sea", game.Substring(game.LastIndexOf("camera:")));
		Assert.Contains("label: Sea", Last(output));
		Assert.DoesNotContain(TextGame + ": ", Last(output));
	}

	// Each word dropped on the labels in turn scores wrong on another label, right on its
	// own (which shows again); a solved label takes no more drops. The last word ends the game: the
	// counts, the grade's phrase (the share of right drops) and Restart.
	[Fact]
	public void DroppedWordsScoreAndTheLastOneShowsTheEvaluation() {
		string drops = "";
		for (int b = 0; b < 3; b++) foreach (string point in Points) drops += "drag button_" + b + "_clone " + point + "\n";
		string output = PlayerRun.Run(StartGame + "screen\n" + drops + "frames 30\nscreen\nquit\n");
		string[] words = Words(output);
		int wrong = 0;
		var solved = new System.Collections.Generic.List<string>();
		foreach (string word in words) {
			wrong += Labels.TakeWhile(l => l != word).Count(l => !solved.Contains(l));
			solved.Add(word);
		}
		int percent = (int)Math.Round(3 * 100.0 / (3 + wrong));
		string phrase = percent > 83 ? "Excellent!" : percent > 71 ? "Very good!" : percent > 62 ? "Good." : percent > 55 ? "Keep practising." : "Try again.";
		string end = Last(output);
		Assert.Contains(TextGame + ": 3/3", end);
		Assert.Contains(TextGame + ": 3\n", end);
		Assert.Contains(TextGame + ": " + wrong + "\n", end);
		Assert.Contains(TextGame + ": " + phrase, end);
		Assert.Contains(TextGame + ": Restart", end);
		foreach (string word in words.Where(w => w != "River")) Assert.Contains("label: " + word, end);
	}

	// Restart deals new words; a word clicked is selected, and the compact mode shows it alone,
	// still after a drop that doesn't score; the help button hides the label that is not asked.
	[Fact]
	public void RestartCompactModeAndHelpToggle() {
		string drops = "";
		for (int b = 0; b < 3; b++) foreach (string point in Points) drops += "drag button_" + b + "_clone " + point + "\n";
		string output = PlayerRun.Run(StartGame + drops + "frames 30\nscreen\nclick evaluateRestartButton\nframes 30\nscreen\nclick button_0\nclick windowModeButton\nframes 20\n"
			+ "drag button_0_clone 640 600\nframes 20\nscreen\n"
			+ "click helpButton\nframes 10\nget Cloud kText2D visible\nget Sea kText2D visible\nget Mountain kText2D visible\nget River kText3D visible\nquit\n");
		int restarted = output.IndexOf(TextGame + ": Restart");
		Assert.True(restarted > 0);
		string again = output.Substring(restarted);
		Assert.Contains(TextGame + ": 0/3", again);
		Assert.Equal(3, Words(again).Length);
		string compact = Last(output);
		Assert.Single(compact.Split('\n'), l => l.StartsWith(TextGame + ": ") && Labels.Contains(l.Substring(TextGame.Length + 2)));
		Assert.Single(output.Split('\n'), l => l == "visible: False");
		Assert.DoesNotContain("NullReferenceException", output);
	}

	// A word dropped on no label, then the compact mode: the window shows that word alone, and its drop
	// on another label counts one wrong.
	[Fact]
	public void AfterAMissedDropTheCompactModeShowsTheWordAndAWrongDropCountsOnce() {
		string output = PlayerRun.Run(StartGame + "drag button_0_clone 100 600\nframes 5\nclick windowModeButton\nframes 20\nscreen\n",
			shown => "drag button_0_clone " + Points[(Array.IndexOf(Labels, Words(shown).Single()) + 1) % Labels.Length] + "\nframes 20\nscreen\nquit\n");
		Assert.Contains(TextGame + ": 0\n" + TextGame + ": 1\n" + TextGame + ": " + Words(output).Single() + "\n", Last(output));
	}

	// A user who reads the words drops each on its own label: a round without a wrong drop shows the
	// reward picture.
	[Fact]
	public void ARoundWithoutAWrongDropShowsTheRewardPicture() {
		string output = PlayerRun.Run(StartGame + "screen\n", shown => string.Concat(Words(shown).Select((word, b) => "drag button_" + b + "_clone " + Points[Array.IndexOf(Labels, word)] + "\n"))
			+ "frames 30\nscreen\nget " + TextGame + " GUIHierarchyWindowTextGame texture\nquit\n");
		Assert.Contains(TextGame + ": 0\n", Last(output));
		Assert.Contains(TextGame + ": Excellent!", Last(output));
		Assert.Contains("texture: reward", Last(output));
	}

	// The OnGUI path: the same menu and layout window, drawn by the windows themselves.
	[Fact]
	public void OnGUITheMenuWindowOpensTheLayoutWindowAndTheSubmenu() {
		string output = PlayerRun.Run("frames 30\nclick Menu\nframes 30\nclick Layout window\nframes 30\nclick Panel Window Submenu Icon\nframes 30\nscreen\nquit\n", "--ongui");
		Assert.Contains("Label: Water menu", output);
		Assert.Contains("Label: Where the water is", output);
		Assert.Contains("Label: The sea holds most of the water.", output);
		Assert.Contains("Button: Name the labels", output);
		Assert.Contains("Button: All labels", output);
	}

	// The OnGUI path: the labelled gallery draws a button for each picture; a click steps to it.
	[Fact]
	public void OnGUITheLabelledGalleryStepsToTheClickedButtonsPicture() {
		string output = PlayerRun.Run("frames 30\nclick Menu\nframes 30\nclick Labelled gallery\nframes 40\nclick Window Close Button\nframes 30\nclick Sky\nframes 60\nscreen\nquit\n", "--ongui");
		Assert.Contains("Label: A cloud\nButton: Sky\nButton: Ocean", output);
	}

	// The OnGUI path: "Name the labels" starts the text game; its window shows the title, the score
	// footer and the words. A word clicked, then its label (the OnGUI window's way), scores; the
	// last word ends the game with Restart.
	[Fact]
	public void OnGUITheTextGameIsPlayedToTheEnd() {
		string answers = "";
		for (int i = 0; i < Labels.Length; i++) answers += "click " + Labels[i] + "\nframes 5\nmouse " + Points[i] + "\nframes 10\n";
		string output = PlayerRun.Run("frames 30\nclick Menu\nframes 30\nclick Panel Window Submenu Icon\nframes 30\nclick Name the labels\nframes 60\nscreen\n" + answers + "frames 30\nscreen\nquit\n", "--ongui");
		Assert.Contains("MenuHandler: game active True", output);
		Assert.Contains("Label: Name the labels", output);
		Assert.Contains("Label: 0/3", output);
		string end = Last(output);
		Assert.Contains("Label: 3/3", end);
		Assert.Contains("Label: 3\n", end);
		Assert.Contains("Button: Restart", end);
	}

	// The windows' open and close clips run to their end: the info
	// window is Opened after its open animation; its close button plays the close animation to Closed
	// and the window leaves the screen.
	[Fact]
	public void AWindowOpensToOpenedAndItsCloseButtonClosesItToClosed() {
		const string state = "get window[Info](WindowInfo) GUIHierarchyWindowInfo windowAnimationState\n";
		string output = PlayerRun.Run("frames 60\n" + state + "click window[Info](WindowInfo)/closeButton\nframes 2\n" + state + "frames 30\n" + state + "screen\nquit\n");
		Assert.Equal(new[] { "Opened", "Closing", "Closed" }, output.Split('\n').Where(l => l.StartsWith("windowAnimationState: ")).Select(l => l.Substring(22).Trim()).ToArray());
		Assert.DoesNotContain("window[Info](WindowInfo): ", Last(output));
		Assert.Contains("window[Map](Map): Map of the valley", Last(output));
	}

	// A window dragged by its title with the pointer follows it; dragged near the top right
	// corner it snaps its alignment to those edges (right and top), and stays inside the screen.
	[Fact]
	public void AWindowDraggedByItsTitleMovesAndSnapsToTheEdgeItComesNear() {
		const string get = "get window[Map](Map) GUIHierarchyWindowMap horizontalAlign\nget window[Map](Map) GUIHierarchyWindowMap verticalAlign\nget window[Map](Map) GUIHierarchyWindowMap edgeOffset\n";
		string output = PlayerRun.Run("frames 60\nmouse 260 270 left down\nmouse 560 400 left down\nmouse 560 400 left up\nframes 5\n" + get
			+ "mouse 560 400 left down\nmouse 900 600 left down\nmouse 1270 710 left down\nmouse 1270 710 left up\nframes 5\n" + get + "quit\n").Replace("\r", "");
		// 300 to the right and 130 up from its place at the bottom left (181): farther from the edges than the snap distance.
		Assert.Contains("horizontalAlign: Left\nverticalAlign: Bottom\nedgeOffset: left=481 right=609 top=268 bottom=130", output);
		Assert.Contains("horizontalAlign: Right\nverticalAlign: Top\nedgeOffset: left=1090 right=0 top=0 ", output);
	}

	// A map index past the window's maps leaves its layout passes (here on a language change)
	// without an exception.
	[Fact]
	public void AMapIndexPastTheMapsLeavesTheLayoutWithoutAnException() {
		string output = PlayerRun.Run("frames 40\nset window[Map](Map) GUIHierarchyWindowMap mapIndex 3\nclick button_04(Settings)\nframes 30\nclick setting_Languages_he\nframes 30\nquit\n");
		Assert.DoesNotContain("Exception", output);
	}

	// A page change cross-fades the content (the window's contentVisibility) out and in while
	// the window stays; the gallery's next picture shows at the end.
	[Fact]
	public void AGalleryStepCrossFadesTheContentOutAndIn() {
		const string get = "get window[Gallery](WindowImages) GUIHierarchyWindowImages contentAnimationState\nget window[Gallery](WindowImages) GUIHierarchyWindowImages contentVisibility\nget window[Gallery](WindowImages) GUIHierarchyWindowImages contentChangeState\n";
		string output = PlayerRun.Run("frames 40\nclick buttonRight\nframes 2\n" + get + "frames 10\n" + get + "frames 20\n" + get + "screen\nquit\n");
		string[] states = output.Split('\n').Where(l => l.StartsWith("contentAnimationState: ")).Select(l => l.Substring(23).Trim()).ToArray();
		float[] visibility = output.Split('\n').Where(l => l.StartsWith("contentVisibility: ")).Select(l => float.Parse(l.Substring(19), System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		Assert.Equal(new[] { "FadingOut", "FadingIn", "FadedIn" }, states);
		Assert.Equal("contentChangeState: None", output.Split('\n').Last(l => l.StartsWith("contentChangeState: ")).Trim());
		Assert.InRange(visibility[0], 0.01f, 0.99f);
		Assert.InRange(visibility[1], 0.01f, 0.99f);
		Assert.Equal(1f, visibility[2]);
		Assert.Contains("window[Gallery](WindowImages): A cloud", Last(output));
	}

	// On the OnGUI path, the window dragged by its header follows the pointer; let go within its
	// offset of the right edge it sticks to that edge.
	[Fact]
	public void OnGUIAWindowDraggedByItsHeaderMovesAndSticksToTheEdge() {
		const string get = "get Map Map left\nget Map Map top\nget Map Map horizontalStick\n";
		// From its place at the bottom left (181, 470) to the middle, then to the right edge.
		string output = PlayerRun.Run("frames 30\nmouse 260 240 left down\nmouse 400 270 left down\nmouse 500 300 left down\nmouse 500 300 left up\nframes 5\n" + get
			+ "mouse 479 295 left down\nmouse 900 200 left down\nmouse 1275 200 left down\nmouse 1275 200 left up\nframes 5\n" + get + "quit\n", "--ongui").Replace("\r", "");
		Assert.Contains("left: 421\ntop: 410\nhorizontalStick: None", output);
		Assert.Contains("left: 1080\ntop: 480\nhorizontalStick: Right", output);
	}
}
