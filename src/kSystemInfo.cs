using UnityEngine;

/// <summary>
/// The hidden system info console. It starts switched off; the help page switches it on and off
/// (three quick clicks on the application's link) through enabled. While on, it lists the device,
/// the platform, the screen, the frame rate, the scene and the languages in the top-left corner.
/// </summary>
[System.Serializable]
public class kSystemInfo : kAsset {
	public virtual void Awake() {
		SetEnabled(false);
	}

	public virtual void OnGUI() {
		GUI.depth = kConstants.GUI_DEPTH_HINT;
		GUILayout.BeginArea(new Rect(10, 10, 400, Screen.height - 20));
		GUILayout.Box("Device: " + SystemInfo.deviceModel);
		GUILayout.Box("Platform: " + Application.platform);
		GUILayout.Box("Screen: " + Screen.width + " x " + Screen.height + " (" + Screen.dpi + " dpi)");
		GUILayout.Box("Frame rate: " + (Time.deltaTime > 0 ? Mathf.Round(1 / Time.deltaTime) : 0));
		GUILayout.Box("Scene: " + kData.sceneId);
		GUILayout.Box("Language: " + k.data.languageId + " / " + k.data.secondaryLanguageId);
		GUILayout.EndArea();
	}
}
