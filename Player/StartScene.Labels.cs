using UnityEngine;

// The start scene's the labels over the 3D scene (kText2D, kText3D, kLine) and the speech service settings.
public static partial class StartScene {
	static void AddLabels() {
	}
}
