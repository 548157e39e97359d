/*
 * On Awake, hands the rotation target, its axis reference and the two axis flags to the
 * kCameraOrbit on the same GameObject, once.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class CameraRotationTargetSettings : MonoBehaviour
{
	public Transform rotationTarget;
	public Transform rotationTargetAxisReference;
	public bool useCameraRotaionX;
	public bool useCameraRotaionY = true;
	private kCameraOrbit cameraOrbit;

	public virtual void Awake ()
	{
		cameraOrbit = (kCameraOrbit)this.gameObject.GetComponent(typeof(kCameraOrbit));
		
		// Later inspector edits are not forwarded, because nothing outside Awake calls these
		// setters.
		if(cameraOrbit != null)
		{
			cameraOrbit.SetRotationTarget(rotationTarget);
			cameraOrbit.SetRotationTargetAxisReference(rotationTargetAxisReference);
			cameraOrbit.SetUseCameraRotaionX(useCameraRotaionX);
			cameraOrbit.SetUseCameraRotaionY(useCameraRotaionY);
		}
	}
}
