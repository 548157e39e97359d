/// <summary>
/// Quiz button states: none, waiting, evaluate, correct, wrong, next.
/// </summary>
public enum QuizButtonState {
	None,
	Waiting,
	Evaluate,
	Correct,
	Wrong,
	Next,
}
