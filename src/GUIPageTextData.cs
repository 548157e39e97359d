/*
 * Holds a page's title as a GUITextData, which stays null until something assigns it.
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
public class GUIPageTextData
{
    public GUITextData title = null;

    public GUIPageTextData()
    {
    }
}
