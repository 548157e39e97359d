/// <summary>
/// Quiz window evaluation phase: none, quiz, or evaluate.
/// </summary>
public enum WindowQuizBaseEvaluationState {
	None,
	Quiz,
	Evaluate,
}
