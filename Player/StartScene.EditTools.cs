using UnityEngine;

// The start scene's the edit-mode tools.
public static partial class StartScene {
	static void AddEditTools() {
	}
}
