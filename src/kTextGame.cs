/*
 * Runs a labelling game over the scene's 2D and 3D texts. It gathers the texts that are shown,
 * visible, not excluded and not empty, hides their wording, and picks up to maxQuestion of them at
 * random. The shared text game window gets one button per pick. The player pairs a selected text
 * with a selected button: a match reveals every text with that wording, removes the button and
 * counts as correct, while a mismatch counts as wrong. When no buttons remain, the window shows a
 * rating from 0 to 4. TextGameItem wraps one text with its used and done flags.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/TextGame")]
public class kTextGame : kAsset
{
    [HideInInspector]
    public bool isPlaying;

    public int maxQuestion = kConstants.TEXTGAME_MAXQUESTION;

    /// <summary>
    /// Every eligible text found by the last Play; PlayNext reuses this array without scanning
    /// again.
    /// </summary>
    TextGameItem[] availableItems = new TextGameItem[0];

    /// <summary>
    /// Items picked for the current round, one window button each.
    /// </summary>
    TextGameItem[] gameItems = new TextGameItem[0];

    TextGameItem selectedItem;

    int scoreCorrect;

    int scoreWrong;

    /// <summary>
    /// Number of questions actually in play: ResetScores sets it to maxQuestion, and it is lowered
    /// to the number of picks when fewer are found. Both the score display and the rating use it.
    /// </summary>
    int realMaxQuestion;

    int currentQuestion;

    TextClickStruct textClickStruct = new TextClickStruct();

    /// <summary>
    /// When set, PlayNext() forwards to this object's HandlePlayNext message instead of starting a
    /// round.
    /// </summary>
    GameObject playNextHandler;

    public virtual void Play()
    {
        k.control.SetTexts(true);
        ResetData();
        ResetScores();
        SetSelectedItem(null);
        kService.textManager.ClearSelected();
        availableItems = CollectAvailableItems();
        // With no eligible texts the game does not start and isPlaying stays false.
        if (availableItems.Length == 0)
        {
            UnityEngine.Debug.LogWarning(kLogMessages.WRN_TEXTGAME_NO_GAME_ITEMS);
        }
        else
        {
            HideAvailableItemsText();
            gameItems = GetRandomItems(maxQuestion);
            // Example: maxQuestion 10 with only 6 eligible texts gives 6 picks, so realMaxQuestion
            // becomes 6.
            if (gameItems.Length < maxQuestion) realMaxQuestion = gameItems.Length;
            ShowScores();
            ShowWindow();
            isPlaying = true;
        }
    }

    public virtual bool CanPlay()
    {
        return (CollectAvailableItems().Length > 0);
    }

    public virtual void PlayNext()
    {
        PlayNext(false);
    }

    public virtual void SetPlayNextHandler(GameObject _playNextHandler)
    {
        playNextHandler = _playNextHandler;
    }

    /// <summary>
    /// Starts another round from the items gathered by the last Play. Unlike Play it does not
    /// rescan, and it first makes all those items visible again in case HideNongameItems hid some.
    /// </summary>
    public virtual void PlayNext(bool ignoreHandler)
    {
        if (playNextHandler != null && !ignoreHandler)
        {
            playNextHandler.SendMessage("HandlePlayNext", new object[0]);
        }
        else
        {
            k.control.SetTexts(true);
            ResetScores();
            SetSelectedItem(null);
            kService.textManager.ClearSelected();
            HideAvailableItemsText();
            ShowAvailableItems();
            gameItems = GetRandomItems(maxQuestion);
            if (gameItems.Length < maxQuestion) realMaxQuestion = gameItems.Length;
            ShowScores();
            ShowWindow();
            isPlaying = true;
        }
    }

    /// <summary>
    /// Texts are shown again before ResetData empties availableItems, because the show loops walk
    /// that array; if ResetData ran first, they would find nothing to show.
    /// </summary>
    public virtual void Stop(bool hideImmediate)
    {
        SetSelectedItem(null);
        kService.textManager.ClearSelected();
        HideWindow(hideImmediate);
        ShowAvailableItems();
        ShowAvailableItemsText();
        ResetData();
        ResetScores();
        isPlaying = false;
    }

    public virtual void Stop()
    {
        Stop(false);
    }

    public virtual void SetNongameItemsVisible(bool _state)
    {
        // Has no effect outside a round.
        if (isPlaying)
        {
            if (_state) ShowNongameItems(); else HideNongameItems();
        }
    }

    public virtual void SetSelectedItem(TextGameItem item)
    {
        selectedItem = item;
    }

    public virtual TextGameItem GetSelectedItem()
    {
        return selectedItem;
    }

    public virtual bool HasSelectedItem()
    {
        return !RuntimeServices.EqualityOperator(selectedItem, null);
    }

    /// <summary>
    /// Runs after the matched button has been removed, so a button count of zero means every
    /// question is answered. In that case the window shows the rating and the texts get their
    /// wording back; otherwise the window moves to its next button.
    /// </summary>
    public virtual void DoCorrect()
    {
        scoreCorrect++;
        currentQuestion++;
        ShowScores();
        kTextGameWindow win = kService.textGameWindow;
        if (win.GetButtonsCount() == 0)
        {
            win.SetEvaluationIndex(GetScoreEvaluation());
            win.SetEvaluation(true);
            ShowAvailableItemsText();
            isPlaying = false;
        }
        else
        {
            win.DoNext();
        }
    }

    public virtual void DoWrong()
    {
        scoreWrong++;
        ShowScores();
    }

    void ResetScores()
    {
        scoreCorrect = 0;
        scoreWrong = 0;
        currentQuestion = 0;
        realMaxQuestion = maxQuestion;
    }

    void ResetData()
    {
        availableItems = new TextGameItem[0];
        gameItems = new TextGameItem[0];
    }

    /// <summary>
    /// Scans the 2D texts, then the 3D texts, with the same test. In right-to-left data the test
    /// reads the raw text, otherwise the displayed text. Each stored label keeps both forms with
    /// newlines removed. The result array grows by one copy per match.
    /// </summary>
    TextGameItem[] CollectAvailableItems()
    {
        TextGameItem[] array = new TextGameItem[0];
        TextGameItem textGameItem = null;
        string text = string.Empty;
        kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
        int i = 0;
        kText2D[] array2 = k.textManager.text2Ds;
        int num = array2.Length;
        for (; i < num; i++)
        {
            text = ((!k.data.IsRightToLeft()) ? array2[i].GetText() : array2[i].GetRawText());
            // && binds tighter than ||, so a text qualifies if it is active in the hierarchy, or
            // if a current camera exists and renders its layer.
            if (array2[i].gameObject.activeInHierarchy || (bool)currentCamera && kUtils.IsLayerInLayerMask(array2[i].gameObject.layer, currentCamera.GetComponent<Camera>().cullingMask))
            {
                // A text must also be visible, not excluded from the game or from all modes,
                // non-empty, and not the triple-dots placeholder.
                if (array2[i].visible && array2[i].excludedFrom != TextModeExclusion.GameOnly && array2[i].excludedFrom != TextModeExclusion.AllModes && !kUtils.StringEmpty(text) && !RuntimeServices.EqualityOperator(text, kConstants.STRING_TRIPLE_DOTS))
                {
                    textGameItem = new TextGameItem();
                    textGameItem.label = new GUITextData();
                    textGameItem.label.SetText(kUtils.RemoveNewlines(array2[i].GetText()));
                    textGameItem.label.SetRawText(kUtils.RemoveNewlines(array2[i].GetRawText()));
                    textGameItem.textComponent = array2[i];
                    array = (TextGameItem[]) RuntimeServices.AddArrays(typeof(TextGameItem), array, new TextGameItem[1] {textGameItem});
                }
            }
        }

        int j = 0;
        kText3D[] array3 = k.textManager.text3Ds;
        int num2 = array3.Length;

        for (; j < num2; j++)
        {
            text = ((!k.data.IsRightToLeft()) ? array3[j].GetText() : array3[j].GetRawText());
            if (array3[j].gameObject.activeInHierarchy || (bool)currentCamera && kUtils.IsLayerInLayerMask(array3[j].gameObject.layer, currentCamera.GetComponent<Camera>().cullingMask))
            {
                if (array3[j].visible && array3[j].excludedFrom != TextModeExclusion.GameOnly && array3[j].excludedFrom != TextModeExclusion.AllModes && !kUtils.StringEmpty(text) && !RuntimeServices.EqualityOperator(text, kConstants.STRING_TRIPLE_DOTS))
                {
                    textGameItem = new TextGameItem();
                    textGameItem.label = new GUITextData();
                    textGameItem.label.SetText(kUtils.RemoveNewlines(array3[j].GetText()));
                    textGameItem.label.SetRawText(kUtils.RemoveNewlines(array3[j].GetRawText()));
                    textGameItem.textComponent = array3[j];
                    array = (TextGameItem[])RuntimeServices.AddArrays(typeof(TextGameItem), array, new TextGameItem[1] {textGameItem});
                }
            }
        }

        return array;
    }

    public virtual TextGameItem[] GetAvailableItems()
    {
        return availableItems;
    }

    /// <summary>
    /// Clears every used and done flag, then makes at most count picks, capped at the number of
    /// eligible texts.
    /// </summary>
    TextGameItem[] GetRandomItems(int count)
    {
        int num = 300;
        TextGameItem[] array = new TextGameItem[0];
        ResetAvailableItems();
        if (count > availableItems.Length) count = availableItems.Length;
        for (int i = 0; i < count; i++)
        {
            if (AreAllAvailableItemsUsed()) ResetAvailableItems();
            // Integer Random.Range excludes its upper bound, so the index stays inside the array.
            int num2 = ((int)(UnityEngine.Random.Range(0, availableItems.Length)));
            TextGameItem textGameItem = availableItems[num2];
            int j = 0;
            // Redraws while the candidate is already used, shares wording with an earlier pick, is
            // empty or is the placeholder, giving up after 300 tries; a slot that runs out is
            // skipped. Example: 5 texts where 2 share wording and count is 5 give only 4 distinct
            // wordings, so the fifth slot exhausts its tries and 4 items come back.
            for (; (textGameItem.used || IsStringInItems(textGameItem.label.GetText(), array) || kUtils.StringEmpty(textGameItem.label.GetText()) || textGameItem.label.GetText() == kConstants.STRING_TRIPLE_DOTS) && j < num; j++)
            {
                num2 = UnityEngine.Random.Range(0, availableItems.Length);
                textGameItem = availableItems[num2];
            }
            if (j < num)
            {
                textGameItem.used = true;
                textGameItem.done = false;
                array = (TextGameItem[])RuntimeServices.AddArrays(typeof(TextGameItem), array, new TextGameItem[1] {textGameItem});
            }
        }

        int itemIndex = 0;
        TextGameItem[] array2 = availableItems;
        int num3 = array2.Length;
        for (; itemIndex < num3; itemIndex++)
        {
            // Texts that share a pick's wording are marked used too, so the round treats them as
            // the same question.
            if (IsStringInItems(array2[itemIndex].label.GetText(), array) && !array2[itemIndex].used)
            {
                array2[itemIndex].used = true;
                array2[itemIndex].done = false;
            }
        }
        return array;
    }

    bool IsStringInItems(string s, TextGameItem[] items)
    {
        // A null array yields false. Matching uses kUtils.StringsEqual with its third argument
        // true, the same comparison the answer checks use.
        bool result = false;
        if (items != null)
        {
            int i = 0;
            TextGameItem[] array = items;
            int num = array.Length;
            for (; i < num; i++)
            {
                if (kUtils.StringsEqual(s, array[i].label.GetText(), true))
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    bool AreAllAvailableItemsUsed()
    {
        bool result = true;
        int i = 0;
        TextGameItem[] array = availableItems;
        int num = array.Length;
        for (; i < num; i++)
        {
            if (!array[i].used)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    void ResetAvailableItems()
    {
        int i = 0;
        TextGameItem[] array = availableItems;
        int num = array.Length;
        for (; i < num; i++)
        {
            array[i].used = false;
            array[i].done = false;
        }
    }

    /// <summary>
    /// Only texts whose visible flag is set get their wording back, whereas HideAvailableItemsText
    /// hides every one. 3D texts refresh their collider after each change of hidden state.
    /// </summary>
    void ShowAvailableItemsText()
    {
        int i = 0;
        TextGameItem[] array = availableItems;
        int num = array.Length;
        for (; i < num; i++)
        {
            if (array[i].IsText2D() && array[i].AsText2D().visible)
            {
                array[i].AsText2D().SetHiddenState(TextHiddenState.Visible);
            }
            else if (array[i].IsText3D() && array[i].AsText3D().visible)
            {
                array[i].AsText3D().SetHiddenState(TextHiddenState.Visible);
                array[i].AsText3D().UpdateCollider();
            }
        }
    }

    void HideAvailableItemsText()
    {
        int i = 0;
        TextGameItem[] array = availableItems;
        int num = array.Length;
        for (; i < num; i++)
        {
            if (array[i].IsText2D())
            {
                array[i].AsText2D().SetHiddenState(TextHiddenState.Hidden);
            }
            else if (array[i].IsText3D())
            {
                array[i].AsText3D().SetHiddenState(TextHiddenState.Hidden);
                array[i].AsText3D().UpdateCollider();
            }
        }
    }

    void HideNongameItems()
    {
        int i = 0;
        TextGameItem[] array = availableItems;
        int num = array.Length;
        for (; i < num; i++)
        {
            // A text belongs to the round if it is one of the picks or shares a pick's wording.
            // The others are hidden, and a hidden text that was selected is deselected.
            if (!RuntimeServices.op_Member(array[i], gameItems) && !IsStringInItems(array[i].label.GetText(), gameItems))
            {
                if (array[i].IsText2D()) array[i].AsText2D().SetVisible(false, true); else if (array[i].IsText3D()) array[i].AsText3D().SetVisible(false, true);
                if (RuntimeServices.EqualityOperator(selectedItem, array[i]))
                {
                    SetSelectedItem(null);
                    kService.textManager.ClearSelected();
                }
            }
        }
    }

    void ShowNongameItems()
    {
        int i = 0;
        TextGameItem[] array = availableItems;
        int num = array.Length;
        for (; i < num; i++)
        {
            if (!RuntimeServices.op_Member(array[i], gameItems) && !IsStringInItems(array[i].label.GetText(), gameItems))
            {
                if (array[i].IsText2D()) array[i].AsText2D().SetVisible(true, true); else if (array[i].IsText3D()) array[i].AsText3D().SetVisible(true, true);
            }
        }
    }

    void ShowAvailableItems()
    {
        int i = 0;
        TextGameItem[] array = availableItems;
        int num = array.Length;
        for (; i < num; i++)
        {
            if (array[i].IsText2D()) array[i].AsText2D().SetVisible(true, true); else if (array[i].IsText3D()) array[i].AsText3D().SetVisible(true, true);
        }
    }

    /// <summary>
    /// Matches by component reference and returns null for texts not gathered by the last scan; the
    /// click handlers ignore those.
    /// </summary>
    TextGameItem GetItem(kText2D text2D)
    {
        TextGameItem result = null;
        int i = 0;
        TextGameItem[] array = availableItems;
        int num = array.Length;
        for (; i < num; i++)
        {
            if (array[i].IsText2D() && text2D == array[i].AsText2D())
            {
                result = array[i];
                break;
            }
        }
        return result;
    }

    TextGameItem GetItem(kText3D text3D)
    {
        TextGameItem result = null;
        int i = 0;
        TextGameItem[] array = availableItems;
        int num = (int)array.Length;
        for (; i < num; i++)
        {
            if (array[i].IsText3D() && text3D == array[i].AsText3D())
            {
                result = array[i];
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Rebuilds the window with one button per pick, turns off the evaluation view and reapplies
    /// the current mode. An already enabled window has OnEnable called directly, because Unity
    /// calls it only when a component becomes enabled.
    /// </summary>
    void ShowWindow()
    {
        kTextGameWindow win = kService.textGameWindow;
        win.ResetWindow();
        for (int i = 0; i < gameItems.Length; i++)
        {
            win.AddButton(gameItems[i]);
        }
        win.SetEvaluation(false);
        win.SetMode(win.mode);
        if (!win.enabled)
        {
            win.Show();
            return;
        }
        win.OnEnable();
        return;
    }

    void HideWindow(bool immediate)
    {
        if (immediate)
        {
            kService.textGameWindow.HideImmediate();
        }
        else
        {
            kService.textGameWindow.Hide();
        }
        return;
    }

    void ShowScores()
    {
        kService.textGameWindow.SetScores(scoreCorrect, scoreWrong, currentQuestion, realMaxQuestion);
    }

    int GetScoreEvaluation()
    {
        int result = 0;

        // The ratio is questions over attempts, as a percentage. Example: 10 questions answered
        // with 2 wrong tries gives 10/12 = 83.3, rounded to 83, which is not above 83, so the
        // rating is 3. It runs only from DoCorrect after a correct answer, so attempts are at
        // least 1.
        int num = (int)Mathf.Round(realMaxQuestion * 1f / (scoreCorrect + scoreWrong) * 100f);

        if (num > 83)
        {
            result = 4;
        }
        else if (num > 71)
        {
            result = 3;
        }
        else if (num > 62)
        {
            result = 2;
        }
        else if (num > 55)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Compares the window's selected button with the selected text when both exist and the text is
    /// not yet answered. It returns true only for a match, and a mismatch marks both the text and
    /// the button Wrong.
    /// </summary>
    public virtual bool DoCheckButtonWithItem()
    {
        bool result = false;
        TextGameButton selectedButton;
        if (isPlaying)
        {
            selectedButton = kService.textGameWindow.GetSelectedButton();
            if (selectedButton != null && selectedItem != null && !selectedItem.done)
            {
                if (kUtils.StringsEqual(selectedButton.rawText, selectedItem.label.GetText(), true))
                {
                    selectedItem.done = true;
                    if (selectedItem.IsText2D())
                    {
                        selectedItem.AsText2D().SetHiddenState(TextHiddenState.Visible);
                        selectedItem.AsText2D().SetSelectedState(TextSelectedState.Normal);
                    }
                    else if (selectedItem.IsText3D())
                    {
                        selectedItem.AsText3D().SetHiddenState(TextHiddenState.Visible);
                        selectedItem.AsText3D().SetSelectedState(TextSelectedState.Normal);
                        selectedItem.AsText3D().UpdateCollider();
                    }
                    // Every text with the same wording is revealed and marked done, so one button
                    // answers duplicate labels.
                    int i = 0;
                    TextGameItem[] array = availableItems;
                    int num = array.Length;
                    for (; i < num; i++)
                    {
                        if (kUtils.StringsEqual(array[i].label.GetText(), selectedItem.label.GetText(), true))
                        {
                            if (array[i].IsText2D()) array[i].AsText2D().SetHiddenState(TextHiddenState.Visible); else if (array[i].IsText3D())
                            {
                                array[i].AsText3D().SetHiddenState(TextHiddenState.Visible);
                                array[i].AsText3D().UpdateCollider();
                            }
                            array[i].done = true;
                        }
                    }
                    // The button is removed before DoCorrect runs, because DoCorrect relies on the
                    // remaining button count.
                    kService.textGameWindow.UnselectButton(selectedButton);
                    kService.textGameWindow.RemoveButton(selectedButton);
                    SetSelectedItem(null);
                    DoCorrect();
                    result = true;
                }
                else
                {
                    if (selectedItem.IsText2D()) selectedItem.AsText2D().SetSelectedState(TextSelectedState.Wrong); else if (selectedItem.IsText3D()) selectedItem.AsText3D().SetSelectedState(TextSelectedState.Wrong);
                    selectedButton.SetState(TextGameButtonState.Wrong);
                    DoWrong();
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Sends a click on the item's Text region to the text manager as if the player had made it;
    /// one TextClickStruct is reused for every call.
    /// </summary>
    public virtual void DoClick(TextGameItem textGameItem)
    {
        kText2D kText2D = null;
        kText3D kText3D = null;
        if (textGameItem.IsText2D())
        {
            kText2D = (textGameItem.textComponent as kText2D);
            textClickStruct.text2D = kText2D;
            textClickStruct.region = TextRegion.Text;
            k.textManager.DoText2DClick(textClickStruct);
        }
        if (textGameItem.IsText3D())
        {
            kText3D = (textGameItem.textComponent as kText3D);
            textClickStruct.text3D = kText3D;
            textClickStruct.region = TextRegion.Text;
            k.textManager.DoText3DClick(textClickStruct);
        }
    }

    /// <summary>
    /// Uses the same matching as DoCheckButtonWithItem but runs only when the window already has a
    /// selected button. A mismatch marks only the text Wrong and leaves the button's state as it
    /// is.
    /// </summary>
    public virtual bool DoCheckItemWithButton()
    {
        bool result = false;
        TextGameButton selectedButton;
        if (isPlaying && selectedItem != null && kService.textGameWindow.HasSelectedButton())
        {
            selectedButton = kService.textGameWindow.GetSelectedButton();
            if (selectedButton != null && selectedItem != null && !selectedItem.done)
            {
                if (kUtils.StringsEqual(selectedButton.rawText, selectedItem.label.GetText(), true))
                {
                    selectedItem.done = true;
                    if (selectedItem.IsText2D())
                    {
                        selectedItem.AsText2D().SetHiddenState(TextHiddenState.Visible);
                        selectedItem.AsText2D().SetSelectedState(TextSelectedState.Normal);
                    }
                    else if (selectedItem.IsText3D())
                    {
                        selectedItem.AsText3D().SetHiddenState(TextHiddenState.Visible);
                        selectedItem.AsText3D().SetSelectedState(TextSelectedState.Normal);
                        selectedItem.AsText3D().UpdateCollider();
                    }
                    int i = 0;
                    TextGameItem[] array = availableItems;
                    int num = array.Length;
                    for (; i < num; i++)
                    {
                        if (kUtils.StringsEqual(array[i].label.GetText(), selectedItem.label.GetText(), true))
                        {
                            if (array[i].IsText2D()) array[i].AsText2D().SetHiddenState(TextHiddenState.Visible); else if (array[i].IsText3D())
                            {
                                array[i].AsText3D().SetHiddenState(TextHiddenState.Visible);
                                array[i].AsText3D().UpdateCollider();
                            }
                            array[i].done =  true;
                        }
                    }
                    kService.textGameWindow.UnselectButton(selectedButton);
                    kService.textGameWindow.RemoveButton(selectedButton);
                    SetSelectedItem(null);
                    DoCorrect();
                    result = true;
                }
                else
                {
                    if (selectedItem.IsText2D()) selectedItem.AsText2D().SetSelectedState(TextSelectedState.Wrong); else if (selectedItem.IsText3D()) selectedItem.AsText3D().SetSelectedState(TextSelectedState.Wrong);
                    DoWrong();
                }
            }
        }
        return result;
    }

    public virtual void OnText2DClick(object[] @params)
    {
        if (isPlaying)
        {
            kText2D kText2D = @params[0] as kText2D;
            TextRegion textRegion = (TextRegion)(@params[1]);
            TextGameItem item = GetItem(kText2D);
            // The else belongs to the inner if. A click on a gathered text's Text region selects
            // it when its selected state is not None, and otherwise clears both selections. Clicks
            // on other regions or on ungathered texts do nothing.
            if (item != null && textRegion == TextRegion.Text) if (kText2D.GetSelectedState() != TextSelectedState.None)
            {
                SetSelectedItem(item);
                // If a button is already chosen, the pairing is checked at once.
                if (kService.textGameWindow.HasSelectedButton()) DoCheckItemWithButton();
            }
            else
            {
                kService.textGameWindow.UnselectButton();
                SetSelectedItem(null);
            }
        }
    }

    /// <summary>
    /// Same handling for 3D texts; params[0] holds the text and params[1] its TextRegion.
    /// </summary>
    public virtual void OnText3DClick(object[] @params)
    {
        if (isPlaying)
        {
            kText3D kText3D = @params[0] as kText3D;
            TextRegion textRegion = (TextRegion)(@params[1]);
            TextGameItem item = GetItem(kText3D);
            if (item != null && textRegion == TextRegion.Text) if (kText3D.GetSelectedState() != TextSelectedState.None)
            {
                SetSelectedItem(item);
                if (kService.textGameWindow.HasSelectedButton()) DoCheckItemWithButton();
            }
            else
            {
                kService.textGameWindow.UnselectButton();
                SetSelectedItem(null);
            }
        }
    }
	
	public virtual void Main(){}
}

/// <summary>
/// Links one scene text to the game. label holds its newline-free displayed and raw text. used
/// marks it as picked for the round or as sharing a pick's wording, and done marks it as answered.
/// </summary>
[Serializable]
public class TextGameItem
{
    public GUITextData label;
    public Component textComponent;
    public bool used;
    public bool done;

    public TextGameItem()
    {
        this.label = new GUITextData();
    }

    public virtual bool IsText2D()
    {
        return kService.textManager.IsText2D(textComponent);
    }

    public virtual bool IsText3D()
    {
        return kService.textManager.IsText3D(textComponent);
    }

    public virtual kText2D AsText2D()
    {
        // Returns null when the component is not a 2D text, so callers check IsText2D first.
        return !IsText2D()?null:(textComponent as kText2D);
    }

    public virtual kText3D AsText3D()
    {
        return !IsText3D()?null:(textComponent as kText3D);
    }

    /// <summary>
    /// True only for the Normal selected state; the Wrong state is reported by IsWrong instead.
    /// </summary>
    public virtual bool IsSelected()
    {
        bool result = false;
        if (IsText2D()) result = AsText2D().GetSelectedState() == TextSelectedState.Normal;
        else if (IsText3D()) result = AsText3D().GetSelectedState() == TextSelectedState.Normal;
        return result;
    }

    public virtual bool IsWrong()
    {
        bool result = false;
        if (IsText2D()) result = AsText2D().GetSelectedState() == TextSelectedState.Wrong;
        else if (IsText3D()) result = AsText3D().GetSelectedState() == TextSelectedState.Wrong;
        return result;
    }
}

/// <summary>
/// Carries a simulated click; region starts at None until DoClick sets it to Text.
/// </summary>
[Serializable]
public class TextClickStruct
{
    public kText2D text2D;

    public kText3D text3D;

    public TextRegion region;

    public TextClickStruct()
    {
        this.region = TextRegion.None;
    }
}
