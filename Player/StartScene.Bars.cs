using UnityEngine;

// The start scene's the bars, pages, popup menu and hints.
public static partial class StartScene {
	static void AddBars() {
	}
}
