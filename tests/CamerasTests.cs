using System;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

// The start scene's cameras, camera changes, anaglyph and the animation player, through the program as a user runs it.
public class CamerasTests {
	// The camera lines of the screens: name, place and turn (pitch, yaw).
	static (string name, float x, float y, float z, float pitch, float yaw)[] Cameras(string output) {
		var matches = Regex.Matches(output, @"camera: (.+?) at \((\S+), (\S+), (\S+)\) turned \((\S+), (\S+), (\S+)\)");
		var result = new (string, float, float, float, float, float)[matches.Count];
		for (int i = 0; i < matches.Count; i++) {
			Func<int, float> f = g => float.Parse(matches[i].Groups[g].Value, CultureInfo.InvariantCulture);
			float pitch = f(5);
			result[i] = (matches[i].Groups[1].Value, f(2), f(3), f(4), pitch > 180 ? pitch - 360 : pitch, f(6));
		}
		return result;
	}

	// The distance of the camera from the globe it orbits (at 0, 1, 0).
	static float Distance((string name, float x, float y, float z, float pitch, float yaw) c) {
		return (float)Math.Sqrt(c.x * c.x + (c.y - 1) * (c.y - 1) + c.z * c.z);
	}

	[Fact]
	public void ADragTurnsTheOrbitCameraAroundTheGlobeAndTheWheelZoomsIt() {
		var c = Cameras(PlayerRun.Run("screen\nmouse 400 300 down\nmouse 450 300 down\nmouse 500 300 down\nmouse 500 300 up\nframes 60\nscreen\nwheel 0.1\nframes 60\nscreen\nquit\n"));
		Assert.Equal(3, c.Length);
		Assert.Equal(0f, c[0].yaw, 0.6f);
		// 100 pixels to the right turn the view by 50 degrees, at the same distance.
		Assert.Equal(50f, c[1].yaw, 0.6f);
		Assert.Equal(Distance(c[0]), Distance(c[1]), 0.1f);
		// One notch of the wheel brings it nearer by a quarter of its zoom range (4..20).
		Assert.Equal(Distance(c[1]) - 4f, Distance(c[2]), 0.2f);
	}

	[Fact]
	public void APressOnTheZoomBarSetsTheZoomWithinTheSoftLimits() {
		// The bar at the right edge runs from the nearest (top) to the farthest zoom (bottom).
		var c = Cameras(PlayerRun.Run("mouse 1270 520\nframes 60\nscreen\nmouse 1270 200\nframes 60\nscreen\nquit\n", "--ongui"));
		Assert.Equal(4.9f, Distance(c[0]), 0.2f);
		Assert.Equal(19.1f, Distance(c[1]), 0.2f);
	}

	// Wheeled on past the farthest limit, the zoom overflow's event object (the flight's) starts.
	[Fact]
	public void TheSoftZoomLimitsHoldTheWheelBetweenFourAndTwenty() {
		var c = Cameras(PlayerRun.Run("mouse 640 300\nwheel 5\nframes 60\nscreen\nwheel -5\nframes 90\nscreen\nwheel -5\nframes 60\nscreen\nquit\n"));
		Assert.Equal(4f, Distance(c[0]), 0.1f);
		Assert.Equal(20f, Distance(c[1]), 0.1f);
		Assert.Equal("Flight Camera", c[2].name);
	}

	// While the table window shows at the left, the view turns left so that the globe stays in the middle of the free
	// part; closed, the view turns back.
	[Fact]
	public void TheAngleOffsetTurnsTheViewWhileItsWindowShows() {
		var c = Cameras(PlayerRun.Run("frames 30\nclick button_09(table)\nframes 60\nscreen\nclick window[TableWindow](WindowTable)/closeButton\nframes 60\nscreen\nquit\n"));
		Assert.InRange(c[0].yaw, 340f, 357f);
		Assert.True(c[1].yaw < 0.6f || c[1].yaw > 359.4f);
	}

	[Fact]
	public void TheVerticalSettingsStopThePitchAtSixtyDegrees() {
		var c = Cameras(PlayerRun.Run("mouse 400 500 down\nmouse 400 100 down\nmouse 400 100 up\nframes 60\nscreen\nquit\n"));
		Assert.Equal(60f, c[0].pitch, 0.6f);
	}

	[Fact]
	public void TheDynamicMinimumKeepsTheCameraAboveTheGroundNearAndFar() {
		// Dragged down as far as the vertical limits allow (-30 degrees), the camera stops on the
		// ground: the lowest pitch depends on its distance.
		var c = Cameras(PlayerRun.Run("mouse 400 100 down\nmouse 400 500 down\nmouse 400 500 up\nframes 60\nscreen\nwheel -5\nframes 90\nscreen\nquit\n"));
		Assert.Equal(0f, c[0].y, 0.06f);
		Assert.Equal(-Math.Asin(1 / Distance(c[0])) * 180 / Math.PI, c[0].pitch, 0.6f);
		Assert.Equal(20f, Distance(c[1]), 0.1f);
		Assert.Equal(0f, c[1].y, 0.06f);
	}

	[Fact]
	public void TheCloseupButtonFadesToTheCloseupCameraThatLooksAtTheGlobe() {
		string output = PlayerRun.Run("click Close-up\nscreen\nframes 18\nscreen\nframes 60\nscreen\nclick Overview\nframes 60\nscreen\nquit\n", "--ongui");
		Assert.Contains("camera: Main Camera at (0.0, 2.0, -10.0) turned (6, 0, 0) view 60 fading SolidColor FadingOut from 0.00 to 0.50", output);
		// The fade in starts from the alpha the fade out reached, not from twice it.
		Assert.Contains("camera: Closeup Camera at (3.0, 1.0, -3.0) turned (0, 315, 0) view 60 fading SolidColor FadingIn from 0.50 to 0.00", output.Replace("-0", "0"));
		var c = Cameras(output);
		Assert.Equal("Closeup Camera", c[2].name);
		Assert.DoesNotContain("fading", Regex.Matches(output, "camera: .*")[2].Value);
		// Back to the overview: the orbit camera as it started.
		Assert.Equal(("Main Camera", 0f, 2f, -10f), (c[3].name, c[3].x, c[3].y, c[3].z));
	}

	[Fact]
	public void TheFlightButtonFadesOverItsPictureToTheAnimatedCameraThatFollowsItsClipAndLooksAtTheGlobe() {
		string output = PlayerRun.Run("frames 30\nclick Flight\nscreen\nframes 30\nscreen\nframes 30\nscreen\nclick Overview\nframes 3\nscreen\nquit\n", "--ongui");
		Assert.Contains("camera: Main Camera at (0.0, 2.0, -10.0) turned (6, 0, 0) view 60 fading Texture [Flight Fade] FadingOut from 0.00 to 0.50", output);
		var c = Cameras(output);
		Assert.Equal(("Flight Camera", "Flight Camera"), (c[1].name, c[2].name));
		// Its clip moves it 3 units to the right a second (from -6 to 6 in 4 s, over and over).
		float dx = c[2].x - c[1].x;
		Assert.Equal(3f, dx < 0 ? dx + 12f : dx, 0.1f);
		Assert.Equal((3f, -6f), (c[2].y, c[2].z));
		// It turns to keep looking at the globe (0, 1, 0).
		Assert.Equal(Math.Atan2(-c[2].x, 6) * 180 / Math.PI, c[2].yaw > 180 ? c[2].yaw - 360 : c[2].yaw, 1f);
		Assert.Equal(Math.Atan2(2, Math.Sqrt(c[2].x * c[2].x + 36)) * 180 / Math.PI, c[2].pitch, 1f);
		// Back to the overview: a cross-fade from a snapshot of the flight's last view.
		Assert.Contains("camera: Main Camera at (0.0, 2.0, -10.0) turned (6, 0, 0) view 60 fading CameraView FadingIn from 0.50 to 0.00", output);
	}

	[Fact]
	public void AnaglyphSwitchesOnAndOff() {
		string output = PlayerRun.Run("set Service kAnaglyph activated true\nframes 5\nscreen\nset Service kAnaglyph activated false\nframes 5\nscreen\nquit\n");
		var lines = Regex.Matches(output, "camera: .*");
		Assert.Contains(" anaglyph", lines[0].Value);
		Assert.DoesNotContain("anaglyph", lines[1].Value);
	}

	[Fact]
	public void TheContrastFilterSwitchesOffAndOnFromTheInspector() {
		string output = PlayerRun.Run("frames 5\nscreen\nset GUI kContrast visible false\nframes 5\nscreen\nset GUI kContrast visible true\nframes 5\nscreen\nquit\n");
		var lines = Regex.Matches(output, "camera: .*");
		Assert.EndsWith("contrast 0.50", lines[0].Value.TrimEnd());
		Assert.DoesNotContain("contrast", lines[1].Value);
		Assert.EndsWith("contrast 0.50", lines[2].Value.TrimEnd());
	}

	[Fact]
	public void TheDbinitsControlsContrastFalseStartsWithoutTheFilter() {
		string folder = PlayerRun.CopyOfTheSampleData();
		string dbinit = System.IO.Path.Combine(folder, "dbinit.json");
		System.IO.File.WriteAllText(dbinit, System.IO.File.ReadAllText(dbinit).Replace("\"controls\": {", "\"controls\": {\n\t\t\"contrast\": false,"));
		string output = PlayerRun.Run("frames 30\nscreen\nquit\n", "--data " + folder);
		Assert.Matches("camera: Main Camera .*view 60\\s", output);
		Assert.DoesNotContain("contrast 0.50", output);
	}

	[Fact]
	public void TheLayersButtonPlaysTheTideWithItsNarrationAndRewindsAtTheEnd() {
		string output = PlayerRun.Run("click Layers\nframes 67\nscreen\nframes 90\nscreen\nquit\n", "--ongui");
		Assert.DoesNotContain("ExternalAudio:", output);
		Assert.Contains("Label: 0:02\nLabel: /\nLabel: 0:04", output.Replace("\r", ""));
		// At the end (4 s) it rewinds to the start and pauses.
		Assert.Contains("Label: 0:00\nLabel: /\nLabel: 0:04", output.Replace("\r", ""));
	}

	[Fact]
	public void TheSoundsButtonPlaysTheNarrationOnTheLeadAnimationsTime() {
		string output = PlayerRun.Run("click Sounds\nframes 67\nscreen\nquit\n", "--ongui");
		Assert.DoesNotContain("ExternalAudio:", output);
		Assert.DoesNotContain(kLogMessages.ERR_SOUND_PLAYER_LEAD_ANIMATION_CREATE_FAILED, output);
		Assert.DoesNotContain(kLogMessages.ERR_SOUND_PLAYER_INVALID_ITEM, output);
		Assert.Contains("Label: 0:02\nLabel: /\nLabel: 0:04", output.Replace("\r", ""));
	}

	// The times that the animation player's bar shows (uGUI), one per screen.
	static string[] BarTimes(string output, string player = "AnimationPlayer") {
		var screens = output.Split("camera: ");
		var result = new System.Collections.Generic.List<string>();
		for (int i = 1; i < screens.Length; i++) {
			var m = Regex.Match(screens[i], "window\\[" + player + "\\]\\(k" + player + "\\): (\\d:\\d\\d)\\r?\\nwindow\\[" + player + "\\]\\(k" + player + "\\):  /\\r?\\nwindow\\[" + player + "\\]\\(k" + player + "\\):  (\\d:\\d\\d)");
			result.Add(m.Success ? m.Groups[1].Value + " / " + m.Groups[2].Value : "hidden");
		}
		return result.ToArray();
	}

	const string Bar = "window[AnimationPlayer](kAnimationPlayer)/";

	[Fact]
	public void TheSliderOfThePlayerBarSeeksTheTide() {
		// The slider runs from 584 to 816 on the screen, 4 s long: 758 is 3 s in, 660 1.3 s.
		string output = PlayerRun.Run("frames 5\nclick button_02(layers)\nframes 15\ndrag " + Bar + "slider 758 50\nscreen\ndrag " + Bar + "slider 660 50\nscreen\nquit\n");
		Assert.Equal(new[] { "0:03 / 0:04", "0:01 / 0:04" }, BarTimes(output));
	}

	[Fact]
	public void ThePlayButtonPausesAndPlaysAgainAndTheSceneHearsEachPlayAndPause() {
		string output = PlayerRun.Run("frames 5\nclick button_02(layers)\nframes 15\ndrag " + Bar + "slider 660 50\nclick " + Bar + "playButton\nframes 60\nscreen\nclick " + Bar + "playButton\nframes 30\nscreen\nquit\n");
		Assert.Equal(new[] { "0:01 / 0:04", "0:02 / 0:04" }, BarTimes(output));
		var events = Regex.Matches(output, "scene: OnAnimationPlayer(\\w+) tide");
		Assert.Equal(new[] { "Play", "Pause", "Play" }, events.Select(m => m.Groups[1].Value).ToArray());
	}

	// The bar fades out its uptime (2 s) after it opened while nothing is over it; the pointer moved over
	// its place (no click) fades it in again, still playing.
	[Fact]
	public void TheBarHidesAfterItsUptimeWhilePlayingAndThePointerOverItBringsItBack() {
		string output = PlayerRun.Run("frames 5\nclick button_02(layers)\nframes 30\nscreen\nframes 60\nscreen\nmouse 700 50 left up\nframes 5\nscreen\nquit\n");
		Assert.Equal(new[] { "0:01 / 0:04", "hidden", "0:03 / 0:04" }, BarTimes(output));
		Assert.DoesNotContain("OnAnimationPlayerPause", output);
	}

	// A click at the play button's point of the faded bar lands on the bar's transparent click block: it only
	// brings the bar back, still playing; the next click there (the bar fully shown) pauses the tide.
	[Fact]
	public void AClickOnTheFadedBarOnlyBringsItBackAndTheNextClickPauses() {
		string output = PlayerRun.Run("frames 5\nclick button_02(layers)\nframes 90\nscreen\nmouse 464 71 left\nframes 5\nscreen\nmouse 464 71 left\nframes 30\nscreen\nquit\n");
		Assert.Equal(new[] { "hidden", "0:03 / 0:04", "0:03 / 0:04" }, BarTimes(output));
		var events = Regex.Matches(output, "scene: OnAnimationPlayer(\\w+) tide");
		Assert.Equal(new[] { "Play", "Pause" }, events.Select(m => m.Groups[1].Value).ToArray());
	}

	// An index out of range is the code's own error, and the player waits without an item; the tide's index plays it again.
	[Fact]
	public void AnAnimationIndexOutOfRangeIsLoggedAndTheTideIndexPlaysAgain() {
		string output = PlayerRun.Run("frames 5\nclick button_02(layers)\nframes 15\nset AnimationPlayer kAnimationPlayer animationIndex 5\nframes 10\n"
			+ "set AnimationPlayer kAnimationPlayer animationIndex 0\nframes 40\nscreen\nquit\n");
		Assert.Contains(kLogMessages.ERR_ANIMATION_PLAYER_INVALID_INDEX, output);
		Assert.DoesNotContain("NullReferenceException", output);
		Assert.Equal(new[] { "Play", "Play" }, Regex.Matches(output, "scene: OnAnimationPlayer(\\w+) tide").Select(m => m.Groups[1].Value).ToArray());
	}

	[Fact]
	public void WithoutAutoplayTheTideWaitsForThePlayButton() {
		string output = PlayerRun.Run("frames 5\nset AnimationPlayer kAnimationPlayer animationList[0].autoplay false\nclick button_02(layers)\nframes 60\nscreen\nclick " + Bar + "playButton\nframes 40\nscreen\nquit\n");
		Assert.Equal(new[] { "0:00 / 0:04", "0:01 / 0:04" }, BarTimes(output));
	}

	[Fact]
	public void ALoopingItemPlaysOnPastItsEndInsteadOfRewinding() {
		string commands = "frames 5\nset AnimationPlayer kAnimationPlayer uptime 100\n{0}click button_02(layers)\nframes 150\nscreen\nquit\n";
		Assert.Equal(new[] { "0:01 / 0:04" }, BarTimes(PlayerRun.Run(string.Format(commands, "set AnimationPlayer kAnimationPlayer animationList[0].loop true\n"))));
		Assert.Equal(new[] { "0:00 / 0:04" }, BarTimes(PlayerRun.Run(string.Format(commands, ""))));
		// Played again after that rewind, it stops again at its end.
		string again = PlayerRun.Run(string.Format(commands, "").Replace("screen\n", "click " + Bar + "playButton\nframes 150\nscreen\n"));
		Assert.Equal(new[] { "0:00 / 0:04" }, BarTimes(again));
		Assert.Equal(new[] { "Play", "Pause", "Play", "Pause" }, Regex.Matches(again, "scene: OnAnimationPlayer(\\w+) tide").Select(m => m.Groups[1].Value).ToArray());
	}

	[Fact]
	public void AHintPausesTheTideAndItPlaysOnWhenTheHintHides() {
		string output = PlayerRun.Run("frames 130\nclick button_02(layers)\nframes 15\nclick Sea/hint\nframes 60\nscreen\nclick toolBar\nframes 40\nscreen\nquit\n");
		Assert.Contains("label: Most evaporation happens here.", output);
		Assert.Equal(new[] { "0:00 / 0:04", "0:02 / 0:04" }, BarTimes(output));
	}

	[Fact]
	public void ThePencilPausesTheTideWhileItDraws() {
		string output = PlayerRun.Run("frames 5\nclick button_02(layers)\nframes 15\nclick icon_00(Draw)\nframes 60\nclick button_9_toolClose\nframes 30\nscreen\nquit\n");
		Assert.Contains("drawTool - if(button == toolCloseButton)", output);
		Assert.Equal(new[] { "0:01 / 0:04" }, BarTimes(output));
		Assert.Equal(new[] { "Play", "Pause", "Play" }, Regex.Matches(output, "scene: OnAnimationPlayer(\\w+) tide").Select(m => m.Groups[1].Value).ToArray());
		// Paused by the user after that, the tide stays paused when the pencil opens and closes again.
		output = PlayerRun.Run("frames 5\nclick button_02(layers)\nframes 15\nclick icon_00(Draw)\nframes 30\nclick button_9_toolClose\nframes 15\nclick " + Bar + "playButton\nframes 15\nclick icon_00(Draw)\nframes 30\nclick button_9_toolClose\nframes 30\nscreen\nquit\n");
		Assert.Equal(new[] { "Play", "Pause", "Play", "Pause" }, Regex.Matches(output, "scene: OnAnimationPlayer(\\w+) tide").Select(m => m.Groups[1].Value).ToArray());
	}

	[Fact]
	public void TheSoundPlayersSliderSeeksAndItsButtonPauses() {
		const string sounds = "window[SoundPlayer](kSoundPlayer)/";
		string output = PlayerRun.Run("frames 5\nclick button_05(sounds)\nframes 15\ndrag " + sounds + "slider 758 50\nscreen\nclick " + sounds + "playButton\nframes 30\nscreen\nquit\n");
		Assert.Equal(new[] { "0:03 / 0:04", "0:03 / 0:04" }, BarTimes(output, "SoundPlayer"));
		Assert.Equal(new[] { "Play", "Pause" }, Regex.Matches(output, "scene: OnSoundPlayer(\\w+) narration").Select(m => m.Groups[1].Value).ToArray());
		// On OnGUI its slider (from 775 to 840, 77 above the bottom) seeks too.
		output = PlayerRun.Run("frames 5\nclick Sounds\nmouse 1000 450\nframes 15\nmouse 815 77\nframes 5\nscreen\nquit\n", "--ongui");
		Assert.Contains("Label: 0:03\nLabel: /\nLabel: 0:04", output.Replace("\r", ""));
	}

	// An item given a span (1 s to 3 s of the 4 s narration) plays that span, 2 s long.
	[Fact]
	public void ASoundItemsSpanIsKeptWhenItBecomesCurrent() {
		string output = PlayerRun.Run("set SoundPlayer kSoundPlayer soundList[0].startTime 1\nset SoundPlayer kSoundPlayer soundList[0].endTime 3\nclick Sounds\nframes 20\nscreen\nquit\n", "--ongui");
		Assert.Contains("Label: /\nLabel: 0:02", output.Replace("\r", ""));
	}

	[Fact]
	public void OnGUITheBarHidesAfterItsUptimeAndItsSliderSeeksAndItsButtonPauses() {
		// The bar lies at the bottom centre (440..840), above the control bar; its slider from 775 to 840 (4 s), 77 above the bottom.
		string output = PlayerRun.Run("frames 5\nclick Layers\nmouse 1000 450\nframes 70\nscreen\nmouse 1000 450\nframes 15\nscreen\nmouse 795 77\nclick Player Button Pause\nframes 60\nscreen\nquit\n", "--ongui");
		var screens = output.Replace("\r", "").Split("camera: ");
		Assert.DoesNotContain("Label: /", screens[1]);
		Assert.Contains("Label: 0:03\nLabel: /\nLabel: 0:04", screens[2]);
		Assert.Contains("Label: 0:01\nLabel: /\nLabel: 0:04", screens[3]);
	}

	// On OnGUI a click at the play button's place of the hidden bar only brings the bar back; the next one pauses.
	[Fact]
	public void OnGUIAClickOnTheHiddenBarOnlyBringsItBackAndTheNextClickPauses() {
		string output = PlayerRun.Run("frames 5\nclick Layers\nmouse 1000 450\nframes 70\nscreen\nmouse 455 77 left\nframes 5\nscreen\nmouse 455 77 left\nframes 30\nscreen\nquit\n", "--ongui");
		var screens = output.Replace("\r", "").Split("camera: ");
		Assert.DoesNotContain("Label: /", screens[1]);
		Assert.Contains("Label: 0:02\nLabel: /\nLabel: 0:04", screens[2]);
		Assert.Contains("Label: 0:02\nLabel: /\nLabel: 0:04", screens[3]);
		Assert.Equal(new[] { "Play", "Pause" }, Regex.Matches(output, "scene: OnAnimationPlayer(\\w+) tide").Select(m => m.Groups[1].Value).ToArray());
	}

	[Fact]
	public void WhenTheNarrationsDownloadFailsTheTidePlaysWithoutIt() {
		string folder = PlayerRun.CopyOfTheSampleData();
		System.IO.File.Delete(System.IO.Path.Combine(folder, "sounds", "narration-en.ogg"));
		string output = PlayerRun.Run("frames 5\nclick button_02(layers)\nframes 30\nscreen\nquit\n", "--data " + folder);
		Assert.Contains("ExternalAudio: sounds/narration-en.ogg: Couldn't open file", output);
		Assert.Equal(new[] { "0:01 / 0:04" }, BarTimes(output));
	}

	[Fact]
	public void ACameraSnapshotRestoresTheOrbitCamerasSettings() {
		var cameraObject = new UnityEngine.GameObject("Snapshot Camera");
		cameraObject.SetActive(false);
		try {
			var camera = cameraObject.AddComponent<UnityEngine.Camera>();
			var orbit = cameraObject.AddComponent<kCameraOrbit>();
			cameraObject.transform.position = new UnityEngine.Vector3(0f, 2f, -10f);
			camera.fieldOfView = 60f;
			orbit.zoomPositionMaximum = 30f;
			orbit.fadingMethod = FadingMethod.CameraView;
			var snapshot = new SerializableCameraOrbitData();
			snapshot.Setup(cameraObject);

			cameraObject.transform.position = new UnityEngine.Vector3(5f, 1f, 0f);
			camera.fieldOfView = 30f;
			orbit.zoomPositionMaximum = 8f;
			orbit.fadingMethod = FadingMethod.SolidColor;
			snapshot.Apply(cameraObject);

			Assert.Equal((0f, 2f, -10f), (cameraObject.transform.position.x, cameraObject.transform.position.y, cameraObject.transform.position.z));
			Assert.Equal(60f, camera.fieldOfView);
			Assert.Equal(30f, orbit.zoomPositionMaximum);
			Assert.Equal(FadingMethod.CameraView, orbit.fadingMethod);

			// Applied to an object with a camera but no orbit, only the camera and its place are restored.
			var plain = new UnityEngine.GameObject("Plain Camera");
			plain.SetActive(false);
			var plainCamera = plain.AddComponent<UnityEngine.Camera>();
			snapshot.Apply(plain);
			Assert.Equal(60f, plainCamera.fieldOfView);
			Assert.Equal(-10f, plain.transform.position.z);
			UnityEngine.Object.DestroyImmediate(plain);
		} finally {
			UnityEngine.Object.DestroyImmediate(cameraObject);
		}
	}
}
