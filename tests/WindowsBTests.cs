using Xunit;

public class WindowsBTests {
	// Job 6: the scores that the game sets fill the evaluation window, which shows: the counts, the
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
	// is the lowest.
	[Fact]
	public void TheEvaluationPhraseFollowsTheScoreBand() {
		string output = PlayerRun.Run("frames 30\nset EvaluateWindow EvaluateScores correct 3\nframes 20\nscreen\n"
			+ "set EvaluateWindow EvaluateScores wrong 6\nframes 10\nscreen\nset EvaluateWindow EvaluateScores correct 0\nframes 10\nscreen\nquit\n");
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): Excellent!", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): 34%", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): Keep practising.", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): 0%", output);
		Assert.Contains("window[EvaluateWindow](WindowEvaluate): Try again.", output);
	}
}
