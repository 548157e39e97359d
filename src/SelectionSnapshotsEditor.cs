using UnityEngine;
using UnityEditor;

/// <summary>
/// The inspector of SelectionSnapshots: a capture button per snapshot, labelled from
/// captureButtonLabels, and restore buttons for its transform, state and materials.
/// </summary>
[CustomEditor(typeof(SelectionSnapshots))]
public class SelectionSnapshotsEditor : Editor
{
	public override void OnInspectorGUI ()
	{
		SelectionSnapshots selectionSnapshots = target as SelectionSnapshots;
		for (int i = 0; i < selectionSnapshots.snapshots.Length; i++) {
			string label = i < selectionSnapshots.captureButtonLabels.Length ? selectionSnapshots.captureButtonLabels[i] : i.ToString();
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Capture " + label))
				selectionSnapshots.CaptureSnapshot(i);
			if (GUILayout.Button("Restore " + label + " transform"))
				selectionSnapshots.RestoreSnapshot(i, "transform");
			if (GUILayout.Button("Restore " + label + " state"))
				selectionSnapshots.RestoreSnapshot(i, "state");
			if (GUILayout.Button("Restore " + label + " materials"))
				selectionSnapshots.RestoreSnapshot(i, "materials");
			GUILayout.EndHorizontal();
		}
	}
}
