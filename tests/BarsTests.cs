using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The control bar, tool bar, settings page and popup menu, through the start program as a user runs it.
public class BarsTests {
	const string Start = "frames 30\n";

	// A copy of the sample data with one file changed, for the error paths.
	static string DataWith(string file, Func<string, string> change) {
		string folder = Directory.CreateTempSubdirectory().FullName;
		string source = Path.Combine(AppContext.BaseDirectory, "Data");
		foreach (string path in Directory.GetFiles(source, "*", SearchOption.AllDirectories)) {
			string target = Path.Combine(folder, Path.GetRelativePath(source, path));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(path, target);
		}
		string changed = Path.Combine(folder, file);
		File.WriteAllText(changed, change(File.ReadAllText(changed)));
		return "--data " + folder;
	}

	[Fact]
	public void AControlButtonClickReachesTheScene() {
		string output = PlayerRun.Run(Start + "screen\nclick button_02(layers)\nquit\n");
		Assert.Contains("controlBar: Layers", output);
		Assert.Contains("scene: OnControlButtonClick layers", output);
	}

	[Fact]
	public void TheCornerButtonTogglesAndRaisesItsClick() {
		string output = PlayerRun.Run(Start + "click cornerButton_compass\nclick cornerButton_compass\nquit\n");
		Assert.Contains("scene: OnCornerButtonClick compass True", output);
		Assert.Contains("scene: OnCornerButtonClick compass False", output);
	}

	[Fact]
	public void TheSettingsToolButtonOpensAndClosesTheSettingsPage() {
		string output = PlayerRun.Run(Start + "click button_04(Settings)\nframes 30\nscreen\nclick button_04(Settings)\nframes 20\nscreen\nquit\n");
		Assert.Contains("scene: OnToolButtonClick Settings", output);
		Assert.Single(Regex.Matches(output, "page\\[Settings\\]: View"));
	}

	[Fact]
	public void TheHelpPageShowsItsContentsAfterItsOpeningAndHidesOnClose() {
		string output = PlayerRun.Run(Start + "click button_03(Help)\nframes 60\nscreen\nclick button_03(Help)\nframes 30\nscreen\nquit\n");
		Assert.Single(Regex.Matches(output, "page\\[Help\\]: How to use"));
		Assert.Contains("page[Help]: [mouse] Drag with the mouse to rotate.", output);
	}

	[Fact]
	public void TheRelatedPageShowsTheDownloadedCardsWithShortenedDescriptions() {
		string output = PlayerRun.Run(Start + "click button_02(Related)\nframes 60\nscreen\nquit\n");
		Assert.Contains("page[Related]: Rivers", output);
		Assert.Contains("page[Related]: How raindrops form inside a cloud and f...", output);
	}

	[Fact]
	public void AClosedPageStaysHidden() {
		// The settings page is built open-ready but starts closed: neither its title nor its items show.
		string output = PlayerRun.Run(Start + "screen\nquit\n");
		Assert.DoesNotContain("page[Settings]", output);
	}

	[Fact]
	public void TheExitButtonQuits() {
		string output = PlayerRun.Run(Start + "screen\nclick toolBar/closeButton\nframes 5\nscreen\nquit\n");
		Assert.Single(Regex.Matches(output, "toolBar: The Water Cycle"));
	}

	[Fact]
	public void SettingsComeFromTheServiceDataAndRaiseTheirEvents() {
		string output = PlayerRun.Run(Start + "click button_04(Settings)\nframes 30\nscreen\nclick setting_AutoRotate\ndrag setting_Speed 2000 300\nquit\n");
		// The font-size group takes its items from settings/fontSizes, the view group from its own list.
		Assert.Contains("page[Settings]: 125%", output);
		Assert.Contains("page[Settings]: Auto rotate", output);
		Assert.Contains("scene: OnSettingClick AutoRotate", output);
		// The slider's 0..1 is mapped onto sliderMin..sliderMax.
		Assert.Contains("scene: OnSettingChange Speed 10", output);
	}

	[Fact]
	public void ASettingWithAMissingKeyLogsItAndTheOthersStay() {
		string options = DataWith("languages/en/service.json", s => s.Replace("\"type\": \"toggle\",\n\t\t\t\t\t\"order\": 1,", "\"order\": 1,"));
		string output = PlayerRun.Run(Start + "click button_04(Settings)\nframes 30\nscreen\nquit\n", options);
		Assert.Contains(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE, output);
		Assert.Contains("page[Settings]: Text size", output);
	}

	[Fact]
	public void ThePopupMenuOpensRaisesItsItemAndClosesOnAClickOutside() {
		string output = PlayerRun.Run(Start + "click popupMenuButton\nframes 30\nscreen\nclick button_labelButton\nmouse 400 300\nframes 20\nscreen\nquit\n");
		Assert.Single(Regex.Matches(output, "popupMenu: Text size"));
		Assert.Contains("popupMenu: Labels", output);
		Assert.Contains("scene: OnPopupMenuItemClick Texts", output);
	}

	[Fact]
	public void WithoutARelatedAddressTheMissingKeyIsLogged() {
		string options = DataWith("dbinit.json", s => s.Replace("\"relatedAddress\"", "\"unusedAddress\""));
		string output = PlayerRun.Run(Start + "quit\n", options);
		Assert.Contains(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE, output);
	}

	[Fact]
	public void AFailedRelatedDownloadIsLogged() {
		// An address with a protocol is fetched as it is (twice), never through the fallback host.
		string options = DataWith("dbinit.json", s => s.Replace("\"/related/related.json\"", "\"file:///nonexistent/related.json\""));
		string output = PlayerRun.Run(Start + "quit\n", options);
		Assert.Contains(kLogMessages.ERR_RELATED_DOWNLOAD_ERROR, output);
	}
}
