/*
 * Draws a quiz window with IMGUI: a question, lettered answer rows and a footer with the question
 * counter, the correct and wrong scores and a state button, plus an evaluation view with a
 * score-based message and a restart button. A separate logic object feeds it through SetQuestion,
 * SetAnswers, SetCorrectAnswer, SetScores and SetButtonState, and hears about clicks through
 * custom events or SendMessage calls. Display strings are kept beside raw strings; for
 * right-to-left languages the display copies are rebuilt at draw time once the questionUpdated,
 * answersUpdated or textsUpdated flags are cleared, and the window height is recomputed while
 * drawing. Most setters also forward their data to an optional GUIHierarchyWindowQuiz, and a
 * lazily created WindowQuizPanel shows an explanation beside the correct answer after a click or
 * in inspector mode.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


[AddComponentMenu("Accessories/Windows/WindowQuiz")]
[Serializable]
public class WindowQuiz:kWindow
{
    /// <summary>
    /// Key under "windows/" in the service language JSON that GetWindowTitle reads the title from.
    /// </summary>
    public string windowDataType = "quiz";
    /// <summary>
    /// Pool for a random evaluation picture when the score is exactly 100 percent; an empty pool
    /// gives no picture.
    /// </summary>
    public Texture2D[] imagesExcellent = new Texture2D[0];
    /// <summary>
    /// Pool for a random evaluation picture when the score is from 80 to 99 percent.
    /// </summary>
    public Texture2D[] imagesRight = new Texture2D[0];
    /// <summary>
    /// Chooses between the evaluation view and the question view in Content, and which footer
    /// texture is drawn.
    /// </summary>
    protected QuizButtonState buttonState = QuizButtonState.None;
    protected bool buttonsEnabled = true;
    /// <summary>
    /// Displayed question text; in right-to-left mode ContentQuiz replaces it with a converted copy
    /// of rawQuestion wrapped to the current width.
    /// </summary>
    protected string question = string.Empty;
    protected string rawQuestion = string.Empty;
    /// <summary>
    /// answers, rawAnswers and answersIds are parallel arrays: the same index always names the same
    /// answer, and ShuffleAnswers swaps all three together.
    /// </summary>
    protected string[] answers = new string[0];
    protected string[] rawAnswers = new string[0];
    protected string[] answersIds = new string[0];
    /// <summary>
    /// Mirrors the first entry of correctAnswers, or -1 when no correct answer is set.
    /// </summary>
    protected int correctAnswer = - 1;
    protected int[] correctAnswers = new int[0];
    /// <summary>
    /// Index of the answer the user clicked, -1 until a click; a value of 0 or more turns off the
    /// answer buttons and switches on the right/wrong styling.
    /// </summary>
    protected int clickedAnswer = - 1;
    /// <summary>
    /// Zero-based; the footer and the hierarchy window show it plus one outside inspector mode.
    /// </summary>
    protected int currentQuestion = 0;
    protected int maxQuestion = 0;
    protected int scoreCorrect = 0;
    protected int scoreWrong = 0;
    /// <summary>
    /// These four flags mean "already up to date"; setting one to false makes the next Update or
    /// draw pass rebuild the matching text or height.
    /// </summary>
    protected bool textsUpdated = false;
    protected bool answersUpdated = false;
    protected bool questionUpdated = false;
    protected bool heightUpdated = false;
    protected bool texturesVisible = true;
    protected Texture2D textureEvaluation;
    protected Texture2D textureCorrect;
    protected Texture2D textureNext;
    protected Texture2D textureWaiting;
    protected Texture2D textureWrong;
    protected Texture2D textureRestart;
    /// <summary>
    /// Evaluation texts by id, converted for right-to-left display; rawTexts keeps the unconverted
    /// strings for speech.
    /// </summary>
    protected Dictionary<string , string> texts = new Dictionary<string , string>();
    protected Dictionary<string , string> rawTexts = new Dictionary<string , string>();
    protected QuizItem[] quizItems = new QuizItem[0];
    protected QuizItem[] boardGameQuizItems = new QuizItem[0];
    protected bool readContent = false;
    protected string lastSpeechText = string.Empty;
    protected Vector2 restartButtonSize = default(Vector2);
    protected Texture2D eyeEnabledTexture;
    protected Texture2D eyeDisabledTexture;
    protected GUIHierarchyWindowQuiz guiHierarchyWindowQuiz;
    protected WindowQuizPanel windowQuizPanel;
    protected bool windowQuizPanelShown = false;
    /// <summary>
    /// Y of the correct answer's row inside the content area, recorded while drawing so Update can
    /// line the explanation panel up with it.
    /// </summary>
    protected float correctButtonY = 0;
    /// <summary>
    /// Extra vertical gap for the explanation panel, multiplied by kGlobals.skinSize.
    /// </summary>
    protected int quizPanelYOffset = 5;
    protected bool panelVisible = false;
    /// <summary>
    /// Compared with lastIsInspectorWindow in Update so that the logic object is told only once per
    /// switch.
    /// </summary>
    protected bool isInspectorWindow;
    protected bool lastIsInspectorWindow;
    protected bool isDefaultLogic;
    protected GameObject logicQuizObject;
    /// <summary>
    /// questionCount and currentQuestionNum drive the inspector back and forward buttons;
    /// currentQuestionNum counts from 1.
    /// </summary>
    protected int questionCount;
    protected int currentQuestionNum;
	public override void Awake()
	{
        base.Awake();
	}
	public override void Update()
	{
        base.Update();

        // The explanation panel belongs on screen once an answer is clicked and a correct answer
        // is known, or at any time in inspector mode.
        panelVisible = clickedAnswer > -1 && correctAnswer > -1 || isInspectorWindow;
        
        if(windowQuizPanel != null)
        {
            // Position is only computed for the OnGUI path; visibility below is handled either
            // way.
            if(panelVisible && k.service.UsingOnGUI())
            {
                bool displayLeft = false;

                // Right-to-left layouts try the left side first and fall back to the right when
                // the panel would start at or before Screen.width - kScreen.rect.width.
                if(k.data.IsRightToLeft()) {
                    if(windowRect.x - windowQuizPanel.width <= Screen.width - kScreen.rect.width)
                        displayLeft = false;
                    else
                        displayLeft = true;
                }else{
                    // Left-to-right layouts put the panel to the right when it fits, e.g. x 100,
                    // window width 275 and panel width 200 end at 575, which is under a screen
                    // width of 1024, so the panel goes to x 375.
                    if(windowRect.x + windowRect.width + windowQuizPanel.width < kScreen.rect.width)
                        displayLeft = false;
                    else
                        displayLeft = true;
                }
				// The panel top is aligned with the correct answer's row: window top, plus header
				// height, plus that row's Y, plus the scaled offset.
				Vector2 finalPosition = new Vector2(0,windowRect.y + headerRect.height + correctButtonY + quizPanelYOffset * kGlobals.skinSize);

				if(displayLeft)
					finalPosition.x = windowRect.x - windowQuizPanel.width;
				else
					finalPosition.x = windowRect.x + windowRect.width;
                windowQuizPanel.SetPosition( (int)finalPosition.x, (int)finalPosition.y, displayLeft );
            }

            // Show and Hide are only called on a change of state, tracked in windowQuizPanelShown,
            // rather than once per frame.
            if(panelVisible && windowQuizPanel.HasExplanation()) {
                if(!windowQuizPanelShown) {
                    windowQuizPanel.Show();
                    windowQuizPanelShown = true;
                }
            } else {
                if(windowQuizPanelShown) {
                    windowQuizPanel.Hide();
                    windowQuizPanelShown = false;
                }
            }
        }

        // Reloads the title and the evaluation texts, then hands the raw evaluation text for the
        // current score to text-to-speech; GetRawEvaluationText needs the rawTexts filled by
        // GetWindowTexts just before.
        if(!textsUpdated)
        {
            GetWindowTitle();
            GetWindowTexts();
            k.textToSpeech.GetSpeechByType( GetRawEvaluationText( GetScorePercent( scoreCorrect, scoreWrong ) ) , "WindowQuiz" );
            textsUpdated = true;
        }

        // Reacts to a toggle of inspector mode, from the eye button or SetInspectorWindow, by
        // switching the logic object's debug window.
        if (isInspectorWindow != lastIsInspectorWindow)
        {
            if (isInspectorWindow)
            {
                logicQuizObject.SendMessage("EnableDebugLogicWindow", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                logicQuizObject.SendMessage("DisableDebugLogicWindow", SendMessageOptions.DontRequireReceiver);
            }

            // When the inspector is shown, the current question is kept
            if (!isInspectorWindow)
            {
                // Leaving inspector mode makes the logic object start its queue again.
                logicQuizObject.SendMessage("DoStartQueue", SendMessageOptions.DontRequireReceiver);
            }

            lastIsInspectorWindow = isInspectorWindow;
        }
	}
	/// <summary>
	/// Default size and window settings for a newly added component; the window cannot be closed.
	/// </summary>
	public virtual void Reset ()
	{
        width = 275;
        height = 314;
        iconType = WindowIconType.Quiz;
        titleAlign = WindowTitleAlign.Center;
		windowType = WindowType.Quiz;
        closable = false;
	}
	public override void Initialize ()
	{
        // Button textures are loaded only while initialized is still false, so repeated calls do
        // not reload them.
        if(!initialized)
            LoadButtonTextures();
		base.Initialize ();
	}
	/// <summary>
	/// Clears question, answers, correct answers and scores, and sets the button state to None; the
	/// cleared flags make the next frames reload texts and rebuild layout.
	/// </summary>
	public virtual void ResetWindow ()
	{
        ClearQuestion();
        ClearAnswers();
        ResetCorrectAnswer();
        ResetScores();
        SetButtonState( QuizButtonState.None );
        
        heightUpdated = false;
        textsUpdated = false;
        questionUpdated = false;
        answersUpdated = false;
	}
	public override void SetSize (int newWidth, int newHeight)
	{
        // A width change invalidates right-to-left wrapping, which depends on the width, so texts,
        // question, answers and height are all marked stale before the base resize.
        if( lastWidth != newWidth )
        {
            UpdateTexts();
            UpdateQuestion();
            UpdateAnswers();
            UpdateHeight();
        }

        base.SetSize( newWidth , newHeight );
	}
	/// <summary>
	/// Only clears the flag; the resize itself happens in ContentQuiz or ContentEvaluate on the
	/// next draw.
	/// </summary>
	public virtual void UpdateHeight ()
	{
        heightUpdated = false;
	}
	public virtual void UpdateTexts ()
	{
        textsUpdated = false;
	}
	public virtual void ClearQuestion ()
	{
        question = string.Empty;
        rawQuestion = string.Empty;

        if(guiHierarchyWindowQuiz != null) {
            guiHierarchyWindowQuiz.ClearQuestion();
        }
	}

	/// <summary>
	/// Finds the quiz item whose question equals rawQuestion and whose answers match rawAnswers
	/// once both lists are sorted with kUtils.QuickSortString, so answer order after a shuffle does
	/// not matter. The loop does not stop at a match, so the last matching item wins; with no match
	/// the result is an empty string.
	/// </summary>
	public virtual string GetQuestionTranslationId ()
	{
        int i = 0;
        int j = 0;
        string translationId = string.Empty;
        string[] _answers = new string[0];
        string[] answers2 = new string[0];

        // Copies rawAnswers one element at a time into a new array before it is sorted for the
        // comparison.
        for(j = 0; j < rawAnswers.Length; j++)
            _answers = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), _answers, new string[] {rawAnswers[j]});

        for(i = 0; i < quizItems.Length; i++)
        {
            answers2 = new string[0];
            
            for(j = 0; j < quizItems[i].answers.Length; j++)
                answers2 = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), answers2, new string[] {quizItems[i].answers[j]});
                
            if(quizItems[i].question == rawQuestion && Boo.Lang.Runtime.RuntimeServices.op_Equality( kUtils.QuickSortString( answers2 ) , kUtils.QuickSortString( _answers ) ))
                translationId = quizItems[i].translationId;
        }

        return translationId;
	}

    public virtual string GetQuestion ()
    {
        return question;
    }
    public virtual string GetRawQuestion ()
    {
        return rawQuestion;
    }
    /// <summary>
    /// Stores the same text as both display and raw question, then flags it so the next Content
    /// pass reads the question and answers aloud.
    /// </summary>
    public virtual void SetQuestion (string s)
    {
        ClearQuestion();
        question = s;
        rawQuestion = s;

        UpdateQuestion();
        readContent = true;


        // An empty question is not pushed to the hierarchy window, which was already cleared by
        // ClearQuestion.
        if(guiHierarchyWindowQuiz != null && s != string.Empty) {
            guiHierarchyWindowQuiz.SetQuestion(s);
        }

    }
	public virtual void UpdateQuestion ()
	{
        // In right-to-left mode the display question has to be rebuilt from rawQuestion at draw
        // time, so the flag is cleared; otherwise the text is used as given and only the height is
        // recomputed.
        if(k.data.IsRightToLeft())
            questionUpdated = false;
        else
        {
            UpdateHeight();
            questionUpdated = true;
        }
	}
	/// <summary>
	/// Also forgets the clicked and correct answers, so SetCorrectAnswer must be called again after
	/// new answers are set.
	/// </summary>
	public virtual void ClearAnswers ()
	{
        answers = new string[0];
        rawAnswers = new string[0];
        answersIds = new string[0];
        clickedAnswer = - 1;
        correctAnswer = - 1;
        correctAnswers = new int[0];

        UpdateHeight();

        if(guiHierarchyWindowQuiz != null)
            guiHierarchyWindowQuiz.ClearAnswers();
	}
	public virtual string[] GetAnswers ()
	{
        return answers;
    }
	public virtual string[] GetRawAnswers ()
	{
        return rawAnswers;
    }
	public virtual string[] GetAnswersIds ()
	{
        return answersIds;
    }
	/// <summary>
	/// answers keeps the caller's array itself while rawAnswers gets a copy; ids are numbered from
	/// 1 in the given order, e.g. three answers get "valasz1", "valasz2" and "valasz3".
	/// </summary>
	public virtual void SetAnswers (string[] s)
	{
        int i = 0;
        
        ClearAnswers();
        answers = s;
        rawAnswers = (string[])s.Clone();
        answersIds = new string[0];
        
        for(i = 0; i < answers.Length; i++)
            answersIds = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), answersIds, new string[] {"valasz" + (i + 1)});

        UpdateAnswers();

        if(guiHierarchyWindowQuiz != null)
            guiHierarchyWindowQuiz.SetAnswers( s );
	}
	/// <summary>
	/// The first call creates the panel as a disabled, draggable child object with the window's
	/// width; later calls only replace its text. HasExplanation is true from then on.
	/// </summary>
	public virtual void SetExplanation (string explanation)
	{
        if(windowQuizPanel == null) {
			windowQuizPanel = new GameObject("windowQuizPanel").AddComponent<WindowQuizPanel>();
			windowQuizPanel.transform.parent = this.transform;
            windowQuizPanel.enabled = false;

			windowQuizPanel.draggable = true;
			windowQuizPanel.SetWidth(width);

			windowQuizPanel.Initialize();
	    }
        windowQuizPanel.SetExplanation(explanation, isInspectorWindow);

		if (guiHierarchyWindowQuiz)
			guiHierarchyWindowQuiz.SetWindowQuizPanel (windowQuizPanel);
	}
	/// <summary>
	/// Empty strings and strings already in rawAnswers are not added; the id uses the new count, so
	/// a third answer gets "valasz3". The update and the hierarchy call still happen when nothing
	/// was added.
	/// </summary>
	public virtual void AddAnswer (string s)
	{
        if( !kUtils.StringEmpty( s ) && !kUtils.IsStringInArray( s , rawAnswers, true) )
        {
            answers = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), answers, new string[] {s});
            rawAnswers = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), rawAnswers, new string[] {s});
            answersIds = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), answersIds, new string[] {"valasz" + answers.Length});
        }

        UpdateAnswers();

        if(guiHierarchyWindowQuiz != null)
            guiHierarchyWindowQuiz.AddAnswer( s );
	}
	public virtual void UpdateAnswers ()
	{
        // Same rule as UpdateQuestion: right-to-left answers are rebuilt and wrapped at draw time.
        if(kService.data.IsRightToLeft())
            answersUpdated = false;
        else
        {
            UpdateHeight();
            answersUpdated = true;
        }
	}
	/// <summary>
	/// Makes count random swap attempts; a pair that draws the same index is skipped, so fewer
	/// swaps may happen. Only the OnGUI path shuffles.
	/// </summary>
	public virtual void ShuffleAnswers (int count)
	{
        int i = 0;
        int j = 0;
        string tempTextAnswer = string.Empty;
        int i1 = 0;
        int j1 = 0;
        
        if(k.service.UsingOnGUI())
            for(i1 = 0; i1 < count; i1++)
            {
                i = UnityEngine.Random.Range( 0 , rawAnswers.Length );
                j = UnityEngine.Random.Range( 0 , rawAnswers.Length );
                
                if(i != j)
                {
                    tempTextAnswer = answers[i];
                    answers[i] = answers[j];
                    answers[j] = tempTextAnswer;
                    
                    tempTextAnswer = rawAnswers[i];
                    rawAnswers[i] = rawAnswers[j];
                    rawAnswers[j] = tempTextAnswer;
                    
                    tempTextAnswer = answersIds[i];
                    answersIds[i] = answersIds[j];
                    answersIds[j] = tempTextAnswer;

                    // Correct indices must follow their answers: if only one of the two swapped
                    // slots was correct, its index moves to the other slot, e.g. correctAnswers
                    // {2} with a swap of 2 and 0 becomes {0}. When both or neither are correct
                    // nothing has to change.
                    if( IsIntInArray( i , correctAnswers ) && !IsIntInArray( j , correctAnswers ) )
                    {
                        for(j1 = 0; j1 < correctAnswers.Length; j1++)
                            if( correctAnswers[j1] == i )
                                correctAnswers[j1] = j;
                    }
                    else if( !IsIntInArray( i , correctAnswers ) && IsIntInArray( j , correctAnswers ) )
                    {
                        for(j1 = 0; j1 < correctAnswers.Length; j1++)
                            if( correctAnswers[j1] == j )
                                correctAnswers[j1] = i;
                    }

                    // Keeps correctAnswer equal to the first correct index after the remapping.
                    if( correctAnswers.Length > 0 )
                        correctAnswer = correctAnswers[0];
                }
            }
    }

    /// <summary>
    /// Returns null in this class; it is virtual so a derived window can return an id.
    /// </summary>
    public virtual string GetCurrentQuizItemTranslationId() {
        return null;
    }

	/// <summary>
	/// Builds "question answer . answer . " from the raw texts and speaks it only when it differs
	/// from the last spoken text, so redraws do not repeat the speech. Hide, Show and OnDisable
	/// clear lastSpeechText so the same content is read again later.
	/// </summary>
	public virtual void ReadContent ()
	{
        int i = 0;
        string s = rawQuestion + " ";
        
        for(i = 0; i < rawAnswers.Length; i++)
            s += rawAnswers[i] + " . ";
        
        
        if(lastSpeechText != s)
        {
            if( s != null && s.Trim() != string.Empty )
                k.textToSpeech.GetSpeechByType( s , "WindowQuiz" );
            
            lastSpeechText = s;
        }
	}
	public virtual int GetAnswersCount ()
	{
        return rawAnswers.Length;
    }
	public virtual void ResetCorrectAnswer ()
	{
        correctAnswer = - 1;
        correctAnswers = new int[0];
    }
	/// <summary>
	/// Appends to correctAnswers, so several correct answers can be set, and the same index twice
	/// gives a duplicate entry. Resetting clickedAnswer reopens the answer buttons.
	/// </summary>
	public virtual void SetCorrectAnswer (int index)
	{
        correctAnswers = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), correctAnswers, new int[] {index});

        if( correctAnswers.Length > 0 )
            correctAnswer = correctAnswers[0];

        clickedAnswer = -1;

        if(guiHierarchyWindowQuiz != null)
            guiHierarchyWindowQuiz.SetCorrectAnswer( index );
	}
	public virtual int[] GetCorrectAnswers ()
	{
        return correctAnswers;
    }
	public virtual bool HasCorrectAnswer ()
	{
        return correctAnswers.Length > 0;
    }
	public virtual int GetClickedAnswer ()
	{
        return clickedAnswer;
    }
	public virtual bool HasClickedAnswer ()
	{
        return clickedAnswer > -1;
    }
	/// <summary>
	/// Same as the full overload with the score pictures turned on.
	/// </summary>
	public virtual void SetScores (int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion)
	{
        SetScores( _scoreCorrect , _scoreWrong , _currentQuestion , _maxQuestion , true );
	}
	/// <summary>
	/// Clears the evaluation picture first, then picks one only for high scores: 100 percent takes
	/// imagesExcellent and 80 to 99 takes imagesRight, e.g. 4 right and 1 wrong is 80 percent. The
	/// hierarchy window gets the question number plus one.
	/// </summary>
	public virtual void SetScores (int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion, bool showTextures)
	{
        scoreCorrect = _scoreCorrect;
        scoreWrong = _scoreWrong;
        currentQuestion = _currentQuestion;
        maxQuestion = _maxQuestion;

        SetTextures(null);
        SetTexturesVisible(false);
        
        if(showTextures)
        {
            Texture2D texture = null;
            int scorePercent = 0;
            
            scorePercent = GetScorePercent( scoreCorrect , scoreWrong );
            
            if(scorePercent == 100)
            {
                texture = GetRandomTexture( imagesExcellent );
                SetTextures(texture);
                SetTexturesVisible(true);
            }
            else if(scorePercent >= 80)
            {
                texture = GetRandomTexture( imagesRight );
                SetTextures(texture);
                SetTexturesVisible(true);
            }
        }
        
        if(guiHierarchyWindowQuiz != null)
            guiHierarchyWindowQuiz.SetScores( _scoreCorrect , _scoreWrong , _currentQuestion + 1 , _maxQuestion , showTextures );
    }
	public virtual void ResetScores ()
	{
        // Sets everything to zero; with no answers the score is 0 percent, so no picture is
        // chosen.
        SetScores( 0 , 0 , 0 , 0 );

        if(guiHierarchyWindowQuiz != null)
            guiHierarchyWindowQuiz.ResetScores();
	}
	public virtual bool HasExplanation ()
	{
        return windowQuizPanel != null;
	}

	/// <summary>
	/// Before the evaluation view is shown, the texts are reloaded so the hierarchy window gets the
	/// current evaluation message and restart label.
	/// </summary>
	public virtual void SetButtonState (QuizButtonState state)
	{
        buttonState = state;

        if(state == QuizButtonState.Evaluate && guiHierarchyWindowQuiz != null)
        {
            GetWindowTexts();
            guiHierarchyWindowQuiz.SetEvaluateText( GetEvaluationText( GetScorePercent( scoreCorrect , scoreWrong ) ) );
            guiHierarchyWindowQuiz.SetRestartButtonText( texts["restartButton"] );
        }

        if(guiHierarchyWindowQuiz != null)
            guiHierarchyWindowQuiz.SetButtonState( state );
	}
	public virtual QuizButtonState GetButtonState ()
	{
        return buttonState;
	}
	public virtual void SetButtonsEnabled (bool _enabled)
	{
        buttonsEnabled = _enabled;

        if(guiHierarchyWindowQuiz != null)
            guiHierarchyWindowQuiz.SetButtonsEnabled( _enabled );
	}
	public virtual bool GetButtonsEnabled ()
	{
        return buttonsEnabled;
	}
	public virtual void SetTexturesVisible (bool visible)
	{
        texturesVisible = visible;

        if(guiHierarchyWindowQuiz != null)
            guiHierarchyWindowQuiz.SetTexturesVisible( visible );
	}
	public virtual bool GetTexturesVisible ()
	{
        return texturesVisible;
	}
	/// <summary>
	/// Linear search; an empty array gives false. Callers pass int arrays such as correctAnswers.
	/// </summary>
	public virtual bool IsIntInArray (int _int, UnityScript.Lang.Array _array)
	{
        bool b = false;
        
        for(int i = 0; i < _array.length; i++)
            if( Boo.Lang.Runtime.RuntimeServices.EqualityOperator( _array[i] , _int ) )
            {
                b = true;
                break;
            }

        return b;
	}

	public virtual void SetBoardGameQuizItems (QuizItem[] _quizItems , bool updateButtonVisible)
	{
        boardGameQuizItems = _quizItems;
    }
	public virtual void SetBoardGameQuizItems (QuizItem[] _quizItems)
	{
        SetBoardGameQuizItems(_quizItems , false);
    }
	public virtual QuizItem[] GetQuizItems ()
	{
        return quizItems;
    }
	public virtual void SetQuizItems (QuizItem[] _quizItems)
	{
        quizItems = _quizItems;
    }
	public virtual QuizItem[] GetBoardGameQuizItems ()
	{
        return boardGameQuizItems;
    }
	/// <summary>
	/// Clearing heightUpdated here makes the drawing method below resize the window on every
	/// Content pass. Speech for a newly set question runs after drawing, once.
	/// </summary>
	protected override void Content (Rect rect, bool isRTL, Event @event)
	{
        heightUpdated = false;

        if(buttonState == QuizButtonState.Evaluate)
            ContentEvaluate(rect , isRTL , @event);
        else
            ContentQuiz(rect , isRTL , @event);

        if(readContent)
        {
            ReadContent ();
            readContent = false;
        }
	}
	/// <summary>
	/// Draws the evaluation view with GUILayout and adds up the same spaces, icon, message,
	/// separator and button heights in height, so the window can be resized to fit. With skinSize 1
	/// and no picture the total is 50 + message + 50 + separator + button + 4.
	/// </summary>
	protected virtual void ContentEvaluate (Rect rect, bool isRTL, Event @event)
	{
        int height = 0;
        int scorePercent = GetScorePercent( scoreCorrect , scoreWrong );
        
        GUIStyle labelQuizEvaluate = GUI.skin.GetStyle("Label Bold");
        GUIStyle buttonQuizEvaluateRestart = GUI.skin.GetStyle("Evaluate Button Restart");
        GUIStyle labelQuizEvaluateMessage = GUI.skin.GetStyle("Label Red Bold");
        GUIStyle boxQuizGameEvaluateSeparator = GUI.skin.GetStyle("Evaluate Separator");
        GUIStyle boxQuizGameScoreIconCorrect = GUI.skin.GetStyle("Text Game Evaluation Icon");
        
        GUILayout.BeginVertical();

        GUILayout.BeginHorizontal();
        if(textureEvaluation)
        {
            GUILayout.BeginVertical();
            GUILayout.Space(25 * kGlobals.skinSize);
			height = (int)(height + 25 * kGlobals.skinSize);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // Writes the picture and a width into the shared skin style; the width keeps the
            // picture's aspect, e.g. a fixed height of 64 and a 128 x 64 texture give a width of
            // 128.
            boxQuizGameScoreIconCorrect.normal.background = textureEvaluation;
            boxQuizGameScoreIconCorrect.fixedWidth = ( boxQuizGameScoreIconCorrect.fixedHeight * ( (float)textureEvaluation.width / ( (float)textureEvaluation.height ) ) );
            GUILayout.Box( string.Empty , boxQuizGameScoreIconCorrect );
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();

            height = (int)(height + boxQuizGameScoreIconCorrect.fixedHeight);
        }
        GUILayout.EndHorizontal();

        // Without a picture the gaps around the message double from 25 to 50 scaled units, filling
        // the space the picture would use.
        GUILayout.Space( ( (!textureEvaluation) ? 50 : 25 ) * kGlobals.skinSize );
        height = (int)(height + ( (!textureEvaluation) ? 50 : 25 ) * kGlobals.skinSize);
        
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Scores under 80 percent are shown in red, the rest in green.
        GUILayout.Label( GetEvaluationText( scorePercent ) , ( scorePercent < 80 ) ? "Label Red Bold" : "Label Green Bold" );
        int messageHeight = (int)labelQuizEvaluate.CalcHeight( new GUIContent( GetEvaluationText( scorePercent ) ) , rect.width );
        height += messageHeight + labelQuizEvaluateMessage.margin.top + labelQuizEvaluateMessage.margin.bottom;
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        
        GUILayout.Space( ( (!textureEvaluation) ? 50 : 25 ) * kGlobals.skinSize );
        height = (int)(height + ( (!textureEvaluation) ? 50 : 25 ) * kGlobals.skinSize);
        
        GUILayout.Box( string.Empty , boxQuizGameEvaluateSeparator );
        height = (int)(height + ( boxQuizGameEvaluateSeparator.fixedHeight + boxQuizGameEvaluateSeparator.margin.top + boxQuizGameEvaluateSeparator.margin.bottom )); // Because of the height of the separator
        
        if(GUILayout.Button(texts["restartButton"] , buttonQuizEvaluateRestart))
            DoRestartClick();
            
        restartButtonSize = buttonQuizEvaluateRestart.CalcSize( new GUIContent( texts["restartButton"] ) );
        height = (int)(height + buttonQuizEvaluateRestart.fixedHeight);
        
        GUILayout.EndVertical();
        
        if(!heightUpdated)
        {
            // The width never drops below the restart button's natural width.
            int newHeight = (int)( height + 4 * kGlobals.skinSize );
            ResizeToContentSize( (int)Mathf.Max( rect.width , restartButtonSize.x), newHeight );
            heightUpdated = true;
        }
	}
	protected virtual void ContentQuiz (Rect rect, bool isRTL, Event @event)
	{
        bool isLatin = kService.data.IsLatin();
        GUIStyle buttonQuizGameButton = GUI.skin.GetStyle("Quiz Game Button");
        GUIStyle boxQuizGameLetter = GUI.skin.GetStyle("Quiz Game Letter Normal");
        GUIStyle labelQuizGameQuestion = GUI.skin.GetStyle("Quiz Game Question Label");
        GUIStyle labelQuizGameQuestionAnswer = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
        GUIStyle boxQuizGameSeparator = GUI.skin.GetStyle("Quiz Game Button Separator");
        int height = 0;
        int i = 0;
        
        // Right-to-left questions are converted and wrapped to the current width only once per
        // invalidation, not on every draw.
        if(!questionUpdated)
        {
            if(isRTL)
            {
                question = kConverter.TextToRTL( rawQuestion , rect.width, labelQuizGameQuestion);
                UpdateHeight();
                questionUpdated = true;
            }
        }
        
        height += labelQuizGameQuestion.margin.top;
        int questionHeight = (int)labelQuizGameQuestion.CalcHeight( new GUIContent( question ) , rect.width );
              GUI.Label( new Rect( 0 , height , rect.width , questionHeight ) , question , labelQuizGameQuestion );
        height += questionHeight + labelQuizGameQuestion.margin.bottom;
        
        int answersContentWidth = 0;
        int letterWidth = (int)(boxQuizGameLetter.fixedWidth + boxQuizGameLetter.margin.left + boxQuizGameLetter.margin.right);

        float textWidth = 0f;
        // Finds the widest answer, capped so a letter box still fits, and uses it as the shared
        // column width for all answers.
        for(i = 0; i < rawAnswers.Length; i++)
        {
            string tempText = ( !isRTL ) ? rawAnswers[i] : kConverter.TextToRTL( rawAnswers[i] );
            textWidth = Mathf.Min( labelQuizGameQuestionAnswer.CalcSize( new GUIContent( tempText ) ).x , rect.width - letterWidth );
            if(textWidth > answersContentWidth)
                answersContentWidth = (int)textWidth;
        }
        
        if(!answersUpdated)
        {
            if(isRTL)
            {
                answers = new string[0];
                for(i = 0; i < rawAnswers.Length; i++)
                    answers = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), answers, new string[] {kConverter.TextToRTL( rawAnswers[i] , rect.width - letterWidth , labelQuizGameQuestionAnswer )});
                
                UpdateHeight();
                answersUpdated = true;
            }
        }
        
        // Centres the letter-plus-text block, e.g. width 260, column 120 and letter 30 give
        // columnX 85 left to right, with the letter at 55 and the text from 85 to 205. Right to
        // left, columnX is 205, with the text from 55 and the letter after it.
        float columnX = ( !isRTL ) ? rect.width/2 - answersContentWidth/2 + letterWidth/2 : rect.width/2 + answersContentWidth/2 + letterWidth/2;

        for( i = 0; i < answers.Length; i++ )
        {
            // Styles change only after a click: a clicked wrong answer turns red, every correct
            // answer is marked correct, and the rest return to normal. Before a click the normal
            // styles set above are used.
            if(clickedAnswer > -1 && correctAnswers.Length > 0)
            {
                if(i == clickedAnswer && !IsIntInArray( i , correctAnswers ) )
                {
                    boxQuizGameLetter = GUI.skin.GetStyle("Quiz Game Letter Wrong");
                    labelQuizGameQuestionAnswer = GUI.skin.GetStyle("Quiz Game Answer Label Wrong");
                }
                else if(IsIntInArray( i , correctAnswers ) )
                {
                    boxQuizGameLetter = GUI.skin.GetStyle("Quiz Game Letter Correct");
                    labelQuizGameQuestionAnswer = GUI.skin.GetStyle("Quiz Game Answer Label Correct");
                }
                else
                {
                    boxQuizGameLetter = GUI.skin.GetStyle("Quiz Game Letter Normal");
                    labelQuizGameQuestionAnswer = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
                }
            }

            // A row is at least the button's fixed height and grows to fit wrapped answer text,
            // plus the button margins.
            int answerButtonH = (int)buttonQuizGameButton.fixedHeight;
            int answerTextH = (int)labelQuizGameQuestionAnswer.CalcHeight(new GUIContent(answers[i]), answersContentWidth);
            if(answerTextH > answerButtonH)
                answerButtonH = answerTextH;

            answerButtonH = answerButtonH + buttonQuizGameButton.margin.top + buttonQuizGameButton.margin.bottom;
            Rect rectButton = new Rect(0 , height , rect.width , answerButtonH );

            // Right answer button Y position
            if(IsIntInArray( i , correctAnswers ))
                correctButtonY = rectButton.y;

            // An invisible button covering the whole row takes the click, so only one answer can
            // be clicked per question until clickedAnswer is reset.
            if(buttonsEnabled && clickedAnswer < 0)
            {
                if(GUI.Button( rectButton , string.Empty , GUIStyle.none))
                    DoAnswerClick(i);
            }

            float textX;
            if(isRTL)
                textX = columnX - answersContentWidth - letterWidth;
            else
                textX = columnX;

            Rect rectQuestion = new Rect( textX , height, answersContentWidth , answerButtonH );
            string s = answers[i];
            GUI.Label( rectQuestion , s , labelQuizGameQuestionAnswer );

            // Latin scripts label rows with the i-th character of kConstants.QUIZ_ABC_LETTERS;
            // other scripts use the 1-based number converted with TextToRTL.
            string letter = ( !isLatin ) ? kConverter.TextToRTL( string.Empty + (i + 1) ) : ( string.Empty + kConstants.QUIZ_ABC_LETTERS[i] );
            float letterLabelX;
            if(isRTL)
                letterLabelX = columnX - letterWidth + boxQuizGameLetter.margin.left;
            else
                letterLabelX = columnX - letterWidth;
            Rect rectLetter = new Rect(letterLabelX, height + ( answerButtonH / 2 - boxQuizGameLetter.fixedHeight/2 ) , boxQuizGameLetter.fixedWidth , boxQuizGameLetter.fixedHeight);
            GUI.Label( rectLetter , letter , boxQuizGameLetter);

            height += answerButtonH;

            // A separator is drawn between rows only, not after the last one.
            if(i < answers.Length - 1)
            {
                Rect rectSeparator = new Rect( 0 , height , rect.width , boxQuizGameSeparator.fixedHeight );
                GUI.Box( rectSeparator , string.Empty , boxQuizGameSeparator );
                height = (int)(height + boxQuizGameSeparator.fixedHeight);
            }
        }
        if(!heightUpdated)
        {
            // The full window height is header, footer, content padding and the answer block plus
            // 4; the width stays as it is.
            int newHeight = (int)( headerStyle.fixedHeight + footerStyle.fixedHeight + contentStyle.padding.top + contentStyle.padding.bottom + height + 4 );
            SetSize( width , newHeight );
            heightUpdated = true;
        }
	}
	protected override void Header (Rect rect, bool isRTL, Event @event)
	{
        base.Header(rect, isRTL, @event);

        // The eye button toggles inspector mode and only appears with default logic and outside
        // the evaluation view; it sits at the left edge in right-to-left layouts and at the right
        // edge otherwise.
        if(isDefaultLogic && buttonState != QuizButtonState.Evaluate)
        {
            
            GUIStyle eyeGUIStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Window Icon Eye");
            Vector2 buttonSize = eyeGUIStyle.CalcSize(new GUIContent(""));
            Rect area = new Rect();
            
            eyeGUIStyle.normal.background = (isInspectorWindow) ? eyeEnabledTexture : eyeDisabledTexture;

            float x;
            if (isRTL)
                x = eyeGUIStyle.margin.left;
            else
                x = rect.width - eyeGUIStyle.margin.right - buttonSize.x;
            area = new Rect(x, eyeGUIStyle.margin.top, buttonSize.x, buttonSize.y);

            if (GUI.Button(area, "", eyeGUIStyle))
                DoSwitchInspectorWindow();
        }
	}
	/// <summary>
	/// Only flips the flag; Update notices the change on the next frame and notifies the logic
	/// object.
	/// </summary>
	public virtual void DoSwitchInspectorWindow ()
	{
        UnityEngine.Debug.Log( gameObject.name + " - DoSwitchInspectorWindow" + "" );

        isInspectorWindow = !isInspectorWindow;
	}
	/// <summary>
	/// Draws the footer with the question counter and scores, and either the state button or, in
	/// left-to-right inspector mode, back and forward buttons. The right-to-left branch lays the
	/// same items out in reverse order.
	/// </summary>
	protected override void Footer (Rect rect, bool isRTL, Event @event)
	{
        base.Footer(rect, isRTL, @event);
        
        GUIStyle labelQuizGameScore = GUI.skin.GetStyle("Quiz Game Score Label");
        GUIStyle buttonQuizGameFooter = GUI.skin.GetStyle("Quiz State Button");
        
        Texture2D texture = null;
        
        GUILayout.BeginArea( rect );
        
        GUILayout.BeginHorizontal();
        
        if(isRTL)
        {
            texture = GetButtonTexture( buttonState );
            
            // The state button acts only in the Next and Evaluate states; other states just show
            // their texture.
            if(GUILayout.Button( new GUIContent( texture ) , "Quiz State Button" ))
            {
                if( buttonState == QuizButtonState.Next )
                    DoNextClick();
                else if( buttonState == QuizButtonState.Evaluate )
                    DoRestartClick();
            }
            
            GUILayout.Box( string.Empty , "Quiz State Button Separator" );
            
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            string a = string.Empty;

            if(k.data != null) {
                // The counter shows currentQuestion plus one in normal mode and as it is in
                // inspector mode; numbers go through TextToRTL only while k.data is not null.
                a = kConverter.TextToRTL(string.Empty + (currentQuestion + (isInspectorWindow ? 0 : 1)));
            } else {
                a = (string.Empty + (currentQuestion + (isInspectorWindow ? 0 : 1))).ToString();
            }

            GUILayout.Label( a + "/" + ( (k.data == null)? string.Empty + maxQuestion : kConverter.TextToRTL(string.Empty + maxQuestion) ) , labelQuizGameScore );
            GUILayout.Box( string.Empty , "Quiz Game Score Icon All" );
            GUILayout.FlexibleSpace();
            GUILayout.Label((k.data == null) ? string.Empty + scoreCorrect : kConverter.TextToRTL(string.Empty + scoreCorrect), labelQuizGameScore);
            GUILayout.Box( string.Empty , "Quiz Game Score Icon Correct" );
            GUILayout.FlexibleSpace();
            GUILayout.Label((k.data == null) ? string.Empty + scoreWrong : kConverter.TextToRTL(string.Empty + scoreWrong), labelQuizGameScore);
            GUILayout.Box( string.Empty , "Quiz Game Score Icon Wrong" );
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
        }
        else
        {
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Box( string.Empty , "Quiz Game Score Icon All" );
            GUILayout.Label(string.Empty + (currentQuestion + (isInspectorWindow ? 0 : 1)) + "/" + maxQuestion, labelQuizGameScore);
            GUILayout.FlexibleSpace();
            // Inspector mode hides the correct and wrong scores.
            if (!isInspectorWindow)
            {
                GUILayout.Box(string.Empty, "Quiz Game Score Icon Correct");
                GUILayout.Label(string.Empty + scoreCorrect, labelQuizGameScore);
                GUILayout.FlexibleSpace();
                GUILayout.Box(string.Empty, "Quiz Game Score Icon Wrong");
                GUILayout.Label(string.Empty + scoreWrong, labelQuizGameScore);
                GUILayout.FlexibleSpace();
            }
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();

            if (isInspectorWindow)
            {
                // Inactive styles are used when there is nothing to go back to or forward to, and
                // the click handlers check again before sending.
                GUIStyle backButtonGUIStyle = k.skinManager.GetCurrentGUISkin().GetStyle(InspectorHasPreviousQuestion() ? "Tool Bar Button Back" : "Tool Bar Button Back Inactive");
                GUIStyle forwardButtonGUIStyle = k.skinManager.GetCurrentGUISkin().GetStyle(InspectorHasNextQuestion() ? "Tool Bar Button Forward" : "Tool Bar Button Forward Inactive");

                // These margin changes are written into the shared skin styles.
                backButtonGUIStyle.margin.left = 0;
                backButtonGUIStyle.margin.right = 0;
                forwardButtonGUIStyle.margin.left = 0;
                forwardButtonGUIStyle.margin.right = 0;

                GUILayout.Box(string.Empty, "Quiz State Button Separator");
                GUILayout.Box(string.Empty, "Quiz State Button Separator Light");
                if (GUILayout.Button(string.Empty, backButtonGUIStyle))
                {
                    if (InspectorHasPreviousQuestion())
                        OnBackButtonClick();
                }
                GUILayout.Box(string.Empty, "Quiz State Button Separator");
                GUILayout.Box(string.Empty, "Quiz State Button Separator Light");
                if (GUILayout.Button(string.Empty, forwardButtonGUIStyle))
                {
                    if (InspectorHasNextQuestion())
                        OnForwardButtonClick();
                }
            }
            else
            {
                GUILayout.Box(string.Empty, "Quiz State Button Separator");

                texture = GetButtonTexture(buttonState);

                if (GUILayout.Button(new GUIContent(texture), "Quiz State Button"))
                {
                    if (buttonState == QuizButtonState.Next)
                        DoNextClick();
                    else if (buttonState == QuizButtonState.Evaluate)
                        DoRestartClick();
                }
            }
        }

        GUILayout.EndHorizontal();
        
        GUILayout.EndArea();
    }
    /// <summary>
    /// Back and forward clicks go to the logic object by SendMessage; no receiver is required.
    /// </summary>
    public virtual void OnForwardButtonClick()
    {
        logicQuizObject.SendMessage("ButtonClickNext", SendMessageOptions.DontRequireReceiver);
    }
    public virtual void OnBackButtonClick()
    {
        logicQuizObject.SendMessage("ButtonClickPrevious", SendMessageOptions.DontRequireReceiver);
    }

	public virtual void SetLogicQuizObject (GameObject _logicQuizObject)
	{
        logicQuizObject = _logicQuizObject;
	}
	public virtual void SetDefaultLogic (bool _isDefaultLogic)
	{
        isDefaultLogic = _isDefaultLogic;
	}
	/// <summary>
	/// Also tells the hierarchy window whether to show the question list; the logic object is
	/// notified later by Update.
	/// </summary>
	public virtual void SetInspectorWindow (bool _isInspectorWindow)
	{
        isInspectorWindow = _isInspectorWindow;

	    if (guiHierarchyWindowQuiz)
	    {
	        guiHierarchyWindowQuiz.SetShowQuestions(isInspectorWindow);
	    }
	}
	public virtual bool IsInspectorWindow ()
	{
        return isInspectorWindow;
	}
	public virtual void SetQuestionCount (int _questionCount)
	{
        questionCount = _questionCount;
        if(guiHierarchyWindowQuiz != null)
            guiHierarchyWindowQuiz.SetQuestionCount(_questionCount);
	}
	public virtual void SetCurrentQuestionNum (int _currentQuestionNum)
	{
        currentQuestionNum = _currentQuestionNum;
        if(guiHierarchyWindowQuiz != null)
            guiHierarchyWindowQuiz.SetCurrentQuestionNum(_currentQuestionNum);
	}
	/// <summary>
	/// currentQuestionNum counts from 1: with 5 questions, 5 has no next and 1 has no previous.
	/// </summary>
	public virtual bool InspectorHasNextQuestion ()
	{
        return (questionCount > currentQuestionNum);
	}
	public virtual bool InspectorHasPreviousQuestion ()
	{
        return (currentQuestionNum > 1);
	}
	/// <summary>
	/// Loads one texture per button state, named prefix + " " + state name, with " RTL" appended
	/// for right-to-left languages. The development skin loads from Resources under SKIN_GUI_MISC;
	/// other skins load through the skin manager. Any exception is swallowed, which leaves the
	/// failing texture and those after it unchanged.
	/// </summary>
	protected virtual void LoadButtonTextures ()
	{
        string assetPath = string.Empty;
        SkinStruct skin = kSkinManager.skin;
        
        try
        {
            if( k.skinManager.developmentSkin)
            {
                if (k.data.IsRightToLeft())
                {
                    assetPath = kConstants.SKIN_GUI_MISC + "/" + k.skinManager.developmentSkinPrefix + kConstants.QUIZ_BUTTON_TEXTURE_PREFIX;
                    textureCorrect = (Texture2D)Resources.Load(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_CORRECT + " RTL");
                    textureNext = (Texture2D)Resources.Load(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_NEXT + " RTL");
                    textureWaiting = (Texture2D)Resources.Load(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_WAITING + " RTL");
                    textureWrong = (Texture2D)Resources.Load(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_WRONG + " RTL");
                    textureRestart = (Texture2D)Resources.Load(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_RESTART + " RTL");
                } else {
                    assetPath = kConstants.SKIN_GUI_MISC + "/" + k.skinManager.developmentSkinPrefix + kConstants.QUIZ_BUTTON_TEXTURE_PREFIX;
                    textureCorrect = (Texture2D)Resources.Load(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_CORRECT);
                    textureNext = (Texture2D)Resources.Load(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_NEXT);
                    textureWaiting = (Texture2D)Resources.Load(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_WAITING);
                    textureWrong = (Texture2D)Resources.Load(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_WRONG);
                    textureRestart = (Texture2D)Resources.Load(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_RESTART);
                }                
            }
            else
            {
                if (k.data.IsRightToLeft())
                {
                    assetPath = skin.prefix + kConstants.QUIZ_BUTTON_TEXTURE_PREFIX;
                    textureCorrect = k.skinManager.LoadAsset(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_CORRECT + " RTL", typeof(Texture2D)) as Texture2D;
                    textureNext = k.skinManager.LoadAsset(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_NEXT + " RTL", typeof(Texture2D)) as Texture2D;
                    textureWaiting = k.skinManager.LoadAsset(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_WAITING + " RTL", typeof(Texture2D)) as Texture2D;
                    textureWrong = k.skinManager.LoadAsset(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_WRONG + " RTL", typeof(Texture2D)) as Texture2D;
                    textureRestart = k.skinManager.LoadAsset(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_RESTART + " RTL", typeof(Texture2D)) as Texture2D;
                } else {
                    assetPath = skin.prefix + kConstants.QUIZ_BUTTON_TEXTURE_PREFIX;
                    textureCorrect = k.skinManager.LoadAsset(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_CORRECT, typeof(Texture2D)) as Texture2D;
                    textureNext = k.skinManager.LoadAsset(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_NEXT, typeof(Texture2D)) as Texture2D;
                    textureWaiting = k.skinManager.LoadAsset(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_WAITING, typeof(Texture2D)) as Texture2D;
                    textureWrong = k.skinManager.LoadAsset(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_WRONG, typeof(Texture2D)) as Texture2D;
                    textureRestart = k.skinManager.LoadAsset(assetPath + " " + kConstants.QUIZ_BUTTON_TEXTURE_RESTART, typeof(Texture2D)) as Texture2D;
                }                
            }
        } catch (Exception) {
        }
        
    }

    /// <summary>
    /// The title falls back to triple dots when windows/&lt;windowDataType&gt; is missing;
    /// rawTitle, the unconverted title, is what the hierarchy window receives.
    /// </summary>
    protected virtual void GetWindowTitle ()
    {
        title = kConstants.STRING_TRIPLE_DOTS;

        if(kJson.JsonContainsKey(kData.language.service, "windows/" + windowDataType))
        {
            try
            {
                title = kJson.JsonToString(kData.language.service["windows"][windowDataType]["title"]);
                rawTitle = title;
                if (k.data.IsRightToLeft())
                    title = kConverter.TextToRTL(title);

            }
            catch (Exception)
            {
                UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
            }
        }
        if (guiHierarchyWindowQuiz) ((GUIHierarchyWindow) guiHierarchyWindowQuiz).SetTitle(rawTitle);
    }
	/// <summary>
	/// States without a case, such as None, get no texture.
	/// </summary>
	protected virtual Texture2D GetButtonTexture (QuizButtonState state)
	{
        Texture2D texture = null;
        switch(state)
        {
            case QuizButtonState.Correct:   texture = textureCorrect; break;
            case QuizButtonState.Next:      texture = textureNext; break;
            case QuizButtonState.Evaluate:  texture = textureRestart; break;
            case QuizButtonState.Waiting:   texture = textureWaiting; break;
            case QuizButtonState.Wrong:     texture = textureWrong; break;
        }
        return texture;
	}
	/// <summary>
	/// Speaks the clicked answer, records the click, which locks the answer buttons and shows the
	/// result styling, then raises a correct or wrong custom event depending on whether the index
	/// is in correctAnswers.
	/// </summary>
	public virtual void DoAnswerClick (int index)
	{
        k.textToSpeech.GetSpeechByType( rawAnswers[index] , "WindowQuiz" );
        
        if(index > -1)
        {
            clickedAnswer = index;

            if( IsIntInArray( clickedAnswer , correctAnswers ) )
                kService.events.DoCustomEvent( "OnQuizCorrectAnswerClicked" , new object[] {null} );
            else
                kService.events.DoCustomEvent( "OnQuizWrongAnswerClicked" , new object[] {null} );
        }
	}
	public virtual void DoNextClick ()
	{
        kService.events.DoCustomEvent( "OnQuizNextClicked" , new object[] {null} );
	}
	/// <summary>
	/// Rebuilds both dictionaries from scratch so a language change is picked up; each of the eight
	/// ids gets an entry, with triple dots when its key is missing or cannot be read.
	/// </summary>
	protected virtual void GetWindowTexts ()
	{
        texts.Clear();
        rawTexts.Clear();

        AddText("evaluation");
        AddText("evaluation_1");
        AddText("evaluation_2");
        AddText("evaluation_3");
        AddText("evaluation_4");
        AddText("evaluation_5");
        AddText("evaluation_6");
        AddText("restartButton");

    }
	/// <summary>
	/// Reads windows/evaluate/&lt;id&gt; from the service language data; the raw string is stored
	/// before the right-to-left conversion.
	/// </summary>
	protected virtual void AddText (string id)
	{
        if( !kUtils.StringEmpty( id ) )
            if( kJson.JsonContainsKey( kData.language.service , "windows/evaluate/" + id ) )
                try {
                    string s = kJson.JsonToString(kData.language.service["windows"]["evaluate"][id]);

                    rawTexts.Add(id , s);
                    if(kService.data.IsRightToLeft()) s = kConverter.TextToRTL(s);

                    texts.Add( id ,  s);

                } catch (Exception) {
                    texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
                    rawTexts.Add(id , kConstants.STRING_TRIPLE_DOTS);
                }
            else
            {
                texts.Add( id , kConstants.STRING_TRIPLE_DOTS);
                rawTexts.Add( id , kConstants.STRING_TRIPLE_DOTS);
            }
	}
	/// <summary>
	/// A null texture clears the local picture but is not passed on to the hierarchy window.
	/// </summary>
	protected virtual void SetTextures (Texture2D texture)
	{
        textureEvaluation = texture;

        if(guiHierarchyWindowQuiz != null && texture != null)
            guiHierarchyWindowQuiz.SetTextures(texture);
	}
	/// <summary>
	/// Returns null for a null or empty array.
	/// </summary>
	protected virtual Texture2D GetRandomTexture (Texture2D[] fromArray)
	{
        Texture2D texture = null;
        
        if( fromArray != null && fromArray.Length > 0 )
            texture = fromArray[ UnityEngine.Random.Range(0 , fromArray.Length) ];
        
        return texture;
	}
	/// <summary>
	/// Rounds the share of correct answers up and clamps it to 100, e.g. 2 right and 1 wrong gives
	/// 66.67, then 67; no answers give 0.
	/// </summary>
	protected virtual int GetScorePercent (int _scoreCorrect, int _scoreWrong)
	{
        int scorePercent = 0;
        
        if( _scoreCorrect + _scoreWrong > 0 )
            scorePercent = (int)Mathf.Ceil( (100.0f/(float)( _scoreCorrect + _scoreWrong )) * (float)_scoreCorrect );
        else
            scorePercent = 0;
                
        if(scorePercent > 100) scorePercent = 100;
        
        return scorePercent;
	}
	/// <summary>
	/// Maps the score to six bands: 100 takes evaluation_6, 80 to 99 evaluation_5, 60 to 79
	/// evaluation_4, 40 to 59 evaluation_3, 20 to 39 evaluation_2, and anything lower evaluation_1.
	/// A missing key is logged and an empty string is returned.
	/// </summary>
	public virtual string GetEvaluationText (int scorePercent)
	{
        string text = string.Empty;
        
        try {
            if(scorePercent == 100)
                text = texts["evaluation_6"];
            else if(scorePercent >= 80)
                text = texts["evaluation_5"];
            else if(scorePercent >= 60)
                text = texts["evaluation_4"];
            else if(scorePercent >= 40)
                text = texts["evaluation_3"];
            else if(scorePercent >= 20)
                text = texts["evaluation_2"];
            else
                text = texts["evaluation_1"];

        } catch(Exception err) {
            UnityEngine.Debug.Log( err.ToString() );
        }

        return text;
	}
	/// <summary>
	/// Same bands as GetEvaluationText but reads rawTexts for speech, and has no catch around the
	/// lookup.
	/// </summary>
	public virtual string GetRawEvaluationText (int scorePercent)
	{
        string text = string.Empty;
        
        if(scorePercent == 100)
            text = rawTexts["evaluation_6"];
        else if(scorePercent >= 80)
            text = rawTexts["evaluation_5"];
        else if(scorePercent >= 60)
            text = rawTexts["evaluation_4"];
        else if(scorePercent >= 40)
            text = rawTexts["evaluation_3"];
        else if(scorePercent >= 20)
            text = rawTexts["evaluation_2"];
        else
            text = rawTexts["evaluation_1"];
        
        return text;
	}
	/// <summary>
	/// Leaves the evaluation view locally before raising the restart event.
	/// </summary>
	public virtual void DoRestartClick ()
	{
        SetButtonState( QuizButtonState.None );
        kService.events.DoCustomEvent( "OnEvaluateRestartClicked" , new object[] {null} );
	}
	public override void Hide ()
	{
        base.Hide();
        lastSpeechText = string.Empty;
	}

	public override void Show ()
	{
        base.Show();
        lastSpeechText = string.Empty;
	}
	
	/// <summary>
	/// Clearing textsUpdated makes the next Update reload the title and texts after the window is
	/// enabled again.
	/// </summary>
	public override void OnDisable ()
	{
        lastSpeechText = string.Empty;
        textsUpdated = false;
        base.OnDisable();
        
        if(windowQuizPanel != null)
            windowQuizPanel.Hide();
	}

    /// <summary>
    /// Waits until the end of the frame, then asks the logic object to show the current question
    /// again without shuffling.
    /// </summary>
    public virtual IEnumerator ShowQuestion() {
            yield return new WaitForEndOfFrame();
            logicQuizObject.SendMessage("DoShowQuestionWithoutShuffle", SendMessageOptions.DontRequireReceiver);
    }

	/// <summary>
	/// Outside inspector mode a language change restarts the quiz; in inspector mode the current
	/// question is shown again. Texts, layout and right-to-left textures are reloaded only once the
	/// window has been initialized.
	/// </summary>
	public override void OnLanguageChanged (object[] @params)
	{
        if (!isInspectorWindow) {
            DoRestartClick();
        } else {
            StartCoroutine(ShowQuestion());
        }

        if(initialized)
        {
            UpdateTexts();
            UpdateQuestion();
            UpdateAnswers();
            UpdateHeight();
            LoadButtonTextures();
        }
	}
	/// <summary>
	/// The eye icons are reloaded on every skin change, even before initialization.
	/// </summary>
	public virtual void OnSkinChanged (object[] @params)
	{
        if(initialized)
        {
            UpdateQuestion();
            UpdateAnswers();
            UpdateHeight();
            LoadButtonTextures();
        }

        eyeEnabledTexture = k.skinManager.LoadTextureFromSkin("GUI Window Icon Eye");
        eyeDisabledTexture = k.skinManager.LoadTextureFromSkin("GUI Window Icon Eye Disabled");
	}

	public virtual void SetGUIHierarchyWindowQuiz(GUIHierarchyWindowQuiz _guiHierarchyWindowQuiz) {
        this.guiHierarchyWindowQuiz = _guiHierarchyWindowQuiz;
	}
	public override Type GetGUIHierarchyWindowType ()
	{
        return typeof(GUIHierarchyWindowQuiz);
	}
}
