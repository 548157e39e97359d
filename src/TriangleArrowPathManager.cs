/*
 * Keeps a chain of arrow stages lined up with the points of a path curve, and turns stages and
 * labels on or off from the floor year index that the point data manager reports. Start registers
 * with a hub, which it finds in the scene if none is set. It also resets this object's local
 * transform and looks for the data manager on the curve's object. Each Update links stage i to
 * curve points i and i+1, activates the stages whose index is below the year index, and sets label
 * visibility. ShowArrows and HideArrows toggle the stage renderers and flip the showOnlyActive
 * mode that Update reads.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class TriangleArrowPathManager : MonoBehaviour 
{
	public TriangleArrowPathHub hub;
	public Material material;
	public PathCurve pathCurve;
	public TrianglePathPointDataManager trianglePathPointDataManager;
	public int index;
	public TriangleArrowPathStage[] stages;
	public float arrowBaseDistance;
	public float arrowHeadDistance;
	public bool showOnlyActive;
	
	public TriangleArrowPathManager()
	{
		stages = new TriangleArrowPathStage[0];
		arrowBaseDistance = 1.0f;
		arrowHeadDistance = 1.0f;
	}
	
	public virtual void Start()
	{
		if (hub == null)
			hub =(TriangleArrowPathHub)GameObject.FindObjectOfType(typeof(TriangleArrowPathHub));

		if (hub != null)
			hub.RegisterManager(this);
		
		transform.localPosition = new Vector3(0, 0, -0.1f);
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = Vector3.one;
		
		if (trianglePathPointDataManager == null && pathCurve != null)
			trianglePathPointDataManager = (TrianglePathPointDataManager)pathCurve.gameObject.GetComponent(typeof(TrianglePathPointDataManager));
		
		// Runs each stage's Update once here; a stage only repositions its arrow when the
		// application is not playing.
		for (int i = 0; i < stages.Length; i++)
			stages[i].Update();
	}
	
	public virtual void ShowArrows()
	{
		for (int i = 0; i < stages.Length; i++)
			stages[i].ShowArrows();
		
		showOnlyActive = false;
	}
	
	public virtual void HideArrows()
	{
		for (int i = 0; i < stages.Length; i++)
			stages[i].HideArrows();
		
		showOnlyActive = true;
	}
	
	public virtual void Update()
	{
		if (pathCurve != null)
		{
			// Bounded by both arrays. When there are at least as many stages as points, the stage
			// at the last point gets a from but keeps its old to.
			for (int i = 0; i < pathCurve.points.Length && i < stages.Length; i++)
			{
				stages[i].triangleArrowPathManager = this;
				stages[i].from = pathCurve.points[i].transform;
				
				if (i < pathCurve.points.Length - 1)
					stages[i].to = pathCurve.points[i + 1].transform;
			}
		}
		
		if (trianglePathPointDataManager != null)
		{
			bool mustBeActive = false;
			
			for (int i = 0; i < stages.Length; i++)
			{
				// Example: a year index of 2 keeps stages 0 and 1 active and deactivates stage 2
				// onward.
				mustBeActive = trianglePathPointDataManager.GetFloorYearIndex() > i;
				
				if (stages[i].gameObject.activeSelf != mustBeActive)
					stages[i].gameObject.SetActive(mustBeActive);
			}
			
			bool mustBeVisible = false;
			
			for (int i = 0; i < trianglePathPointDataManager.texts.Length; i++)
			{
				// In showOnlyActive mode only the label at the year index is visible, and the
				// field is written directly. Otherwise labels up to and including the index show
				// while the curve is visible, and they change only through SetVisible when their
				// state differs.
				if (showOnlyActive)
					trianglePathPointDataManager.texts[i].visible = (trianglePathPointDataManager.GetFloorYearIndex() == i);
				else
				{
					mustBeVisible = (trianglePathPointDataManager.GetFloorYearIndex() >= i) && trianglePathPointDataManager.GetCurveVisible();
					if (trianglePathPointDataManager.texts[i].visible != mustBeVisible)
						trianglePathPointDataManager.texts[i].SetVisible(mustBeVisible);
				}
			}
		}
	}
	
	public virtual void Main() {}
}
