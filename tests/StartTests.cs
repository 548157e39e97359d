using System.IO;
using Xunit;

public class StartTests {
	// The layout builds the bars, the labels and the windows that the scene enables onto its canvases, with their texts
	// from the data: the data window's title and two columns of rows, the map's title, the info window's page title and
	// each item's header and text, all faded in by their open animations; the settings page starts closed. Nothing
	// throws on the way (the tool bar waits for its own initialization).
	[Fact]
	public void TheScreenShowsTheBarsLabelsAndWindowsWithTheirTextsFromTheData() {
		string output = PlayerRun.Run("frames 40\nscreen\nquit\n");
		Assert.Contains("toolBar: The Water Cycle", output);
		Assert.Contains("controlBar: Overview", output);
		Assert.Contains("controlBar: Layers", output);
		Assert.Contains("controlBar: Labels", output);
		Assert.Contains("label: Cloud", output);
		Assert.Contains("window[Data Window](WindowData): Water on Earth", output);
		Assert.Contains("window[Data Window](WindowData): Oceans", output);
		Assert.Contains("window[Data Window](WindowData): 97%", output);
		Assert.Contains("window[Data Window](WindowData): Ice", output);
		Assert.Contains("window[Map](Map): Map of the valley", output);
		Assert.Contains("window[Info](WindowInfo): Water facts", output);
		Assert.Contains("window[Info](WindowInfo): Rain", output);
		Assert.Contains("window[Info](WindowInfo): Rain falls from the clouds.", output);
		Assert.Contains("window[Info](WindowInfo): Rivers carry the water back to the sea.", output);
		Assert.DoesNotContain("page[Settings]", output);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void AMissingDbinitGivesTheLoadErrorAndTheProgramGoesOn() {
		string empty = Directory.CreateTempSubdirectory().FullName;
		string output = PlayerRun.Run("frames 10\nscreen\nquit\n", "--data " + empty);
		Assert.Contains(kLogMessages.ERR_DATA_LOADERROR_DBINIT, output);
		Assert.DoesNotContain("Unhandled exception", output);
		Assert.DoesNotContain("toolBar:", output);
	}

	[Fact]
	public void AMalformedDbinitGivesTheFormatError() {
		string data = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(data, "dbinit.json"), "{ \"settings\": ");
		string output = PlayerRun.Run("frames 10\nquit\n", "--data " + data);
		Assert.Contains(kLogMessages.ERR_DATA_FORMATERROR_DBINIT, output);
		Assert.DoesNotContain("Exception", output);
	}

	// A dbinit without its languages gives the missing-key error.
	[Fact]
	public void ADbinitWithoutLanguagesGivesTheMissingKeyError() {
		string data = PlayerRun.CopyOfTheSampleData(), dbinit = Path.Combine(data, "dbinit.json");
		File.WriteAllText(dbinit, File.ReadAllText(dbinit).Replace("\"languages\": [\"en\", \"he\"],", ""));
		string output = PlayerRun.Run("frames 10\nquit\n", "--data " + data);
		Assert.Contains(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT, output);
		Assert.DoesNotContain("Exception", output);
	}

	// A language's dbinit that fails to load is named in the log.
	[Fact]
	public void AMissingLanguageDbinitGivesTheLoadErrorWithItsAddress() {
		string data = Directory.CreateTempSubdirectory().FullName;
		File.Copy(Path.Combine(StartScene.dataFolder, "dbinit.json"), Path.Combine(data, "dbinit.json"));
		string output = PlayerRun.Run("frames 10\nquit\n", "--data " + data);
		Assert.Contains(kLogMessages.ERR_DATA_LOADERROR_LANGUAGE + " (file://" + data + "/languages/en/dbinit.json)", output);
	}

	[Fact]
	public void OnGUIARightToLeftLanguageSwitchForcesNoLayoutUpdateWithoutALayout() {
		string output = PlayerRun.Run("frames 30\nclick GUI Tool Button Icon Settings Disabled\nframes 30\nclick עברית\nframes 60\nscreen\nquit\n", "--ongui");
		Assert.Contains("Label: תורדגה", output);
		Assert.DoesNotContain("Exception", output);
	}
}
