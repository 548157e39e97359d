/// <summary>
/// One block of an info page parsed by kHTML: an HTMLHeading, HTMLText, HTMLImageCaption or HTMLImage.
/// </summary>
[System.Serializable]
public class HTMLBlock {
}
