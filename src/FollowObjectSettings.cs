using UnityEngine;

/// <summary>
/// What a FollowObject follows.
/// </summary>
[System.Serializable]
public class FollowObjectSettings {
	public GameObject @object;
}
