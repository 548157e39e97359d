using UnityEngine;

// The start scene's the labels over the 3D scene (kText2D, kText3D, kLine) and the speech service settings.
public static partial class StartScene {
	static void AddLabels() {
		// The scene reads its titles and labels aloud (kTextToSpeech); its requests go to the speech
		// service through the player's HTTP proxy setting (http_proxy).
		kGlobals.textToSpeech = true;
		new GameObject("TextToSpeech").AddComponent<kTextToSpeech>();
		// The text game (text mode Game): its window starts closed.
		var game = new GameObject("Text Game");
		game.AddComponent<kTextGame>();
		game.AddComponent<kTextGameWindow>().enabled = false;

		// The engine gives each camera a GUILayer: the labels show only under a camera that has one.
		var camera = GameObject.Find("Main Camera");
		if (camera.GetComponent<GUILayer>() == null) camera.AddComponent<GUILayer>();

		var texts = GameObject.Find("Texts");
		texts.AddComponent<LabelsStart>().labels = new Behaviour[] {
			AddText2D(texts.transform, "Cloud", new Vector3(-3f, 3f, 0f), DataType.Json, 0),
			AddText2D(texts.transform, "Sea", new Vector3(2f, -1f, 0f), DataType.Json, 1),
			AddText2D(texts.transform, "Mountain", new Vector3(3f, 2f, 0f), DataType.XML, 0)
		};
	}

	// The labels belong to the scene's 3D content, which the engine player starts once the loader has
	// the language data: they are in the scene from the start (kTextManager finds them), disabled until then.
	public class LabelsStart : MonoBehaviour {
		public Behaviour[] labels;

		bool started;

		// Once the scene has started, the labels of the start camera show (as after a camera change).
		public virtual void Update() {
			if (kData.language == null) return;
			if (!started) foreach (Behaviour label in labels) label.enabled = true;
			started = true;
			if (!kGlobals.sceneStarted) return;
			k.textManager.ActivateTexts();
			enabled = false;
		}
	}

	// A 2D label at a point of the scene, its text and hint from the language's dbinit texts "labels"
	// (Json) or from data.xml's first group (XML).
	static kText2D AddText2D(Transform parent, string name, Vector3 position, DataType dataType, int index) {
		var item = new GameObject(name);
		item.transform.SetParent(parent, false);
		item.transform.position = position;
		var text = item.AddComponent<kText2D>();
		text.enabled = false;
		text.dataType = dataType;
		text.jsonDataGroupId = "labels";
		text.jsonDataIndex = index;
		text.xmlParentIndex = 0;
		text.xmlChildIndex = index;
		return text;
	}
}
