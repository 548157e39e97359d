/// <summary>
/// Groups serializable render settings: a light shadow mode, a water mode, a camera rendering path,
/// and an Android quality level with a lowFPS value defaulting to -1.
/// </summary>
[System.Serializable()]
public class PerfomanceLightSettings {
    
    public UnityEngine.LightShadows shadows;
}
[System.Serializable()]
public class PerfomanceWaterSettings {
    
    public Water.WaterMode waterMode;
}
[System.Serializable()]
public class PerfomanceCameraSettings {
    
    public UnityEngine.RenderingPath renderingPath;
}
[System.Serializable()]
public class AndroidPerformanceSettings {
    
    public UnityEngine.QualityLevel level = UnityEngine.QualityLevel.Fast;
    
    public float lowFPS = -1f;
}
