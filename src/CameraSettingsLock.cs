/*
 * Holds a list of kCameraControl references and reports, by reference comparison, whether a given
 * one is in it.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class CameraSettingsLock : MonoBehaviour
{
	public kCameraControl[] lockedCameras = new kCameraControl[0];

	public virtual bool IsLocked(kCameraControl cameraControl)
	{
		for(int i = 0; i < lockedCameras.Length; i++)
		{
			if(lockedCameras[i] == cameraControl)
			{
				return true;
			}
		}
		return false;
	}
}
