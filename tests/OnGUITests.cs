using Xunit;

// The OnGUI render path (--ongui): the bars, pages, popup menu and windows draw themselves, `click` finds a control
// by its text (or its icon's name) and `screen` prints what OnGUI drew.
public class OnGUITests {
	const string Settings = "GUI Tool Button Icon Settings Disabled";

	[Fact]
	public void TheToolBarControlBarAndDataWindowAreDrawnWithoutTheUGUIHierarchy() {
		string output = PlayerRun.Run("frames 30\nscreen\nquit\n", "--ongui");
		Assert.Contains("Button: The Water Cycle", output);
		Assert.Contains("Label: Overview", output);
		Assert.Contains("Label: Layers", output);
		Assert.Contains("Box: [" + Settings + "]", output);
		Assert.Contains("Label: Water on Earth", output);
		Assert.DoesNotContain("controlBar:", output);
		Assert.DoesNotContain("at GUIHierarchy", output);
	}

	[Fact]
	public void AToolButtonClickOpensTheSettingsPageAndASecondClosesIt() {
		string output = PlayerRun.Run("frames 30\nclick " + Settings + "\nframes 30\nscreen\nclick GUI Tool Button Icon Settings Enabled\nframes 30\nscreen\nquit\n", "--ongui");
		int second = output.LastIndexOf("Button: The Water Cycle");
		Assert.Contains("Label: Text size", output.Substring(0, second));
		Assert.Contains("Label: Interface size", output.Substring(0, second));
		Assert.DoesNotContain("Label: Interface size", output.Substring(second));
		Assert.Contains("Box: [" + Settings + "]", output.Substring(second));
	}

	[Fact]
	public void ASettingOfTheOpenSettingsPageAnswersAClickEveryTime() {
		string output = PlayerRun.Run("frames 30\nclick " + Settings + "\nframes 30\nclick Auto rotate\nframes 5\nclick Auto rotate\nframes 5\nquit\n", "--ongui");
		Assert.Equal(2, output.Split("scene: OnSettingClick AutoRotate").Length - 1);
	}

	[Fact]
	public void ARightClickOpensThePopupMenuAndAnItemOpensItsSubmenu() {
		string output = PlayerRun.Run("frames 30\nmouse 640 360 right\nframes 20\nclick Text size\nframes 20\nscreen\nclick 150%\nframes 10\nget Cloud kText2D fontSize\nquit\n", "--ongui");
		Assert.Contains("Label: Language", output);
		Assert.Contains("scene: OnPopupMenuItemClick Texts", output);
		// The submenu of text sizes (the evaluation window's "0%" is no size); 150% sizes the labels from 20.
		Assert.Matches(@"Label: \d{2,}%", output);
		Assert.Contains("fontSize: 30", output);
		// In a Hebrew project the submenu texts are turned for right-to-left drawing, and the sizes keep their "%" after the number.
		output = PlayerRun.Run("frames 30\nmouse 640 360 right\nframes 20\nclick תויוות\nframes 20\nscreen\nclick טסקט לדוג\nframes 20\nscreen\nquit\n", "--ongui --data " + PlayerRun.CopyOfTheSampleDataInHebrewOnly());
		Assert.Contains("Label: תויוותה לכ", output);
		Assert.Contains("Label: 100%", output);
	}

	[Fact]
	public void TheMenuButtonShowsOnceTheSceneHasStartedAndOpensThePopupMenu() {
		string output = PlayerRun.Run("frames 30\nclick Menu Button\nframes 20\nscreen\nquit\n", "--ongui");
		Assert.DoesNotContain("not found: Menu Button", output);
		Assert.Contains("Label: Language", output);
	}

	// The player bar that the button opens lies above the control bar (kScreen.rect), so the next button still answers.
	[Fact]
	public void AControlButtonClickedByItsTextReachesTheScene() {
		string output = PlayerRun.Run("frames 30\nclick Layers\nframes 10\nscreen\nclick Sounds\nframes 5\nquit\n", "--ongui");
		Assert.Contains("scene: OnControlButtonClick layers", output);
		Assert.Contains("Label: 0:04", output);
		Assert.Contains("scene: OnControlButtonClick sounds", output);
	}

	[Fact]
	public void TheHelpPageShowsItsTextsFromTheServiceData() {
		string output = PlayerRun.Run("frames 30\nclick GUI Tool Button Icon Help Disabled\nframes 30\nscreen\nquit\n", "--ongui");
		Assert.Contains("scene: OnToolButtonClick Help", output);
		Assert.Contains("Label: How to use", output);
	}

	[Fact]
	public void TheWindowCloseButtonClosesTheTopWindow() {
		string output = PlayerRun.Run("frames 30\nclick Window Close Button\nframes 30\nscreen\nquit\n", "--ongui");
		Assert.DoesNotContain("Label: Map of the valley", output);
		Assert.Contains("Label: Water on Earth", output);
	}

	[Fact]
	public void AClickOnALabelsHintIconShowsTheHintText() {
		string output = PlayerRun.Run("frames 30\nscreen\nmouse 492 484\nframes 30\nscreen\nquit\n", "--ongui");
		int second = output.IndexOf("GUIText: Mountain");
		Assert.Contains("GUIText: Cloud", output);
		Assert.DoesNotContain("Water vapour condenses into droplets.", output.Substring(0, second));
		Assert.Contains("Label: Water vapour condenses into droplets.", output.Substring(second));
	}

	[Fact]
	public void TheCornerButtonTogglesOnAClick() {
		string output = PlayerRun.Run("frames 30\nclick Corner Button\nframes 5\nclick Corner Button\nframes 5\nquit\n", "--ongui");
		Assert.Contains("scene: OnCornerButtonClick compass True", output);
		Assert.Contains("scene: OnCornerButtonClick compass False", output);
	}

	[Fact]
	public void TheRelatedPageShowsEveryCardWithItsDescription() {
		string output = PlayerRun.Run("frames 30\nclick GUI Tool Button Icon Related Disabled\nframes 60\nscreen\nquit\n", "--ongui");
		Assert.Contains("Label: How raindrops form inside a cloud and fall to the ground.", output);
		Assert.Contains("Label: Rivers", output);
		Assert.Contains("Label: A short film about rivers.", output);
	}

	[Fact]
	public void ASceneCardRaisesExecuteRelatedAndAnotherOpensItsAddress() {
		string output = PlayerRun.Run("frames 30\nclick GUI Tool Button Icon Related Disabled\nframes 60\nclick How raindrops form inside a cloud and fall to the ground.\nframes 5\nclick A short film about rivers.\nframes 5\nquit\n", "--ongui");
		Assert.Contains("scene: OnExecuteRelated rain", output);
		Assert.Matches("Application.OpenURL: file://.*/Data/videos/river.html", output);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void TheSkinSizeItemScalesTheLabelsAndTheSkinItemSwitchesTheSkin() {
		// "150%" of the interface size (drawn after the text size's "150%").
		string output = PlayerRun.Run("frames 30\nget Cloud kText2D fontSize\nclick " + Settings + "\nframes 30\nclick 150%\nframes 10\nget Cloud kText2D fontSize\nclick Contrast\nframes 10\nscreen\nquit\n", "--ongui");
		Assert.Contains("fontSize: 20", output);
		Assert.Contains("fontSize: 30", output);
		string screen = output.Substring(output.LastIndexOf("Label: Settings"));
		// One item of each group is on: the new skin and the new size.
		Assert.Contains("Box: [GUI Settings Toggle Icon Disabled]\nLabel: Default", screen);
		Assert.Contains("Box: [GUI Settings Toggle Icon Enabled]\nLabel: Contrast", screen);
		Assert.Contains("Box: [GUI Settings Toggle Icon Disabled]\nLabel: 100%\nBox: [GUI Settings Toggle Icon Enabled]\nLabel: 150%\nLabel: Language", screen);
		Assert.DoesNotContain("Exception", output);
	}

	// The windows lie between the bars (kScreen.rect), so they leave the tool bar free.
	[Fact]
	public void TheToolBarsBackAndForwardButtonsAskTheRenderPlayerWhileTheWindowsShow() {
		string output = PlayerRun.Run("frames 30\nclick Tool Bar Button Back\nframes 5\nclick Tool Bar Button Forward\nframes 5\nquit\n", "--ongui --scene Bundle");
		Assert.Contains("renderPlayer: LoadPreviousBundle", output);
		Assert.Contains("renderPlayer: LoadNextBundle", output);
	}

	// The gallery (once the map over it is closed) stays on the picture that » stepped to.
	[Fact]
	public void TheGalleryStaysOnThePictureItSteppedTo() {
		string output = PlayerRun.Run("frames 30\nclick Window Close Button\nframes 30\nclick »\nframes 60\nscreen\nquit\n", "--ongui");
		Assert.Contains("Label: A cloud\nButton: «", output);
	}

	// The dialog from the Mountain label's scene link is tall enough for its Yes/No row: Yes opens the related scene.
	[Fact]
	public void TheDialogsYesButtonIsShownAndOpensTheRelatedScene() {
		string output = PlayerRun.Run("frames 40\nmouse 768 420\nframes 20\nclick Yes\nframes 20\nquit\n", "--ongui");
		Assert.DoesNotContain("not found", output);
		Assert.Contains("scene: OnExecuteRelated rain-cycle", output);
	}
}
