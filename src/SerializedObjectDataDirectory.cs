using UnityEngine;

/// <summary>
/// Pairs a serialized snapshot with the scene object it belongs to.
/// </summary>
[System.Serializable]
public class SerializedObjectDataDirectory {
	public SerializableData serializedObject;
	public GameObject @object;

	public SerializedObjectDataDirectory(SerializableData _serializedObject, GameObject _object) {
		serializedObject = _serializedObject;
		@object = _object;
	}
}
