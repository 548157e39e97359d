using UnityEngine;

// The start scene's the cameras, their settings components and the players.
public static partial class StartScene {
	static void AddCameras() {
		// What the cameras look at: the globe of the water cycle, 1 above the ground.
		var globe = new GameObject("Globe");
		globe.transform.position = new Vector3(0f, 1f, 0f);

		// The orbit camera: a drag turns it around the globe, the wheel and the zoom bar move it
		// between 4 and 20 units, its pitch stays between -30 and 60 degrees and
		// its place above the ground (dynamic minimum).
		var camera = GameObject.Find("Main Camera");
		var orbit = camera.GetComponent<kCameraOrbit>();
		orbit.target = globe.transform;
		orbit.zoomPositionMinimum = 2f;
		orbit.zoomPositionMaximum = 30f;
		orbit.orbitMinimumY = -30f;
		orbit.orbitMaximumY = 90f;
		// Back to the overview: a cross-fade from a snapshot of the camera left.
		orbit.fadingMethod = FadingMethod.CameraView;
		var vertical = camera.AddComponent<CameraRotationVerticalSettings>();
		vertical.rotationYMin = 0f;
		vertical.rotationYMax = 0.75f;
		var softZoom = camera.AddComponent<CameraOrbitSoftZoomLimitSettings>();
		softZoom.softZoomPositionMinimum = 4f;
		softZoom.softZoomPositionMaximum = 20f;
		var rotationTarget = camera.AddComponent<CameraRotationTargetSettings>();
		rotationTarget.rotationTarget = globe.transform;
		rotationTarget.useCameraRotaionX = true;
		camera.AddComponent<CameraUseDynamicMinimumYSettings>();
		var overflow = camera.AddComponent<CameraZoomOverflowSettings>();
		camera.AddComponent<CameraAngleOffsetWindowSettings>();

		// The close-up: a fixed camera near the sea that looks at the globe, reached by the
		// "Close-up" control button through a fade to black.
		var closeup = new GameObject("Closeup Camera");
		closeup.AddComponent<Camera>();
		closeup.AddComponent<GUILayer>();
		closeup.transform.position = new Vector3(3f, 1f, -3f);
		var fixedCamera = closeup.AddComponent<kCameraFixed>();
		fixedCamera.target = globe.transform;
		fixedCamera.fadingMethod = FadingMethod.SolidColor;
		fixedCamera.fadingSpeed = 2f;
		var toCloseup = new GameObject("Closeup Event").AddComponent<TemplateEventCamera>();
		toCloseup.cameraTo = closeup.GetComponent<Camera>();
		toCloseup.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "closeup") };
		var toOverview = new GameObject("Overview Event").AddComponent<TemplateEventCamera>();
		toOverview.cameraTo = camera.GetComponent<Camera>();
		toOverview.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "overview") };
		// The gallery's event handler: its cloud picture takes the camera to the close-up, its sea
		// picture back to the overview.
		var galleryEvents = GameObject.Find("Gallery").AddComponent<WindowImagesEventHandler>();
		galleryEvents.groups = new[] { new WindowImageEventHandlerGroupStruct { eventData = new[] {
			new WindowImageEventHandlerEventStruct { imageIndex = 1, events = new TemplateEvent[] { toCloseup } },
			new WindowImageEventHandlerEventStruct { imageIndex = 0, events = new TemplateEvent[] { toOverview } } } } };

		// The flight: an animated camera whose clip flies it past the globe (from left to right in
		// 4 seconds, over and over) while it looks at the globe, reached by the "Flight" control
		// button through a fade over a picture.
		var flight = new GameObject("Flight Camera");
		flight.AddComponent<Camera>();
		flight.AddComponent<GUILayer>();
		flight.transform.position = new Vector3(-6f, 3f, -6f);
		var flightClip = new AnimationClip();
		flightClip.name = "Flight";
		flightClip.wrapMode = WrapMode.Loop;
		flightClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, -6f, 4f, 6f));
		var flightAnimation = flight.AddComponent<Animation>();
		flightAnimation.AddClip(flightClip, flightClip.name);
		flightAnimation.clip = flightClip;
		flightAnimation.wrapMode = WrapMode.Loop;
		var animated = flight.AddComponent<kCameraAnimated>();
		animated.target = globe.transform;
		animated.fadingMethod = FadingMethod.Texture;
		animated.fadingTexture = new Texture2D(4, 4) { name = "Flight Fade" };
		animated.fadingSpeed = 2f;
		var toFlight = new GameObject("Flight Event").AddComponent<TemplateEventCamera>();
		toFlight.cameraTo = flight.GetComponent<Camera>();
		toFlight.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "flight") };
		// Zoomed past the nearest soft limit the view goes to the close-up, past the farthest to the flight.
		overflow.overflowMinEvent = toCloseup.gameObject;
		overflow.overflowMaxEvent = toFlight.gameObject;

		AddAnimationPlayer(globe);
		AddSoundPlayer();
		new GameObject("Player Event Log").AddComponent<PlayerEventLog>();
	}

	// The sound player: the "Sounds" button plays its list's sound 0 (the narration) on the time of
	// its lead animation, made from the Resources prefab.
	static void AddSoundPlayer() {
		var holder = new GameObject("Sound Prefabs");
		holder.SetActive(false);
		var lead = new GameObject("Sound Player Lead Animation");
		lead.transform.SetParent(holder.transform, false);
		var leadClip = new AnimationClip();
		leadClip.name = "Lead";
		var leadAnimation = lead.AddComponent<Animation>();
		leadAnimation.AddClip(leadClip, leadClip.name);
		leadAnimation.clip = leadClip;
		Resources.Add(kConstants.SOUND_PLAYER_LEAD_AMIMATION_PREFAB, lead);
		Object.DestroyImmediate(holder);

		// Until its download is there, the sound holds the scene's silent placeholder clip.
		var sound = new GameObject("Sound Narration");
		sound.AddComponent<AudioSource>().clip = AudioClip.Create(kConstants.DUMMY_AUDIO_CLIP_NAME, 44100, 1, 44100, false);
		sound.AddComponent<ExternalAudio>().languages = new[] { new ExternalAudioLanguageData("en") { file = "sounds/narration-en.ogg" } };

		var playerObject = new GameObject("SoundPlayer");
		var player = playerObject.AddComponent<kSoundPlayer>();
		// The inspector values the editor gives a player when it is added: a bar 400 wide at the bottom centre.
		player.Reset();
		var item = new SoundListItem();
		item.id = "narration";
		item.sounds = new[] { sound.GetComponent<AudioSource>() };
		player.soundList = new[] { item };
		player.enabled = false;

		var play = new GameObject("Sounds Event").AddComponent<TemplateEventWindow>();
		play.windowObject = playerObject;
		play.window = player;
		play.visible.setVariable = true;
		play.visible.value = true;
		play.callFunction = new[] { new TemplateEventWindowSettingsFunction { functionName = "SetSoundIndex", intParameters = new[] { 0 } } };
		play.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "sounds") };
	}

	// The animation player: the "Layers" button plays animation 0 (the sea rising for 4 seconds)
	// in step with its narration, downloaded from the data folder.
	static void AddAnimationPlayer(GameObject globe) {
		var sea = new GameObject("Tide Water");
		sea.transform.SetParent(globe.transform, false);
		var clip = new AnimationClip();
		clip.name = "Tide";
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, 0f, 4f, 1f));
		var animation = sea.AddComponent<Animation>();
		animation.AddClip(clip, clip.name);
		animation.clip = clip;

		var narration = new GameObject("Narration");
		narration.AddComponent<AudioSource>();
		var external = narration.AddComponent<ExternalAudio>();
		external.languages = new[] { new ExternalAudioLanguageData("en") { file = "sounds/narration-en.ogg" } };

		var playerObject = new GameObject("AnimationPlayer");
		var player = playerObject.AddComponent<kAnimationPlayer>();
		// The inspector values the editor gives a player when it is added: a bar 400 wide at the bottom centre.
		player.Reset();
		var item = new AnimationListItem();
		item.id = "tide";
		item.animations = new[] { animation };
		item.sounds = new[] { narration.GetComponent<AudioSource>() };
		player.animationList = new[] { item };
		player.enabled = false;

		var play = new GameObject("Layers Event").AddComponent<TemplateEventWindow>();
		play.windowObject = playerObject;
		play.window = player;
		play.visible.setVariable = true;
		play.visible.value = true;
		play.callFunction = new[] { new TemplateEventWindowSettingsFunction { functionName = "SetAnimationIndex", intParameters = new[] { 0 } } };
		play.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "layers") };
	}

	// The 3D view: the current camera's place, turn and view, a fade in progress, the stereo rig.
	static string CameraLine() {
		kCameraControl current = k.cameraManager != null ? k.cameraManager.GetCurrentCamera() : null;
		if (current == null) return string.Empty;
		var cam = current.GetComponent<Camera>();
		Vector3 p = current.transform.position, r = current.transform.rotation.eulerAngles;
		string line = string.Format(System.Globalization.CultureInfo.InvariantCulture, "camera: {0} at ({1:0.0}, {2:0.0}, {3:0.0}) turned ({4:0}, {5:0}, {6:0}) view {7:0}",
			current.name, p.x, p.y, p.z, r.x, r.y, r.z, cam != null ? cam.fieldOfView : 0f);
		var fader = (CameraFader)Object.FindObjectOfType(typeof(CameraFader));
		if (fader != null && fader.IsFading()) {
			// A picture fade names its picture: the uGUI fader image's, or the legacy GUITexture's on the OnGUI path.
			var layout = (GUIHierarchyLayoutDefault)Object.FindObjectOfType(typeof(GUIHierarchyLayoutDefault));
			Texture picture = layout != null && layout.GetFaderImage() != null ? layout.GetFaderImage().texture : fader.GetComponent<GUITexture>().texture;
			line += string.Format(System.Globalization.CultureInfo.InvariantCulture, " fading {0}{1} {2} from {3:0.00} to {4:0.00}", fader.method,
				fader.method == FadingMethod.Texture && picture != null ? " [" + picture.name + "]" : string.Empty, fader.state, fader.fromAlpha, fader.toAlpha);
		}
		if (current.GetComponent<AnaglyphRenderCamera>() != null && current.GetComponent<AnaglyphRenderCamera>().enabled && kGlobals.anaglyph) line += " anaglyph";
		if (current.GetComponent<AnaglyphRenderCamera>() != null && kGlobals.contrastVisible) line += string.Format(System.Globalization.CultureInfo.InvariantCulture, " contrast {0:0.00}", k.contrast.contrast);
		return line + System.Environment.NewLine;
	}
}

// The sample scene's script for the players' events (k.events): it logs each play and pause with its item.
public class PlayerEventLog : MonoBehaviour {
	public void Start() { k.events.AddToReceivers(gameObject, MessageSendingMethod.Send, false); }
	void Log(string message, string item) { Debug.Log("scene: " + message + " " + item); }
	public void OnAnimationPlayerPlay(object[] p) { Log("OnAnimationPlayerPlay", ((AnimationListItem)p[0]).id); }
	public void OnAnimationPlayerPause(object[] p) { Log("OnAnimationPlayerPause", ((AnimationListItem)p[0]).id); }
	public void OnSoundPlayerPlay(object[] p) { Log("OnSoundPlayerPlay", ((SoundListItem)p[0]).id); }
	public void OnSoundPlayerPause(object[] p) { Log("OnSoundPlayerPause", ((SoundListItem)p[0]).id); }
}
