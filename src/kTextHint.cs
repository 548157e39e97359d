using UnityEngine;

/// <summary>
/// The hint of the labels (kText2D, kText3D). Under OnGUI it draws the hint text in the skin's
/// "Hint" style, wrapped at the hint's maximum width, next to its label.
/// </summary>
public class kTextHint : kHint {
	protected Rect drawnRect = new Rect(0, 0, 0, 0);

	/// <summary>The text is prepared once per hint: unwrapped for copying, wrapped for drawing.</summary>
	protected override void SetHint(HintStruct _hint) {
		base.SetHint(_hint);
		bool isRTL = k.data.IsRightToLeft(hint.languageMode);
		GUIStyle hintStyle = (!isRTL ? kSkinManager.skin.skinLTR : kSkinManager.skin.skinRTL).GetStyle("Hint");
		float maxWidth = hint.maxWidth > 0 ? hint.maxWidth : 350;
		hint.wrappedMaxWidth = maxWidth;
		hint.textNowrap = !isRTL ? hint.rawText : kConverter.TextToRTL(hint.rawText, this);
		hint.textWrapped = !isRTL ? hint.rawText : kConverter.TextToRTL(hint.rawText, maxWidth, hintStyle, this);
	}

	protected override void Content(bool isRTL) {
		GUIStyle hintStyle = GUI.skin.GetStyle("Hint");
		GUIContent content = new GUIContent(hint.textWrapped);
		Vector2 size = hintStyle.CalcSize(content);
		if (size.x > hint.wrappedMaxWidth) size = new Vector2(hint.wrappedMaxWidth, hintStyle.CalcHeight(content, hint.wrappedMaxWidth));
		drawnRect = CalcRect(size, isRTL);
		GUI.Label(drawnRect, content, hintStyle);
	}

	public virtual bool IsMouseOverTextHint() {
		return enabled && hint != null && drawnRect.Contains(kUtils.ReverseY(Input.mousePosition));
	}

	public virtual bool IsTouchOverTextHint() {
		return enabled && hint != null && Input.touchCount > 0 && drawnRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
	}
}
