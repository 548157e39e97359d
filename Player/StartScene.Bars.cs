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
		// And the control buttons' thumbnails.
		clips.thumbnailOpen = PageClip("thumbnailOpen", 0f, 1f, false);
		clips.thumbnailClose = PageClip("thumbnailClose", 1f, 0f, false);
		new GameObject("Scene Script").AddComponent<SceneEventLog>();
		// The hosts' scene access, uGUI's and OnGUI's (not in use here: a scene card raises DoExecuteRelated).
		GameObject.Find("GUI").AddComponent<kValdatroWebSceneAccessManager>();
		GameObject.Find("GUI").AddComponent<kGalvoDexSceneAccessManager>();
		// The sample scene's corner button (top right, clear of the windows), a toggle with blank art.
		var corner = new GameObject("Corner Button").AddComponent<CornerButton>();
		corner.id = "compass";
		corner.horizontalAlign = HorizontalCornerButtonAlign.Right;
		corner.textureEnabled = corner.textureDisabled = corner.textureEnabledScalable = corner.textureDisabledScalable = new Texture2D(4, 4);
		// --scene Bundle: the scene as the render player (a host) loads it, with its bundle history
		// and the control-button thumbnails that a bundle carries.
		if (sceneName == "Bundle") {
			new GameObject(kConstants.RENDERPLAYER_UNIQUE_NAME).AddComponent<RenderPlayerLog>();
			var thumbnails = new GameObject("Thumbnails").AddComponent<ThumbnailImageData>();
			var buttons = LitJson.JsonMapper.ToObject(System.IO.File.ReadAllText(System.IO.Path.Combine(dataFolder, "dbinit.json")))["controlButtons"];
			thumbnails.thumbnails = new Texture2D[buttons.Count];
			int i = 0;
			foreach (string id in ((System.Collections.IDictionary)buttons).Keys) thumbnails.thumbnails[i++] = new Texture2D(100, 60) { name = kConstants.THUMBNAIL_PREFIX + " " + id };
		}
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
	public void OnToolButtonChange(object[] p) { Log("OnToolButtonChange", ((ToolButtonStruct)p[0]).id + " " + p[1]); }
	public void OnSettingClick(object[] p) { Log("OnSettingClick", ((SettingStruct)p[1]).id); }
	public void OnSettingChange(object[] p) { Log("OnSettingChange", ((SettingStruct)p[1]).id + " " + p[2]); }
	public void OnPopupMenuItemClick(object[] p) { Log("OnPopupMenuItemClick", ((PopupMenuItemStruct)p[0]).id); }
	public void OnPopupMenuItemChange(object[] p) { Log("OnPopupMenuItemChange", ((PopupMenuItemStruct)p[0]).id + " " + p[1]); }
	public void OnSubmenuItemClick(object[] p) { Log("OnSubmenuItemClick", ((SubmenuItemStruct)p[1]).id); }
	public void OnExecuteRelated(object[] p) { Log("OnExecuteRelated", ((RelatedStruct)p[0]).id); }
}

// Stand-in for the render player (the host that loads scenes as bundles): it logs the messages that
// the scene sends it and answers the history request with a history of three scenes, this the second.
public class RenderPlayerLog : MonoBehaviour {
	void Log(string message) { Debug.Log("renderPlayer: " + message); }
	public void RequestForBundleHistory() { Log("RequestForBundleHistory"); FindObjectOfType<kToolBar>().SetBundleHistory(3, 1); }
	public void LoadPreviousBundle() { Log("LoadPreviousBundle"); }
	public void LoadNextBundle() { Log("LoadNextBundle"); }
	public void ClearBundleUrlHistory() { Log("ClearBundleUrlHistory"); }
}
