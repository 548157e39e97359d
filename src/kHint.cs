/*
 * Shows one floating hint at a time, with a fade-in, an optional auto-hide after hint.uptime
 * seconds, and a fade-out. It either hands the hint to a GUIHierarchyHint or draws it itself in
 * OnGUI through the Content hook. Show, Hide and Update share fadingState, currentAlpha and the
 * isSwitching/switchToHintStruct pair. When a hint is shown while another is visible, the visible
 * one is hidden first, and the new one appears only after that fade-out ends, from Update or from
 * OnHintHide. CalcRect places the hint above or below its parent text and keeps it inside
 * kScreen.rect, and the On* handlers hide it on clicks, pointer moves, and language, screen or
 * camera changes.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
#pragma warning disable 0168
#pragma warning disable 0219
[AddComponentMenu("Teltatix Assets NG/Base Classes/Hint")]
public class kHint : kGUIBase
{
	public HintPixelCorrectionStruct pixelCorrection = new HintPixelCorrectionStruct();
	
	/// <summary>
	/// Multiplies the Lerp factor in Update, so a higher value fades faster in both directions.
	/// </summary>
	public float speed = 15.0f;
	
	protected float currentAlpha = 0.0f;
	/// <summary>
	/// None means steady, either fully shown or hidden; the uptime timer only advances in this
	/// state.
	/// </summary>
	protected GUIFadingState fadingState = GUIFadingState.None;
	
	protected HintStruct hint = new HintStruct();
	
	protected float currentTime = 0.0f;
	protected float startTime = 0.0f;
	
	/// <summary>
	/// Set while a new hint waits for the visible one to fade out; switchToHintStruct holds that
	/// waiting hint.
	/// </summary>
	protected bool isSwitching = false;
	protected HintStruct switchToHintStruct = new HintStruct();
	
	/// <summary>
	/// 9999 acts as no limit; CalcRect lowers it when the hint must shrink to fit next to its text,
	/// and OnDisable restores it.
	/// </summary>
	protected int maxHeight = 9999;
	protected HintSizeType hintSizeType = HintSizeType.LowerNormal;
	
	protected GUIHierarchyHint guiHierarchyHint = null;
	protected InputInterface inputInterface = null;
	
	private RectOffset virtualScreenRectOffset = null;
	private Rect hintRect = new Rect();
	private Rect textRect = new Rect();
	private int upperSpace = 0;
	private int lowerSpace = 0;
    private RectOffset rectOffset = null;
    private RectOffset textRectOffset = null;

	public virtual void Awake()
	{
		// Starts hidden; the direct path of Show is where SetEnabled(true) is called again.
		this.SetEnabled(false);
	}
	
	public virtual void Update()
	{
		if (hint.uptime > 0 && fadingState == GUIFadingState.None)
		{
			// startTime stays 0 after ResetUptimeTimer, so this compares the total time shown. For
			// example, an uptime of 3 hides after 3 accumulated seconds, and fade-in frames are
			// not counted because this block needs fadingState None.
			currentTime += Time.deltaTime;
			if (currentTime - startTime >= hint.uptime)
			{
				Hide();
			}
		}
		if (fadingState != GUIFadingState.None)
		{
			var state = fadingState;
			if (state == GUIFadingState.FadingIn)
			{
				// Exponential approach: with speed 15 at 60 fps the factor is 0.25, so alpha goes
				// 0, 0.25, 0.44, 0.58 and so on, passes 0.98 after 14 frames, then snaps to 1.
				currentAlpha = Mathf.Lerp(currentAlpha, 1.0f, Time.deltaTime * speed);
				if (currentAlpha > 0.98f)
				{
					fadingState = GUIFadingState.None;
					currentAlpha = 1.0f;
				}
			}
			else if (state == GUIFadingState.FadingOut)
			{
				// Same curve toward 0, ending once alpha drops under 0.02.
				currentAlpha = Mathf.Lerp(currentAlpha, 0, Time.deltaTime * speed);
				if (currentAlpha < 0.02f)
				{
					// Copied before HideImmediate because disabling the component runs OnDisable,
					// which clears both fields.
					bool _isSwitching = isSwitching;
					HintStruct _switchToHintStruct = switchToHintStruct;
					HideImmediate();
					// The waiting hint is only shown from here in the OnGUI drawing mode.
					if (k.service.UsingOnGUI())
					{
						if (_isSwitching)
						{
							Show(_switchToHintStruct);
						}
					}
				}
			}
		}
	}
	
	public virtual void Show(HintStruct _hint)
	{
		if (guiHierarchyHint != null)
		{
			SetHint(_hint);
			float maxWidth = 0.0f;
			// The maximum width comes from the parent text's hintMaxWidth, according to the parent
			// kind.
			if (!RuntimeServices.EqualityOperator(hint, null) && hint.parent != null)
			{
				if (hint.IsParentText2D())
				{
					maxWidth = (hint.parent as kText2D).hintMaxWidth;
				}
				else if (hint.IsParentText3D())
				{
					maxWidth = (hint.parent as kText3D).hintMaxWidth;
				}
			}
			// A zero means there is no parent or the parent gave no limit; 350 pixels is used
			// then.
			if (maxWidth == 0)
			{
				maxWidth = 350;
			}
			guiHierarchyHint.ShowAndSetWidth(maxWidth, _hint);
			k.events.DoHintShow(_hint);
		}
		else
		{
			// GetAllEnabledHints leaves out this instance, so this branch fades out other hint
			// components that are still visible and queues the new hint; OnHintHide shows it once
			// none of them remain enabled.
			kHint[] hints = GetAllEnabledHints();
			if (hints.Length > 0)
			{
				for (int i = 0; i < hints.Length; i++)
				{
					hints[i].Hide();
				}
				switchToHintStruct = _hint;
				isSwitching = true;
			}
			else if (this.enabled)
			{
				// A hint for the same parent acts as a toggle: the visible hint fades out and
				// nothing is queued.
				if (hint.parent == _hint.parent)
				{
					Hide();
				}
				else
				{
					// A different parent queues the new hint; Update shows it when the current
					// fade-out finishes.
					switchToHintStruct = _hint;
					isSwitching = true;
					Hide();
				}
			}
			else
			{
				// Nothing is visible, so fade in from alpha 0 with a fresh uptime timer.
				SetHint(_hint);
				currentAlpha = 0;
				fadingState = GUIFadingState.FadingIn;
				isSwitching = false;
				switchToHintStruct = null;
				ResetUptimeTimer();
				this.SetEnabled(true);
				k.events.DoHintShow(_hint);
			}
		}
	}

	public virtual void SetGUIHierarchyHint(GUIHierarchyHint _guiHierarchyHint)
	{
		guiHierarchyHint = _guiHierarchyHint;
	}
	
	public virtual void SetInputInterface(InputInterface _inputInterface)
	{
		inputInterface = _inputInterface;
	}
	
	public virtual void Hide()
	{
		// This only starts the fade-out; the component stays enabled until Update sees alpha under
		// 0.02 and calls HideImmediate.
		if (this.enabled == true)
		{
			fadingState = GUIFadingState.FadingOut;
		}
		if (guiHierarchyHint != null)
		{
			guiHierarchyHint.Hide();
		}
	}

	public virtual void HideImmediate()
	{
		// Disables at once, fires the hide event with the old hint, then clears it; with hint
		// null, OnGUI draws nothing.
		this.SetEnabled(false);
		if (!RuntimeServices.EqualityOperator(hint, null))
		{
			k.events.DoHintHide(hint);
			hint.ResetData();
			hint = null;
		}
	}
	
	public virtual void ResetUptimeTimer()
	{
		startTime = 0;
		currentTime = 0;
	}
	
	public virtual HintStruct GetHint()
	{
		return hint;
	}

	protected virtual void SetHint(HintStruct _hint)
	{
		hint = _hint;
		// The skin follows the text direction of the hint's language, the same choice OnGUI makes
		// when drawing.
		bool isRTL = kService.data.IsRightToLeft(hint.languageMode);
		GUISkin tmpSkin = !isRTL ? kSkinManager.skin.skinLTR : kSkinManager.skin.skinRTL;
		GUIStyle hintStyle = tmpSkin.GetStyle("Hint");
		bool secondaryLanguage = false;
		// Parents in secondary language mode pass a flag to WordWrap; RTL conversion does not use
		// it.
		if (hint.IsParentText2D() && (hint.parent as kText2D).GetLanguageMode() == TextLanguageMode.Secondary)
		{
			secondaryLanguage = true;
		}
		if (hint.IsParentText3D() && (hint.parent as kText3D).GetLanguageMode() == TextLanguageMode.Secondary)
		{
			secondaryLanguage = true;
		}
		// Both branches fill textNowrap and textWrapped. Wrapping only happens when maxWidth is
		// positive and the Hint style exists; otherwise the wrapped text equals the unwrapped
		// text.
		if (isRTL)
		{
			hint.textNowrap = kConverter.TextToRTL (hint.rawText, hint.parent);
			if (hint.maxWidth > 0 && hintStyle != null)
			{
				hint.textWrapped = kConverter.TextToRTL (hint.rawText, hint.maxWidth, hintStyle, hint.parent);
			}
			else
			{
				hint.textWrapped = hint.textNowrap;
			}
		}
		else
		{
			hint.textNowrap = hint.rawText;
			if (hint.maxWidth > 0 && hintStyle != null)
			{
				hint.textWrapped = kConverter.WordWrap (hint.rawText, hint.maxWidth, hintStyle, secondaryLanguage);
			}
			else
			{
				hint.textWrapped = hint.textNowrap;
			}
		}
		// Wrapping is switched off while measuring, so CalcSize returns the one-line width of the
		// longest line plus a 2-pixel margin; afterwards the style's wordWrap is left on for LTR
		// and off for RTL.
		hintStyle.wordWrap = false;
		string longestLine = kUtils.GetLongestLine(hint.textWrapped);
		Vector2 contentSize = hintStyle.CalcSize(new GUIContent(longestLine));
		hint.wrappedMaxWidth = contentSize.x + 2;
		hintStyle.wordWrap = !isRTL;
	}

	public virtual kHint[] GetAllEnabledHints()
	{
		// The array grows by one element per enabled hint found, and this instance is never
		// included.
		kHint[] result = new kHint[0];
		kHint tmpHint;
		int i = 0;
		var allHints = (kHint[])UnityEngine.Object.FindObjectsOfType(typeof(kHint));
		for (int count = allHints.Length; i < count; ++i)
		{
			if (allHints[i] != this)
			{
				tmpHint = allHints[i];
				if (tmpHint.enabled)
				{
					result = (kHint[])RuntimeServices.AddArrays(typeof(kHint), result, new kHint[] {  tmpHint });
				}
			}
		}
		return result;
	}
	
	public virtual void OnGUI()
	{
		if (hint != null && k.service.UsingOnGUI())
		{
			bool isRTL = k.data.IsRightToLeft(hint.languageMode);
			GUI.skin = !isRTL ? kSkinManager.skin.skinLTR : kSkinManager.skin.skinRTL;
			GUI.depth = kConstants.GUI_DEPTH_HINT;
			Color guiColor = GUI.color;
			// The fade alpha tints everything Content draws; afterwards alpha is set back to 1,
			// not to its earlier value.
			guiColor.a = currentAlpha;
			GUI.color = guiColor;
			Content (isRTL);
			guiColor = GUI.color;
			guiColor.a = 1.0f;
			GUI.color = guiColor;
		}
	}
	
	/// <summary>
	/// Empty hook that subclasses fill to draw the hint.
	/// </summary>
	protected virtual void Content(bool isRTL)
	{

	}

	public virtual RectOffset GetRectOffset(Rect rect, bool bottomUpCoordinates)
	{
		// Turns a rect into insets from the screen edges. For example, with a screen height of 600
		// and a rect at y 100 with height 50, top-down gives top 100 and bottom 450, while
		// bottom-up gives top 450 and bottom 100.
		RectOffset result = new RectOffset(0, 0, 0, 0);
		if (bottomUpCoordinates)
		{
			result.top = (int)(Screen.height - (rect.y + rect.height));
			result.bottom = (int)(rect.y);
		}
		else
		{
			result.top = (int)(rect.y);
			result.bottom = (int)(Screen.height - (rect.y + rect.height));
		}
		result.left = (int)(rect.x);
		result.right = (int)(Screen.width - (rect.x + rect.width));
		return result;
	}

	public virtual Rect GetRect(RectOffset rectOffset, bool bottomUpCoordinates)
	{
		// Inverse of GetRectOffset: the size is the screen size minus the opposite insets, and in
		// bottom-up mode y is read from the bottom inset.
		Rect result = new Rect(0, 0, 0, 0);
		if (bottomUpCoordinates)
		{
			result.y = rectOffset.bottom;
		}
		else
		{
			result.y = rectOffset.top;
		}
		result.height = (Screen.height - (rectOffset.top + rectOffset.bottom));
		result.x = rectOffset.left;
		result.width = (Screen.width - (rectOffset.left + rectOffset.right));
		return result;
	}

	public virtual string PrintRectData(Rect rect)
	{
		return "Rect(" + rect.x + " , " + rect.y + " , " + rect.width + " , " + rect.height + ")";
	}

	public virtual string PrintRectData(RectOffset rectOffset)
	{
		return "RectOffset(" + rectOffset.left + " , " + rectOffset.right + " , " + rectOffset.top + " , " + rectOffset.bottom + ")";
	}
	
    public virtual Rect CalcRect(Rect _hintRect, bool isRTL, Rect _textRect, bool hasBackground, Vector2 pixelCorrectionVector, bool bottomUpCoordinates)
	{
		textRect = _textRect;
		hintRect = _hintRect;
		rectOffset = GetRectOffset(hintRect, bottomUpCoordinates);
        textRectOffset = GetRectOffset(textRect, bottomUpCoordinates);
		// Converts the kScreen.rect edges into insets, for example the right inset is Screen.width
		// minus kScreen.rect.right.
		virtualScreenRectOffset = new RectOffset(kScreen.rect.left, Screen.width - kScreen.rect.right, kScreen.rect.top, Screen.height - kScreen.rect.bottom);
        // With a background, the passed correction is used; without one, pixelCorrection.text2D is
        // used for both parent kinds. RTL aligns the hint's right edge with the text's right edge,
        // and LTR aligns the left edges.
        if (hasBackground)
		{
			if (isRTL)
			{
				rectOffset.left = (int)(Screen.width - (textRectOffset.right + pixelCorrectionVector.x + hintRect.width));
			}
			else
			{
				rectOffset.left = (int)(textRectOffset.left + pixelCorrectionVector.x);
			}
            rectOffset.top = (int)(textRectOffset.top + pixelCorrectionVector.y);
		}
		else
		{
			if (isRTL)
			{
				rectOffset.left = (int)(Screen.width - (textRectOffset.right + pixelCorrection.text2D.x + hintRect.width));
			}
			else
			{
				rectOffset.left = (int)(textRectOffset.left + pixelCorrection.text2D.x);
			}
            rectOffset.top = (int)(textRectOffset.top + pixelCorrection.text2D.y);
            
		}
		
        rectOffset.right = (int)(Screen.width - (rectOffset.left + hintRect.width));
        rectOffset.bottom = (int)(Screen.width - (rectOffset.top + hintRect.height));
            
		// Free space between the text and the virtual screen, above and below it.
		upperSpace = textRectOffset.top - virtualScreenRectOffset.top;
		lowerSpace = textRectOffset.bottom - virtualScreenRectOffset.bottom;

		// Prefer below, then above, then the larger side with the height shrunk to fit. For
		// example, on a 600-high screen with no insets, text at top 500 with height 40 leaves
		// lowerSpace 60; a 100-high hint then goes above, with bottom 100 and top 400.
		if (lowerSpace > hintRect.height)
		{
            hintSizeType = HintSizeType.LowerNormal;
            rectOffset.top = (int)(textRectOffset.top + textRect.height);
			rectOffset.bottom = (int)(Screen.height - (rectOffset.top + hintRect.height));
		}
		else if (upperSpace > hintRect.height)
		{
            hintSizeType = HintSizeType.UpperNormal;
            rectOffset.bottom = (int)(textRectOffset.bottom + textRect.height);
            rectOffset.top = (int)(Screen.height - (rectOffset.bottom + hintRect.height));
		}
		else if (lowerSpace > upperSpace)
		{
            hintSizeType = HintSizeType.LowerMinimized;
            maxHeight = lowerSpace;
			hintRect.height = lowerSpace;
            
			rectOffset.top = (int)(textRectOffset.top + textRect.height);
			rectOffset.bottom = (int)(Screen.height - (rectOffset.top + hintRect.height));
		}
		else
		{
            hintSizeType = HintSizeType.UpperMinimized;
            maxHeight = upperSpace;
			hintRect.height = upperSpace;
            
            rectOffset.bottom = (int)(textRectOffset.bottom + textRect.height);
			rectOffset.top = (int)(Screen.height - (rectOffset.bottom + hintRect.height));
		}
		// Keep the hint inside the virtual screen; the left edge wins over the right, and below,
		// the top edge wins over the bottom.
		if (rectOffset.left < virtualScreenRectOffset.left)
		{
			rectOffset.left = virtualScreenRectOffset.left;
			rectOffset.right = (int)(Screen.width - (rectOffset.left + hintRect.width));
		}
		else if (rectOffset.right < virtualScreenRectOffset.right)
		{
			rectOffset.right = virtualScreenRectOffset.right;
			rectOffset.left = (int)(Screen.width - (rectOffset.right + hintRect.width));
		}
		if (rectOffset.top < virtualScreenRectOffset.top)
		{
			rectOffset.top = virtualScreenRectOffset.top;
			rectOffset.bottom = (int)(Screen.height - (rectOffset.top + hintRect.height));
		}
		else if (rectOffset.bottom < virtualScreenRectOffset.bottom)
		{
			rectOffset.bottom = virtualScreenRectOffset.bottom;
			rectOffset.top = (int)(Screen.height - (rectOffset.bottom + hintRect.height));
		}
        // Back to a top-down or bottom-up rect, matching the coordinates the rect came in.
        hintRect = GetRect(rectOffset, bottomUpCoordinates);
		return hintRect;
	}
	
	protected virtual Rect CalcRect(Vector2 size, bool isRTL)
	{
        float x = 0;
        float y = 0;
        float width = size.x;
        // The height is capped by the maxHeight read through k.textHint, which CalcRect lowers
        // when it has to shrink the hint.
        float height = (k.textHint.maxHeight < size.y) ? k.textHint.maxHeight : size.y;
		Rect areaHint = new Rect(x, y, width, height);
		Rect textRect = new Rect();
		bool hasBackground = false;
		Vector2 pixelCorrectionVector = new Vector2();
		if (hint.parent != null)
		{
			if (hint.IsParentText2D())
			{
                // The parent's screen rect is Y-reversed before the offsets are measured.
                textRect = kUtils.ReverseY((hint.parent as kText2D).GetScreenRect());
				hasBackground = (hint.parent as kText2D).IsBackgroundVisible ();
				pixelCorrectionVector = pixelCorrection.bgText2D;
			}
			else if (hint.IsParentText3D())
			{
                textRect = kUtils.ReverseY((hint.parent as kText3D).GetScreenRect ());
				hasBackground = (hint.parent as kText3D).IsBackgroundVisible ();
				pixelCorrectionVector = pixelCorrection.bgText3D;
			}
		}
		else
		{
			// Without a parent, areaHint takes hint.position, with y shifted by kScreen.rect.top,
			// and textRect stays an empty rect.
			areaHint.x = hint.position.x;
            
			areaHint.y = kScreen.rect.top + hint.position.y;
			
		}
        
        // Always uses top-down coordinates.
        return CalcRect(areaHint, isRTL, textRect, hasBackground, pixelCorrectionVector, false);
	}

	public virtual void OnDisable()
	{
		// Returns every piece of show, fade and switch state to its idle value.
		maxHeight = 9999;
		fadingState = GUIFadingState.None;
		ResetUptimeTimer();
		currentAlpha = 0;
		isSwitching = false;
		switchToHintStruct = null;
	}
	
	public virtual void OnLanguageChanged(params object[] @params)
	{
		// Language, resize, orientation and camera changes close the hint at once without fading,
		// since the text from SetHint and the layout from CalcRect depend on the language and the
		// screen size.
		if (this.enabled)
		{
			HideImmediate();
		}
	}
	
	public virtual void OnSecondaryLanguageChanged(params object[] @params)
	{
		if (this.enabled)
		{
			HideImmediate();
		}
	}
	
	public virtual void OnScreenResize(params object[] @params)
	{
		if (this.enabled)
		{
			HideImmediate();
		}
	}
	
	public virtual void OnScreenOrientationChanged(params object[] @params)
	{
		if (this.enabled)
		{
			HideImmediate();
		}
	}

	public virtual void OnBeforeCameraChange(params object[] @params)
	{
		if (this.enabled)
		{
			HideImmediate();
		}
	}
	
	public virtual void OnClickedAnywhere(params object[] @params)
	{
		if (k.service.UsingOnGUI())
		{
			if (this.enabled)
			{
				// Only in OnGUI mode; the hint stays open while the pointer is over the hint, a
				// text or the control bar icons.
				if (!k.textHint.IsMouseOverTextHint() && !k.textHint.IsTouchOverTextHint() && !k.input.IsMouseOverText2D() && !k.input.IsMouseOverText3D() && !k.controlBar.IsMouseOverIcons())
				{
					Hide();
				}
			}
		}
	}
	
	public virtual void OnPointerMoved(params object[] @params)
	{
		if (k.service.UsingOnGUI())
		{
			if (this.enabled)
			{
				if (!k.textHint.IsMouseOverTextHint() && !k.textHint.IsTouchOverTextHint())
				{
					Hide();
				}
			}
		}
	}
	
	public virtual void OnText2DClick(params object[] @params)
	{
		kText2D nowInteractedText2D = @params[0] as kText2D;
		TextRegion nowInteractedRegion = (TextRegion) @params[1];
		// A click on any region of the text other than its hint region hides the hint.
		if (nowInteractedRegion != TextRegion.Hint)
		{
			if (this.enabled)
			{
				Hide();
			}
		}
	}
	
	public virtual void OnText3DClick(params object[] @params)
	{
		kText3D nowInteractedText3D = @params[0] as kText3D;
		TextRegion nowInteractedRegion = (TextRegion) @params[1];
		if (nowInteractedRegion != TextRegion.Hint)
		{
			if (this.enabled)
			{
				Hide();
			}
		}
	}
	
	public virtual void OnHintHide(params object[] @params)
	{
		HintStruct hintStruct = @params[0] as HintStruct;
		// Runs for each hint reported hidden. The queued hint is shown only if it differs from the
		// one just hidden and no other hint remains enabled.
		if (isSwitching)
		{
			if (switchToHintStruct != null && !RuntimeServices.EqualityOperator(hintStruct, switchToHintStruct))
			{
				kHint[] hints = GetAllEnabledHints();
				if (hints.Length == 0)
				{
					Show(switchToHintStruct);
				}
			}
		}
	}

	public override void Main(){}
}
#pragma warning restore 0219
#pragma warning restore 0168
