using UnityEngine;

/// <summary>
/// Which kind of device the player runs on.
/// </summary>
public static class kPlatform {
	/// <summary>True on desktop players and editors and the desktop web players (mouse input); false on phones, tablets and WebGL.</summary>
	public static bool IsDesktopPlatform() {
		switch (Application.platform) {
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.LinuxPlayer:
			case RuntimePlatform.LinuxEditor:
			case RuntimePlatform.WindowsWebPlayer:
			case RuntimePlatform.OSXWebPlayer:
			case RuntimePlatform.OSXDashboardPlayer:
				return true;
		}
		return false;
	}
}
