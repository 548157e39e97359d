/*
 * Drives one material instance's color from two transforms. colorObject's local x, y and z become
 * red, green and blue, and alphaObject's local z becomes alpha. The result multiplies the color
 * read at Start and then multiplier.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class SetColorFromTransform : MonoBehaviour
{
    public  float multiplier = 1;
    public  Transform colorObject;
    public  Transform alphaObject;
    public  int matID;
    private Color thisColor;

    public virtual  void Start()
    {
        // Reads the renderer's first material as the base color, even though matID chooses which
        // slot is written.
        thisColor = renderer.material.color;
    }

    public virtual  void Update()
    {
        float r = 0f;
        float g = 0f;
        float b = 0f;
        float a = 0f;
        if (colorObject)
        {
            r = colorObject.localPosition.x;
            g = colorObject.localPosition.y;
            b = colorObject.localPosition.z;
        }
        if (alphaObject)
        {
            a = alphaObject.localPosition.z;
        }
        // A missing transform leaves its channels at 0, so a missing alphaObject gives an alpha of
        // 0.
        Color currentColor = new Color(r, g, b, a);
        renderer.materials[matID].color = thisColor * currentColor * multiplier;
    }
}
