using System;
using System.Linq;
using Xunit;

public class WindowsCTests {
	const string Menu = "window[MenuWindow](EventGUI)";
	const string SubMenu = "window[MenuWindow](EventGUI)_subMenu_labels";
	const string Layout = "window[LayoutWindow](WindowLayout)";
	const string TextGame = "window[Text Game](kTextGameWindow)";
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

	// Job 8: the menu window opens from its control button with its title and items from data.xml;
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

	// Jobs 4 and 8: the layout window's item toggles it (its template events): the page title, the
	// rows' labels; a second click hides it again.
	[Fact]
	public void TheLayoutWindowOpensAndClosesFromItsMenuItem() {
		string output = PlayerRun.Run(OpenMenu + "click button_0_layout\nframes 30\nscreen\nclick button_0_layout\nframes 30\nscreen\nquit\n");
		Assert.Contains(Layout + ": Where the water is", output);
		Assert.Contains(Layout + ": Water on Earth", output);
		Assert.Contains(Layout + ": The sea holds most of the water.", output);
		Assert.DoesNotContain(Layout + ": ", Last(output));
	}

	// Job 8: the "Labels" items are radio buttons reported to the menu's handler: "Name the labels"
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

	// Job 10: each word dropped on the labels in turn scores wrong on another label, right on its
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

	// Job 10: Restart deals new words; the compact mode shows one word at a time; the help button
	// hides the label that is not asked.
	[Fact]
	public void RestartCompactModeAndHelpToggle() {
		string drops = "";
		for (int b = 0; b < 3; b++) foreach (string point in Points) drops += "drag button_" + b + "_clone " + point + "\n";
		string output = PlayerRun.Run(StartGame + drops + "frames 30\nscreen\nclick evaluateRestartButton\nframes 30\nscreen\nclick windowModeButton\nframes 20\nscreen\n"
			+ "click helpButton\nframes 10\nget Cloud kText2D visible\nget Sea kText2D visible\nget Mountain kText2D visible\nget River kText3D visible\nquit\n");
		int restarted = output.IndexOf(TextGame + ": Restart");
		Assert.True(restarted > 0);
		string again = output.Substring(restarted);
		Assert.Contains(TextGame + ": 0/3", again);
		Assert.Equal(3, Words(again).Length);
		string compact = Last(output);
		Assert.Single(compact.Split('\n'), l => l.StartsWith(TextGame + ": ") && Labels.Contains(l.Substring(TextGame.Length + 2)));
		Assert.Single(output.Split('\n'), l => l == "visible: False");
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
}
