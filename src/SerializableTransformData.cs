using UnityEngine;

/// <summary>
/// Snapshot of an object's transform, the base of the component snapshots (camera, line, ...).
/// It keeps a list of transforms: Setup captures the current one, AddPosition adds more (a path),
/// and Apply writes the last one back, in the parent's space.
/// </summary>
[System.Serializable]
public class SerializableTransformData : SerializableData {
	public Vector3[] positions = new Vector3[0];
	public Quaternion[] rotations = new Quaternion[0];
	public Vector3[] localPositions = new Vector3[0];
	public Quaternion[] localRotations = new Quaternion[0];
	public Vector3[] localScales = new Vector3[0];

	public override void Setup(GameObject _object) {
		Transform t = _object.transform;
		ResetTransformList();
		AddPosition(t.position, t.rotation, t.localPosition, t.localRotation, t.localScale);
	}

	/// <summary>
	/// With nothing captured the transform is left as it is.
	/// </summary>
	public override void Apply(GameObject _object) {
		int last = localPositions.Length - 1;
		if (last < 0) return;
		Transform t = _object.transform;
		t.localPosition = localPositions[last];
		t.localRotation = localRotations[last];
		t.localScale = localScales[last];
	}

	public override void ResetTransformList() {
		positions = new Vector3[0];
		rotations = new Quaternion[0];
		localPositions = new Vector3[0];
		localRotations = new Quaternion[0];
		localScales = new Vector3[0];
	}

	public override void AddPosition(Vector3 position, Quaternion rotation, Vector3 localPosition, Quaternion localRotation, Vector3 localScale) {
		int n = positions.Length;
		System.Array.Resize(ref positions, n + 1);
		System.Array.Resize(ref rotations, n + 1);
		System.Array.Resize(ref localPositions, n + 1);
		System.Array.Resize(ref localRotations, n + 1);
		System.Array.Resize(ref localScales, n + 1);
		positions[n] = position;
		rotations[n] = rotation;
		localPositions[n] = localPosition;
		localRotations[n] = localRotation;
		localScales[n] = localScale;
	}

	/// <summary>
	/// The captured positions, joined in order.
	/// </summary>
	public override void DrawGizmos() {
		for (int i = 1; i < positions.Length; i++) Gizmos.DrawLine(positions[i - 1], positions[i]);
	}
}
