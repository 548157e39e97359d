using UnityEngine;

/// <summary>
/// Where a PathCurve is at a fraction of time: smoothCurve turns the time fraction into the fraction
/// of the path's length, and that length fraction is found on the straight segments between the
/// points. UpdateCurveData measures the segments; the points are read where they are now, so a path
/// that moves, turns or scales with its layer keeps its shape.
/// </summary>
[System.Serializable]
public class PathCurveInterpolation {
	/// <summary>Time fraction (0..1) to length fraction (0..1).</summary>
	public AnimationCurve smoothCurve = AnimationCurve.Linear(0, 0, 1, 1);
	/// <summary>Length fraction of the path at each point: 0 at the first, 1 at the last.</summary>
	private float[] pointFractions = new float[0];
	private PathCurve path;

	public virtual void UpdateCurveData(PathCurve pathCurve) {
		path = pathCurve;
		Transform[] points = pathCurve.points;
		pointFractions = new float[points.Length];
		float length = 0;
		for (int i = 1; i < points.Length; i++) {
			length += Vector3.Distance(points[i - 1].position, points[i].position);
			pointFractions[i] = length;
		}
		for (int i = 1; i < points.Length; i++) pointFractions[i] = (length > 0) ? pointFractions[i] / length : (float)i / (points.Length - 1);
	}

	/// <summary>
	/// The world position at the time fraction; before UpdateCurveData the origin.
	/// </summary>
	public virtual Vector3 GetPosition(float time) {
		if (path == null || path.points.Length == 0) return Vector3.zero;
		Transform[] points = path.points;
		if (pointFractions.Length != points.Length) UpdateCurveData(path);
		float fraction = Mathf.Clamp01(smoothCurve.Evaluate(time));
		for (int i = 1; i < points.Length; i++) {
			if (fraction <= pointFractions[i] || i == points.Length - 1) {
				float span = pointFractions[i] - pointFractions[i - 1];
				float t = (span > 0) ? (fraction - pointFractions[i - 1]) / span : 1;
				return Vector3.Lerp(points[i - 1].position, points[i].position, t);
			}
		}
		return points[0].position;
	}
}
