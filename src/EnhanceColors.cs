/*
 * Each frame, and in edit mode too, publishes a tint, a contrast amount and a saturation offset as
 * global shader values, each scaled by globalStrength. OnDisable writes neutral values so the
 * effect switches off.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
[ExecuteInEditMode]
public class EnhanceColors : MonoBehaviour
{
    [RangeAttribute(0.0f, 1.0f)]
    [SpaceAttribute(10)]
    public  float globalStrength = 1.0f;
    [SpaceAttribute(10)]
    public  Color32 tintColor = Color.grey;
    [RangeAttribute(0.0f, 1.0f)]
    public  float enhanceContrast;
    [RangeAttribute(0.0f, 2.0f)]
    public  float saturation = 1.0f;

    public virtual  void Update()
    {
        Shader.SetGlobalColor("_EnhanceColor", FixColor(tintColor));
        Shader.SetGlobalFloat("_EnhanceContrast", enhanceContrast * globalStrength);
        // Subtracting 1 makes a saturation of 1 send 0, meaning no change. A saturation of 2 at
        // full strength sends 1.
        Shader.SetGlobalFloat("_EnhanceSaturation", (saturation - 1.0f) * globalStrength);
    }

    /// <summary>
    /// Fades the tint toward grey by its alpha times globalStrength, then maps each channel as 1 -
    /// 2c. Grey comes out near 0, black as 1 and white as -1.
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
        // Black and zeros match what grey, full saturation and no contrast would send, so shaders
        // see no effect.
        Shader.SetGlobalColor("_EnhanceColor", Color.black);
        Shader.SetGlobalFloat("_EnhanceContrast", 0);
        Shader.SetGlobalFloat("_EnhanceSaturation", 0);
    }
}
