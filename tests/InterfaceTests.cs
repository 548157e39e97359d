using Xunit;

// The interface framework (GUIHierarchyManager and GUIHierarchyLayoutDefault), through the start program.
public class InterfaceTests {
	[Fact]
	public void TheLayoutBuildsTheBarsThePagesAndTheLabelsOntoItsCanvases() {
		string output = PlayerRun.Run("frames 40\nscreen\nquit\n");
		Assert.Contains("toolBar: The Water Cycle", output);
		Assert.Contains("controlBar: Overview", output);
		Assert.Contains("label: Cloud", output);
		Assert.DoesNotContain("StackOverflow", output);
	}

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

	// The settings tool button opens the settings page (kGlobals.pageId follows the page manager and the layout shows
	// the page), and a second click closes it again.
	[Fact]
	public void TheToolButtonOpensAndClosesItsPage() {
		string output = PlayerRun.Run("frames 40\nscreen\nclick button_04(Settings)\nframes 30\nscreen\nclick button_04(Settings)\nframes 30\nscreen\nquit\n");
		Assert.Equal(1, Count(output, "page[Settings]: Interface size"));
		Assert.Equal(3, Count(output, "toolBar: The Water Cycle"));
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

	static int Count(string text, string part) {
		int count = 0;
		for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + part.Length)) count++;
		return count;
	}
}
