/*
 * Publishes separate dark and bright tint colors as global shader values every frame, in edit mode
 * as well. Each color is remapped the same way and scaled by globalStrength. OnDisable resets both
 * to black.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
[ExecuteInEditMode]
public class EnhanceColorsHighlightsAndShadows : MonoBehaviour
{
    [RangeAttribute(0.0f, 1.0f)]
    public  float globalStrength = 1.0f;
    [SpaceAttribute(10)]
    public  Color32 tintColorDark = Color.grey;
    public  Color32 tintColorBright = Color.grey;

    public virtual  void Update()
    {
        Shader.SetGlobalColor("_EnhanceColorDark", FixColor(tintColorDark));
        Shader.SetGlobalColor("_EnhanceColorBright", FixColor(tintColorBright));
    }

    /// <summary>
    /// Blends toward grey by alpha times globalStrength, then maps each channel to 1 - 2c, so grey
    /// gives roughly 0.
    /// </summary>
    public virtual Color FixColor(Color c)
    {
        c = Color32.Lerp(Color.grey, c, c.a * globalStrength);
        c.r = 1 - (c.r * 2);
        c.g = 1 - (c.g * 2);
        c.b = 1 - (c.b * 2);
        c.a = 1.0f;
        return c;
    }

    public virtual  void OnDisable()
    {
        Shader.SetGlobalColor("_EnhanceColorDark", Color.black);
        Shader.SetGlobalColor("_EnhanceColorBright", Color.black);
    }
}
