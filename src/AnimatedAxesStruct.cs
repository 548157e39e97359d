/// <summary>
/// The orbit axes that follow an animated target (kCameraOrbit.animatedAxes). No file reads a
/// field of it yet.
/// </summary>
[System.Serializable]
public class AnimatedAxesStruct {
}
