using System;
using System.IO;
using System.Linq;
using Xunit;

public class DrawToolTests {
	// Opens the draw tool by its control icon and waits until the bars are out.
	const string Open = "frames 40\nclick icon_00(Draw)\nframes 40\n";
	const string OpenOnGUI = "frames 40\nclick GUI Control Icon Draw Disabled\nframes 40\n";

	// A pointer drag over the free scene, from (x, y) to the right and up.
	static string Drag(int x, int y) {
		return "mouse " + x + " " + y + " left down\nmouse " + (x + 50) + " " + (y + 20) + " left down\nmouse " + (x + 100) + " " + (y + 40) + " left down\nmouse " + (x + 150) + " " + (y + 60) + " left down\nmouse " + (x + 150) + " " + (y + 60) + " left up\n";
	}

	// The draw tool's lines of the screens, in order.
	static string[] DrawToolLines(string output) {
		return output.Split('\n').Where(l => l.StartsWith("drawTool: ")).Select(l => l.Trim()).ToArray();
	}

	// The Draw icon opens the toolbar in fullscreen (the bars and the windows go), the chosen
	// colour and width make the stroke of a typed drag, and the camera stays still under it.
	[Fact]
	public void TheDrawIconOpensTheToolbarFullscreenAndADragDrawsInTheChosenColourAndWidth() {
		string output = PlayerRun.Run(Open + "click button_1_color\nclick color_button_2\nclick button_2_line\nclick line_button_4\n" + Drag(500, 400) + "screen\nquit\n");
		Assert.Contains("drawTool: drawing, strokes red/2.5", output);
		Assert.Contains("camera: Main Camera at (0.0, 2.0, -10.0) turned (6, 0, 0)", output);
		Assert.DoesNotContain("controlBar: Overview", output);
		Assert.DoesNotContain("toolBar: The Water Cycle", output);
		Assert.DoesNotContain("window[Data Window](WindowData): Water on Earth", output);
	}

	// Undo hides the last stroke, redo shows it again, delete all hides every stroke as one undoable step.
	[Fact]
	public void UndoRedoAndDeleteAllStepThroughTheStrokes() {
		string output = PlayerRun.Run(Open + Drag(500, 400) + Drag(500, 200) + "screen\nclick button_5_undo\nscreen\nclick button_6_redo\nscreen\n"
			+ "click button_7_delete\nscreen\nclick button_5_undo\nscreen\nquit\n");
		Assert.Equal(new[] {
			"drawTool: drawing, strokes black/1 black/1", "drawTool: drawing, strokes black/1", "drawTool: drawing, strokes black/1 black/1",
			"drawTool: drawing, strokes none", "drawTool: drawing, strokes black/1 black/1" }, DrawToolLines(output));
	}

	// The undo history's rules: a second delete all with nothing left adds no step (one undo brings all back), and a new
	// stroke after an undo drops the undone one (redo has nothing left to bring back).
	[Fact]
	public void AnEmptyDeleteAddsNoStepAndANewStrokeDropsTheRedo() {
		string output = PlayerRun.Run(Open + Drag(500, 400) + Drag(500, 200) + "click button_7_delete\nclick button_7_delete\nclick button_5_undo\nscreen\n"
			+ "click button_5_undo\nscreen\n" + Drag(300, 300) + "click button_6_redo\nscreen\nquit\n");
		Assert.Equal(new[] {
			"drawTool: drawing, strokes black/1 black/1", "drawTool: drawing, strokes black/1", "drawTool: drawing, strokes black/1 black/1" }, DrawToolLines(output));
	}

	// Close leaves draw mode: the strokes and their history go, the bars and windows come back, and a drag turns the
	// camera again; opened again, the tool starts empty.
	[Fact]
	public void CloseLeavesDrawModeAndRestoresTheBars() {
		string output = PlayerRun.Run(Open + Drag(500, 400) + "frames 20\nclick button_9_toolClose\nframes 60\nscreen\n" + Drag(500, 400) + "screen\n"
			+ "click icon_00(Draw)\nframes 40\nscreen\nquit\n");
		Assert.Contains("controlBar: Overview", output);
		Assert.Contains("toolBar: The Water Cycle", output);
		Assert.Contains("window[Data Window](WindowData): Water on Earth", output);
		Assert.DoesNotContain("turned (6, 0, 0)", output.Substring(output.LastIndexOf("camera:")));
		Assert.Equal(new[] { "drawTool: drawing, strokes none" }, DrawToolLines(output));
	}

	// The draw tool's screenshot button enters the screenshot mode (the toolbar hides, the
	// panel with its button shows); the button saves the frame as Screenshot/SavedScreen_<date>_<time>.png beside the
	// data folder, and the toolbar comes back.
	[Fact]
	public void TheScreenshotModeSavesTheFrameAsAPngBesideTheData() {
		string data = PlayerRun.CopyOfTheSampleData(), folder = Path.GetDirectoryName(data);
		try {
			DateTime before = DateTime.Now;
			string output = PlayerRun.Run(Open + Drag(500, 400) + "click button_4_screenshot\nframes 10\nscreen\nclick takeScreenshotButton\nframes 10\nscreen\nquit\n",
				"--data \"" + data + "\"");
			string[] screens = output.Split("camera:");
			Assert.Contains("takeScreenshotLabel: Take screenshot", screens[1]);
			Assert.DoesNotContain("drawTool:", screens[1]);
			Assert.DoesNotContain("Take screenshot", screens[2]);
			Assert.Contains("drawTool: drawing, strokes black/1", screens[2]);
			string[] files = Directory.GetFiles(Path.Combine(folder, "Screenshot"));
			Assert.Single(files);
			Assert.Matches(@"SavedScreen_\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}\.png$", files[0]);
			Assert.StartsWith("SavedScreen_" + before.ToString("yyyy-MM-dd_HH"), Path.GetFileName(files[0]));
			byte[] png = File.ReadAllBytes(files[0]);
			Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png.Take(4).ToArray());
			Assert.Equal(1280, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
			Assert.Equal(720, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
		} finally {
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}

	// On the OnGUI path the toolbar draws itself (icons by their image names); a palette colour and a width
	// from its panels make the stroke, undo works, and close brings the bars back.
	[Fact]
	public void OnGUIToolbarDrawsUndoesAndCloses() {
		string output = PlayerRun.Run(OpenOnGUI + "screen\nclick GUI Draw Color\nclick GUI Draw Palette Color\nclick GUI Draw Line Width 25 Enable\nclick GUI Draw Line Width Panel 100 Disable\n"
			+ Drag(500, 400) + "screen\nclick GUI Draw Undo Disable\nscreen\nclick GUI Draw Close Disable\nframes 60\nscreen\nquit\n", "--ongui");
		string[] screens = output.Split("camera:");
		Assert.Contains("Button: [GUI Draw Pencil Enable]", screens[1]);
		Assert.Contains("Button: [GUI Draw Close Disable]", screens[1]);
		Assert.DoesNotContain("Button: The Water Cycle", screens[1]);
		Assert.DoesNotContain("GUI Control Icon Draw", screens[1]);
		Assert.Contains("drawTool: drawing, strokes grey/2.5", screens[2]);
		Assert.Contains("drawTool: drawing, strokes none", screens[3]);
		Assert.DoesNotContain("GUI Draw Pencil", screens[4]);
		Assert.Contains("Box: [GUI Control Icon Draw Disabled]", screens[4]);
		Assert.Contains("Button: The Water Cycle", screens[4]);
	}
}
