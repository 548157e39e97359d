/*
 * Makes an object follow virtualParent by fixed world-space offsets. In edit mode the offsets are
 * recorded from the current poses. In play mode they are added back to the parent's pose.
 */
using System;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class VirtualHierarchyParent : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform virtualParent;

	public UnityEngine.Vector3 relativePosition;

	public UnityEngine.Vector3 relativeEulerAngles;

	public virtual void Update()
	{
		if (virtualParent != null)
		{
			if (UnityEngine.Application.isPlaying)
			{
				// Offsets are added, not rotated by the parent: a parent at (1,0,0) with
				// relativePosition (2,0,0) puts this object at (3,0,0) whatever the parent's
				// rotation.
				transform.position = virtualParent.position + relativePosition;
				transform.eulerAngles = virtualParent.eulerAngles + relativeEulerAngles;
			}
			else
			{
				relativePosition = transform.position - virtualParent.position;
				relativeEulerAngles = transform.eulerAngles - virtualParent.eulerAngles;
			}
		}
	}

	public virtual void Main()
	{
	}
}
