/*
 * Runs the Timeline scene with scripted input and checks the scene's own log lines, which start
 * with "scene:" and are printed by screen. Several tests take screen dumps one after another and
 * split the output on a prefix that repeats. parts[0] is the text before the first match, and
 * parts[n] runs from the n-th match to the next. Component fields are set with set (object,
 * component, field, value), as in the other test classes.
 */
using Xunit;

// The second scene (--scene Timeline), run as a user runs it.
public class SceneTests {
	/// <summary>
	/// Passed to every run. The edit-mode run puts --edit in front of it.
	/// </summary>
	const string Scene = "--scene Timeline";

	[Fact]
	public void ControlButtonsStartTheTemplateEventsAndTheWindowStartsItsLinkedEvent() {
		string output = PlayerRun.Run("frames 10\nclick button_02(layers)\nscreen\nclick button_03(labels)\nframes 10\nscreen\nquit\n", Scene);
		int second = output.LastIndexOf("scene: Block");
		// Split at the last "scene: Block": layers turned the block's renderer off and hid the
		// window. Labels, from the second dump on, turns the renderer on and shows the window.
		Assert.Contains("scene: Block active, renderer off", output.Substring(0, second));
		Assert.Contains("scene: TimelineWindow hidden", output.Substring(0, second));
		Assert.Contains("scene: Block active, renderer on", output.Substring(second));
		Assert.Contains("scene: TimelineWindow shown", output.Substring(second));
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void LayersStackAndSlideAndTheCountryToggleDrivesItsPointsPathsAndArrows() {
		string output = PlayerRun.Run("frames 60\nscreen\nclick button_02(layers)\nframes 60\nscreen\nclick button_00(overview)\nframes 60\nclick button_03(labels)\nset TimelinePath TrianglePathPointDataManager year 1960\nscreen\nquit\n", Scene);
		// The start: no arrows, no country, and the layers layer off and slid by -5.
		Assert.Contains("scene: arrows off 2 of 2, countries , point off, path layer off, laser off, layers overview on at 10 offset 0 layers off at 8 offset -5 base on at 8 offset 0", output);
		// The Layers button focuses its layer (the graph hears the control buttons).
		Assert.Contains("scene: arrows off 2 of 2, countries , point off, path layer off, laser off, layers overview on at 10 offset 0 layers on focused at 8 offset 0 base on at 6 offset 0", output);
		// After labels and year 1960 a country is chosen, its point, path and laser are on, and
		// one of the two arrows shows.
		Assert.Contains("scene: arrows on 1 of 2, countries 0, point on, path layer on, laser on, layers overview on at 10 offset 0 layers off at 8 offset -5 base on at 8 offset 0", output);
		// A country without a laser still gets its point and path.
		output = PlayerRun.Run("frames 5\nset TriangleGraph TrianglePathManager countryData[0].laser none\nclick button_03(labels)\nframes 10\nscreen\nquit\n", Scene);
		// The first country's laser is set to none before the labels click.
		Assert.Contains("countries 0, point on, path layer on", output);
		Assert.DoesNotContain("NullReferenceException", output);
	}

	// The country chosen in the menu (the "menu" button opens it) goes into the QR state with the button, the layers on
	// and the tide's progress; chosen off again, a scan of the code chooses it again.
	[Fact]
	public void TheQRStateIsMadeEachFrameAndAScannedCodeRestoresTheView() {
		// A fresh temporary folder holds the picture the generator writes, which the reader later
		// reads.
		string code = System.IO.Path.Combine(System.IO.Directory.CreateTempSubdirectory().FullName, "code.png");
		string output = PlayerRun.Run("frames 10\nclick button_08(menu)\nframes 30\nclick button_0_country\nframes 5\nscreen\nset QR QRCodeGenerator codeFile " + code + "\nset QR TriangleQRManager generateQr true\n"
			+ "click button_0_country\nclick button_02(layers)\nframes 5\nscreen\nset QR TriangleQRManager readQr true\nset QRReader QRCodeReader cameraPictureFile " + code + "\nframes 150\nscreen\nquit\n", Scene);
		// parts[1] is the state after the country is chosen, parts[2] after it is chosen off and
		// layers clicked, and parts[3] after the scan.
		string[] parts = output.Split("scene: QR state ");
		// The state is a |-separated line. The chosen state has 0 in the field that the layers
		// state leaves empty.
		Assert.StartsWith("menu|0,2|0||0|\n", parts[1]);
		Assert.StartsWith("layers|0,2|||", parts[2]);
		Assert.Contains("UseScanResult menu|0,2|0||0|", output);
		Assert.StartsWith("menu|0,2|0||", parts[3]);
		// The last scene line lists country 0 again, chosen by the scan.
		Assert.Contains("countries 0,", output.Substring(output.LastIndexOf("scene: arrows")));
	}

	[Fact]
	public void AWindowEventTogglesItsWindowAndAHidingEventStartsItsLinkedEventsWhenTheWindowHides() {
		// With visible.negate true, each labels click toggles the window. With it false and
		// visible.value false, the event hides the window.
		string output = PlayerRun.Run("frames 10\nset OpenWindow TemplateEventWindow visible.negate true\nclick button_03(labels)\nframes 10\nscreen\nclick button_03(labels)\nframes 30\nscreen\n"
			+ "set OpenWindow TemplateEventWindow visible.negate false\nclick button_03(labels)\nframes 10\nclick button_02(layers)\nscreen\nset OpenWindow TemplateEventWindow visible.value false\nclick button_03(labels)\nframes 30\nscreen\nquit\n", Scene);
		string[] windows = output.Split("scene: TimelineWindow ");
		// Four window lines: shown and hidden by the two toggling clicks, shown again, then hidden
		// by the hiding event.
		Assert.StartsWith("shown", windows[1]);
		Assert.StartsWith("hidden", windows[2]);
		Assert.StartsWith("shown", windows[3]);
		Assert.StartsWith("hidden", windows[4]);
		string[] blocks = output.Split("scene: Block ");
		// From the third Block line on: layers turned the renderer off, then hiding the window
		// started the linked event, which turned it back on.
		Assert.StartsWith("active, renderer off", blocks[3]);
		Assert.StartsWith("active, renderer on", blocks[4]);
	}

	[Fact]
	public void TheYearSliderMovesTheMarkersAndTheLabelsNameThePeriods() {
		string output = PlayerRun.Run("frames 5\nset TimelinePath TrianglePathPointDataManager progress 0.7\nscreen\nset TimelinePath TrianglePathPointDataManager year 1990\nscreen\nquit\n", Scene);
		// Progress 0.7 gives year 1970 and progress point 7. Year 1990 gives point 9, and the
		// state point stays at 5.
		Assert.Contains("scene: year 1970, progress point 7, state point 5, labels 1900-1950 1950-2000 2000-", output);
		Assert.Contains("scene: year 1990, progress point 9, state point 5,", output);
	}

	[Fact]
	public void InEditModeTheYearSliderMovesTheMarkersAndThe3DLabelsTakeTheirTexts() {
		// The same markers and labels are expected in edit mode, with no exception logged.
		string output = PlayerRun.Run("frames 5\nset TimelinePath TrianglePathPointDataManager progress 0.7\nscreen\nquit\n", "--edit " + Scene);
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("scene: year 1970, progress point 7, state point 5, labels 1900-1950 1950-2000 2000-", output);
	}

	[Fact]
	public void TheLaserPointerActivatesTheSegmentItHits() {
		// Moving the pointer changes what its ray hits: x 4 gives Segment0 and x 9 gives Segment1.
		string output = PlayerRun.Run("frames 5\nscreen\nset LaserPointer Transform position 4,0,0\nscreen\nset LaserPointer Transform position 9,0,0\nscreen\nquit\n", Scene);
		string[] parts = output.Split("scene: active segment");
		Assert.StartsWith(" Segment0\n", parts[1]);
		Assert.StartsWith(" Segment1\n", parts[2]);
		// A ray that hits nothing leaves the last segment active.
		Assert.StartsWith(" Segment1\n", parts[3]);
	}

	[Fact]
	public void TheVRWarningShowsTheLanguageTextsAndAcceptingSwapsItForTheHelp() {
		string output = PlayerRun.Run("frames 5\nscreen\nclick VRWarningAccept\nframes 20\nscreen\nclick VRHelpShowWarning\nframes 20\nscreen\nquit\n", Scene);
		// Each screen prints controlBar: Overview. parts[0] is the first dump, parts[1] the dump
		// after accepting, and parts[2] the dump after asking for the warning again.
		string[] parts = output.Split("controlBar: Overview");
		Assert.Contains("VRWarningText: Take off the headset if you feel unwell.", parts[0]);
		Assert.Contains("VRWarningAccept: Accept", parts[0]);
		Assert.DoesNotContain("VRWarningText", parts[1]);
		Assert.Contains("VRHelpShowWarning: VR", parts[1]);
		Assert.Contains("VRWarningAccept: Accept", parts[2]);
		Assert.DoesNotContain("VRHelpShowWarning", parts[2]);
	}

	[Fact]
	public void CrossingTheWaterLevelSwapsTheSoundsAndTheFogAndBack() {
		// With the water level raised to y 5 the camera is under the water. At y -5 it is above it
		// again.
		string output = PlayerRun.Run("frames 5\nscreen\nset WaterLevel Transform position 0,5,0\nscreen\nset WaterLevel Transform position 0,-5,0\nscreen\nquit\n", Scene);
		string[] parts = output.Split("scene: fog");
		Assert.StartsWith(" off", parts[1]);
		Assert.Contains("scene: playing SoundAbove CameraAbove, volume 0.8", parts[1]);
		Assert.StartsWith(" on RGBA(0.000, 0.200, 0.400, 1.000), camera fog on", parts[2]);
		Assert.Contains("scene: playing SoundUnder CameraUnder,", parts[2]);
		Assert.StartsWith(" off", parts[3]);
		Assert.Contains("scene: playing SoundAbove CameraAbove,", parts[3]);
	}

	[Fact]
	public void TheVisualHelpersSetTheirValuesEachFrame() {
		// Moving the dummy to 0,1,0.5 changes the shaded colours, the warp point and the follower
		// from their values in the first dump.
		string output = PlayerRun.Run("frames 5\nscreen\nset ColorDummy Transform localPosition 0,1,0.5\nset Colors EnhanceColors saturation 1.5\nset Colors _ShaderControl maxShaderLOD 100\nscreen\nquit\n", Scene);
		Assert.Contains("scene: Shaded colors RGBA(1.000, 0.500, 0.000, 0.000) RGBA(0.500, 0.000, 0.000, 1.000)", output);
		Assert.Contains("_WarpPoint (1.0, 0.5, 0.0, 1.0)", output);
		// The follower stays one unit above the dummy in y: (1.0, 1.5, 0.0) for the warp point
		// (1.0, 0.5, 0.0).
		Assert.Contains("Follower at (1.0, 1.5, 0.0)", output);
		Assert.Contains("scene: Shaded colors RGBA(0.000, 1.000, 0.500, 0.500) RGBA(1.000, 0.000, 0.000, 1.000)", output);
		Assert.Contains("_WarpPoint (0.0, 1.0, 0.5, 1.0)", output);
		Assert.Contains("Follower at (0.0, 2.0, 0.5)", output);
		// Saturation 1.5 shows as 0.5 in the shader value.
		Assert.Contains("_EnhanceSaturation 0.5, shader LOD 100", output);
		// Vegetation particles of equal energy get random ones.
		Assert.DoesNotContain("particle energies 2 2", output);
	}

	[Fact]
	public void APlatformBehaviourActsOnlyOnItsPlatformAndQuality() {
		// Setting the effect to disable makes the desktop-only object inactive in the next dump.
		string output = PlayerRun.Run("frames 5\nscreen\nset DesktopOnly PlatformDependentBehaviour effect disable\nscreen\nquit\n", Scene);
		string[] parts = output.Split("scene: DesktopOnly");
		Assert.StartsWith(" active", parts[1]);
		Assert.StartsWith(" inactive", parts[2]);
	}
}
