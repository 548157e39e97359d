using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SpeechServiceStandIn;
using Xunit;

public class LabelsTests {
	// Runs the program with its HTTP proxy setting pointed at this machine: the speech service's fixed URL
	// then reaches the local stand-in (or nothing, for a closed port).
	static string RunWithProxy(string proxy, string commands) {
		string old = Environment.GetEnvironmentVariable("http_proxy");
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		try { return PlayerRun.Run(commands); }
		finally { Environment.SetEnvironmentVariable("http_proxy", old); }
	}

	static string CopyOfTheSampleData() {
		string data = Directory.CreateTempSubdirectory().FullName;
		foreach (string file in Directory.GetFiles(StartScene.dataFolder, "*", SearchOption.AllDirectories)) {
			string copy = Path.Combine(data, Path.GetRelativePath(StartScene.dataFolder, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		return data;
	}

	[Fact]
	public void AClickOnAControlButtonSpeaksItsLabelThroughTheSpeechService() {
		using var service = new SpeechService();
		string output = RunWithProxy(service.proxy, "frames 30\nset TextToSpeech kTextToSpeech testMode true\nclick button_02(layers)\nframes 60\nquit\n");
		Assert.Contains("Layers [en] - ControlButton", output);
		Assert.Equal(new[] { "en 1 0 Layers " }, service.requests.ToArray());
		Assert.DoesNotContain("Error decoding audio", output);
		Assert.DoesNotContain("at kTextToSpeech", output);
	}

	// The chunk count in the URL also counts the empty chunk after the last sentence, which is not fetched.
	[Fact]
	public void ALabelOfTwoSentencesIsFetchedInTwoChunks() {
		string data = CopyOfTheSampleData();
		string dbinit = Path.Combine(data, "languages", "en", "dbinit.json");
		File.WriteAllText(dbinit, File.ReadAllText(dbinit).Replace("\"text\": \"Sea\"", "\"text\": \"Sea. Water evaporates from it.\""));
		using var service = new SpeechService();
		string old = Environment.GetEnvironmentVariable("http_proxy");
		Environment.SetEnvironmentVariable("http_proxy", service.proxy);
		string output;
		try { output = PlayerRun.Run("frames 130\nclick Sea\nframes 60\nquit\n", "--data " + data); }
		finally { Environment.SetEnvironmentVariable("http_proxy", old); }
		// The chunks are downloaded at the same time, so they may reach the service in either order.
		Assert.Equal(new[] { "en 3 0 Sea. ", "en 3 1 Water evaporates from it. " }, service.requests.OrderBy(r => r).ToArray());
		Assert.DoesNotContain("Error decoding audio", output);
	}

	[Fact]
	public void TheLabelsShowTheirTextsFromTheLanguageDataAndAClickOnOneSpeaksIt() {
		using var service = new SpeechService();
		string output = RunWithProxy(service.proxy, "frames 130\nscreen\nclick Sea\nframes 60\nquit\n");
		Assert.Contains("label: Cloud", output);
		Assert.Contains("label: Sea", output);
		Assert.Contains("label: Mountain", output);
		Assert.Equal(new[] { "en 1 0 Sea " }, service.requests.ToArray());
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
	}

	[Fact]
	public void ALabelWhoseTextKeyIsMissingShowsThreeDotsAndTheWarning() {
		string data = CopyOfTheSampleData();
		string dbinit = Path.Combine(data, "languages", "en", "dbinit.json");
		File.WriteAllText(dbinit, File.ReadAllText(dbinit).Replace(",\n\t\t\t{ \"text\": \"Sea\", \"hint\": \"Most evaporation happens here.\" }", ""));
		string output = PlayerRun.Run("frames 130\nscreen\nquit\n", "--data " + data);
		Assert.Contains(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + " (labels/1)", output);
		Assert.Contains("label: ...", output);
		Assert.Contains("label: Cloud", output);
	}

	[Fact]
	public void AFailedSpeechDownloadIsSkippedAndTheProgramGoesOn() {
		var closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		string output = RunWithProxy("http://127.0.0.1:" + port, "frames 30\nclick button_02(layers)\nframes 30\nclick button_00(overview)\nframes 30\nscreen\nquit\n");
		Assert.DoesNotContain("at kTextToSpeech", output);
		Assert.Contains("controlBar: Overview", output);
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

	// The settings page gets a language item for each language that loads, and choosing one switches to it.
	[Fact]
	public void TheSettingsPageListsTheLanguagesAndSwitchesToTheChosenOne() {
		string output = PlayerRun.Run("frames 40\nclick button_04(Settings)\nframes 30\nscreen\nclick setting_Languages_he\nframes 30\nscreen\nquit\n");
		Assert.Contains("page[Settings]: English", output);
		string after = output.Substring(output.LastIndexOf("camera:"));
		Assert.Contains("label: \u05DF\u05E0\u05E2", after);
		Assert.DoesNotContain("controlBar: Overview", after);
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
}
