using UnityEngine;

/// <summary>
/// The parent of the objects made at run time (helper cameras, colliders, label parts), so they
/// stay out of the scene's own hierarchy. A group name puts them under a child of that name.
/// </summary>
public class kTemporary : kAsset {
	public virtual GameObject GetObject() {
		return gameObject;
	}

	public virtual void Attach(GameObject _object) {
		Attach(_object.transform);
	}

	public virtual void Attach(Transform _transform) {
		_transform.parent = transform;
	}

	public virtual void Attach(GameObject _object, string group) {
		Transform groupTransform = transform.Find(group);
		if (groupTransform == null) {
			groupTransform = new GameObject(group).transform;
			groupTransform.parent = transform;
		}
		_object.transform.parent = groupTransform;
	}
}
