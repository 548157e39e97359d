using UnityEngine;

// The start scene's evaluation window and quiz.
public static partial class StartScene {
	static void AddEvaluationAndQuiz() {
		// The evaluation window starts hidden; the game that scores (here EvaluateScores, set in the
		// inspector) fills it and shows it.
		var evaluateObject = new GameObject("EvaluateWindow");
		var evaluate = evaluateObject.AddComponent<WindowEvaluate>();
		evaluate.enabled = false;
		var reward = new Texture2D(4, 2) { name = "reward" };
		evaluate.imagesExcellent = new[] { reward };
		evaluate.imagesRight = new[] { reward };
		evaluateObject.AddComponent<EvaluateScores>().window = evaluate;

		// The quiz: the "quiz" control button opens its window, and the default logic asks the
		// questions of data.xml's third child (<quiz>).
		var quizObject = new GameObject("QuizWindow");
		var quiz = quizObject.AddComponent<WindowQuiz>();
		// The inspector values that the editor gave the component when it was added (its Reset): the
		// quiz frame with the score footer.
		quiz.Reset();
		quiz.enabled = false;
		quiz.imagesExcellent = new[] { reward };
		quiz.imagesRight = new[] { reward };
		var logic = new GameObject("QuizLogic").AddComponent<LogicQuiz>();
		logic.windowQuiz = quiz;
		logic.xmlChildIndex = 2;
		var openQuiz = new GameObject("OpenQuiz").AddComponent<TemplateEventWindow>();
		openQuiz.id = "open quiz";
		openQuiz.actions = new[] { new TemplateEventActionData(TemplateEventActionType.Button, "quiz") };
		openQuiz.windowObject = quizObject;
		openQuiz.window = quiz;
		openQuiz.visible = new TemplateEventWindowSettingsVisible { setVariable = true, value = true };
	}
}

// The scoring game beside the evaluation window: scores set in the inspector go to the window,
// which then shows.
public class EvaluateScores : MonoBehaviour {
	public WindowEvaluate window;
	public int correct;
	public int wrong;

	void OnValidate() {
		window.SetScores(correct, wrong, correct + wrong, correct + wrong);
		window.enabled = true;
	}
}
