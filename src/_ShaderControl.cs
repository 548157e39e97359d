/*
 * Sets the global maximum shader LOD from maxShaderLOD and binds the optional specular and fresnel
 * ramp textures as global shader textures at Awake. Update writes the LOD again whenever the
 * global value differs from the field.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class _ShaderControl : MonoBehaviour
{
    public  int maxShaderLOD = 200;
    public  Texture2D specularRamp;
    public  Texture2D fresnelRamp;
    private  int ms;
    private  int fps;
    private  int step;

    public virtual  void Awake()
    {
        Shader.globalMaximumLOD = maxShaderLOD;
        if (specularRamp) Shader.SetGlobalTexture("_SpecularRamp", specularRamp);
        if (fresnelRamp) Shader.SetGlobalTexture("_FresnelRamp", fresnelRamp);
    }

    public virtual  void Update()
    {
        // This catches edits to maxShaderLOD at runtime and changes made to the global LOD
        // elsewhere.
        if (Shader.globalMaximumLOD != maxShaderLOD) Shader.globalMaximumLOD = maxShaderLOD;
    }
}
