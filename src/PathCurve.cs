using UnityEngine;

/// <summary>
/// A path through its points, straight from one point to the next (the timeline of a country in the
/// triangle scene). interpolation maps a fraction of time onto the path.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class PathCurve : MonoBehaviour {
	public Transform[] points = new Transform[0];
	public PathCurveInterpolation interpolation = new PathCurveInterpolation();
}
