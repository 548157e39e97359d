using UnityEngine;

/// <summary>
/// The VR panels: the warning (VRWarningManager), shown until the user accepts it, and the help
/// (VRHelpManager), shown after that, from which the warning can be shown again. A panel is shown or
/// hidden by fading its CanvasGroup; its manager turns the panel's object on and off with the alpha.
/// </summary>
public class kVR : kAsset {
	public VRWarningManager warningManager;
	public VRHelpManager helpManager;
	/// <summary>Seconds of a panel's fade.</summary>
	public float fadeTime = 0.25f;

	private float warningAlpha = -1;
	private float helpAlpha = -1;

	public virtual void Update() {
		if (warningAlpha >= 0 && warningManager != null) Fade(warningManager.canvasGroup, warningAlpha);
		if (helpAlpha >= 0 && helpManager != null) Fade(helpManager.canvasGroup, helpAlpha);
	}

	/// <summary>
	/// From the warning's accept button: the warning goes and the help comes.
	/// </summary>
	public virtual void AcceptWarning() {
		warningAlpha = 0;
		helpAlpha = 1;
	}

	/// <summary>
	/// From the help's button: the warning comes back in place of the help.
	/// </summary>
	public virtual void ShowWarning() {
		warningAlpha = 1;
		helpAlpha = 0;
	}

	public virtual void HideHelp() {
		helpAlpha = 0;
	}

	protected virtual void Fade(CanvasGroup canvasGroup, float alpha) {
		if (canvasGroup == null) return;
		if (fadeTime > 0) canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, alpha, Time.deltaTime / fadeTime);
		else canvasGroup.alpha = alpha;
	}
}
