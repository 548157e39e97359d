using UnityEngine;

/// <summary>
/// One answer word of the text game: the label it names, its shown text (right-to-left text is
/// converted and wrapped to the window width), its state and its place while drawn or dragged.
/// </summary>
[System.Serializable]
public class TextGameButton {
	public kText2D text2D;
	public kText3D text3D;
	public TextGameItem textGameItem;
	public TextGameButtonState state = TextGameButtonState.None;
	public string rawText = string.Empty;
	/// <summary>Drawn height; 0 makes the window measure it again.</summary>
	public int height = 0;
	public Rect rect;
	public bool dragged = false;
	public Vector2 dragPosition = Vector2.zero;

	protected string text = string.Empty;

	public virtual void SetText(TextGameItem _textGameItem, int width) {
		textGameItem = _textGameItem;
		rawText = textGameItem.label.GetText();
		text = rawText;
		if (k.data.IsRightToLeft()) {
			GUISkin skin = k.skinManager.GetCurrentGUISkin();
			text = skin ? kConverter.TextToRTL(rawText, width, skin.GetStyle("Text Game Button Normal")) : kConverter.TextToRTL(rawText);
		}
		height = 0;
	}

	public virtual string GetText() {
		return text;
	}

	public virtual void SetState(TextGameButtonState _state) {
		state = _state;
	}
}
