/*
 * Tracks which segment of a triangle graph is active. ActivateCollider finds the segments whose
 * collider matches, and ActivateSegmentData marks that one active and clears the rest.
 */
using UnityEngine;

[System.Serializable]
public class TriangleGraphData : MonoBehaviour 
{
	public TriangleGraphSegmentData[] segmentData;

	public TriangleGraphData() => segmentData = new TriangleGraphSegmentData[0];

	public virtual void ActivateSegmentData(TriangleGraphSegmentData _segmentData)
	{
		// Compares by reference, so passing null or a segment not in the array clears every flag.
		for (int i = 0; i < segmentData.Length; i++)
			if (segmentData[i] == _segmentData)
				segmentData[i].active = true;
			else
				segmentData[i].active = false;
	}
	
	public virtual void ActivateCollider(Collider _collider)
	{
		// If several segments share a collider, the last matching one stays active, since each
		// match resets the others.
		for (int i = 0; i < segmentData.Length; i++)
			if (_collider == segmentData[i].collider)
				ActivateSegmentData(segmentData[i]);
	}
	
	public virtual void Start() {}
	public virtual void Update() {}
}

[System.Serializable]
public class TriangleGraphSegmentData
{
	public Collider collider;
	public kText2D text2D;
	public bool active;
}
