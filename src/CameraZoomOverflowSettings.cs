/*
 * At Start, passes the two assigned GameObjects to the kCameraControl on the same GameObject as
 * its minimum and maximum overflow events. Empty fields are passed on as null.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class CameraZoomOverflowSettings : MonoBehaviour
{
	public GameObject overflowMinEvent;
	public GameObject overflowMaxEvent;
	private kCameraControl cameraControl;

	public virtual void Start ()
	{
		cameraControl = (kCameraControl)this.gameObject.GetComponent(typeof(kCameraControl));
		
		if(cameraControl != null)
		{
			cameraControl.SetOverflowMinEvent(overflowMinEvent);
		}
		
		if(cameraControl != null)
		{
			cameraControl.SetOverflowMaxEvent(overflowMaxEvent);
		}
	}
}
