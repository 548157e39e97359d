using System.Collections;
using UnityEngine;

/// <summary>
/// Drops the current frame as an image: the uGUI layout is told first (OnScreenShot) so its
/// world-space canvases render into the frame, then the finished frame is read and saved by
/// k.screenshotTool, and the screenshot mode is left.
/// </summary>
public class kImageDrop : kAsset {
	protected GameObject screenshotCallbackObject;

	public virtual void SetScreenshotCallbackObject(GameObject callbackObject) {
		screenshotCallbackObject = callbackObject;
	}

	public virtual IEnumerator DoScreenShot() {
		if (screenshotCallbackObject) screenshotCallbackObject.SendMessage("OnScreenShot", new object[0], SendMessageOptions.DontRequireReceiver);
		// ReadPixels needs the rendered frame.
		yield return new WaitForEndOfFrame();
		// kScreenshotTool.SendPNG writes into this folder and only logs a failure.
		if (!kGlobals.telrilia && !kGlobals.galvodex) System.IO.Directory.CreateDirectory(Application.dataPath + "/../Screenshot");
		k.screenshotTool.DoScreenShot();
		k.screenshotTool.DisableFullscreenMode();
		if (kGlobals.screenshot) k.control.SetScreenshot(false);
	}
}
