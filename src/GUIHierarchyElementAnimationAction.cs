/// <summary>
/// What an element's animation clip does to its GameObject. None, the default, is for clips that
/// were given no action: they leave the object as it is.
/// </summary>
public enum GUIHierarchyElementAnimationAction {
	None,
	GameObjectActive,
	GameObjectInactive
}
