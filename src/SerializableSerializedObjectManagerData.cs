/*
 * Saves and restores the data entries of a SerializedObjectManager, each pairing a serialized
 * object with an object reference, alongside the transform data. Setup rebuilds the stored array
 * from scratch, while Apply merges it into the manager's array by index.
 */
using UnityEngine;

using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]

public class SerializableSerializedObjectManagerData : SerializableTransformData
{
	public SerializedObjectDataDirectory[] data;

	public SerializableSerializedObjectManagerData ()
	{
		data = new SerializedObjectDataDirectory[0];
	}

	public override void Setup (GameObject _object)
	{
		if (_object.GetComponent (typeof(SerializedObjectManager))) {
			Setup ((SerializedObjectManager)(_object.GetComponent (typeof(SerializedObjectManager))));
		} else {
			base.Setup (_object);
		}
	}

	public override void Apply (GameObject _object)
	{
		if (_object.GetComponent (typeof(SerializedObjectManager))) {
			Apply ((SerializedObjectManager)(_object.GetComponent (typeof(SerializedObjectManager))));
		} else {
			base.Apply (_object);
		}
	}

	public virtual void Setup (SerializedObjectManager serializedObjectManager)
	{
		base.Setup (serializedObjectManager.gameObject);
		// Clearing first stops repeated Setup calls from stacking entries; each entry is copied
		// into a newly constructed directory rather than shared with the manager.
		data = new SerializedObjectDataDirectory[0];
		for (int i = 0; i < serializedObjectManager.data.Length; i++) {
			data = (SerializedObjectDataDirectory[])RuntimeServices.AddArrays (typeof(SerializedObjectDataDirectory), data, new SerializedObjectDataDirectory[]{new SerializedObjectDataDirectory (serializedObjectManager.data [i].serializedObject, serializedObjectManager.data [i].@object)});
		}
	}

	public virtual void Apply (SerializedObjectManager serializedObjectManager)
	{
		base.Apply (serializedObjectManager.gameObject);
		for (int i = 0; i < data.Length; i++) {
			// Matching indexes are overwritten in place and extra stored entries are appended,
			// while manager entries past data.Length are kept. Example: 3 stored entries and 2 in
			// the manager give 3 after Apply; 3 stored and 5 present leave the last 2 unchanged.
			if (i < serializedObjectManager.data.Length) {
				serializedObjectManager.data [i].serializedObject = data [i].serializedObject;
				serializedObjectManager.data [i].@object = data [i].@object;	
			} else {
				serializedObjectManager.data = (SerializedObjectDataDirectory[])RuntimeServices.AddArrays (typeof(SerializedObjectDataDirectory), serializedObjectManager.data, new SerializedObjectDataDirectory[]{new SerializedObjectDataDirectory (data [i].serializedObject, data [i].@object)});
			}
		}
	}
}
