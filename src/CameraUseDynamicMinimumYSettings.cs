/*
 * On Start, turns on dynamic minimum Y for the kCameraOrbit on the same GameObject, if there is
 * one.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class CameraUseDynamicMinimumYSettings : MonoBehaviour
{
	private kCameraOrbit cameraOrbit;

	public virtual void Start ()
	{
		cameraOrbit = (kCameraOrbit)this.gameObject.GetComponent(typeof(kCameraOrbit));
		
		if(cameraOrbit != null)
		{
			cameraOrbit.SetUseDynamicMinimumY(true);
		}
	}
}
