using UnityEngine;

/// <summary>
/// The menu button in the lower corners (drawn by k.menuButtonBar): a click on it opens the popup
/// menu above the button, while the scene ignores the click.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/MenuButton")]
public class kMenuButton : kGUIBase {
	public virtual bool IsMouseOverButton() {
		return IsOverButton(kUtils.ReverseY(Input.mousePosition));
	}

	public virtual bool IsTouchOverButton() {
		return Input.touchCount > 0 && IsOverButton(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
	}

	public override bool IsMouseOver() {
		return IsMouseOverButton();
	}

	public override bool IsTouchOver() {
		return IsTouchOverButton();
	}

	/// <summary>Opens the popup menu at the corner that was clicked.</summary>
	public virtual void OnClickedAnywhere(object[] @params) {
		if (!kGlobals.sceneStarted || !k.service.UsingOnGUI() || k.popupMenu == null || k.popupMenu.enabled) return;
		Vector2 position = kUtils.ReverseY(Input.mousePosition);
		if (!IsOverButton(position)) return;
		Rect buttonRect = k.menuButtonBar.GetLeftTextureRect().Contains(position) ? k.menuButtonBar.GetLeftTextureRect() : k.menuButtonBar.GetRightTextureRect();
		k.menuButtonBar.HideImmediate();
		k.popupMenu.Show(new Vector2(buttonRect.center.x, buttonRect.y));
	}

	private bool IsOverButton(Vector2 position) {
		if (k.menuButtonBar == null || !k.menuButtonBar.enabled || !k.menuButtonBar.IsVisible()) return false;
		return k.menuButtonBar.GetLeftTextureRect().Contains(position) || k.menuButtonBar.GetRightTextureRect().Contains(position);
	}
}
