/// <summary>
/// The caption of an image: a paragraph of class "lex-kep".
/// </summary>
[System.Serializable]
public class HTMLImageCaption : HTMLText {
}
