using UnityEngine;

/// <summary>
/// Keeps this object on another one: each frame, after the others have moved, it takes the world
/// position of setPosition.@object (the laser of a country in the triangle scene sits on the
/// country's point of a layer). With no object set it stays where it is.
/// </summary>
[System.Serializable]
public class FollowObject : MonoBehaviour {
	public FollowObjectSettings setPosition = new FollowObjectSettings();

	public virtual void LateUpdate() {
		if (setPosition.@object) transform.position = setPosition.@object.transform.position;
	}
}
