using System;
using UnityEngine;

/// <summary>
/// The default logic of a WindowQuiz: it reads the questions of the current language from
/// data.xml, asks up to maxQuestion of them in a shuffled order with shuffled answers, counts the
/// right and wrong answers and ends with the evaluation page. The inspector ("eye") mode browses
/// every question in data order instead.
/// The quiz is the data.xml child xmlChildIndex; each of its children is a question: attribute
/// "kerdes" the question, "valasz1".."valaszN" the answers (the ids WindowQuiz gives them),
/// "nolang_helyes" the number(s) of the correct answer(s) from 1, comma separated,
/// "magyarazat" the optional explanation and "nolang_id" the translation id.
/// </summary>
[Serializable]
[AddComponentMenu("Accessories/Windows/LogicQuiz")]
public class LogicQuiz : kAsset {
	public WindowQuiz windowQuiz;
	public int xmlChildIndex = 0;
	/// <summary>Questions asked in one round; 0 asks all of them.</summary>
	public int maxQuestion = 0;
	/// <summary>Seconds the Correct or Wrong state button shows before Next.</summary>
	public float resultTime = 1f;

	protected QuizItem[] items = new QuizItem[0];
	protected int[][] correctAnswers = new int[0][];
	protected string[] explanations = new string[0];
	protected int[] queue = new int[0];
	protected int current = 0;
	protected int scoreCorrect = 0;
	protected int scoreWrong = 0;
	protected bool inspector = false;
	protected int inspectorIndex = 0;
	protected bool answered = false;

	public virtual void Start() {
		windowQuiz.SetLogicQuizObject(gameObject);
		windowQuiz.SetDefaultLogic(true);
	}

	/// <summary>
	/// Starts a new round when the quiz window is shown.
	/// </summary>
	public virtual void OnWindowShow(object[] @params) {
		if ((object)@params[0] == windowQuiz && !inspector) DoStartQueue();
	}

	public virtual void DoStartQueue() {
		CancelInvoke();
		inspector = false;
		LoadItems();

		// Fisher-Yates over the item indices; the round takes the first maxQuestion of them.
		int[] order = new int[items.Length];
		for (int i = 0; i < order.Length; i++) order[i] = i;
		for (int i = order.Length - 1; i > 0; i--) {
			int j = UnityEngine.Random.Range(0, i + 1);
			int t = order[i]; order[i] = order[j]; order[j] = t;
		}
		int count = maxQuestion > 0 && maxQuestion < order.Length ? maxQuestion : order.Length;
		queue = new int[count];
		Array.Copy(order, queue, count);

		current = 0;
		scoreCorrect = 0;
		scoreWrong = 0;
		windowQuiz.ResetWindow();
		windowQuiz.SetQuizItems(items);
		windowQuiz.SetQuestionCount(queue.Length);
		if (queue.Length > 0) ShowQuestion(queue[current], true);
	}

	public virtual void OnQuizCorrectAnswerClicked(object[] @params) {
		DoAnswer(true);
	}

	public virtual void OnQuizWrongAnswerClicked(object[] @params) {
		DoAnswer(false);
	}

	public virtual void OnQuizNextClicked(object[] @params) {
		if (inspector || !answered) return;
		current++;
		if (current < queue.Length) {
			ShowQuestion(queue[current], true);
		} else {
			// Evaluation: the answers (and the explanation beside them) go, the footer shows the full
			// count and the score band picks the picture.
			windowQuiz.ClearAnswers();
			windowQuiz.SetScores(scoreCorrect, scoreWrong, queue.Length - 1, queue.Length, true);
			windowQuiz.SetButtonState(QuizButtonState.Evaluate);
		}
	}

	public virtual void OnEvaluateRestartClicked(object[] @params) {
		if (!inspector) DoStartQueue();
	}

	public virtual void EnableDebugLogicWindow() {
		CancelInvoke();
		inspector = true;
		LoadItems();
		windowQuiz.SetQuizItems(items);
		windowQuiz.SetQuestionCount(items.Length);
		// Browsing starts at the question on screen.
		inspectorIndex = queue.Length > current ? queue[current] : 0;
		DoShowQuestionWithoutShuffle();
	}

	public virtual void DisableDebugLogicWindow() {
		inspector = false;
	}

	public virtual void ButtonClickNext() {
		if (inspectorIndex < items.Length - 1) inspectorIndex++;
		DoShowQuestionWithoutShuffle();
	}

	public virtual void ButtonClickPrevious() {
		if (inspectorIndex > 0) inspectorIndex--;
		DoShowQuestionWithoutShuffle();
	}

	/// <summary>
	/// Shows the inspector's question again in data order (also after a language change).
	/// </summary>
	public virtual void DoShowQuestionWithoutShuffle() {
		LoadItems();
		if (inspectorIndex >= items.Length) return;
		ShowQuestion(inspectorIndex, false);
		windowQuiz.SetScores(0, 0, inspectorIndex + 1, items.Length, false);
		windowQuiz.SetCurrentQuestionNum(inspectorIndex + 1);
	}

	protected virtual void DoAnswer(bool correct) {
		if (inspector || answered) return;
		answered = true;
		if (correct) scoreCorrect++; else scoreWrong++;
		windowQuiz.SetScores(scoreCorrect, scoreWrong, current, queue.Length, false);
		windowQuiz.SetButtonState(correct ? QuizButtonState.Correct : QuizButtonState.Wrong);
		Invoke("ShowNextButton", resultTime);
	}

	public virtual void ShowNextButton() {
		windowQuiz.SetButtonState(QuizButtonState.Next);
	}

	protected virtual void ShowQuestion(int index, bool shuffle) {
		QuizItem item = items[index];
		answered = false;
		windowQuiz.SetButtonState(QuizButtonState.Waiting);
		windowQuiz.SetButtonsEnabled(true);
		windowQuiz.SetQuestion(item.question);
		windowQuiz.SetAnswers((string[])item.answers.Clone());
		for (int i = 0; i < correctAnswers[index].Length; i++) windowQuiz.SetCorrectAnswer(correctAnswers[index][i]);
		if (shuffle) windowQuiz.ShuffleAnswers(item.answers.Length * 3);
		if (explanations[index] != string.Empty || windowQuiz.HasExplanation()) windowQuiz.SetExplanation(explanations[index]);
		if (!inspector) {
			windowQuiz.SetScores(scoreCorrect, scoreWrong, current, queue.Length, false);
			windowQuiz.SetCurrentQuestionNum(current + 1);
		}
	}

	/// <summary>
	/// Reads the questions of the current language; a question without answers is skipped.
	/// </summary>
	protected virtual void LoadItems() {
		items = new QuizItem[0];
		correctAnswers = new int[0][];
		explanations = new string[0];
		if (kData.language == null || kData.language.dataXML == null || kData.language.dataXML.children.Length <= xmlChildIndex) return;

		XMLNode quiz = kData.language.dataXML.children[xmlChildIndex];
		for (int i = 0; i < quiz.children.Length; i++) {
			XMLNode node = quiz.children[i];
			QuizItem item = new QuizItem();
			item.question = node.HasAttribute("kerdes") ? node.attributes["kerdes"] : string.Empty;
			item.translationId = node.HasAttribute("nolang_id") ? node.attributes["nolang_id"] : string.Empty;
			for (int n = 1; node.HasAttribute("valasz" + n); n++)
				item.answers = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), item.answers, new string[] { node.attributes["valasz" + n] });
			if (item.answers.Length == 0) continue;

			int[] correct = new int[0];
			if (node.HasAttribute("nolang_helyes")) {
				foreach (string s in node.attributes["nolang_helyes"].Split(',')) {
					int number;
					if (int.TryParse(s.Trim(), out number) && number >= 1 && number <= item.answers.Length)
						correct = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), correct, new int[] { number - 1 });
				}
			}

			items = (QuizItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(QuizItem), items, new QuizItem[] { item });
			correctAnswers = (int[][])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int[]), correctAnswers, new int[][] { correct });
			explanations = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), explanations, new string[] { node.HasAttribute("magyarazat") ? node.attributes["magyarazat"] : string.Empty });
		}
	}
}
