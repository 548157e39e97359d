/*
 * Pairs a camera control with an eye distance copied from its anaglyph settings at construction.
 */
using UnityEngine;

[System.Serializable]
public class AnaglyphCameraData
{
    public kCameraControl camera;
    public float          eyeDistance;
    
    public AnaglyphCameraData( kCameraControl camera )
    {
        this.camera         = camera;
        eyeDistance         = camera.anaglyphSettings.eyeDistance;
    }
}
