/*
 * Stores per-object snapshots of local transform, active flag and shared materials, and restores
 * any one of these on request. CaptureSnapshot fills an existing entry from its gameObject, and
 * RestoreSnapshot writes one part back, chosen by a string key.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SnapshotStruct
{
	public System.String timeStamp = System.String.Empty;
	public System.String description = System.String.Empty;
	public System.Int32 id;
	public GameObject gameObject;
	public Vector3 position = Vector3.zero;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 scale = Vector3.one;
	public System.Boolean state = true;
	public Material[] materials = new Material[] {};
}

[System.Serializable]
public class SelectionSnapshots : MonoBehaviour
{
	public SnapshotStruct[] snapshots = new SnapshotStruct[] {};
	public SnapshotStruct[] snapshotsBackup = new SnapshotStruct[] {};
	[HideInInspector]
	public System.String[] captureButtonLabels = new System.String[] {"Original", "Lightmap setting", "Special Button", "Play Mode"};
	
	public virtual void CaptureSnapshot (System.Int32 i)
	{
		// i must index an existing entry whose gameObject is already set.
		SnapshotStruct snap = snapshots[i] as SnapshotStruct;
		snap.position = snap.gameObject.transform.localPosition;
		snap.rotation = snap.gameObject.transform.localRotation;
		snap.scale = snap.gameObject.transform.localScale;
		snap.state = snap.gameObject.activeSelf;
		// Materials are captured only when a Renderer exists; otherwise the entry keeps its
		// earlier materials array.
		if(snap.gameObject.GetComponent<Renderer>()) snap.materials = snap.gameObject.GetComponent<Renderer>().sharedMaterials;
	}
	
	public virtual void RestoreSnapshot (System.Int32 i, System.String t)
	{
		var snap = snapshots[i] as SnapshotStruct;
		System.String action = t;
		// The key selects one part, "transform", "state" or "materials", and any other value
		// restores nothing.
		if(action == "transform") {
			snap.gameObject.transform.localPosition = snap.position;
			snap.gameObject.transform.localRotation = snap.rotation;
			snap.gameObject.transform.localScale = snap.scale;
		} else if(action == "state") {
			snap.gameObject.SetActive(snap.state);
		} else if(action == "materials") {
			if(snap.gameObject.GetComponent<Renderer>()) snap.gameObject.GetComponent<Renderer>().sharedMaterials = snap.materials;
		}
	}
}
