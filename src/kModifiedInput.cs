/*
 * Samples the pointer twice, in StoreOldAxes and StoreNewAxes, and reports movement on each axis
 * as the difference of the absolute coordinates. When SetInputCameras has set both cameras, the
 * pointer is remapped from inputCamera into modifiedInputCamera's screen space.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/ModifiedInput")]
public class kModifiedInput : kAsset
{
	protected Vector3 newAxes = Vector3.zero;
	protected Vector3 oldAxes = Vector3.zero;
    protected Camera inputCamera = null;
    protected Camera modifiedInputCamera = null;
    protected Vector3 worldPoint;
    protected Vector3 screenPoint;

	protected virtual void ResetInputAxes()
	{
		oldAxes = Vector3.zero;
		newAxes = Vector3.zero;
	}
	
    protected virtual float GetInputAxisX()
    {
		// For example, an old x of 300 and a new x of 320 give -20.
		return Mathf.Abs(oldAxes.x) - Mathf.Abs(newAxes.x);
    }
    
    protected virtual float GetInputAxisY()
    {
		return Mathf.Abs(oldAxes.y) - Mathf.Abs(newAxes.y);
    }
    
    protected virtual Vector2 GetInputAxes()
    {
        return new Vector2(GetInputAxisX(), GetInputAxisY());
    }
    
	protected virtual void StoreOldAxes()
	{
		if (modifiedInputCamera != null && inputCamera != null)
		{
			oldAxes = GetProjectedMousePosition();
		}
		else
		{
			oldAxes = Input.mousePosition;
		}

		// In the desktop frame where Fire1 goes down, old takes the last new sample rather than
		// the current pointer.
		if (kPlatform.IsDesktopPlatform())
		{
			if (Input.GetButtonDown("Fire1"))
			{
				oldAxes = newAxes;
			}
		}
	}

	protected virtual void StoreNewAxes()
	{
		if (modifiedInputCamera != null && inputCamera != null)
		{
			newAxes = GetProjectedMousePosition();
		}
		else
		{
        	newAxes = Input.mousePosition;
		}
	}

    protected virtual Vector2 GetProjectedMousePosition()
    {
        // Position and field of view are copied, but rotation is not. The pointer is unprojected
        // at inputCamera's near plane and then projected through the modified camera, and the z of
        // the stored axes ends up 0.
        modifiedInputCamera.transform.position = inputCamera.transform.position;
        modifiedInputCamera.fieldOfView = inputCamera.fieldOfView;
        worldPoint = inputCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, inputCamera.nearClipPlane));
        screenPoint = modifiedInputCamera.WorldToScreenPoint(worldPoint);
        return new Vector2(screenPoint.x, screenPoint.y);
    }

	public virtual void SetInputCameras (Camera _inputCamera, Camera _modifiedInputCamera)
	{
		inputCamera = _inputCamera;
		modifiedInputCamera = _modifiedInputCamera;
	}

	public virtual void Main(){}
}
