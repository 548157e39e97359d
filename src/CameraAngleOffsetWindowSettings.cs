/*
 * On Awake, hands the assigned window to a kCameraControl on the same GameObject, skipping the
 * call if either is missing.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraAngleOffsetWindowSettings : MonoBehaviour
{
    public kCustomWindow window;

    private kCameraControl cameraControl;

    public virtual void Awake()
    {
        cameraControl = (kCameraControl)gameObject.GetComponent(typeof(kCameraControl));
        if (cameraControl != null && window != null)
        {
            cameraControl.SetCameraAngleOffsetWindow(window);
        }
    }
}
