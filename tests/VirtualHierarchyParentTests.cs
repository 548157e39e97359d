/*
 * Checks that VirtualHierarchyParent records the child's offset from its virtual parent during an
 * edit-mode frame, then in play mode keeps the child at the parent's position plus that offset.
 */
using UnityEngine;
using Xunit;

public class VirtualHierarchyParentTests {
	[Fact]
	public void FollowsItsVirtualParentInPlayModeAndRecordsTheOffsetInEditMode() {
		var parent = new GameObject("parent");
		var child = new GameObject("child");
		var follower = child.AddComponent<VirtualHierarchyParent>();
		follower.virtualParent = parent.transform;
		parent.transform.position = new Vector3(1, 2, 3);
		child.transform.position = new Vector3(4, 2, 3);
		try {
			PlayerLoop.editMode = true;
			PlayerLoop.RunFrame();
			Assert.Equal(new Vector3(3, 0, 0), follower.relativePosition);

			PlayerLoop.editMode = false;
			parent.transform.position = new Vector3(10, 0, 0);
			PlayerLoop.RunFrame();
			// The parent's new position (10,0,0) plus the recorded offset (3,0,0) gives (13,0,0).
			Assert.Equal(new Vector3(13, 0, 0), child.transform.position);
		} finally {
			PlayerLoop.editMode = false;
			Object.DestroyImmediate(parent);
			Object.DestroyImmediate(child);
		}
	}
}
