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
}
