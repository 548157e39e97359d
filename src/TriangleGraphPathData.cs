/*
 * Serializable settings for one triangle graph path: its renderer, on, off and focus events,
 * camera hooks, state flags, target placement values and related point and layer renderers.
 */
using UnityEngine;

[System.Serializable]
public class TriangleGraphPathData
{	
	public string id;
	public Renderer triangle;
	public TriangleGraphData triangleGraphData;
	
	public TemplateEvent eventOn;
	public TemplateEvent eventOff;
	public TemplateEvent eventFocus;
	
	public kCameraControl camera;
	public TemplateEventCamera cameraChangeEvent;
	
	public bool active;
	public bool focused;
	public float desiredNormalizedPosition;
	public float desiredHorizontalOffset;
	public float desiredAngle;
	public int order;
	
	public float normalizedPosition;
	
	public Renderer[] points;
	public Renderer[] pathLayers;
	
	public TriangleGraphPathData()
	{
		points = new Renderer[0];
		pathLayers = new Renderer[0];
	}
	
	/// <summary>
	/// Uses exact float equality, so the triangle counts as still only once its local x equals
	/// desiredHorizontalOffset exactly.
	/// </summary>
	public virtual bool IsStill() =>  this.triangle.transform.localPosition.x == this.desiredHorizontalOffset;
}
