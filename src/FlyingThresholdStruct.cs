/// <summary>
/// Limits of a camera's flight (kCameraControl.flyingThreshold). No file reads a field of it yet.
/// </summary>
[System.Serializable]
public class FlyingThresholdStruct {
}
