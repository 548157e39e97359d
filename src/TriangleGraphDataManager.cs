/*
 * Every frame, in edit and play mode, casts an unbounded ray along the laser pointer's forward
 * axis. Each collider it hits is passed to every graph, so the segments under the ray become
 * active.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class TriangleGraphDataManager : MonoBehaviour 
{
	public Transform laserPointer;
	public TriangleGraphData[] graphData;
	
	private RaycastHit[] hits;

	public TriangleGraphDataManager() => graphData = new TriangleGraphData[0];

	public virtual void Start() {}
	public virtual void Update() 
	{
		if (laserPointer != null)
		{
			hits = Physics.RaycastAll(laserPointer.transform.position, laserPointer.forward, Mathf.Infinity);

			// When the ray hits nothing, active flags stay as they were. With several hits, the
			// last matching hit in each graph decides its active segment.
			for (int i = 0; i < hits.Length; i++)
				if (hits[i].collider)
					for (int j = 0; j < graphData.Length; j++)
						graphData[j].ActivateCollider(hits[i].collider);
		}
	}
	
	public virtual void Main() {}
}
