using UnityEngine;

/// <summary>
/// Keeps the list of the windows: those of the scene, collected when it wakes, and those that
/// add themselves at run time; it answers whether the pointer is over one of them.
/// </summary>
public class kWindowManager : kAsset {
	public static kCustomWindow[] windows = new kCustomWindow[0];

	public virtual void Awake() {
		foreach (kCustomWindow window in FindObjectsOfType(typeof(kCustomWindow))) {
			if (System.Array.IndexOf(windows, window) < 0) windows = (kCustomWindow[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kCustomWindow), windows, new kCustomWindow[] { window });
		}
	}

	/// <summary>
	/// The project data is loaded: the windows may show, and those enabled in the scene do.
	/// </summary>
	public virtual void OnReady() {
		// Windows that add themselves while these initialize (the quiz panel) initialize themselves.
		kCustomWindow[] ready = windows;
		for (int i = 0; i < ready.Length; i++) {
			if (!ready[i]) continue;
			ready[i].Initialize();
			ready[i].SetDataReady();
			ready[i].UpdateWaitForLoadData();
		}
	}

	public virtual bool IsMouseOverAnyWindow() {
		for (int i = 0; i < windows.Length; i++) {
			if (windows[i] && windows[i].IsMouseOverWindow()) return true;
		}
		return false;
	}

	public virtual bool IsTouchOverAnyWindow() {
		for (int i = 0; i < windows.Length; i++) {
			if (windows[i] && windows[i].IsTouchOverWindow()) return true;
		}
		return false;
	}

	/// <summary>
	/// Only the players (sound and animation players) count here.
	/// </summary>
	public virtual bool IsMouseOverAnyPlayer() {
		for (int i = 0; i < windows.Length; i++) {
			if (windows[i] is kPlayer && windows[i].IsMouseOverWindow()) return true;
		}
		return false;
	}

	/// <summary>
	/// The rects of the open windows, bottom-origin like the screen.
	/// </summary>
	public virtual Rect[] GetWindowRects() {
		System.Collections.Generic.List<Rect> rects = new System.Collections.Generic.List<Rect>();
		for (int i = 0; i < windows.Length; i++) {
			if (windows[i] && windows[i].enabled) rects.Add(windows[i].GetWindowRect());
		}
		return rects.ToArray();
	}
}
