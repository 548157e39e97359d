/*
 * Holds a piece of GUI text in a display form and a raw form, a GUITextDataState, and a cache of
 * wrapped variants keyed by font size and width. Setters that change the text or raw text mark the
 * state Updated, except SetText(string), which marks it RTLDone; SetRTLProcessing, SetState and
 * ResetState set it directly. The single-string setters ignore an empty argument, so clearing goes
 * through Reset, SetNewText or SetText(string, string). Set copies the wrapped entries by
 * reference, so copied instances share them.
 */
using UnityEngine;
using System;
using Boo;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript;
using System.Diagnostics;
using LitJson;
using RTLService;
using NVorbis;
using NVorbis.Contracts;

/// <summary>
/// One cached wrapped variant; the constructor leaves rawText empty.
/// </summary>
[System.Serializable]
public class GUIWrappedTextData
{
    public string text = string.Empty;
    public string rawText = string.Empty;
    public int fontSize = 0;
    public int width = 0;

    public GUIWrappedTextData(string _text, int _fontSize, int _width)
    {
        text = _text;
        fontSize = _fontSize;
        width = _width;
    }
}

[System.Serializable]
public class GUITextData
{
    private bool initialized = false;

    public GUITextData()
    {
        if (!initialized)
        {
            text = string.Empty;
            rawText = string.Empty;
            state = GUITextDataState.None;
            wrappedTextData = new GUIWrappedTextData[0];
            initialized = true;
        }
    }

    /// <summary>
    /// Starts empty and then copies through Set. A non-null source ends in state Updated; a null
    /// source leaves an empty instance in state None.
    /// </summary>
    public GUITextData(GUITextData guiTextData)
    {
        if (!initialized)
        {
            text = string.Empty;
            rawText = string.Empty;
            state = GUITextDataState.None;
            wrappedTextData = new GUIWrappedTextData[0];
            initialized = true;
        }

        Set(guiTextData);
    }

    public string text = string.Empty;
    public string rawText = string.Empty;
    public GUITextDataState state = GUITextDataState.None;
    public bool debugMode = false;
    public GUIWrappedTextData[] wrappedTextData = new GUIWrappedTextData[0];

    public virtual void Set(GUITextData guiTextData)
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log("Set(GUITextData) " + guiTextData.text + " rawText: " + guiTextData.rawText);
        }

        // A null argument leaves this instance unchanged. The source's state is not copied; this
        // instance becomes Updated.
        if (guiTextData != null)
        {
            text = guiTextData.text;
            rawText = guiTextData.rawText;
            SetRTLUpdated();
            int i = 0;
            // The array is new but its elements are the source's objects. A later SetText(text,
            // fontSize, width) on either instance therefore changes the shared entry for both.
            wrappedTextData = new GUIWrappedTextData[0];
            for (i = 0; i < guiTextData.wrappedTextData.Length; i++)
            {
                wrappedTextData = (GUIWrappedTextData[])RuntimeServices.AddArrays(typeof(GUIWrappedTextData), (Array)wrappedTextData, (Array)new GUIWrappedTextData[] { guiTextData.wrappedTextData[i] });
            }
        }
    }

    public virtual void Reset()
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log("Reset()");
        }

        // State and the wrapped cache are left as they are.
        text = string.Empty;
        rawText = string.Empty;
    }

    /// <summary>
    /// Example: text equal to STRING_TRIPLE_DOTS with rawText "abc" gives true through the raw
    /// text. Both empty, or both equal to that constant, give false.
    /// </summary>
    public virtual bool HasText()
    {
        bool exists = false;
        if (text != string.Empty)
        {
            exists = text != kConstants.STRING_TRIPLE_DOTS;
        }

        if (!exists)
        {
            if (rawText != string.Empty)
            {
                exists = rawText != kConstants.STRING_TRIPLE_DOTS;
            }
        }

        return exists;
    }

    public virtual string GetText()
    {
        return text;
    }

    /// <summary>
    /// Returns the first cached entry matching both font size and width, otherwise the unwrapped
    /// text.
    /// </summary>
    public virtual string GetText(int fontSize, int width)
    {
        int i = 0;
        for (i = 0; i < wrappedTextData.Length; i++)
        {
            if (wrappedTextData[i].fontSize == fontSize && wrappedTextData[i].width == width)
            {
                return wrappedTextData[i].text;
            }
        }

        return GetText();
    }

    public virtual void SetNewText(string _newText)
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log("SetNewText " + _newText);
        }

        // Clearing the cache makes GetText(fontSize, width) fall back to the new text until new
        // variants are stored.
        wrappedTextData = new GUIWrappedTextData[0];
        // For right-to-left, the text goes to rawText and text is cleared; otherwise the reverse.
        // An empty _newText changes nothing besides the cache.
        if (k.data.IsRightToLeft())
        {
            SetText(string.Empty, _newText);
        }
        else
        {
            SetText(_newText, string.Empty);
        }
    }

    public virtual void SetText(string _text, int fontSize, int width)
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log("SetText " + _text + " fontSize: " + fontSize + " width: " + width);
        }

        int i = 0;
        bool exists = false;
        // Entries are updated in place only when width is positive. With a width of 0 or less,
        // each call appends another entry.
        for (i = 0; i < wrappedTextData.Length; i++)
        {
            if (wrappedTextData[i].fontSize == fontSize && wrappedTextData[i].width == width && width > 0)
            {
                wrappedTextData[i].text = _text;
                exists = true;
            }
        }

        if (!exists)
        {
            wrappedTextData = (GUIWrappedTextData[])RuntimeServices.AddArrays(typeof(GUIWrappedTextData), (Array)wrappedTextData, (Array)new GUIWrappedTextData[] {
                    new GUIWrappedTextData(_text, fontSize, width)
                });
        }

        // An empty _text is still cached above but does not replace text.
        if (_text != string.Empty)
        {
            text = _text;
            SetRTLUpdated();
        }
    }

    public virtual string GetRawText()
    {
        return rawText;
    }

    public virtual void SetText(GUITextData _label)
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log("SetText (GUITextData)" + _label.GetText());
        }

        // The state ends Updated when the label has raw text, since SetRawText runs last;
        // otherwise it ends RTLDone if the label has text.
        SetText(_label.GetText());
        SetRawText(_label.GetRawText());
    }

    public virtual void SetText(string _text)
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log("SetText " + _text);
        }

        if (_text != string.Empty)
        {
            text = _text;
            SetRTLDone();
        }
    }

    public virtual void SetRTLUpdated()
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log(text + " - SetRTLUpdated");
        }

        state = GUITextDataState.Updated;
    }

    public virtual void SetRTLProcessing()
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log(text + " - SetRTLProcessing");
        }

        state = GUITextDataState.RTLProcessing;
    }

    public virtual void SetRTLDone()
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log(text + " - SetRTLDone");
        }

        state = GUITextDataState.RTLDone;
    }

    public virtual void SetRawText(string _rawText)
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log("SetRawText " + _rawText);
        }

        if (_rawText != string.Empty)
        {
            rawText = _rawText;
            SetRTLUpdated();
        }
    }

    public virtual void SetText(string _text, string _rawText)
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log("SetText " + _text + " " + _rawText);
        }

        // Both values are assigned together, so one of them may become empty: SetText("abc", "")
        // clears rawText.
        if (_text != string.Empty || _rawText != string.Empty)
        {
            text = _text;
            rawText = _rawText;
            SetRTLUpdated();
        }
    }

    public virtual void SetState(GUITextDataState _state)
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log("* " + text + " - SetState " + _state);
        }

        state = _state;
    }

    public virtual void ResetState()
    {
        if (debugMode)
        {
            UnityEngine.Debug.Log(text + " - ResetState");
        }

        state = GUITextDataState.None;
    }
}
