using System.IO;
using Xunit;

public class StartTests {
	[Fact]
	public void TheScreenShowsTheTitleAndTheControlButtonsFromTheData() {
		string output = PlayerRun.Run("frames 30\nscreen\nquit\n");
		Assert.Contains("toolBar: The Water Cycle", output);
		Assert.Contains("controlBar: Overview", output);
		Assert.Contains("controlBar: Layers", output);
		Assert.Contains("controlBar: Labels", output);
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

	// A language's dbinit that fails to load is named in the log.
	[Fact]
	public void AMissingLanguageDbinitGivesTheLoadErrorWithItsAddress() {
		string data = Directory.CreateTempSubdirectory().FullName;
		File.Copy(Path.Combine(StartScene.dataFolder, "dbinit.json"), Path.Combine(data, "dbinit.json"));
		string output = PlayerRun.Run("frames 10\nquit\n", "--data " + data);
		Assert.Contains(kLogMessages.ERR_DATA_LOADERROR_LANGUAGE + " (file://" + data + "/languages/en/dbinit.json)", output);
	}

	[Fact]
	public void TheStartLogsNoExceptionBeforeTheToolBarIsInitialized() {
		string output = PlayerRun.Run("frames 30\nscreen\nquit\n");
		Assert.Contains("toolBar: The Water Cycle", output);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void OnGUIARightToLeftLanguageSwitchForcesNoLayoutUpdateWithoutALayout() {
		string output = PlayerRun.Run("frames 30\nclick GUI Tool Button Icon Settings Disabled\nframes 30\nclick עברית\nframes 60\nscreen\nquit\n", "--ongui");
		Assert.Contains("Label: תורדגה", output);
		Assert.DoesNotContain("Exception", output);
	}
}
