/*
 * Tints the renderer's material instances each frame by blending from the color each had at Start
 * toward a per-slot target color. The blend weight is the state field, or, when useDummy is set,
 * where dummyObject's local position falls between dummyLimits on the chosen axis. Refresh fills
 * materials from the shared materials, and that array's length bounds both loops. It also pushes
 * toggleAll and globalColor into every slot, but only when they have changed since the last
 * Refresh.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class Dummymator : MonoBehaviour
{
    public  Material[] materials;
    /// <summary>
    /// isUsed, targetColors and tempColors are indexed by material slot, in the same order as
    /// materials.
    /// </summary>
    public  bool[] isUsed = new bool[50];
    public  Color[] targetColors = new Color[50];
    public  float state;
    public  bool useDummy;
    public  Transform dummyObject;
    public  DummyAxis dummyUsedAxis = DummyAxis.y;
    public  Vector2 dummyLimits = new Vector2(0, 1);
    public  bool toggleAll = false;
    public  Color globalColor;
    private bool tempToggleAll;
    private  Color tempGlobalColor;
    public  int axisIndex = 0;
    public  int modeIndex = 0;
    private Color[] tempColors = new Color[50];

    /// <summary>
    /// Records each instance's starting color as the 0 end of the blend.
    /// </summary>
    public virtual  void Start()
    {
        for (int i = 0; i < materials.Length; i++)
            tempColors[i] = renderer.materials[i].color;
    }

    public virtual  void Update()
    {
        for (int i = 0; i < materials.Length; i++)
        {
            if (isUsed[i])
            {
                if (useDummy)
                {
                    float value = 0;
                    
                    // Worked example: with dummyLimits (2, 6) and a local y of 3, the position is
                    // clamped to 3, shifted to 1 and divided by 4, giving 0.25. A y of 8 clamps to
                    // 6 and gives 1.
                    if (dummyUsedAxis == DummyAxis.x)
                        value = Mathf.Abs(Mathf.Clamp(dummyObject.localPosition.x, dummyLimits.x, dummyLimits.y) - dummyLimits.x) / Mathf.Abs(dummyLimits.x - dummyLimits.y);
                    else if (dummyUsedAxis == DummyAxis.y)
                        value = Mathf.Abs(Mathf.Clamp(dummyObject.localPosition.y, dummyLimits.x, dummyLimits.y) - dummyLimits.x) / Mathf.Abs(dummyLimits.x - dummyLimits.y);
                    else if (dummyUsedAxis == DummyAxis.z)
                        value = Mathf.Abs(Mathf.Clamp(dummyObject.localPosition.z, dummyLimits.x, dummyLimits.y) - dummyLimits.x) / Mathf.Abs(dummyLimits.x - dummyLimits.y);

                    renderer.materials[i].color = Color.Lerp(tempColors[i], targetColors[i], value);
                }
                else
                    renderer.materials[i].color = Color.Lerp(tempColors[i], targetColors[i], state);
            }
        }
    }

    public virtual  void Refresh()
    {
        materials = renderer.sharedMaterials;
        if (tempToggleAll != toggleAll)
        {
            tempToggleAll = toggleAll;
            int num1 = 0;
            bool[] flagArray1 = isUsed;
            for (int index = flagArray1.Length; num1 < index; ++num1)
                flagArray1[num1] = toggleAll;
        }
        // tempToggleAll and tempGlobalColor hold the last values that were applied. Because of
        // this, per-slot edits made in between survive until the global value changes again.
        if (tempGlobalColor != globalColor)
        {
            tempGlobalColor = globalColor;
            int num2 = 0;
            Color[] colorArray = targetColors;
            for (int index = colorArray.Length; num2 < index; ++num2)
                colorArray[num2] = globalColor;
        }
    }
}
