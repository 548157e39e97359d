/// <summary>
/// A quiz question with its answers and the id of its translation.
/// </summary>
[System.Serializable]
public class QuizItem {
	public string question = string.Empty;
	public string[] answers = new string[0];
	public string translationId = string.Empty;
}
