/// <summary>
/// File type enum whose only member is Texture.
/// </summary>
public enum FileType {
	Texture
}
