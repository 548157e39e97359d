using Xunit;

public class WindowsTests {
	// The close button hides the window with its close animation, and it stays closed.
	[Fact]
	public void TheCloseButtonClosesTheWindow() {
		string output = PlayerRun.Run("frames 30\nclick window[Data Window](WindowData)/closeButton\nframes 30\nscreen\nquit\n");
		Assert.DoesNotContain("not found", output);
		Assert.DoesNotContain("window[Data Window]", output);
		Assert.Contains("toolBar: The Water Cycle", output);
	}
}
