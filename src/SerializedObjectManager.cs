using UnityEngine;

/// <summary>
/// Keeps the snapshots of scene objects: each entry pairs a SerializableData with the object it was
/// taken from (SerializableSerializedObjectManagerData saves and restores the list).
/// </summary>
[System.Serializable]
public class SerializedObjectManager : MonoBehaviour {
	public SerializedObjectDataDirectory[] data = new SerializedObjectDataDirectory[0];
}
