/// <summary>
/// An h1..h6 heading; level is the number in its tag.
/// </summary>
[System.Serializable]
public class HTMLHeading : HTMLBlock {
	public string text = string.Empty;
	public int level = 1;
}
