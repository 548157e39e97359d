/*
 * Publishes warpTransform's local position as the global shader vector _WarpPoint, with w set to
 * 1.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class ShaderWarpPoint : MonoBehaviour
{
    public  Transform warpTransform;

    public virtual  void Update()
    {
        UpdateWarp();
    }

    /// <summary>
    /// Also runs while gizmos are drawn, so the scene view keeps the value current outside play
    /// mode.
    /// </summary>
    public virtual  void OnDrawGizmos()
    {
        UpdateWarp();
    }

    public virtual  void UpdateWarp()
    {
        if (warpTransform)
        {
            Vector3 vector3 = warpTransform.localPosition;
            Shader.SetGlobalVector("_WarpPoint", new Vector4(vector3.x, vector3.y, vector3.z, 1));
        }
    }
}
