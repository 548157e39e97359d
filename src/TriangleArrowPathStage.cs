/*
 * Places one arrow segment between two path points, but only while not playing; when playing it
 * tints its renderers with the manager's material colour. The manager sets from, to and the
 * manager reference every frame. Update copies those into two child dummy transforms, so positions
 * are read in this stage's frame. It then aims arrowBase along the segment and sets arrowHead at
 * the segment length along z. Finally it pulls base and head inward by the manager's distances and
 * puts the point marker at the start.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class TriangleArrowPathStage : MonoBehaviour 
{
	public Transform from;
	public Transform to;
	public Transform dummyFrom;
	public Transform dummyTo;
	public Transform arrowBase;
	public Transform arrowHead;
	public Renderer arrowRenderer;
	public Transform point;
	public Renderer pointRenderer;
	
	public TriangleArrowPathManager triangleArrowPathManager;
	
	public virtual void Start()
	{
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = new Vector3(0, -180, 0);
		transform.localScale = Vector3.one;
		
		if (Application.isPlaying)
		{
			if (triangleArrowPathManager != null)
			{
				// Reading material gives each renderer its own material instance, so the tint
				// leaves shared materials unchanged.
				if (arrowRenderer != null)
					arrowRenderer.material.color = triangleArrowPathManager.material.color;
				
				if (pointRenderer != null)
					pointRenderer.material.color = triangleArrowPathManager.material.color;
			}
			
		}
	}
	
	public virtual void ShowArrows()
	{
		// Neither method checks for null, so both renderers must be assigned.
		arrowRenderer.enabled = true;
		pointRenderer.enabled = true;
	}
	
	public virtual void HideArrows()
	{
		arrowRenderer.enabled = false;
		pointRenderer.enabled = false;
	}
	
	public virtual void Update()
	{
		if (!Application.isPlaying)
		{
			if (triangleArrowPathManager != null && from != null && to != null && arrowBase != null && arrowHead != null)
			{
				if (dummyFrom == null) 
				{
					dummyFrom = new GameObject("dummy_from").transform;
					dummyFrom.parent = transform;
				}
				
				if (dummyTo == null) 
				{
					dummyTo = new GameObject("dummy_to").transform;
					dummyTo.parent = transform;
				}
					
				float arrowLocalPositionZ = 0;
				arrowBase.localPosition = new Vector3(arrowBase.localPosition.x, arrowBase.localPosition.y, arrowLocalPositionZ);
				
				// Uses the dummy positions left by the previous update, because the dummies are
				// only refreshed further down.
				arrowBase.rotation = Quaternion.LookRotation(dummyTo.position - dummyFrom.position, arrowBase.up);
				
				float arrowLocalPositionX = 0;
				arrowHead.localPosition = new Vector3(arrowLocalPositionX, arrowHead.localPosition.y, arrowHead.localPosition.z);
				float arrowLocalPositionY = 0;
				arrowHead.localPosition = new Vector3(arrowHead.localPosition.x, arrowLocalPositionY, arrowHead.localPosition.z);
				
				// Example: dummies 5 units apart put the head at local z 5 before the offsets
				// below are applied.
				float arrowLocalPositionZHead = (this.dummyTo.position - this.dummyFrom.position).magnitude;
				arrowHead.localPosition = new Vector3(arrowHead.localPosition.x, arrowHead.localPosition.y, arrowLocalPositionZHead);
				
				if (dummyFrom != null && dummyTo != null)
				{
					// Copying local positions reproduces the path points' coordinates inside this
					// stage's rotated frame.
					dummyFrom.localPosition = from.localPosition;
					dummyTo.localPosition = to.localPosition;
					
					// The base moves forward from the start by arrowBaseDistance and the head
					// moves back from the end by arrowHeadDistance. With a 5 unit segment and both
					// distances at 1, the arrow spans 3 units.
					arrowBase.position = dummyFrom.position + arrowBase.forward * triangleArrowPathManager.arrowBaseDistance;
					arrowHead.position = dummyTo.position - arrowBase.forward * triangleArrowPathManager.arrowHeadDistance;
				}
				
				point.position = dummyFrom.position;
			}
		}
	}
	
	public virtual void Main() {}
}
