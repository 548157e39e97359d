using kTools.TextToSpeech;
using LitJson;
using UnityEngine; 

/// <summary>
/// Holds one label's source text plus a cached right-to-left form, keyed by the width and style it
/// was laid out with, so the conversion runs again only when one of them changes.
/// </summary>
[System.Serializable]
public class TextRenderData : GUIElementRenderData
{
	public string text;
	public string textRTL;

	public GUITextData label = new GUITextData();
	
	public int textWidth;
	public GUIStyle textStyle;
	public Rect usedTextRect;
	
	public Vector2 textSize = Vector2.zero;

    public bool multiLanguage;

    /*!
    * @brief	Constructor.
    */
	public TextRenderData() : base()
	{
	}

    /*!
    * @brief	Constructor.
    * 
    * @param 	_text	    The text.
    */
	public TextRenderData(string _text) : base()
	{
		Setup(_text);
	}

    /*!
* @brief	Constructor.
* 
* @param 	_text	        The text.
* @param 	_multiLanguage	true to multi language.
*/
	public TextRenderData(string _text, bool _multiLanguage) : base()
	{
		Setup(_text, _multiLanguage);
	}

    /*!
     * @brief	Sets up the given this text.
     * 
     * @param 	_text	The text.
     */
    public virtual void Setup(string _text)
	{
        // Resetting textRTL and textWidth here invalidates the cache, so the next GetText builds
        // the right-to-left form again for the new text.
        this.text = _text;
		this.textRTL = string.Empty;
		this.label.SetNewText(_text);
		this.textWidth = 0;
		this.textStyle = null;
		// This overload always turns on right-to-left handling; use the two-argument form for text
		// that must stay left-to-right.
		this.multiLanguage = true;
	}

    /*!
    * @brief	Sets up the given this text.
    * 
    * @param 	_text        	The text.
    * @param 	_multiLanguage	true to multi language.
    */
    public virtual void Setup(string _text, bool _multiLanguage)
	{
        this.text = _text;
		this.textRTL = string.Empty;
		this.label.SetNewText(_text);
		this.textWidth = 0;
		this.textStyle = null;
        this.multiLanguage = _multiLanguage;
	}

    /*!
     * @brief	Renders the given width.
     * 
     * @param 	width			The width.
     * @param 	style			The style.
     * @param 	layoutOptions	Options for controlling the layout.
     * @param 	isRTL			true if this  is right to left.
     * 
     * @return	A Rect.
     */
    public virtual Rect Render(int width, GUIStyle style, GUILayoutOption[] layoutOptions, bool isRTL)
	{
		return Render(width, style, layoutOptions, isRTL, null);
	}

    /*!
     * @brief	Renders the given width.
     * 
     * @param 	width			The width.
     * @param 	style			The style.
     * @param 	layoutOptions	Options for controlling the layout.
     * @param 	isRTL			true if this  is right to left.
     * @param 	window			The window.
     * 
     * @return	A Rect.
     */
    public virtual Rect Render(int width, GUIStyle style, GUILayoutOption[] layoutOptions, bool isRTL, WindowBase window)
	{
		// The style's alignment is overwritten in place, so every other label sharing this
		// GUIStyle picks up the mirrored alignment too.
		style.alignment = ConvertGUIElementAlignment(style.alignment, isRTL);
        string wrappedText = GetText(width, style);
		GUILayout.Label(wrappedText, style, layoutOptions);
		usedTextRect = GUILayoutUtility.GetLastRect();

        // Speech is triggered only on the MouseDown pass whose pointer falls inside the rect just
        // laid out; a window, when given, takes over so it can speak its own composition of the
        // text.
        if (k.textToSpeech && Event.current.type == EventType.MouseDown && usedTextRect.Contains(Event.current.mousePosition))
        {
            if (window)
                window.GetSpeech(this);
            else
                k.textToSpeech.GetSpeech(text);
        }
		// Measured after the label is drawn, so textSize lags the current layout pass by nothing
		// but is refreshed every Render.
		textSize = GetSize(wrappedText, width, style);
		return usedTextRect;
	}

    /*!
     * @brief	Gets a size.
     * 
     * @param 	wrappedText	The wrapped text.
     * @param 	width		The width.
     * @param 	style		The style.
     * 
     * @return	The size.
     */
    public virtual Vector2 GetSize(string wrappedText, int width, GUIStyle style)
	{
		Vector2 textSize = new Vector2();
		if (width > 0)
			textSize = new Vector2(width, style.CalcHeight(new GUIContent(wrappedText), (float)width));
		else
			textSize = style.CalcSize(new GUIContent(wrappedText));

		// Unity can report zero or one-by-one sizes before layout settles; the last good size is
		// kept rather than caching those.
		return IsSizeValid(textSize) ? textSize : this.textSize;
	}

    /*!
     * @brief	Query if 'textSize' is size valid.
     * 
     * @param 	textSize	Size of the text.
     * 
     * @return	true if size valid, false if not.
     */
    protected virtual bool IsSizeValid(Vector2 textSize)
	{
		return !(textSize == Vector2.zero || textSize == Vector2.one);
	}

    /*!
     * @brief	Gets the label.
     * 
     * @return	The label.
     */
    public virtual GUITextData GetLabel()
	{
		return label;
	}

    /*!
     * @brief	Gets a text.
     * 
     * @param 	width	The width.
     * @param 	style	The style.
     * 
     * @return	The text.
     */
    public virtual string GetText(int width, GUIStyle style)
	{
		string displayText = string.Empty;
		// Empty text gives an empty string and skips all conversion.
		if (text != string.Empty)
		{
            
			// Detect language
            if (k.data.IsRightToLeft() == true && text != kConstants.STRING_TRIPLE_DOTS && multiLanguage == true)
			{
				// Is RTL
                bool hasSameWidth = width == this.textWidth;
                // A null style counts as a match, so a cache built with any style is reused for
                // style-less requests. Styles are compared by name only.
                bool hasSameStyle = 
                    ( this.textStyle != null &&
                      style != null &&
					  this.textStyle.name == style.name ) || 
                    style == null;

				if (textRTL != string.Empty &&
                    hasSameWidth == true &&
                    hasSameStyle == true)
				{
					displayText = textRTL;
				}
				else
				{
					displayText = CreateRTL(width, style);
					this.textRTL = displayText;
					this.textWidth = width;
					this.textStyle = style;
					// Clearing textSize forces the next GetSize result to replace the stale
					// measurement taken for the old layout.
					this.textSize = Vector2.zero;
				}
			}
			else
				displayText = text;
		}
		return displayText;
	}

    /*!
     * @brief	Gets the raw text.
     * 
     * @return	The raw text.
     */
    public virtual string GetRawText()
    {
        string displayText = string.Empty;
        if (text != string.Empty)
        {
            displayText = text;
        }
        return displayText;
    }

    /*!
     * @brief	Creates the rtl.
     * 
     * @param 	width	The width.
     * @param 	style	The style.
     * 
     * @return	A string.
     */
    public virtual string CreateRTL(int width, GUIStyle style)
    {
        // With a positive width and a style, the converter wraps to that width; otherwise it
        // converts without wrapping. Type name plus text serves as the converter's key.
        return width > 0 && style != null ? 
            kConverter.TextToRTL(text, (float)width, style, GetType().Name + text) : 
            kConverter.TextToRTL(text, GetType().Name + text); 
    }
    
}
