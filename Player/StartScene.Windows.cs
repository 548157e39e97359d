using UnityEngine;

// The start scene's one window of each kind with its view.
public static partial class StartScene {
	static void AddWindows() {
	}
}
