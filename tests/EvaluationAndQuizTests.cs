using System.Linq;
using Xunit;

public class EvaluationAndQuizTests {
	// The scores that the game sets fill the evaluation window, which shows: the counts, the
	// percent, the phrase of the score's band and the restart button.
	[Fact]
	public void TheEvaluationWindowShowsTheScoresPercentAndPhrase() {
		string output = PlayerRun.Run("frames 30\nset EvaluateWindow EvaluateScores correct 4\nset EvaluateWindow EvaluateScores wrong 1\nframes 20\nscreen\nquit\n");
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): Evaluation", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): 5", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): 4", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): 1", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): 80%", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): Very good!", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): Restart", output);
	}

	// The score bands: 100% is the top phrase, a third rounds up to 34% (the 20-39 band), none right
	// is the lowest. 100% shows the reward picture, also when it is set before the window is built, and
	// a lower score after it hides the picture again.
	[Fact]
	public void TheEvaluationPhraseFollowsTheScoreBand() {
		const string picture = "get imageLeft Image enabledValue\nget imageRight Image enabledValue\n";
		string output = PlayerRun.Run("frames 30\nset EvaluateWindow EvaluateScores correct 3\nframes 20\nscreen\n" + picture
			+ "set EvaluateWindow EvaluateScores wrong 6\nframes 10\nscreen\nset EvaluateWindow EvaluateScores correct 0\nframes 10\nscreen\n"
			+ "set EvaluateWindow EvaluateScores correct 3\nset EvaluateWindow EvaluateScores wrong 0\nframes 10\n" + picture
			+ "set EvaluateWindow EvaluateScores wrong 6\nframes 10\n" + picture + "quit\n");
		Assert.Equal(new[] { "True", "True", "True", "True", "False", "False" }, output.Split('\n').Where(l => l.StartsWith("enabledValue: ")).Select(l => l.Substring(14).Trim()).ToArray());
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): Excellent!", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): 34%", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): Keep practising.", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): 0%", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): Try again.", output);
	}

	// On OnGUI the window grows to its content when it is drawn, so the Restart button below the
	// phrase shows.
	[Fact]
	public void OnGUITheEvaluationWindowGrowsToShowItsRestartButton() {
		string output = PlayerRun.Run("frames 30\nset EvaluateWindow EvaluateScores correct 4\nset EvaluateWindow EvaluateScores wrong 1\nframes 20\nscreen\nquit\n", "--ongui");
		Assert.Contains("Label: Very good!\nButton: Restart\n", output.Replace("\r", ""));
	}

	const string Quiz = "window[QuizWindow](WindowQuiz)";
	const string OpenQuiz = "frames 30\nclick button_06(quiz)\nframes 40\n";
	// The first answer of both sample questions is the right one (nolang_helyes="1"); the answer
	// buttons keep the data order while their rows are shuffled.
	const string Right = "click " + Quiz + "/button_0\nframes 40\n";
	const string Wrong = "click " + Quiz + "/button_1\nframes 40\n";
	// The next question cross-fades in (out, a pause, in), and the quiz takes answers half a second after.
	const string Next = "click " + Quiz + "/footerStateButton\nframes 60\n";

	// The screens of a run, each from its camera line on.
	static string[] Screens(string output) {
		return output.Split("camera: ")[1..];
	}

	// The "quiz" control button opens the quiz: its title, the first question with its
	// lettered answers and the score footer (question 1 of 2, nothing right or wrong yet).
	[Fact]
	public void TheQuizButtonOpensTheQuizWithLetteredAnswersAndTheScoreFooter() {
		string output = PlayerRun.Run(OpenQuiz + "screen\nget QuizWindow WindowQuiz buttonState\nquit\n");
		Assert.Contains(Quiz + ": Quiz", output);
		Assert.Contains(Quiz + ": 1/2", output);
		Assert.Matches("What falls from clouds\\?|What covers most of the Earth\\?", output);
		foreach (string letter in new[] { "A", "B", "C" }) Assert.Contains(Quiz + ": " + letter + "\n", output);
		Assert.Contains("buttonState: Waiting", output);
	}

	// A right answer counts in the footer and shows the Correct state, then Next; Next asks the
	// second question, where a wrong answer counts as wrong. A second click on the answered
	// question counts nothing.
	[Fact]
	public void AnswersAreMarkedRightOrWrongAndCountedAndNextAsksTheNextQuestion() {
		string output = PlayerRun.Run(OpenQuiz + "click " + Quiz + "/button_0\nframes 5\nget QuizWindow WindowQuiz buttonState\nframes 40\n"
			+ "get QuizWindow WindowQuiz buttonState\nclick " + Quiz + "/button_1\nframes 5\nscreen\n" + Next + "click " + Quiz + "/button_1\nframes 5\nget QuizWindow WindowQuiz buttonState\nscreen\nquit\n");
		Assert.Contains("buttonState: Correct", output);
		Assert.Contains("buttonState: Next", output);
		Assert.Contains("buttonState: Wrong", output);
		string[] screens = Screens(output);
		Assert.Contains(Quiz + ": 1/2\n" + Quiz + ": 1\n" + Quiz + ": 0\n", screens[0]);
		Assert.Contains(Quiz + ": 2/2\n" + Quiz + ": 1\n" + Quiz + ": 1\n", screens[1]);
	}

	// After the last question the evaluation page shows the phrase of the score band and Restart,
	// and a perfect round gets the reward picture; Restart (OnEvaluateRestartClicked) starts a new
	// round from the first question with the scores cleared.
	[Fact]
	public void TheQuizEndsOnTheEvaluationPageAndRestartStartsANewRound() {
		string output = PlayerRun.Run(OpenQuiz + Right + Next + Right + Next + "screen\nget QuizWindow WindowQuiz textureEvaluation\n"
			+ "click " + Quiz + "/evaluateRestartButton\nframes 60\nscreen\n" + Right + Next + Wrong + Next + "screen\nget QuizWindow WindowQuiz textureEvaluation\nquit\n");
		string[] screens = Screens(output);
		Assert.Contains(Quiz + ": Excellent!", screens[0]);
		Assert.Contains(Quiz + ": Restart", screens[0]);
		Assert.Contains("textureEvaluation: reward", output);
		Assert.Contains(Quiz + ": 1/2\n" + Quiz + ": 0\n" + Quiz + ": 0\n", screens[1]);
		Assert.DoesNotContain(Quiz + ": Excellent!", screens[1]);
		Assert.Contains(Quiz + ": Fair.", screens[2]);
		Assert.Contains("textureEvaluation: \n", output);
	}

	// The explanation panel shows beside the quiz once the question that has one (the rain
	// question) is answered, and not on the evaluation page.
	[Fact]
	public void TheExplanationShowsOnceItsQuestionIsAnswered() {
		string output = PlayerRun.Run(OpenQuiz + Right + "screen\n" + Next + Right + "screen\n" + Next + "screen\nquit\n");
		string[] screens = Screens(output);
		const string Explanation = "window[windowQuizPanel](WindowQuizPanel): Rain is water that falls from clouds.";
		Assert.True(screens[0].Contains(Explanation) != screens[1].Contains(Explanation), output);
		Assert.DoesNotContain(Explanation, screens[2]);
	}

	// The eye browses the questions in data order (1/2 is the rain question, with its
	// explanation); the eye again leaves the browser and starts a new round.
	[Fact]
	public void TheEyeBrowsesTheQuestionsInDataOrder() {
		string output = PlayerRun.Run(OpenQuiz + "click " + Quiz + "/showQuestionsButton\nframes 30\nclick " + Quiz + "/showQuestionsNextButton\nframes 30\nscreen\n"
			+ "click " + Quiz + "/showQuestionsPreviousButton\nframes 40\nscreen\nclick " + Quiz + "/showQuestionsButton\nframes 40\nscreen\nquit\n");
		string[] screens = Screens(output);
		Assert.Contains(Quiz + ": 2/2\n" + Quiz + ": What covers most of the Earth?", screens[0]);
		Assert.Contains(Quiz + ": 1/2\n" + Quiz + ": What falls from clouds?", screens[1]);
		Assert.Contains("window[windowQuizPanel](WindowQuizPanel): Rain is water that falls from clouds.", screens[1]);
		Assert.Contains(Quiz + ": 1/2\n" + Quiz + ": 0\n" + Quiz + ": 0\n", screens[2]);
	}

	// The OnGUI path: the same quiz draws itself; wrong answers (clicked by their text) show the
	// Wrong state button and the explanation, Next goes on, the evaluation page has the phrase and
	// Restart, which starts again.
	[Fact]
	public void TheQuizWorksOnTheOnGUIPath() {
		string wrong = "click Smoke\nclick Forests\nframes 40\nscreen\n";
		string output = PlayerRun.Run("frames 30\nclick Quiz\nframes 40\nscreen\n" + wrong + "click GUI Quiz State Button Next\nframes 30\n" + wrong
			+ "click GUI Quiz State Button Next\nframes 30\nscreen\nclick Restart\nframes 30\nscreen\nquit\n", "--ongui");
		string[] screens = Screens(output);
		Assert.Contains("Label: 1/2\nLabel: 0\nLabel: 0\nButton: [GUI Quiz State Button Waiting]", screens[0]);
		Assert.Contains("Label: 1/2\nLabel: 0\nLabel: 1\nButton: [GUI Quiz State Button Next]", screens[1]);
		Assert.Contains("Label: 2/2\nLabel: 0\nLabel: 2\nButton: [GUI Quiz State Button Next]", screens[2]);
		const string Explanation = "Label: Rain is water that falls from clouds.";
		Assert.True(screens[1].Contains(Explanation) != screens[2].Contains(Explanation), output);
		Assert.Contains("Label: Try again.\nButton: Restart", screens[3]);
		Assert.Contains("Label: 1/2\nLabel: 0\nLabel: 0\nButton: [GUI Quiz State Button Waiting]", screens[4]);
	}

	// In Hebrew the answer labels show their right-to-left texts on both questions: the first
	// layout of the quiz (before the layout pass sized its rects) leaves their conversion pending.
	[Fact]
	public void InHebrewTheQuizShowsItsAnswerTexts() {
		string output = PlayerRun.Run("frames 40\nclick button_04(Settings)\nframes 30\nclick setting_Languages_he\nframes 60\nclick button_04(Settings)\n"
			+ OpenQuiz + "screen\n" + Right + Next + "screen\nquit\n");
		string[] screens = Screens(output);
		Assert.Equal(2, screens.Length);
		foreach (string answer in new[] { "\u05DD\u05D9\u05E1\u05D5\u05E0\u05D9\u05D9\u05E7\u05D5\u05D0", "\u05EA\u05D5\u05D9\u05E8\u05D1\u05D3\u05DE", "\u05EA\u05D5\u05E8\u05E2\u05D9",
			"\u05DD\u05E9\u05D2", "\u05DC\u05D5\u05D7", "\u05DF\u05E9\u05E2" })
			Assert.Contains(Quiz + ": " + answer + "\n", output);
	}
}
