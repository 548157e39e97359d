using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The service component of the scene: it fills the locator's references when it wakes, holds
/// the service-wide settings and runs the start-up in order: dbinit, then the language data,
/// then links, config, skin, texts, and then the interface; it is initialized when all is done.
/// Messages to the host programs (render player, TelriLia, ValdatroBook) go to their receiver
/// object, found by name, or to the log when there is none.
/// </summary>
public class kService : k {
	public const string ASSETS_VERSION = "1.0";

	public static kService self;
	/// <summary>
	/// The scene was opened from the 3D menu.
	/// </summary>
	public static bool fromMenu3D;

	/// <summary>
	/// The GUI is drawn by the OnGUI path, not by the uGUI hierarchy.
	/// </summary>
	public bool usingOnGUI = false;
	/// <summary>
	/// What a quit request does; None quits.
	/// </summary>
	public ServiceQuitAction quitAction = ServiceQuitAction.None;
	public string telriLiaReceiverName = "TelriLia";
	public string valdatroBookReceiverName = "ValdatroBook";

	/// <summary>
	/// Every locator reference still empty (or destroyed) is set to the scene's component of its
	/// type, so they are all set before any other component's Update.
	/// </summary>
	public virtual void Awake() {
		self = this;
		foreach (FieldInfo field in typeof(k).GetFields(BindingFlags.Public | BindingFlags.Static)) {
			if (!typeof(Component).IsAssignableFrom(field.FieldType)) continue;
			if ((Object)field.GetValue(null) == null) field.SetValue(null, FindObjectOfType(field.FieldType));
		}
	}

	public virtual bool UsingOnGUI() {
		return usingOnGUI;
	}

	public virtual void SetUsingOnGUI(bool _usingOnGUI) {
		usingOnGUI = _usingOnGUI;
	}

	public virtual string GetVersionInfo() {
		return ASSETS_VERSION;
	}

	public virtual void Start() {
		StartCoroutine(StartUp());
	}

	/// <summary>
	/// Each step waits for the one before; a load error (the data source's state Error) stops the
	/// start-up, and the error is what the loader reported.
	/// </summary>
	protected virtual IEnumerator StartUp() {
		yield return null;
		// The windows take the skin of the language's direction when the dbinit applies it; the
		// managers hear of the skin (OnSkinChanged) in its step below.
		if (k.skinManager) k.skinManager.LoadSkin(kGlobals.skinId);
		yield return StartCoroutine(InitializeAndWait(FindObjectOfType(typeof(DbInitData)) as kAsset));
		while (kData.language == null && !LoadFailed()) yield return null;
		if (LoadFailed()) yield break;
		yield return StartCoroutine(InitializeAndWait(k.links));
		yield return StartCoroutine(InitializeAndWait(FindObjectOfType(typeof(ConfigData)) as kAsset));
		// The texts take their fonts and textures from the skin.
		yield return StartCoroutine(InitializeAndWait(k.skinManager));
		yield return StartCoroutine(InitializeAndWait(k.textManager));
		if (k.controlButtons) k.controlButtons.Initialize();
		if (k.controlIcons) k.controlIcons.Initialize();
		if (k.toolBar) {
			k.toolBar.Initialize();
			StartCoroutine(k.toolBar.Show());
		}
		if (k.menuButtonBar) k.menuButtonBar.Initialize();
		if (k.pageManager) k.pageManager.Initialize();
		if (k.popupMenu) k.popupMenu.Initialize();
		kGlobals.sceneStarted = true;
		if (k.menuButtonBar) k.menuButtonBar.Show();
		EndInitialization();
		k.events.DoCustomEvent("OnReady");
	}

	protected virtual IEnumerator InitializeAndWait(kAsset asset) {
		if (!asset) yield break;
		asset.Initialize();
		while (!asset.IsInitialized() && !LoadFailed()) yield return null;
	}

	protected virtual bool LoadFailed() {
		return k.dataSource && k.dataSource.loadingState == DataLoadingState.Error;
	}

	/// <summary>
	/// After the delay the loader screen (LoaderObject) goes away.
	/// </summary>
	public virtual IEnumerator FadeOutLoaderCamera(float delay) {
		if (delay > 0) yield return new WaitForSeconds(delay);
		foreach (LoaderObject loader in FindObjectsOfType(typeof(LoaderObject))) {
			if (loader.@object) loader.@object.SetActive(false);
			if (loader.cameraControl) loader.cameraControl.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Waits for the end of the frame that asked; QuitDialogeAndEvent (from the 3D menu) sends
	/// OnApplicationQuitRequest(quitEvent) instead of quitting.
	/// </summary>
	public virtual IEnumerator ApplicationQuitRequest(ApplicationQuitEvent quitEvent) {
		yield return new WaitForEndOfFrame();
		if (quitAction == ServiceQuitAction.QuitDialogeAndEvent) {
			quitAction = ServiceQuitAction.None;
			k.events.DoCustomEvent("OnApplicationQuitRequest", quitEvent);
		} else {
			Application.Quit();
		}
	}

	public virtual bool HasRenderPlayer() {
		return GameObject.Find("/" + kConstants.RENDERPLAYER_UNIQUE_NAME) != null;
	}

	public virtual void SendMessageToRenderPlayer(string message) {
		SendToHost(kConstants.RENDERPLAYER_UNIQUE_NAME, message, null);
	}

	public virtual void SendMsgToTelriLia() {
		SendToHost(telriLiaReceiverName, "OnHostMessage", k.telriLiaJsonInspector ? k.telriLiaJsonInspector.TakeMessage() : null);
	}

	public virtual void SendMsgToValdatroBook() {
		SendToHost(valdatroBookReceiverName, "OnHostMessage", k.valdatroBookJsonInspector ? k.valdatroBookJsonInspector.TakeMessage() : null);
	}

	protected virtual void SendToHost(string receiverName, string message, string data) {
		GameObject receiver = GameObject.Find("/" + receiverName);
		if (receiver) {
			if (data == null) receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else receiver.SendMessage(message, data, SendMessageOptions.DontRequireReceiver);
		} else {
			Debug.Log(receiverName + " (no receiver): " + message + (data == null ? string.Empty : " " + data));
		}
	}
}
