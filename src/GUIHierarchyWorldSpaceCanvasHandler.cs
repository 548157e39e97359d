/*
 * Switches a Canvas between screen-space overlay and world space, either just in front of a render
 * camera or laid onto a target quad. Update polls two one-shot inspector flags, setWorldPosition
 * and setOverlay, and runs the matching method once. SetWorldPosition derives the canvas scale
 * from the camera's field of view, reparents and places the canvas, puts it on a layer the camera
 * renders, and deactivates every transform registered with AddHiddenTransform. SetOverlay restores
 * the parent captured in Awake and reactivates those transforms. With returnToOverlay set, a
 * countdown started by SetWorldPosition switches the canvas back to overlay one frame later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[Serializable]
[ExecuteInEditMode]
public class GUIHierarchyWorldSpaceCanvasHandler : MonoBehaviour {
//variables

	public Transform targetQuad;
	public Camera renderCamera;
	public Canvas usedCanvas;
	public bool setWorldPosition;
	public bool setOverlay;
	public bool returnToOverlay;
	
	/// <summary>
	/// Countdown: -1 means idle; SetWorldPosition sets it to 1 and Update counts it down.
	/// </summary>
	private int worldPositionHasBeenSet = -1;
	/// <summary>
	/// When false, the scale math uses the fixed 980 x 610 reference size instead of Screen.width
	/// and Screen.height.
	/// </summary>
	private bool useActualScreenSize = false;
	private float nearClippingPlaneDepth;
	private float nearClippingPlaneHeight;
	private float nearClippingPlaneWidth;
	
	private Vector2 screenSize;
	private Transform originalParent;
	
	/// <summary>
	/// Transforms that are deactivated while in world space and reactivated by SetOverlay; the
	/// array starts empty.
	/// </summary>
	private Transform[] hiddenTransforms = new Transform[0];
	
//functions

	public virtual void Awake(){
		SetRenderCamera();
		usedCanvas = gameObject.GetComponent(typeof(Canvas)) as Canvas;
		// originalParent is captured only once, so SetOverlay can later undo the reparenting done
		// by SetWorldPosition.
		if(originalParent == null)
			originalParent = usedCanvas.transform.parent;
	}
	
	public virtual void SetRenderCamera(){
		// When kGlobals.vrHeadsetMode is set, renderCamera keeps the value it already has.
		if(! kGlobals.vrHeadsetMode)
			renderCamera = k.cameraManager.GetCurrentCamera().GetComponent(typeof(Camera)) as Camera;
	}
	
	public virtual void SetOverlay(){
		usedCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
		usedCanvas.transform.parent = originalParent;
		// Reuses the depth and scale last computed by SetWorldPosition, so the canvas gets the
		// same local placement as in the camera branch.
		usedCanvas.transform.localPosition = Vector3.forward * nearClippingPlaneDepth;
		usedCanvas.transform.localRotation = Quaternion.identity;
		usedCanvas.transform.localScale = Vector3.one * nearClippingPlaneHeight;
		for(int i = 0; i < hiddenTransforms.Length; i++)
			hiddenTransforms[i].gameObject.SetActive(true);
	}

	public virtual void SetWorldPosition(){
		// Does nothing, and leaves the countdown idle, unless both a camera and a canvas are
		// present.
		if(renderCamera != null && usedCanvas != null){
      if(useActualScreenSize)
        screenSize = new Vector2(Screen.width, Screen.height);
      else
        screenSize = new Vector2(980f, 610f);
			// Places the canvas 0.1 units beyond the camera's near clip plane.
			nearClippingPlaneDepth = renderCamera.nearClipPlane + 0.1f;
			usedCanvas.worldCamera = renderCamera;
			usedCanvas.renderMode = RenderMode.WorldSpace;
			(usedCanvas.transform as RectTransform).sizeDelta = new Vector2(980f, 610f);
			// The world height of the view at that depth, divided by the reference height, gives
			// world units per canvas pixel: a 60° field of view and a near plane of 0.3 give depth
			// 0.4, then 2 × tan 30° × 0.4 ≈ 0.462, and 0.462 / 610 ≈ 0.000757.
			nearClippingPlaneHeight = 2.0f * Mathf.Tan(renderCamera.fieldOfView * 0.5f * Mathf.PI / 180) * nearClippingPlaneDepth / screenSize.y;
			// The width per pixel follows from the aspect ratio, e.g. 0.000757 × 980 / 610 ≈
			// 0.00122.
			nearClippingPlaneWidth = nearClippingPlaneHeight * screenSize.x / screenSize.y;
			if(targetQuad != null){
				usedCanvas.transform.parent = targetQuad;
				usedCanvas.transform.localPosition = Vector3.zero;
				usedCanvas.transform.localRotation = Quaternion.identity;
				usedCanvas.transform.localScale = Vector3.one;
				// Scaling by 1 / screenSize shrinks the 980 x 610 canvas to one local unit of the
				// quad in x and y, keeping the canvas's own z scale.
				usedCanvas.transform.localScale = new Vector3(1f / screenSize.x, 1f / screenSize.y, usedCanvas.transform.localScale.z);
			}
			else{
				usedCanvas.transform.parent = renderCamera.transform;
				// Without a quad, the canvas hangs off the camera at the computed depth and is
				// scaled so its 610 reference pixels span the view's height.
				usedCanvas.transform.localPosition = Vector3.forward * nearClippingPlaneDepth;
				usedCanvas.transform.localRotation = Quaternion.identity;
				usedCanvas.transform.localScale = Vector3.one * nearClippingPlaneHeight;
			}
			// Picks the lowest layer index from 0 to 31 for which
			// k.cameraManager.IsLayerOnLayerMask returns true against the camera's cullingMask,
			// and moves only the canvas object onto it, not its children; if no index qualifies,
			// the layer is unchanged.
			for(int i = 0; i < 32; i++){
				if(k.cameraManager.IsLayerOnLayerMask(i, renderCamera.cullingMask)){
					SetLayer(usedCanvas.gameObject, i, false);
					break;
				}
			}
			// Starts the countdown that Update uses for returnToOverlay.
			worldPositionHasBeenSet = 1;
			for(int i = 0; i < hiddenTransforms.Length; i++)
				hiddenTransforms[i].gameObject.SetActive(false);
		}
	}
	
	public virtual void AddHiddenTransform(Transform exception)
	{
		// Builds a new array with the transform appended; the same transform can be added more
		// than once.
		hiddenTransforms = hiddenTransforms.Concat(new Transform[]{exception}).ToArray();
	}
	
	/// <summary>
	/// Sets the object's layer and, when recursive, walks each child Transform through the
	/// UnityScript enumerator and recurses into it; a null or destroyed object is skipped.
	/// </summary>
	public virtual void SetLayer (GameObject @object, int newLayer, bool recursive)
	{
		if (@object) {
			@object.layer = newLayer;
			if (recursive) {
				Transform child;
				var parentTransform = @object.transform;
				System.Collections.IEnumerator childEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(parentTransform);
				while (childEnumerator.MoveNext()){
					object current = childEnumerator.Current;
					if (!(current is Transform))
						current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(Transform));
					child = ((Transform)(current));
	
					if(child)
					{
						SetLayer(child.gameObject, newLayer, recursive);
						UnityScript.Lang.UnityRuntimeServices.Update(childEnumerator, child);
					}
				}
			}
		}
	}
	
	public virtual void Update(){
		if(setWorldPosition){
			SetWorldPosition();
			setWorldPosition = false;
		}
		// The overlay flag is handled after the world flag, so if both are set in the same frame
		// the canvas ends in overlay.
		if(setOverlay){
			SetOverlay();
			setOverlay = false;
		}
		// Trace: if setWorldPosition fires this frame, the counter goes from 1 to 0. On the next
		// frame it is 0, so SetOverlay runs when returnToOverlay is set, and the counter drops to
		// -1 and stays idle.
		if(worldPositionHasBeenSet >= 0){
			if(worldPositionHasBeenSet == 0){
				if(returnToOverlay)
					SetOverlay();
			}
			worldPositionHasBeenSet--;
		}
	}
	
	public virtual void Main(){}
}
