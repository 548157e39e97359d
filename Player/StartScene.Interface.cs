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
		// The bars slide in and out by their pivots: the tool bar hangs above the top edge at pivot y 0 and below it at 1,
		// the control bar below the bottom edge at 1 and above it at 0 (the layout keeps the viewport between them).
		clips.toolBarOpen = clips.toolBarOpen ?? SlideClip(ActiveClip("toolBarOpen", 1f, "background", "contentLeft", "contentRight"), 0f, 1f);
		clips.toolBarClose = clips.toolBarClose ?? SlideClip(ActiveClip("toolBarClose", 0f, "background", "contentLeft", "contentRight"), 1f, 0f);
		clips.controlBarOpen = clips.controlBarOpen ?? SlideClip(ActiveClip("controlBarOpen", 1f, "left", "right"), 1f, 0f);
		clips.controlBarClose = clips.controlBarClose ?? SlideClip(ActiveClip("controlBarClose", 0f, "left", "right"), 0f, 1f);
	}

	// The clip also moves the animated object's pivot y from one value to the other.
	static AnimationClip SlideClip(AnimationClip clip, float from, float to) {
		clip.SetCurve("", typeof(RectTransform), "m_Pivot.y", new AnimationCurve(new Keyframe(0f, from), new Keyframe(0.25f, to)));
		return clip;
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
