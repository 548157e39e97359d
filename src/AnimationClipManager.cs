using UnityEngine;

/// <summary>
/// ExecuteInEditMode lets Unity call its messages outside play mode as well.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class AnimationClipManager : MonoBehaviour
{
	/// @cond
	// Add to ignore
	public virtual void Main(){}
	/// @endcond
}
