using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A 400 by 40 panel with a play button, a "time / length" label and a seek slider for a kPlayer.
/// It fades out after the player's uptime passes with the pointer outside, and fades back in on
/// pointer entry, clicks or slider changes. Each frame, Update keeps the slider and the player's
/// time in step in both directions.
/// </summary>
[Serializable]
public class GUIHierarchyWindowPlayer : GUIHierarchyWindow, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDragHandler
{
    public GUIHierarchyElement horizontalWrapper;
    public GUIHierarchyElement playButtonWrapper;
    public GUIHierarchyButton playButton;
    public GUIHierarchyElement timeLabelWrapper;
    public GUIHierarchyLabel timeLabelLength;
    public GUIHierarchyLabel timeLabelSlash;
    public GUIHierarchyLabel timeLabelTime;
    public GUIHierarchyElement sliderWrapper;
    public GUIHierarchySlider slider;
    public GUIHierarchyButton clickBlock;
    /// <summary>
    /// Playback position that UpdateNormalizedValue maps onto the slider, set through the SetTime
    /// overloads.
    /// </summary>
    public float time;
    public float startTime;
    public float endTime;
    /// <summary>
    /// Divisor for the slider mapping. At zero the mapped value becomes NaN or infinite, and
    /// UpdateSlider skips NaN.
    /// </summary>
    public float length;
    public PlayerState playerState;
    public kPlayer player;
    /// <summary>
    /// Seconds the pointer has been outside the window while the player plays; FadeOut starts once
    /// it passes player.uptime.
    /// </summary>
    private float fadeTimer;
    /// <summary>
    /// Starts true so the uptime countdown runs before the pointer has ever entered.
    /// </summary>
    private bool pointerOut = true;
    private float sourceVisibility;
    private float targetVisibility;
    /// <summary>
    /// Time.time at which the current fade finishes; 0 means no fade is running.
    /// </summary>
    private float fadeEndTime;
    private float fadeLength = 0.125f;
    private float fadeInterpolation;
    /// <summary>
    /// Frame counter behind the player's user-input flag. It is held at 1 while the pointer is
    /// inside and counts down after it leaves. It starts at -1, so the flag is false until the
    /// first entry.
    /// </summary>
    private int setUsingUserInput = -1;
    
    /// <summary>
    /// Visibility produced by the last UpdateFade; UpdateVisibility caps the window's visibility to
    /// it.
    /// </summary>
    private float playerVisibility;
    
    public override void Awake()
    {
        base.Awake();

        // A fixed panel: no realignment, no scrolling and no close button.
        adjustWindowAlignment = false;
        scrollableContent = false;
        closable = false;
        windowType = WindowType.Panel;
    }
    
    public override void Start()
    {
        base.Start();
    }
    
    public override void Update()
    {
        base.Update();
        // The two slider values tell a drag from playback. transformedValue is what the slider
        // shows now, and sliderValue is what this class last wrote or accepted. If they differ,
        // the user moved it, and the player is sought there; otherwise the slider is moved to the
        // playback position. Example: startTime 10, length 60, time 40 gives 0.5; dragging to 0.25
        // seeks to 25.
        if (slider != null && slider.slider != null)
        {
            UpdateTransformedValue();
            UpdateNormalizedValue();
            if (slider.sliderValue != slider.transformedValue)
                UpdateSettings(slider.transformedValue);
            else
                UpdateSlider(slider.normalizedValue);
        }
        // Runs before UpdateFade, so the click block follows the previous frame's visibility.
        UpdateClickBlock();

        UpdateFade();

        // Sent before the counter changes. After the pointer leaves, the flag passes through 1 and
        // 0 and stays true for two more frames before -1 turns it false.
        if (player != null)
            player.SetUsingUserInput(setUsingUserInput >= 0);

        if (!pointerOut)
            setUsingUserInput = 1;
        else
            setUsingUserInput--;

        // Shows the button and label wrappers when the player asks for them. SetActive is called
        // only when the state actually differs.
        if (player != null)
        {
            if (playButtonWrapper != null)
            {
                if (!player.showButton && playButtonWrapper.gameObject.activeSelf)
                    playButtonWrapper.gameObject.SetActive(false);
                if (player.showButton && !playButtonWrapper.gameObject.activeSelf)
                    playButtonWrapper.gameObject.SetActive(true);
            }
            if (timeLabelWrapper != null)
            {
                if (!player.showLabel && timeLabelWrapper.gameObject.activeSelf)
                    timeLabelWrapper.gameObject.SetActive(false);
                if (player.showLabel && !timeLabelWrapper.gameObject.activeSelf)
                    timeLabelWrapper.gameObject.SetActive(true);
            }
        }
    }
    
    public virtual void UpdateSlider()
    {
        if (slider != null && slider.slider != null)
        {
            UpdateNormalizedValue();
            UpdateSlider(slider.normalizedValue);
        }
    }
    
    /// <summary>
    /// NaN comes from a zero length with time equal to startTime; the slider is then left where it
    /// is.
    /// </summary>
    public virtual void UpdateSlider(float normalizedValue)
    {
        if (slider != null && slider.slider != null && !float.IsNaN(normalizedValue))
        {
            slider.SetSliderValue(normalizedValue);
            // Records the written value so the next Update sees no difference and does not treat
            // it as a drag.
            slider.sliderValue = normalizedValue;
        }
    }
    
    public virtual void UpdateSettings(float transformedValue)
    {
        if (slider != null && slider.slider != null && !float.IsNaN(transformedValue))
        {
            // Accepting the dragged value makes the two values equal again, so the slider goes
            // back to following time. The seek converts from 0..1 back to seconds.
            slider.sliderValue = transformedValue;
            player.SetTime(transformedValue * length + startTime);
        }
    }
    
    public virtual void UpdateTransformedValue()
    {
        if (slider != null && slider.slider != null)
            slider.transformedValue = slider.GetSliderValue();
    }
    
    public virtual void UpdateNormalizedValue()
    {
        // Clamped to 0..1, so a time outside startTime..startTime+length pins the slider to an
        // end.
        if (slider != null && slider.slider != null)
            slider.normalizedValue = Mathf.Clamp01((time - startTime) / length);
    }
    
    public virtual float GetSettingsValue()
    {
        // Same ratio as the slider uses, but unclamped.
        return (time - startTime) / length;
    }
    
    public override void Show()
    {
        base.Show();
    }
    
    public override void Hide()
    {
        base.Hide();
    }
    
    // A hide that keeps the player enabled (its uptime ran out) is the bar's own fade (UpdateFade),
    // so the bar stays open for the pointer to bring it back.
    public override void Hide(bool _disableAfterHide, bool _closedWithButton)
    {
        if (_disableAfterHide)
            base.Hide(_disableAfterHide, _closedWithButton);
    }
    
    public override void UpdateSprite()
    {
        base.UpdateSprite();
    }
    
    public override bool InitializationRequirementsMet()
    {
        // Ready only once: not yet initialized and a manager has been assigned.
        bool value = !initialized;
        if (value)
            value = manager != null;
        return value;
    }
    
    public override bool ReadyToInitialize()
    {
        // Both the base permission and this window's requirements must hold.
        bool value = InitializationAllowed();
        if (value)
            value = InitializationRequirementsMet();
        return value;
    }
    
    public override void Initialize()
    {
        base.Initialize();
        
        // Registers every part built in InitializeHierarchy with the window, then sets the button
        // icon from the current playerState.
        AddHierarchyElement(horizontalWrapper);
        AddHierarchyElement(playButtonWrapper);
        AddHierarchyElement(playButton);
        AddHierarchyElement(timeLabelWrapper);
        AddHierarchyElement(timeLabelLength);
        AddHierarchyElement(timeLabelSlash);
        AddHierarchyElement(timeLabelTime);
        AddHierarchyElement(sliderWrapper);
        AddHierarchyElement(slider);
        AddHierarchyElement(clickBlock);

        SetState();
    }
    
    public override void InitializeCustomWindow()
    {
        base.InitializeCustomWindow();

        if (customWindow != null)
        {
            // Links both ways with the kPlayer on the custom window's GameObject, so the player
            // can push time, length and state into this bar.
            player = (kPlayer)customWindow.gameObject.GetComponent(typeof(kPlayer));
            if (player != null)
                player.SetGUIHierarchyWindowPlayer(this);
        }
    }
    
    public override void GetElementImageSettings()
    {
        base.GetElementImageSettings();
        // Image ids looked up through the manager for the window's three background sections.
        headerImageId = "GUI Submenu Top";
        bodyImageId = "GUI Submenu Body";
        footerImageId = "GUI Submenu Bottom";
    }
    
    public override void SetupContentWrapperPadding()
    {
        // No padding around the content, so the control row fills the body.
        contentWrapperPadding = new RectOffset(0,0,0,0);
    }
    
    public override void SetupCoreLayoutGroupSettings()
    {
        headerLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // RectOffset order is left, right, top, bottom. The header gets extra top padding and the
        // footer pads on all sides.
        headerLayoutGroupSettings.padding = new RectOffset(5, 5, 7, 2);
        headerLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 0);
        headerLayoutGroupSettings.paddingMirror = true;
        
        bodyLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        bodyLayoutGroupSettings.padding = new RectOffset(5, 5, 0, 0);
        bodyLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 0);
        bodyLayoutGroupSettings.paddingMirror = true;

        footerLayoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        footerLayoutGroupSettings.padding = new RectOffset(5, 5, 5, 5);
        footerLayoutGroupSettings.fixPadding = new RectOffset(0, 4, 0, 4);
        footerLayoutGroupSettings.paddingMirror = true;
    }
    
    public override void InitializeHierarchy()
    {
        //sets the width and height of the window and other general setup below it
        this.width = 400;
        // Set before the base call, which lays out the window from these sizes.
        this.height = 40;
        base.InitializeHierarchy();

        header.layoutElementSettings = header.GetBaseLayoutElement();
        // Header height is fixed at 6 so the panel's height goes to the control row.
        header.layoutElementSettings.minHeight = 6;
        header.layoutElementSettings.preferredHeight = 6;
        header.SetLayoutElement(header.layoutElementSettings);

        // Each part is created only when no reference exists. Its layout settings are reapplied on
        // every call either way.
        if (horizontalWrapper == null)
            horizontalWrapper = manager.CreateGUIHierarchyElement("horizontalWrapper", contentWrapper.rectTransform);
        horizontalWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        horizontalWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        horizontalWrapper.layoutGroupSettings.childAlignmentMirror = true;
        horizontalWrapper.SetHorizontalLayoutGroup(horizontalWrapper.layoutGroupSettings);
        
        horizontalWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // flexibleWidth 1 lets the row take the full content width.
        horizontalWrapper.layoutElementSettings.flexibleWidth = 1;
        horizontalWrapper.SetLayoutElement(horizontalWrapper.layoutElementSettings);

        if (playButtonWrapper == null)
            playButtonWrapper = manager.CreateGUIHierarchyElement("playButtonWrapper", horizontalWrapper.rectTransform);
        playButtonWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        playButtonWrapper.layoutGroupSettings.padding = new RectOffset(5, 0, 0, 0);
        playButtonWrapper.layoutGroupSettings.paddingMirror = true;
        playButtonWrapper.SetHorizontalLayoutGroup(playButtonWrapper.layoutGroupSettings);
        // Sizes the wrapper to the button icon's preferred 24 by 24.
        playButtonWrapper.contentSizeFitter = (ContentSizeFitter)playButtonWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
        playButtonWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        playButtonWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

        if (playButton == null)
            playButton = manager.CreateGUIHierarchyButton("playButton", playButtonWrapper.transform, string.Empty, "GUI Player Button Play");
        // Clicks go to this GameObject. OnButtonClick uses the second parameter to tell the play
        // button from clickBlock.
        playButton.SetClickCallbackObject(this.gameObject);
        playButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        playButton.SetHorizontalLayoutGroup(playButton.layoutGroupSettings);
        playButton.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        playButton.icon.layoutElementSettings.preferredWidth = 24;
        playButton.icon.layoutElementSettings.preferredHeight = 24;
        playButton.icon.SetLayoutElement(playButton.icon.layoutElementSettings);
        
        if (timeLabelWrapper == null)
            timeLabelWrapper = manager.CreateGUIHierarchyElement("timeLabelWrapper", horizontalWrapper.rectTransform);
        timeLabelWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        timeLabelWrapper.layoutGroupSettings.padding = new RectOffset(5, 10, 0, 0);
        timeLabelWrapper.layoutGroupSettings.paddingMirror = true;
        timeLabelWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        timeLabelWrapper.SetHorizontalLayoutGroup(timeLabelWrapper.layoutGroupSettings);
        // Horizontal preferred-size fit makes the wrapper as wide as the three labels.
        timeLabelWrapper.contentSizeFitter = (ContentSizeFitter)timeLabelWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
        timeLabelWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
        timeLabelWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

        // The labels are created in the order time, slash, length, giving "0:00 / 0:00";
        // SetTimeString keeps the leading space on the length.
        if (timeLabelTime == null)
        {
            timeLabelTime = manager.CreateGUIHierarchyLabel("timeLabelTime", timeLabelWrapper.transform, "Player Label Time");
            timeLabelTime.label.SetText("0:00");
        }
        if (timeLabelSlash == null)
        {
            timeLabelSlash = manager.CreateGUIHierarchyLabel("timeLabelSlash", timeLabelWrapper.transform, "Player Label Slash");
            timeLabelSlash.label.SetText(" /");
        }
        if (timeLabelLength == null)
        {
            timeLabelLength = manager.CreateGUIHierarchyLabel("timeLabelLength", timeLabelWrapper.transform, "Player Label Length");
            timeLabelLength.label.SetText(" 0:00");
        }

        if (sliderWrapper == null)
            sliderWrapper = manager.CreateGUIHierarchyElement("sliderWrapper", horizontalWrapper.rectTransform);
        sliderWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        sliderWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        sliderWrapper.layoutGroupSettings.childAlignmentMirror = true;
        sliderWrapper.layoutGroupSettings.padding = new RectOffset(10, 10, 0, 0);
        sliderWrapper.layoutGroupSettings.paddingMirror = true;
        // Forces the slider to expand across the wrapper. The wrapper's flexibleWidth 1 gives it
        // whatever width the button and label leave over.
        sliderWrapper.layoutGroupSettings.childForceExpandWidth = true;
        sliderWrapper.SetHorizontalLayoutGroup(sliderWrapper.layoutGroupSettings);
        
        // The slider starts 200 wide, as tall as the thumb image, with the thumb width passed in;
        // LateUpdateAutoLayout corrects the width later.
        if (slider == null)
            slider = manager.CreateGUIHierarchySlider("slider", sliderWrapper.transform, new Vector2(200, manager.GetImageData("GUI Tool Bar Slider Thumb").GetHeight()), manager.GetImageData("GUI Tool Bar Slider Thumb").GetWidth());
        // Change events go to OnSliderChange, which only fades the bar in. Seeking happens in
        // Update by comparing slider values.
        slider.SetSliderChangeCallbackObject(this.gameObject);
        slider.Initialize();
        sliderWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        sliderWrapper.layoutElementSettings.preferredHeight = 22;
        sliderWrapper.layoutElementSettings.flexibleWidth = 1;
        sliderWrapper.SetLayoutElement(sliderWrapper.layoutElementSettings);
        sliderWrapper.contentSizeFitter = (ContentSizeFitter)sliderWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
        sliderWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        sliderWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

        if (clickBlock == null)
        {
            // clickBlock is a fully transparent button that covers the window. ignoreLayout keeps
            // it out of the layout. As an empty image it stays enabled (a raycast target) at alpha 0.
            clickBlock = manager.CreateGUIHierarchyButton("clickBlock", this.layoutContainer.transform, "GUI Player Button Play");
            clickBlock.image.color = new Color(clickBlock.image.color.r, clickBlock.image.color.g, clickBlock.image.color.b, (float)0);
            clickBlock.SetEmptyImage(true);
        }
        // Anchored at the centre with no offset, outside the layout, so it covers the window.
        clickBlock.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
        clickBlock.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        clickBlock.layoutElementSettings.ignoreLayout = true;
        clickBlock.SetLayoutElement(clickBlock.layoutElementSettings);
        clickBlock.SetClickCallbackObject(this.gameObject);
        // Appends clickBlock to graphicExceptions each time this runs.
        graphicExceptions = (GUIHierarchyGraphic[])(object)Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyGraphic), (Array)graphicExceptions, (Array)new GUIHierarchyGraphic[]{clickBlock as GUIHierarchyGraphic});
    }
    
    /// <summary>
    /// The block is active whenever the bar is not fully visible. A click on a faded or fading bar
    /// then lands on it and only triggers FadeIn, not the play button or slider. At visibility 1 it
    /// is switched off so the controls get input.
    /// </summary>
    public virtual void UpdateClickBlock()
    {
        if (clickBlock != null)
        {
            if (visibility >= 1)
            {
                if (clickBlock.gameObject.activeSelf)
                    clickBlock.gameObject.SetActive(false);
            }
            else
            {
                if (!clickBlock.gameObject.activeSelf)
                    clickBlock.gameObject.SetActive(true);
            }
        }
    }
    
    public override void SetManager()
    {
        base.SetManager();
    }
    
    public override void SetupAutoLayout()
    {
        base.SetupAutoLayout();
    }
    
    public override void UpdateAutoLayout()
    {
        base.UpdateAutoLayout();
    }
    
    public override void LateUpdateAutoLayout()
    {
        base.LateUpdateAutoLayout();
        // Corrects the slider's preferred width by the gap between the actual and target widths.
        // Example: target 400, actual 430 lowers preferredWidth by 30.
        if (rectTransform.rect.width != width)
            slider.layoutElement.preferredWidth = slider.layoutElement.preferredWidth + (width - rectTransform.rect.width);
    }
    
    public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
    {
        base.ForceUpdateAutoLayout(changeType);
    }

    public override void UpdateLayoutOrientation()
    {
        base.UpdateLayoutOrientation();
    }

    public override void UpdateAnimationStates()
    {
        base.UpdateAnimationStates();
    }

    public override void StartContentChange()
    {
        base.StartContentChange();
    }
    
    public override void DoContentChange()
    {
        base.DoContentChange();
    }
    
    public override void EndContentChange()
    {
        base.EndContentChange();
    }
    
    /// <summary>
    /// No base call, so the base height calculation does not run and the panel keeps the height set
    /// in InitializeHierarchy.
    /// </summary>
    public override void UpdateHeight()
    {
    }
    
    public virtual void HideAndDisable()
    {
    }
    
    public virtual void HideAndKeepEnabled()
    {
    }
    
    public virtual void ResetVisibility()
    {
    }
    
    public virtual void ResetPlayer()
    {
    }
    
    public virtual void Rewind()
    {
    }
    
    public virtual void ResetUptimeTimer()
    {
    }
    
    public virtual void SetTime(float _time)
    {
        time = _time;
    }
    
    /// <summary>
    /// Only stores the values; the slider picks them up on the next Update through
    /// UpdateNormalizedValue.
    /// </summary>
    public virtual void SetTime(float _time, float _length, float _startTime, float _endTime)
    {
        time = _time;
        length = _length;
        startTime = _startTime;
        endTime = _endTime;
    }
    
    public virtual void SetTimeString(string timeString, string lengthString)
    {
        if (timeLabelTime != null)
            timeLabelTime.label.SetText(timeString);
        // The leading space keeps the length apart from the " /" label.
        if (timeLabelLength != null)
            timeLabelLength.label.SetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(" ", lengthString));
    }
    
    public virtual void SetState()
    {
        if (playButton != null)
        {
            // Playing shows the pause icon and Paused the play icon. Any other state leaves the
            // icon unchanged.
            PlayerState _state = playerState;
            if (_state == PlayerState.Downloading) playButton.icon.SetImageData(manager.GetImageData("GUI Player Button Download"));
            else if (_state == PlayerState.Paused) playButton.icon.SetImageData(manager.GetImageData("GUI Player Button Play"));
            else if (_state == PlayerState.Playing) playButton.icon.SetImageData(manager.GetImageData("GUI Player Button Pause"));
        }
    }
    
    /// <summary>
    /// Stores the state first, because the parameterless SetState reads playerState.
    /// </summary>
    public virtual void SetState(PlayerState _state)
    {
        playerState = _state;
        SetState();
    }
    
    public virtual void SetLength(float _length)
    {
    }
    
    public virtual void DoButtonClick()
    {
       
    }
    
    /// <summary>
    /// The first parameter is coerced to GUIHierarchySlider. Any change brings the bar to full
    /// visibility and restarts the uptime countdown.
    /// </summary>
    public virtual void OnSliderChange(object[] @params)
    {
        object sliderParam = ((object)(@params[0] ));
        if (!(sliderParam is GUIHierarchySlider)) sliderParam = Boo.Lang.Runtime.RuntimeServices.Coerce(sliderParam, typeof(GUIHierarchySlider));
        GUIHierarchySlider s = (GUIHierarchySlider)sliderParam;
        FadeIn();
    }

    public override void UpdateVisibility()
    {
        // Outside the opening animation, the base visibility cannot exceed the fade value, so a
        // fade-out is not undone. While opening, the countdown is reset so the uptime starts after
        // the window has opened.
        if (windowAnimationState != GUIHierarchyWindowAnimationState.Opening)
            visibility = Mathf.Min(visibility, playerVisibility);
        else
            fadeTimer = 0;
        base.UpdateVisibility();
        // Input is enabled only at half visibility or more.
        if (visibility < 0.5f)
            canvasGroup.interactable = false;
        else
            canvasGroup.interactable = true;
    }

    public virtual void FadeOut()
    {
        sourceVisibility = visibility;
        // The target is just above zero, so the bar stays shown and clickBlock stays active at its
        // lowest point.
        targetVisibility = 0.001f;
        fadeEndTime = Time.time + fadeLength;
    }
    
    public virtual void UpdateFade()
    {
        // Counts down only while the pointer is outside and the player is playing. After uptime
        // seconds it fades out and restarts the count.
        if (pointerOut && player != null && player.IsPlaying())
        {
            fadeTimer += Time.deltaTime;
            if (fadeTimer > player.uptime)
            {
                FadeOut();
                fadeTimer = 0;
            }
        }
        // A fade is running while fadeEndTime is set.
        if (fadeEndTime - fadeLength > 0)
        {
            // Progress runs 0..1 over fadeLength. Example: fadeEndTime 10.125 at Time.time 10.0625
            // gives 1 - 0.0625/0.125 = 0.5, halfway between source and target.
            fadeInterpolation = 1 - (fadeEndTime - Time.time) / fadeLength;
            visibility = Mathf.Lerp(sourceVisibility, targetVisibility, fadeInterpolation);
            if (fadeInterpolation >= 1)
            {
                // Ends the fade and snaps exactly to the target, since the Lerp step may stop
                // short.
                fadeEndTime = 0;
                visibility = targetVisibility;
            }
        }
        // Stored for UpdateVisibility, which runs later and caps the window's own visibility to
        // this value.
        playerVisibility = visibility;
    }

    public virtual void FadeIn()
    {
        // Fades from the current visibility, so an interrupted fade-out reverses smoothly over
        // 0.125 seconds.
        sourceVisibility = visibility;
        targetVisibility = 1;
        fadeEndTime = Time.time + fadeLength;
        ResetFadeTimer();
    }

    public virtual void ResetFadeTimer()
    {
        fadeTimer = 0;
    }

    public override void OnButtonClick(object[] @params)
    {
        base.OnButtonClick(@params);
        // The first parameter is the PointerEventData and the second is the clicked button, each
        // coerced when its type differs.
        object eventParam = ((object)(@params[0] ));
        if (!(eventParam is PointerEventData)) eventParam = Boo.Lang.Runtime.RuntimeServices.Coerce(eventParam, typeof(PointerEventData));
        PointerEventData eventData = (PointerEventData)eventParam;
        object buttonParam = ((object)(@params[1] ));
        if (!(buttonParam is GUIHierarchyButton)) buttonParam = Boo.Lang.Runtime.RuntimeServices.Coerce(buttonParam, typeof(GUIHierarchyButton));
        GUIHierarchyButton button = (GUIHierarchyButton)buttonParam;
        // Only the play button reaches the player. Every click, including one on clickBlock, then
        // brings the bar back.
        if (button == playButton)
            player.DoButtonClick();
        FadeIn();
    }
    
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
    }
    
    public override void OnPointerEnter(PointerEventData eventData)
    {
        // Stops the uptime countdown and holds the user-input counter at 1 while inside.
        pointerOut = false;
        FadeIn();
        base.OnPointerEnter(eventData);
    }
    
    public override void OnPointerExit(PointerEventData eventData)
    {
        // Restarts the countdown; FadeIn on entry already reset it to zero.
        pointerOut = true;
        base.OnPointerExit(eventData);
    }
    
    public override void OnPointerClick(PointerEventData eventData)
    {
        // Restarts the uptime count without starting a fade.
        pointerOut = false;
        ResetFadeTimer();
        base.OnPointerClick(eventData);
    }
}
