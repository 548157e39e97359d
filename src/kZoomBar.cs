using UnityEngine;

/// <summary>
/// The value of the zoom bars: 0 at the top (nearest) to 1 at the bottom, the inverse of the current
/// camera's normalized zoom. The desired value follows the camera; the shown value moves after it,
/// and while it does the bars show the zoom being done.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ZoomBar")]
public class kZoomBar : kAsset {
	public float speed = 5f;
	private float value;
	private float desiredValue;
	private bool doingZoom;

	public virtual void Update() {
		kCameraControl cameraControl = k.cameraManager != null ? k.cameraManager.GetCurrentCamera() : null;
		if (cameraControl == null) return;
		float newDesiredValue = 1 - cameraControl.GetZoom();
		doingZoom = newDesiredValue != desiredValue || value != newDesiredValue;
		desiredValue = newDesiredValue;
		value = Mathf.MoveTowards(value, desiredValue, Time.deltaTime * speed);
	}

	public virtual bool IsDoingZoom() {
		return doingZoom;
	}

	public virtual float GetValue() {
		return value;
	}

	public virtual float GetDesiredValue() {
		return desiredValue;
	}

	/// <summary>A new camera starts with the bar at its zoom, without a movement.</summary>
	public virtual void OnCameraChanged(object[] @params) {
		kCameraControl cameraControl = @params[1] as kCameraControl;
		if (cameraControl == null) return;
		desiredValue = value = 1 - cameraControl.GetZoom();
		doingZoom = false;
	}
}
