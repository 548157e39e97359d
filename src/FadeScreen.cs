using UnityEngine;

/// <summary>
/// A full-screen fade of a camera transition or animation: its colour's alpha is how far the screen
/// is faded (the layout dims the interface with it).
/// </summary>
public class FadeScreen : MonoBehaviour {
	public Color color = new Color(0f, 0f, 0f, 0f);
}
