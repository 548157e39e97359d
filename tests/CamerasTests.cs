using System;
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

	[Fact]
	public void TheSoftZoomLimitsHoldTheWheelBetweenFourAndTwenty() {
		var c = Cameras(PlayerRun.Run("mouse 640 300\nwheel 5\nframes 60\nscreen\nwheel -5\nframes 90\nscreen\nquit\n"));
		Assert.Equal(4f, Distance(c[0]), 0.1f);
		Assert.Equal(20f, Distance(c[1]), 0.1f);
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
		string folder = System.IO.Directory.CreateTempSubdirectory().FullName;
		string source = System.IO.Path.Combine(AppContext.BaseDirectory, "Data");
		foreach (string path in System.IO.Directory.GetFiles(source, "*", System.IO.SearchOption.AllDirectories)) {
			string target = System.IO.Path.Combine(folder, System.IO.Path.GetRelativePath(source, path));
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
			System.IO.File.Copy(path, target);
		}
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
}
