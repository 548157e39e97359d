/*
 * Sends pitch speed and a normalized vertical rotation range (0 to 1) to the kCameraOrbit on the
 * same GameObject. Start sends them and Update resends them whenever any of the three values
 * changes.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class CameraRotationVerticalSettings : MonoBehaviour
{
	public float pitchSpeed = 1;
	[Range(0.0f, 1.0f)]
	public float rotationYMin = 0.33f;
	[Range(0.0f, 1.0f)]
	public float rotationYMax = 0.66f;
	/// <summary>
	/// These start equal to the field defaults, so an unedited component sends nothing from Update.
	/// </summary>
	private float lastPitchSpeed = 1;
	private float lastRotationYMin = 0.33f;
	private float lastRotationYMax = 0.66f;
	private kCameraOrbit cameraOrbit;

	public virtual void Start ()
	{
		cameraOrbit = (kCameraOrbit)this.gameObject.GetComponent(typeof(kCameraOrbit));

		if(cameraOrbit != null)
		{
			// Start only sends values when the orbit has a non-zero vertical limit.
			if(cameraOrbit.orbitMinimumY != 0 || cameraOrbit.orbitMaximumY != 0)
			{
				cameraOrbit.SetRotationY(pitchSpeed, rotationYMin, rotationYMax);
			}
		}
	}

	public virtual void Update ()
	{
		if(lastPitchSpeed != pitchSpeed || lastRotationYMin != rotationYMin || lastRotationYMax != rotationYMax)
		{
			lastPitchSpeed = pitchSpeed;
			lastRotationYMin = rotationYMin;
			lastRotationYMax = rotationYMax;
			cameraOrbit.SetRotationY(pitchSpeed, rotationYMin, rotationYMax);
		}
	}
}
