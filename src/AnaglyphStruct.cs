/// <summary>
/// A camera's stereo settings for the anaglyph view.
/// </summary>
[System.Serializable]
public class AnaglyphStruct {
	public float eyeDistance;
	public float focalPointDistance;
}
