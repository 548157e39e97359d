/// <summary>
/// Kind of an asset bundle: with the id it keys AssetBundleManager's containers. No file names a
/// value yet.
/// </summary>
public enum AssetBundleType {
}
