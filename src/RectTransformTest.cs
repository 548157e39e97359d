/*
 * Measures a RectTransform's width around a LayoutElement change, logging it before the change,
 * right after it (at once or at end of frame) and again on the next Update. Setting
 * setLayoutElement starts one round; Update hands the work to the coroutine and arms
 * setLayoutElementLate for the follow-up log.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Collections;

[System.Serializable]

public class RectTransformTest : MonoBehaviour
{
	public bool setLayoutElement = false;
	public bool setLayoutElementLate = false;
	/// <summary>
	/// Preferred widths applied in turn: widthIndex walks 5, 10, 15, 20, 25 and then wraps back to
	/// 5. At least one entry is needed, because the coroutine indexes this array unconditionally.
	/// </summary>
	public int[] widths = new int[]
	{
		5,
		10,
		15,
		20,
		25
	};
	public int widthIndex = 0;
	public RectTransform rectTransform = null;
	public UnityEngine.UI.LayoutElement layoutElement = null;
	public bool callUpdate = false;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		if (setLayoutElement) {
			StartCoroutine (SetLayoutElement ());					
			setLayoutElement = false;
			// Makes the next frame's Update log #3 instead of starting another round.
			setLayoutElementLate = true;
		} else if (setLayoutElementLate) {
			Debug.Log ("#3 - " + rectTransform.rect.width);		
			setLayoutElementLate = false;
		}
	}
	
	public virtual void LateUpdate ()
	{
	}
	
	public virtual IEnumerator SetLayoutElement ()
	{
		Debug.Log ("#1 - " + rectTransform.rect.width);
		layoutElement.preferredWidth = widths [widthIndex];
		widthIndex++;
		if (widthIndex >= widths.Length) {
			widthIndex = 0;
		}
		if (callUpdate) {
			// Without callUpdate nothing yields, so #2 is logged inside the same StartCoroutine
			// call as #1.
			yield return new WaitForEndOfFrame ();
		}
		Debug.Log ("#2 - " + rectTransform.rect.width);
	}
}
