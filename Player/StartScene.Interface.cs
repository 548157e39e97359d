using UnityEngine;

// The start scene's interface framework: a second skin ("Contrast") beside the default one, offered in the settings,
// the interface size's speed of change, and the bars' open and close clips (fullscreen hides the bars' contents).
public static partial class StartScene {
	static void AddInterface() {
		var manager = (GUIHierarchyManager)Object.FindObjectOfType(typeof(GUIHierarchyManager));
		var images = ImageDatabase();
		images.id = "Contrast";
		var fonts = FontDatabase();
		foreach (var item in fonts.items) item.color = Color.yellow;
		// A new interface size is reached step by step, in half a second.
		manager.skinResizeSpeed = 2f;
		manager.skinData = new[] { manager.skinData[0], new GUIHierarchyManagerSkinDataStruct { name = "Contrast", imageDataManager = images, guiFontDatabase = fonts } };
		var skins = (kSkinManager)Object.FindObjectOfType(typeof(kSkinManager));
		skins.skins = new[] { kConstants.SKIN_DEFAULT_ID, "Contrast" };

		var clips = ((GUIHierarchyManagerAssetDatabase)Object.FindObjectOfType(typeof(GUIHierarchyManagerAssetDatabase))).animationClips;
		clips.toolBarOpen = clips.toolBarOpen ?? ActiveClip("toolBarOpen", 1f, "background", "contentLeft", "contentRight");
		clips.toolBarClose = clips.toolBarClose ?? ActiveClip("toolBarClose", 0f, "background", "contentLeft", "contentRight");
		clips.controlBarOpen = clips.controlBarOpen ?? ActiveClip("controlBarOpen", 1f, "left", "right");
		clips.controlBarClose = clips.controlBarClose ?? ActiveClip("controlBarClose", 0f, "left", "right");
	}

	// A clip that shows or hides the named children of the animated object at its end.
	static AnimationClip ActiveClip(string name, float active, params string[] children) {
		var clip = new AnimationClip();
		clip.name = name;
		foreach (var child in children)
			clip.SetCurve(child, typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0f, 1f - active), new Keyframe(0.25f, active)));
		return clip;
	}
}
