using UnityEngine;

// The start scene's the cameras, their settings components and the players.
public static partial class StartScene {
	static void AddCameras() {
	}
}
