using UnityEngine;

/// <summary>
/// The button of the screenshot mode: its panel is shown by kScreenshotTool while the mode is on,
/// and a click saves the frame through k.imageDrop and leaves the mode.
/// </summary>
public class TakeScreenshotButton : MonoBehaviour {
	public GameObject screenshotPanel;

	public virtual void TakeScreenshot() {
		StartCoroutine(k.imageDrop.DoScreenShot());
	}
}
