/// <summary>
/// Targets of a visibility change: GameObject, renderer, 2D text, 3D text.
/// </summary>
public enum TemplateEventSetVisibilityType {
	GameObject,
	Renderer,
	Text2D,
	Text3D,
}
