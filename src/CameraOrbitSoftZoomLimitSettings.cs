/*
 * Feeds inspector-set soft zoom limits, zoom speed and damping into the kCameraOrbit on the same
 * GameObject. Awake fills any limit left at zero from the orbit's hard zoom range and the camera's
 * field of view. After that, Update pushes speed and damping every frame but each limit only when
 * it changes. Nothing happens without a kCameraOrbit.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class CameraOrbitSoftZoomLimitSettings : MonoBehaviour
{
	public float softZoomPositionMinimum;
	public float softZoomPositionMaximum;
	public float softZoomFOVMinimum;
	public float softZoomFOVMaximum;
	public float zoomSpeed = 1;
	public float zoomDamping = 5;
	/// <summary>
	/// Starting at -1 makes the first Update push every limit, unless a limit is itself -1.
	/// </summary>
	private float lastSoftZoomPositionMinimum = -1;
	private float lastSoftZoomPositionMaximum = -1;
	private float lastSoftZoomFOVMinimum = -1;
	private float lastSoftZoomFOVMaximum = -1;
	private kCameraOrbit cameraOrbit;

	public virtual void Awake()
	{
		cameraOrbit = (kCameraOrbit)this.gameObject.GetComponent(typeof(kCameraOrbit));

		if(cameraOrbit)
		{
			// Zero counts as unset, so a limit set to exactly 0 in the inspector is replaced here.
			if(softZoomPositionMinimum == 0) softZoomPositionMinimum = cameraOrbit.zoomPositionMinimum;
			if(softZoomPositionMaximum == 0) softZoomPositionMaximum = cameraOrbit.zoomPositionMaximum;
			if(softZoomFOVMinimum == 0) softZoomFOVMinimum = cameraOrbit.GetComponent<Camera>().fieldOfView;
			if(softZoomFOVMaximum == 0) softZoomFOVMaximum = cameraOrbit.GetComponent<Camera>().fieldOfView;
		}
	}

	public virtual void Update()
	{
		if(cameraOrbit != null)
		{
			cameraOrbit.SetNormalizedZoomSpeed(zoomSpeed);
			cameraOrbit.SetSoftZoomDamping(zoomDamping);
			
			if(softZoomPositionMinimum != lastSoftZoomPositionMinimum)
			{
				cameraOrbit.SetSoftZoomPositionMinimum(softZoomPositionMinimum);
				// The FOV minimum is read back from the orbit after a position change. Because the
				// FOV check runs later in the same frame, that value is then compared and sent
				// back too.
				softZoomFOVMinimum = cameraOrbit.GetSoftZoomFOVMinimum();
				lastSoftZoomPositionMinimum = softZoomPositionMinimum;
			}
			
			if(softZoomPositionMaximum != lastSoftZoomPositionMaximum)
			{
				cameraOrbit.SetSoftZoomPositionMaximum(softZoomPositionMaximum);
				softZoomFOVMaximum = cameraOrbit.GetSoftZoomFOVMaximum();
				lastSoftZoomPositionMaximum = softZoomPositionMaximum;
			}
			
			// The FOV checks come after the position checks so they see the values just read back.
			if(softZoomFOVMinimum != lastSoftZoomFOVMinimum)
			{
				cameraOrbit.SetSoftZoomFOVMinimum(softZoomFOVMinimum);
				lastSoftZoomFOVMinimum = softZoomFOVMinimum;
			}
			
			if(softZoomFOVMaximum != lastSoftZoomFOVMaximum)
			{
				cameraOrbit.SetSoftZoomFOVMaximum(softZoomFOVMaximum);
				lastSoftZoomFOVMaximum = softZoomFOVMaximum;
			}
		}
	}
}
