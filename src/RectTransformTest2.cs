/*
 * Keeps updatedRect as wide as the space parentRect leaves beside dynamicRect, recomputing it
 * every frame from either Update or LateUpdate. Exactly one of useUpdate and useLateUpdate must be
 * set; with both or neither, nothing runs. useWait adds a second pass at end of frame that repeats
 * the same computation.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using System.Collections;

[System.Serializable]

public class RectTransformTest2 : MonoBehaviour
{
	public RectTransform parentRect = null;
	public RectTransform dynamicRect = null;
	public RectTransform updatedRect = null;
	public UnityEngine.UI.LayoutElement updatedRectLayoutElement = null;
	public bool useUpdate = false;
	public bool useLateUpdate = false;
	public bool useWait = false;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		if (useUpdate && !useLateUpdate) {		
			StartCoroutine (UpdateRect (false));
			if (useWait) {
				StartCoroutine (UpdateRect (true));
			}
		}
	}
	
	public virtual void LateUpdate ()
	{
		if (useLateUpdate && !useUpdate) {
			StartCoroutine (UpdateRect (false));
			if (useWait) {
				StartCoroutine (UpdateRect (true));
			}
		}
	}
	
	public virtual IEnumerator UpdateRect (bool wait)
	{
		if (wait) {
			yield return new WaitForEndOfFrame ();
		}
		float desiredWidth;
		// Example: a parent 300 wide and a dynamic rect 120 wide give 180.
		desiredWidth = parentRect.rect.width - dynamicRect.rect.width;
		
		// sizeDelta returns a Vector2 copy, so it is edited locally and assigned back; the width
		// goes into x and the height keeps its value.
		Vector2 sizeDelta = updatedRect.sizeDelta;
		sizeDelta.x = desiredWidth;
		updatedRect.sizeDelta = sizeDelta;
		updatedRectLayoutElement.preferredWidth = parentRect.rect.width - dynamicRect.rect.width;
	}
}
