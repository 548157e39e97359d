using UnityEngine;

// The start scene's one window of each kind with its view.
public static partial class StartScene {
	static void AddWindows() {
		// The window animations of the asset database: open and close fade and scale the window, the
		// content fades cross-fade its pages.
		var clips = UnityEngine.Object.FindObjectOfType<GUIHierarchyManagerAssetDatabase>().animationClips;
		clips.windowOpen = FadeClip("windowOpen", 0f, 1f, 0.8f, 1f);
		clips.windowClose = FadeClip("windowClose", 1f, 0f, 1f, 0.8f);
		clips.windowContentFadeOut = ContentFadeClip("windowContentFadeOut", 1f, 0f);
		clips.windowContentFadeIn = ContentFadeClip("windowContentFadeIn", 0f, 1f);

		// The data window: data.xml's second child (title "cim", rows "adat1"/"adat2").
		var dataWindow = new GameObject("Data Window").AddComponent<WindowData>();
		dataWindow.xmlChildIndex = 1;

		AddInfoGalleryAndMap();
		AddEvaluationAndQuiz();
		AddLayoutMenuAndTextGame();
	}

	// The content fades run the window's contentVisibility, which its pages follow (the title and frame stay).
	static AnimationClip ContentFadeClip(string name, float from, float to) {
		var clip = new AnimationClip { name = name, wrapMode = WrapMode.ClampForever };
		clip.SetCurve("", typeof(GUIHierarchyWindow), "contentVisibility", AnimationCurve.Linear(0f, from, 0.25f, to));
		return clip;
	}

	static AnimationClip FadeClip(string name, float alphaFrom, float alphaTo, float scaleFrom, float scaleTo) {
		var clip = new AnimationClip { name = name, wrapMode = WrapMode.ClampForever };
		clip.SetCurve("", typeof(GUIHierarchyGraphic), "visibility", AnimationCurve.Linear(0f, alphaFrom, 0.25f, alphaTo));
		foreach (var axis in new[] { "x", "y" })
			clip.SetCurve("", typeof(Transform), "m_LocalScale." + axis, AnimationCurve.Linear(0f, scaleFrom, 0.25f, scaleTo));
		return clip;
	}
}
