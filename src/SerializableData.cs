/*
 * Root ScriptableObject for the snapshot classes: Setup captures a GameObject's state and Apply
 * writes it back. Each hook does nothing here unless a subclass overrides it.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]

public class SerializableData : ScriptableObject {
	public virtual void Setup (GameObject _object)
	{
	}
	
	public virtual void Apply (GameObject _object)
	{
	}
	
	public virtual void ResetTransformList ()
	{
	}
	
	public virtual void AddPosition (Vector3 position, Quaternion rotation, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
	{
	}
	
	public virtual void DrawGizmos ()
	{
	}
}
