using Xunit;

public class WindowsTests {
	// Job 4 and job 1: the data window enabled in the scene shows, once the data is loaded, with its
	// title and its two columns of rows from data.xml, its view faded in by the open animation.
	[Fact]
	public void TheDataWindowShowsItsTitleAndRowsFromTheData() {
		string output = PlayerRun.Run("frames 30\nscreen\nquit\n");
		Assert.Contains("window[Data Window](WindowData): Water on Earth", output);
		Assert.Contains("window[Data Window](WindowData): Oceans", output);
		Assert.Contains("window[Data Window](WindowData): 97%", output);
		Assert.Contains("window[Data Window](WindowData): Ice", output);
	}

	// Job 1: the close button hides the window with its close animation, and it stays closed.
	[Fact]
	public void TheCloseButtonClosesTheWindow() {
		string output = PlayerRun.Run("frames 30\nclick window[Data Window](WindowData)/closeButton\nframes 30\nscreen\nquit\n");
		Assert.DoesNotContain("not found", output);
		Assert.DoesNotContain("window[Data Window]", output);
		Assert.Contains("toolBar: The Water Cycle", output);
	}
}
