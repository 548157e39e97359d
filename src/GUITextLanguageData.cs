/*
 * Pairs an id string with a GUITextData label. The empty constructor leaves both null; the other
 * stores the given references without copying.
 */
using UnityEngine;
using System;
using Boo;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript;
using LitJson;
using RTLService;
using NVorbis;
using NVorbis.Contracts;
using UnityScript.Lang;

[System.Serializable]
public class GUITextLanguageData
{
    public string id = null;
    public GUITextData label = null;

    public GUITextLanguageData()
    {
    }

    public GUITextLanguageData(string _id, GUITextData _label)
    {
        id = _id;
        label = _label;
    }
}
