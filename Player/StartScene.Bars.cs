using UnityEngine;

// The start scene's bars, pages, popup menu and hints: their managers are on the GUI object
// (StartScene.Build), their uGUI views are built by the layout. The sample scene's own script
// takes the events that these parts raise and writes them to the log.
public static partial class StartScene {
	static void AddBars() {
		// The page animations of the asset database: open fades the page and its scroll area in and
		// holds, close the other way round; the content fades cross-fade a page's contents.
		var clips = UnityEngine.Object.FindObjectOfType<GUIHierarchyManagerAssetDatabase>().animationClips;
		clips.pageOpen = PageClip("pageOpen", 0f, 1f, true);
		clips.pageClose = PageClip("pageClose", 1f, 0f, true);
		clips.pageContentFadeIn = PageClip("pageContentFadeIn", 0f, 1f, false);
		clips.pageContentFadeOut = PageClip("pageContentFadeOut", 1f, 0f, false);
		// The hint fades in and out the same way.
		clips.hintOpen = PageClip("hintOpen", 0f, 1f, false);
		clips.hintClose = PageClip("hintClose", 1f, 0f, false);
		new GameObject("Scene Script").AddComponent<SceneEventLog>();
		// The sample scene's corner button (top left), a toggle with blank art.
		var corner = new GameObject("Corner Button").AddComponent<CornerButton>();
		corner.id = "compass";
		corner.textureEnabled = corner.textureDisabled = corner.textureEnabledScalable = corner.textureDisabledScalable = new Texture2D(4, 4);
	}

	static AnimationClip PageClip(string name, float from, float to, bool scrollPanel) {
		var clip = new AnimationClip { name = name, wrapMode = WrapMode.ClampForever };
		clip.SetCurve("", typeof(GUIHierarchyGraphic), "visibility", AnimationCurve.Linear(0f, from, 0.5f, to));
		if (scrollPanel) clip.SetCurve("", typeof(GUIHierarchyPage), "scrollPanelVisibility", AnimationCurve.Linear(0f, from, 0.5f, to));
		return clip;
	}
}

// The sample scene's script: it receives the interface events (k.events) and logs each one with its item.
public class SceneEventLog : MonoBehaviour {
	public void Start() { k.events.AddToReceivers(gameObject, MessageSendingMethod.Send, false); }
	void Log(string message, string item) { Debug.Log("scene: " + message + " " + item); }
	public void OnControlButtonClick(object[] p) { Log("OnControlButtonClick", ((ControlButtonStruct)p[0]).id); }
	public void OnControlIconClick(object[] p) { Log("OnControlIconClick", ((ControlIconStruct)p[0]).id); }
	public void OnCornerButtonClick(object[] p) { Log("OnCornerButtonClick", p[1] + " " + p[2]); }
	public void OnToolButtonClick(object[] p) { Log("OnToolButtonClick", ((ToolButtonStruct)p[0]).id); }
	public void OnSettingClick(object[] p) { Log("OnSettingClick", ((SettingStruct)p[1]).id); }
	public void OnSettingChange(object[] p) { Log("OnSettingChange", ((SettingStruct)p[1]).id + " " + p[2]); }
	public void OnPopupMenuItemClick(object[] p) { Log("OnPopupMenuItemClick", ((PopupMenuItemStruct)p[0]).id); }
	public void OnPopupMenuItemChange(object[] p) { Log("OnPopupMenuItemChange", ((PopupMenuItemStruct)p[0]).id + " " + p[1]); }
	public void OnSubmenuItemClick(object[] p) { Log("OnSubmenuItemClick", ((SubmenuItemStruct)p[1]).id); }
	public void OnExecuteRelated(object[] p) { Log("OnExecuteRelated", ((RelatedStruct)p[0]).id); }
}
