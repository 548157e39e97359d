/*
 * Serializable undo record pairing the affected GameObjects with the drawing event that changed
 * them.
 */
using UnityEngine;

[System.Serializable]
public class DrawToolUndoStackEntity {
	public GameObject[]				registeredObjects;
	public DrawToolDrawingEventType	registeredEvent;

	public DrawToolUndoStackEntity(GameObject[] o, DrawToolDrawingEventType e) {
		registeredObjects = o;
		registeredEvent = e;
	}
}
