using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class DialogAndGalleryTests {
	// The Mountain label's scene link opens the related-scene dialog with its title, message
	// and Yes/No; Yes reaches the dialog manager, which opens the related scene and closes the dialog.
	[Fact]
	public void TheLinkDialogShowsAndItsYesButtonOpensTheRelatedScene() {
		string output = PlayerRun.Run("frames 40\nclick link\nframes 20\nscreen\nclick window[Dialog](kWindowDialog)/yesButton\nframes 30\nscreen\nquit\n");
		int closed = output.LastIndexOf("camera:");
		Assert.Contains("window[Dialog](kWindowDialog): Related scene", output);
		Assert.Contains("window[Dialog](kWindowDialog): Open the related scene?", output);
		Assert.Contains("window[Dialog](kWindowDialog): No", output);
		Assert.Contains("OnExecuteRelated rain-cycle", output);
		Assert.DoesNotContain("window[Dialog]", output.Substring(closed));
	}

	// The dialog's row keeps Yes left of No in English and is mirrored in Hebrew (No left of Yes).
	[Fact]
	public void TheDialogsYesAndNoSwapSidesInHebrew() {
		const string open = "click link\nframes 20\nget yesButton RectTransform m_AnchoredPosition\nget noButton RectTransform m_AnchoredPosition\n";
		string output = PlayerRun.Run("frames 40\n" + open + "click window[Dialog](kWindowDialog)/noButton\nframes 20\nclick button_04(Settings)\nframes 30\nclick setting_Languages_he\nframes 30\nclick button_04(Settings)\nframes 20\n" + open + "quit\n");
		float[] x = Regex.Matches(output, @"m_AnchoredPosition: \(([-0-9.]+),").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
		Assert.Equal(4, x.Length);
		Assert.True(x[0] < x[1] && x[2] > x[3], output);
		Assert.DoesNotContain("Exception", output);
	}

	// No closes the dialog without opening the related scene.
	[Fact]
	public void TheDialogsNoButtonClosesItWithoutOpeningTheScene() {
		string output = PlayerRun.Run("frames 40\nclick link\nframes 20\nclick window[Dialog](kWindowDialog)/noButton\nframes 30\nscreen\nquit\n");
		Assert.DoesNotContain("not found", output);
		Assert.DoesNotContain("OnExecuteRelated", output);
		Assert.DoesNotContain("window[Dialog]", output.Substring(output.LastIndexOf("camera:")));
	}

	// In Hebrew the dialog's message shows right to left, as its title, in the skin's dialog fonts.
	[Fact]
	public void InHebrewTheLinkDialogShowsItsMessageRightToLeft() {
		string output = PlayerRun.Run("frames 40\nclick button_04(Settings)\nframes 30\nclick setting_Languages_he\nframes 60\nclick link\nframes 20\nscreen\nquit\n");
		Assert.Contains("window[Dialog](kWindowDialog): ?הרושקה הנצסה תא חותפל", output);
		Assert.DoesNotContain("Exception", output);
	}

	// The gallery starts on its first picture with title and counter; >> steps to the second
	// (title and counter follow, << appears, >> goes), << steps back. Its event handler takes the
	// camera to the close-up at the cloud and back to the overview at the sea.
	[Fact]
	public void TheGalleryStepsAndItsTitleAndCounterFollow() {
		// Each step cross-fades the picture out and in (20 frames).
		string output = PlayerRun.Run("frames 40\nscreen\nclick buttonRight\nframes 30\nscreen\nclick buttonLeft\nframes 30\nscreen\nquit\n");
		string[] screens = output.Split("camera:");
		Assert.Equal(4, screens.Length);
		Assert.Contains("window[Gallery](WindowImages): The sea", screens[1]);
		Assert.Contains("window[Gallery](WindowImages): 1 / 2", screens[1]);
		Assert.DoesNotContain("window[Gallery](WindowImages): <<", screens[1]);
		Assert.Contains("window[Gallery](WindowImages): A cloud", screens[2]);
		Assert.Contains("window[Gallery](WindowImages): 2 / 2", screens[2]);
		Assert.Contains("window[Gallery](WindowImages): <<", screens[2]);
		Assert.DoesNotContain("window[Gallery](WindowImages): >>", screens[2]);
		Assert.Contains("window[Gallery](WindowImages): The sea", screens[3]);
		Assert.Contains("Main Camera", screens[1]);
		Assert.Contains("Closeup Camera", screens[2]);
		Assert.Contains("Main Camera", screens[3]);
	}

	// A picture that is missing (the loader marks it Error) leaves its view waiting: the
	// gallery steps to it without an exception.
	[Fact]
	public void TheGalleryStepsToAMissingPictureWithoutAnException() {
		string data = PlayerRun.CopyOfTheSampleData();
		File.Delete(Path.Combine(data, "images", "cloud.png"));
		string output = PlayerRun.Run("frames 40\nclick buttonRight\nframes 30\nscreen\nquit\n", "--data " + data);
		Assert.Contains("window[Gallery](WindowImages): A cloud", output);
		Assert.DoesNotContain("Exception", output);
		// On OnGUI the gallery steps back from it to the sea.
		output = PlayerRun.Run("frames 30\nclick Window Close Button\nframes 30\nclick »\nframes 60\nclick «\nframes 60\nscreen\nquit\n", "--ongui --data " + data);
		Assert.Contains("Label: The sea\nButton: »", output);
		Assert.DoesNotContain("Exception", output);
	}

	// A language change reads the gallery's pictures again into the groups it has: the
	// interface gets no second, empty group.
	[Fact]
	public void ALanguageChangeAddsNoEmptyGalleryGroup() {
		string output = PlayerRun.Run("frames 40\nclick button_04(Settings)\nframes 30\nclick setting_Languages_he\nframes 60\nget window[Gallery](WindowImages) GUIHierarchyWindowImages groups\nquit\n");
		Assert.Contains("groups: 1\n", output.Replace("\r", ""));
	}
}
