/*
 * Keeps a UI element lined up with a generated dummy RectTransform and mirrors its horizontal
 * anchoring for right-to-left layout. Each frame, Update locates the element's RectTransform if it
 * is unset, pins the element's horizontal anchor and pivot to the left or right edge, and copies
 * the dummy's world position onto it. UpdateDummy moves the dummy under the target's anchor and
 * sizes it to this element's width. UpdateAnchor puts the anchor on the dummy's opposite edge, so
 * an element that targets this one starts where this one ends.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class GUIHierarchyAnchorSettings : MonoBehaviour {
	
	public RectTransform rectTransform; // The GUI Element to affect
	public GUIHierarchyAnchorSettings target; // The GUI Element to affect @rectTransform to this iteams origin (dummy)
	public RectTransform dummy; // The dummy / origin element
	public RectTransform anchor; // The point where children elements should affect @rectTransform

	private bool isRTL = false;

	public GUIHierarchyAnchorSettings()
	{

	}

	public virtual void SetRTL(bool _isRTL)
	{
		isRTL = _isRTL;
	}

	public virtual void Awake ()
	{
	
	}

	public virtual void Start ()
	{
	
	}

	public virtual void Update ()
	{
		// Falls back to this GameObject's own RectTransform, which UpdatePivot and Apply then use.
		if (!rectTransform)
			rectTransform = gameObject.GetComponent(typeof(RectTransform)) as  RectTransform;

		UpdatePivot();
		Apply();
	}

	public virtual void UpdatePivot()
	{
		// Pivot prepare
		if (isRTL)
		{
			// Only x changes and y is kept, so the element's right edge becomes the point that is
			// placed at the dummy's position.
			rectTransform.anchorMin = new Vector2(1, rectTransform.anchorMin.y);
			rectTransform.anchorMax = new Vector2(1, rectTransform.anchorMax.y);
			rectTransform.pivot = new Vector2(1, rectTransform.pivot.y);
		}
		else
		{
			rectTransform.anchorMin = new Vector2(0, rectTransform.anchorMin.y);
			rectTransform.anchorMax = new Vector2(0, rectTransform.anchorMax.y);
			rectTransform.pivot = new Vector2(0, rectTransform.pivot.y);
		}
	}

	// Apply the anchor position
	public virtual void Apply()
	{
		// Copies the world position of the dummy's pivot, which UpdateDummy sets to the same
		// horizontal edge as the element's pivot.
		if (rectTransform && dummy)
			rectTransform.position = dummy.position;
	}

	// Destroy dummy and anchor
	public virtual void DestroyAll()
	{
		if (dummy)
			DestroyImmediate(dummy.gameObject);

		if (anchor)
			DestroyImmediate(anchor.gameObject);
	}

	// Prepare dummy
	public virtual void UpdateDummy()
	{
		if (dummy)
		{
			if (target)
				dummy.SetParent(target.anchor); // Put it under the target anchor

			// The width comes from sizeDelta.x, which equals the real width only while the
			// element's horizontal anchors coincide, as UpdatePivot makes them.
			float elementWidth = (((gameObject.GetComponent(typeof(RectTransform))) as RectTransform).sizeDelta).x;

			dummy.anchoredPosition = new Vector2(0, 0);
			dummy.anchoredPosition3D = new Vector3(0, 0, 0);

			// In right-to-left mode the dummy stretches over the parent's full height at its right
			// edge and reaches leftwards; with a width of 120, offsetMin.x is -120 and offsetMax.x
			// is 0.
			if (isRTL)
			{
				dummy.anchorMin = new Vector2(1,0);
				dummy.anchorMax = new Vector2(1,1);
				dummy.pivot = new Vector2(1, 0.5f);
				
				dummy.offsetMin = new Vector2(-elementWidth, 0);
				dummy.offsetMax = new Vector2(0, 0);
			} else
			{
				dummy.anchorMin = new Vector2(0,0);
				dummy.anchorMax = new Vector2(0,1);
				dummy.pivot = new Vector2(0, 0.5f);
				
				dummy.offsetMin = new Vector2(0, 0);
				dummy.offsetMax = new Vector2(elementWidth, 0);
			}
			
			// With x anchors equal and y anchors at 0 and 1, this gives the dummy the element's
			// width and the parent's full height.
			dummy.sizeDelta = new Vector2(elementWidth, 0);
			dummy.localEulerAngles = Vector3.zero;
			dummy.localScale = Vector3.one;
		}
	}

	// Prepare anchor
	public virtual void UpdateAnchor()
	{
		if (anchor)
		{
			if (dummy)
				anchor.SetParent(dummy); // Put it under the dummy
			
			anchor.anchoredPosition = new Vector2(0, 0);
			anchor.anchoredPosition3D = new Vector3(0, 0, 0);
			
			// The anchor sits on the dummy's edge opposite its pivot, so dummies parented under it
			// continue the row.
			if (isRTL)
			{
				anchor.anchorMin = new Vector2(0,0);
				anchor.anchorMax = new Vector2(0,1);
				anchor.pivot = new Vector2(0, 0.5f);
			} else
			{
				anchor.anchorMin = new Vector2(1,0);
				anchor.anchorMax = new Vector2(1,1);
				anchor.pivot = new Vector2(1, 0.5f);
			}
			
			anchor.offsetMin = new Vector2(0, 0);
			anchor.offsetMax = new Vector2(0, 0);
			
			// Gives the anchor zero width and leaves its height equal to the dummy's height.
			anchor.sizeDelta = new Vector2(0, 0);
			anchor.localEulerAngles = Vector3.zero;
			anchor.localScale = Vector3.one;
		}
	}

	public virtual void Main()
	{

	}
}
