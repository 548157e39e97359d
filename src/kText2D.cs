/*
 * Shows a screen-space text label for a scene object through legacy GUIText and GUITexture
 * objects: text, background, selection, language flag, hint icon and link icon. Start records
 * unscaled originals, creates the companion objects, applies textures and colours, and leaves
 * everything hidden. LateUpdate then chooses the camera, lays out and fades the elements in
 * DoPositionAndFadeDistance, re-applies inspector edits, and advances fades in UpdateFade.
 * UpdateGUIEnabledState recomputes which elements are enabled from visible, the hidden state,
 * mode, selection and isFaded. When a GUIHierarchyText2D is assigned, most appearance calls go to
 * it instead of the GUI components.
 */
using System;
using System.Linq;
using UnityEngine;

#pragma warning disable CS0108 //new keyword missing because gameobject already has a name property
#pragma warning disable CS0162 //Unreachable code
#pragma warning disable CS0219 //Variable is assigned but its value is never used

/// <summary>
/// Public fields hold the inspector-facing settings and the protected and private fields hold
/// runtime state for one label. The visible pieces live on separate prefab instances created in
/// Start, and most state changes end up in UpdateGUIEnabledState and DoPositionAndFadeDistance.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Text2D/Text2D")]
public class kText2D : kAsset
{
    public TextAlignment     alignment = TextAlignment.Center;
    public bool              background = true;
    public Texture2D         backgroundTexture;
    public Texture2D         backgroundSelectedNormal;
    public Texture2D         backgroundSelectedWrong;
    public Color             backgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Applied to the background GUITexture only when backgroundTexture is set; otherwise Start and
    /// SkinSizeMultiply use the kConstants border scaled by skin size.
    /// </summary>
    public RectSideOffset    backgroundBorder = new RectSideOffset(0, 0, 0, 0);
    /// <summary>
    /// Selection border used by AttachSelectionComponent when backgroundTexture is set.
    /// </summary>
    public RectSideOffset    backgroundSelectedBorder = new RectSideOffset(20, 20, 20, 20);
    public DataType          dataType = DataType.XML;
    public TextModeExclusion excludedFrom = TextModeExclusion.None;
    /// <summary>
    /// Camera-distance band for fading; an inner or outer value of zero disables that side of the
    /// band.
    /// </summary>
    public FadeDistanceStruct fadeDistance = new FadeDistanceStruct();
    /// <summary>
    /// Multiplier on the visibility-point fade ramp in DoPositionAndFadeDistance, not on fade
    /// in/out timing, which uses the text manager's fadeSpeed.
    /// </summary>
    public float             fadeSpeed = 4;
    public int               fontSize = 20;
    public FontStyle         fontStyle;
    /// <summary>
    /// When true, the label is placed in screen space from fixedAlignTo, the alignments and
    /// fixedOffset instead of following the transform, and distance fading and sticking are
    /// skipped.
    /// </summary>
    public bool              @fixed;
    public FixedAlignTo      fixedAlignTo = FixedAlignTo.VirtualScreen;
    public HorizontalAlign   fixedHorzAlign = HorizontalAlign.Left;
    public VerticalAlign     fixedVertAlign = VerticalAlign.Top;
    /// <summary>
    /// Pixel offset from the aligned screen edge; SkinSizeMultiply recomputes it from the value
    /// captured in Start.
    /// </summary>
    public Vector2           fixedOffset = Vector2.zero;
    /// <summary>
    /// Fades the label as its screen position nears any screen edge, within
    /// kConstants.TEXT2D_EDGE_DISTANCE_THRESHOLD pixels.
    /// </summary>
    public bool              hideOnEdges;
    public kHint             customHint;
    public string            hint = string.Empty;
    public float             hintMaxWidth = 350;
    /// <summary>
    /// When false, the hint icon is suppressed while the camera manager's current camera carries
    /// CameraFlag.Animated.
    /// </summary>
    public bool              hintShowWhenAnimated = true;
    public float             hintUptime = 0.0f;
    public bool              ignoreRightToLeft = false;
    public string            jsonDataGroupId = string.Empty;
    public string            jsonDataId = string.Empty;
    public int               jsonDataIndex = 0;
    public float             lineSpacing = 0.95f;
    /// <summary>
    /// When false, SetText ignores its argument and shows the text field, and GetRawText returns
    /// the displayed text.
    /// </summary>
    public bool              loadFromDataFile = true;
    /// <summary>
    /// Connector lines for the label; the first entry drives sticking and overrun alpha, and every
    /// entry receives alpha and visibility. The alpha and visibility loops skip null entries.
    /// </summary>
    public kLine[]           lines = new kLine[0];
    public RectSideOffset    padding = new RectSideOffset(8, 8, 8, 9);
    /// <summary>
    /// When true, on a non-fixed label with a first line, the label is clamped inside the screen
    /// margins and pulled toward the lines' average point.
    /// </summary>
    public bool              stuck;
    public float             stuckFadeout = 0.1f;
    /// <summary>
    /// Left and right margins are multiplied by skin size in the clamp; top and bottom are used as
    /// given.
    /// </summary>
    public RectSideOffset    stuckMargins = new RectSideOffset(20, 20, 10, 10);
    public string            text = string.Empty;
    /// <summary>
    /// Holds both the raw and the displayed text; GetText, GetRawText, HasText and the line
    /// visibility check all read from it.
    /// </summary>
    public GUITextData       label = new GUITextData();
    public Color             textColor = new Color(1, 1, 1, 1);
    public bool              translatable = true;
    /// <summary>
    /// When set, its position relative to this object defines the visibility offset; when null,
    /// visibilityPoint is used as that offset directly.
    /// </summary>
    public Transform         visibilityObject;
    public Vector3           visibilityPoint;
    /// <summary>
    /// Extra distance added to the camera-to-visibility-point distance, which moves the distance
    /// fade further out.
    /// </summary>
    public float             visibilityOffset;
    /// <summary>
    /// Gates the text, flag, hint and link enabled states, and the background through
    /// IsBackgroundVisible.
    /// </summary>
    public bool              visible = true;
    public int               xmlParentIndex = 0;
    public int               xmlChildIndex = 0;
    public bool              ignoreGlobalSettings = false;

    /// <summary>
    /// Camera used for this frame's layout; LateUpdate and DoPositionAndFadeDistance may replace it
    /// with a transition camera.
    /// </summary>
    protected kCameraControl       currentCamera;
    protected GUIText              guiTextComponent;
    protected GUITexture           guiBackgroundComponent;
    protected GUITexture           guiSelectionComponent;
    protected GUITexture           guiFlagComponent;
    protected GUITexture           guiHintComponent;
    protected GUITexture           guiLinkComponent;
    /// <summary>
    /// Set when the final text alpha drops to 0.001 or below; UpdateGUIEnabledState then disables
    /// every GUI element.
    /// </summary>
    protected bool                 isFaded;
    protected TextLanguageMode     languageMode = TextLanguageMode.Primary;
    /// <summary>
    /// The last* fields mirror the values last applied to the components, so LateUpdate can detect
    /// inspector edits and re-apply only the ones that changed.
    /// </summary>
    protected TextAlignment        lastAlignment = TextAlignment.Center;
    protected int                  lastFontSize;
    protected FontStyle            lastFontStyle = FontStyle.Normal;
    protected float                lastLineSpacing;
    protected bool                 lastVisible;
    protected TextHiddenState      hidden = TextHiddenState.Visible;
    protected TextSelectedState    selected = TextSelectedState.None;
    protected TextMode             mode = TextMode.Common;
    /// <summary>
    /// The original* fields are captured once in Start and serve as the unscaled base for
    /// SkinSizeMultiply, the alpha ratio in LateUpdate and the Get/Original accessors.
    /// </summary>
    protected int                  originalFontSize;
    protected float                originalOffsetX;
    protected float                originalOffsetY;
    protected float                originalHintMaxWidth;
    protected RectSideOffset       originalPadding = new RectSideOffset(0, 0, 0, 0);
    protected string               rawText = string.Empty;
    protected Color                originalBackgroundColor;
    protected Color                originalTextColor;
    protected bool                 originalVisible;
    protected bool                 originalBackground;
    /// <summary>
    /// World position of the clamped label, derived from the clamped screen position while stuck
    /// and returned by GetStuckPosition.
    /// </summary>
    protected Vector3              stuckPosition = Vector3.zero;
    protected bool                 isStuck;
    protected float                alphaMultiplierByOverlap = 1.0f;
    protected int                  overlapOrderPosition;
    protected float                overlapFadeStart = 0.75f;
    /// <summary>
    /// Fade in/out state: FadeIn and FadeOut start it, and UpdateFade advances it and returns it to
    /// None.
    /// </summary>
    protected Text2DFadeState     fadeState = Text2DFadeState.None;
    protected float                fadeProgress = 0.0f;
    protected float                fadeAlphaFrom = 0.0f;
    protected float                fadeAlphaTo = 0.0f;
    /// <summary>
    /// Current fade multiplier, applied to text and background alpha only when the service renders
    /// through OnGUI; it is 1 outside fades.
    /// </summary>
    protected float                alphaFadeFactor = 1.0f;
    /// <summary>
    /// Screen-space pixel position of the label centre for the current frame, after any sticking.
    /// </summary>
    protected Vector3              screenPosition;
    protected string               tempText = string.Empty;
    /// <summary>
    /// When assigned, most appearance setters forward to this object instead of touching the
    /// GUIText/GUITexture components.
    /// </summary>
    protected GUIHierarchyText2D   guiHierarchyText2D;
    protected TransitionStruct    currentTransition;
    protected string               translationId = string.Empty;
    /// <summary>
    /// Set by CheckLinks from translationId; it enables the link icon and widens the flag's
    /// distance from the text.
    /// </summary>
    protected bool                 hasLink;
    protected GUITextData          hintLabel = new GUITextData();
    protected Rect guiBackgroundComponentPixelInset;
    /// <summary>
    /// When true, sticking is not computed here; SetStuckPosition supplies the screen position and
    /// the stuck flag instead.
    /// </summary>
    private bool externalStuckHandling;
    private Vector3 stuckScreenPosition;
    private HorizontalAlign overriddenFixedHorzAlign;
    private VerticalAlign overriddenFixedVertAlign;
    /// <summary>
    /// Set by OverrideFixedPositioning; nothing in this class clears it.
    /// </summary>
    private bool overrideFixedPositioning;
    private Vector2 fixedPosition = Vector2.zero;
    /// <summary>
    /// Rectangle reused each frame: it starts as the text rect, is grown and recentred around zero,
    /// and then becomes the pixel inset of the background and selection.
    /// </summary>
    private Rect textRect;

    /// <summary>
    /// Components are created before the texture, colour and layout setters because each setter
    /// does nothing while its component is null. The method ends by hiding everything through
    /// SetActive(false, true), which also deactivates this GameObject, and only then assigns the
    /// initial text.
    /// </summary>
    public virtual void Start()
    {
        // Runs only in play mode, so the editor never creates companion objects.
        if (Application.isPlaying)
        {
            //store original values
            originalFontSize = fontSize;
            originalBackgroundColor = backgroundColor;
            originalTextColor = textColor;
            originalVisible = visible;
            originalBackground = background;
            originalOffsetX = fixedOffset.x;
            originalOffsetY = fixedOffset.y;
            originalPadding = padding;
            originalHintMaxWidth = hintMaxWidth;

            //store last values
            lastAlignment = alignment;
            lastFontSize = fontSize;
            lastFontStyle = fontStyle;
            lastLineSpacing = lineSpacing;
            lastVisible = visible;

            //create components
            CreateGUIText();
            CreateGUIBackground();
            CreateGUIFlag();
            CreateGUIHint();
            CreateGUILink();

            //set textures
            if (backgroundTexture)
            {
                // A custom texture uses the inspector border as given.
                SetBackgroundTexture(backgroundTexture);
                SetBorder(guiBackgroundComponent, backgroundBorder);
            }
            else
            {
                // Without a custom texture, backgroundColor chooses the text manager's coloured or
                // grey default, and the border comes from kConstants scaled by kGlobals.skinSize.
                if (kService.textManager.IsBackgroundColored(backgroundColor)) SetBackgroundTexture(kService.textManager.text2DResources.backgroundColored);
                else SetBackgroundTexture(kService.textManager.text2DResources.backgroundGrey);
                SetBorder(guiBackgroundComponent, new RectSideOffset(
                    (int)(kConstants.TEXT2D_BG_BORDER_LEFT * kGlobals.skinSize),
                    (int)(kConstants.TEXT2D_BG_BORDER_RIGHT * kGlobals.skinSize),
                    (int)(kConstants.TEXT2D_BG_BORDER_TOP * kGlobals.skinSize),
                    (int)(kConstants.TEXT2D_BG_BORDER_BOTTOM * kGlobals.skinSize)
                ));
            }

            //set colors
            SetTextColor(textColor);
            // Hint and link share one fixed light tint, which their setters then halve.
            SetHintColor(new Color(0.92156863f, 0.92156863f, 0.92156863f, 1));
            SetLinkColor(new Color(0.92156863f, 0.92156863f, 0.92156863f, 1));
            SetBackgroundColor(backgroundColor);

            //set alignment and line spacing
            SetAlignment(alignment);
            SetLineSpacing(lineSpacing);
            SetVisible(visible);

            // Starts hidden with the fade state reset; a later SetActive(true) is needed to show
            // the label.
            SetActive(false, true);

            // An empty text field skips SetText, so the background flag keeps its inspector value
            // instead of being switched off.
            if (text != string.Empty) SetText(text);
        }
    }

    /// <summary>
    /// Runs once per frame and is also called directly by AttachSelectionComponent and
    /// SetActive(true), so elements have current positions before they are shown.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (Application.isPlaying)
        {
            // access camera via camera manager
            currentCamera = kService.cameraManager.GetCurrentCamera();

            //if a transition is active...
            if (k.cameraManager.IsFading())
            {
                currentTransition = k.cameraManager.GetCurrentTransition();

                //... and the transition is not null...
                if (currentTransition != null)
                {
                    // During a camera transition the label follows whichever of the two cameras
                    // renders its layer; if both or neither do, the camera manager's current
                    // camera is kept.
                    bool fromIsCameraFading = k.cameraManager.IsLayerOnLayerMask(gameObject.layer, currentTransition.fromCamera.GetComponent<Camera>().cullingMask);
                    bool toIsCameraFading = k.cameraManager.IsLayerOnLayerMask(gameObject.layer, currentTransition.toCamera.GetComponent<Camera>().cullingMask);

                    if (fromIsCameraFading != toIsCameraFading)
                    {
                        if (fromIsCameraFading != false)
                            currentCamera = currentTransition.fromCamera;
                        else if (toIsCameraFading != false)
                            currentCamera = currentTransition.toCamera;
                    }
                }
            }

            //if the containing gameobject is not disabled position text in Screen Space
            if (gameObject.activeSelf) DoPositionAndFadeDistance();

            //refresh inspector properties
            if (lastAlignment != alignment) SetAlignment(alignment);
            if (lastFontSize != fontSize) SetFontSize(fontSize);
            if (lastFontStyle != fontStyle) SetFontStyle(fontStyle);
            if (lastLineSpacing != lineSpacing) SetLineSpacing(lineSpacing);
            if (lastVisible != visible) SetVisible(visible);

            //refresh alpha
            float tempMultiplier = 1;
            // Keeps the original background-to-text alpha ratio. Example: an original background
            // alpha of 0.5 and a text alpha of 1 give a multiplier of 0.5, so a text alpha faded
            // to 0.4 sets the background alpha to 0.2. A zero original text alpha falls back to
            // the original background alpha.
            if (originalTextColor.a > 0) tempMultiplier = (originalBackgroundColor.a * 1f) / (originalTextColor.a * 1f);
            else tempMultiplier = originalBackgroundColor.a;
            // This writes the public backgroundColor field, which the next frame's layout reads as
            // its base background colour.
            backgroundColor.a = textColor.a * tempMultiplier;

            //update GUIText component
            UpdateGUIEnabledState();

            // Fading advances after layout, so the alphaFadeFactor computed here shows up in the
            // colours of the next frame.
            UpdateFade();
        }
    }

    /// <summary>
    /// Gets a selection GUITexture from the text manager and gives it this object's layer, the
    /// given texture, a centred inset and a border. It then runs LateUpdate so the selection is
    /// positioned and coloured before it is shown. Nothing happens when the manager returns none.
    /// </summary>
    public virtual void AttachSelectionComponent(Texture2D texture)
    {
        guiSelectionComponent = kService.textManager.GetGUISelectionComponent();

        if (guiSelectionComponent)
        {
	        guiSelectionComponent.gameObject.layer = gameObject.layer;
	        guiSelectionComponent.texture = texture;
	        SetPixelInset(guiSelectionComponent, texture);
	        // With a custom background the inspector's selected border is used; otherwise it is
	        // the same skin-scaled kConstants border as the default background.
	        if (backgroundTexture) SetBorder(guiSelectionComponent, new RectSideOffset(backgroundSelectedBorder.left, backgroundSelectedBorder.right, backgroundSelectedBorder.top, backgroundSelectedBorder.bottom));
	        else SetBorder(guiSelectionComponent, new RectSideOffset(
		        (int)(kConstants.TEXT2D_BG_BORDER_LEFT * kGlobals.skinSize),
		        (int)(kConstants.TEXT2D_BG_BORDER_RIGHT * kGlobals.skinSize),
		        (int)(kConstants.TEXT2D_BG_BORDER_TOP * kGlobals.skinSize),
		        (int)(kConstants.TEXT2D_BG_BORDER_BOTTOM * kGlobals.skinSize)
	        ));

	        //force the update of the position of the background comp.
	        LateUpdate();

	        // The selection object is activated only while this object is active in the hierarchy
	        // and OnGUI rendering is in use.
	        guiSelectionComponent.gameObject.SetActive(gameObject.activeInHierarchy && k.service.UsingOnGUI());
	        UpdateGUIEnabledState();
        }
    }

    /// <summary>
    /// Moves the selection to viewport (-1,-1), zeroes its alpha, clears its texture, and disables
    /// and deactivates it. The reference is then dropped, so later layout and alpha code treat the
    /// label as having no selection.
    /// </summary>
    public virtual void DetachSelectionComponent()
    {
        if (guiSelectionComponent)
        {
            guiSelectionComponent.transform.position = new Vector3(-1, -1, 0);
            Color tempColor = guiSelectionComponent.color;
            float alpha = 0;
            tempColor.a = alpha;
            guiSelectionComponent.color = tempColor;
            guiSelectionComponent.texture = null;
            guiSelectionComponent.enabled = false;
            guiSelectionComponent.gameObject.SetActive(false);
            guiSelectionComponent = null;
        }
    }

    /// <summary>
    /// Stores the raw text, switches the background off for empty text, converts the text to
    /// right-to-left when the language needs it, and pushes the result to the GUIText and the
    /// label. A hierarchy text button, if present, re-lays itself out afterwards.
    /// </summary>
    public virtual void SetText(string _text)
    {
        // With loadFromDataFile off, the argument is ignored and the inspector text field is
        // shown.
        if (!loadFromDataFile) _text = text;

        tempText = _text;

        // The raw text is stored before right-to-left conversion, so GetRawText returns the
        // unconverted string.
        label.SetRawText(tempText);

        // Empty text hides the background; non-empty text restores the value captured in Start.
        if (kUtils.StringEmpty(tempText)) background = false;
        else background = originalBackground;

        // ignoreRightToLeft keeps the given character order even for right-to-left languages.
        if (k.data.IsRightToLeft(languageMode) && !ignoreRightToLeft) tempText = kConverter.TextToRTL(tempText, gameObject);

        if (guiTextComponent) guiTextComponent.text = tempText;

        label.SetText(tempText);

        if (guiHierarchyText2D != null && guiHierarchyText2D.textButton != null && guiHierarchyText2D.textButton.label != null) guiHierarchyText2D.textButton.label.UpdateAutoLayout();
    }

    public virtual string GetText()
    {
        if (label == null) return string.Empty;

        return label.GetText();
    }

    public virtual GUITextData GetHintLabel()
    {
        return hintLabel;
    }

    public virtual Vector3 GetScreenPosition()
    {
        return screenPosition;
    }

    public virtual string GetRawText()
    {
        if (label == null) return string.Empty;

        // With loadFromDataFile off there is no separate raw form, so the displayed text is
        // returned.
        if (!loadFromDataFile) return label.GetText();
        else return label.GetRawText();
    }

    /// <summary>
    /// Sets the hint label text and mirrors it to the hierarchy text when one is assigned.
    /// </summary>
    public virtual void SetHint(string _hint)
    {
        hintLabel.SetNewText(_hint);

        if (guiHierarchyText2D) guiHierarchyText2D.SetHint(_hint);
    }

    /// <summary>
    /// Prefers the processed hint text and falls back to the raw one when that is empty.
    /// </summary>
    public virtual string GetHint()
    {
        string hint = hintLabel.GetText();
        if (hint == string.Empty) hint = hintLabel.GetRawText();
        return hint;
    }

    public virtual bool HasText()
    {
        return label.HasText();
    }

    public virtual bool HasHint()
    {
        return hintLabel.HasText();
    }

    /// <summary>
    /// Resets the language to primary and clears the selection. It then shows the text for Common
    /// and ExtraVisible and hides it for every other mode; the mode itself is stored last.
    /// </summary>
    public virtual void SetMode(TextMode _mode)
    {
        SetLanguageMode(TextLanguageMode.Primary);
        SetSelectedState(TextSelectedState.None);
        if (_mode == TextMode.Common || _mode == TextMode.ExtraVisible) SetHiddenState(TextHiddenState.Visible);
        else SetHiddenState(TextHiddenState.Hidden);

        mode = _mode;
    }

    public virtual TextMode GetMode()
    {
        return mode;
    }

    /// <summary>
    /// Switches the flag icon to the small flag of the primary or secondary language and records
    /// the mode, which also steers right-to-left handling in SetText and in layout. Other enum
    /// values update only the field.
    /// </summary>
    public virtual void SetLanguageMode(TextLanguageMode _languageMode)
    {
        switch (_languageMode)
        {
            case TextLanguageMode.Primary: SetFlagTexture(kData.language.flags.small); break;
            case TextLanguageMode.Secondary: SetFlagTexture(kData.secondaryLanguage.flags.small); break;
        }

        languageMode = _languageMode;

        if (guiHierarchyText2D) guiHierarchyText2D.SetLanguageMode(_languageMode);
    }

    public virtual TextLanguageMode GetLanguageMode()
    {
        return languageMode;
    }

    /// <summary>
    /// Attaches the normal or wrong selection texture from the text manager's resources, or
    /// detaches the selection for None, and mirrors the state to the hierarchy text. UpdateTextures
    /// calls it with the current state to refresh the selection texture after a skin change.
    /// </summary>
    public virtual void SetSelectedState(TextSelectedState state)
    {
        switch (state)
        {
            case TextSelectedState.None:
                DetachSelectionComponent();
                selected = state;
                break;

            case TextSelectedState.Normal:
                AttachSelectionComponent(kService.textManager.text2DResources.backgroundSelectedNormal);
                selected = state;
                break;

            case TextSelectedState.Wrong:
                AttachSelectionComponent(kService.textManager.text2DResources.backgroundSelectedWrong);
                selected = state;
                break;
        }

        selected = state;

        if (guiHierarchyText2D) guiHierarchyText2D.SetSelectedState(state);
    }

    public virtual TextSelectedState GetSelectedState()
    {
        return selected;
    }

    /// <summary>
    /// Visible enables the text only when visible is also true; Hidden disables it regardless. A
    /// hidden state also makes layout use a fixed-size box, and UpdateGUIEnabledState recomputes
    /// these flags later.
    /// </summary>
    public virtual void SetHiddenState(TextHiddenState state)
    {
        switch (state)
        {
            case TextHiddenState.Visible:
                if (guiTextComponent) guiTextComponent.enabled = true && visible;
                if (guiHierarchyText2D != null) guiHierarchyText2D.SetTextEnabled(visible);
                hidden = state;
                break;

            case TextHiddenState.Hidden:
                if (guiTextComponent) guiTextComponent.enabled = false;
                if (guiHierarchyText2D != null) guiHierarchyText2D.SetTextEnabled(false);
                hidden = state;
                break;
        }
    }

    public virtual TextHiddenState GetHiddenState()
    {
        return hidden;
    }

    public virtual void SetActive(bool _active)
    {
        SetActive(_active, false);
    }

    /// <summary>
    /// setImmediately resets fading, moves the companions to this object's layer and toggles all
    /// objects at once. Otherwise a fade starts, and a fade-out switches the objects off only when
    /// it finishes.
    /// </summary>
    public virtual void SetActive(bool _active, bool setImmediately)
    {
        if (_active) LateUpdate();

        if (setImmediately)
        {
            SetComponentsLayer(gameObject.layer);

            //fading attributes defaults
            fadeProgress = 0;
            alphaFadeFactor = 1.0f;
            fadeState = Text2DFadeState.None;

            if (_active)
            {
                SetActiveComponents(true);
            }
            else
            {
                SetActiveComponents(false);
            }
        }
        else
        {
            if (_active) FadeIn();
            else FadeOut();
        }


        // Deactivating re-runs SetMode with the current mode, which resets the language, clears
        // any selection and re-applies the hidden state.
        if (!_active) SetMode(mode);
        UpdateGUIEnabledState();
    }

    /// <summary>
    /// Override for visibility that also controls the lines
    /// </summary>
    /// <param name="_visible"></param>
    /// <param name="withLines"></param>
    public virtual void SetVisible(bool _visible, bool withLines)
    {
        // lastVisible is updated as well, so LateUpdate does not apply the same change again.
        visible = _visible;
        lastVisible = _visible;
        if (withLines)
        {
            // Lines are shown only when the label is visible and its displayed text is non-empty.
            for (int i = 0; i < lines.Length; i++)
                if (lines[i])
                    lines[i].SetVisible(_visible && !kUtils.StringEmpty(label.GetText()));
        }

        // Enabled states are refreshed here only for OnGUI rendering; in every case LateUpdate
        // refreshes them each frame.
        if (k.service.UsingOnGUI()) UpdateGUIEnabledState();
    }

    public virtual void SetVisible(bool _visible)
    {
        SetVisible(_visible, false);
    }

    public virtual GUIText GetGUITextComponent()
    {
        return guiTextComponent;
    }
    
    public virtual GUITexture GetGUIBackgroundComponent()
    {
        return guiBackgroundComponent;
    }
    
    public virtual GUITexture GetGUISelectionComponent()
    {
        return guiSelectionComponent;
    }
    
    public virtual GUITexture GetGUIFlagComponent()
    {
        return guiFlagComponent;
    }
    
    public virtual GUITexture GetGUIHintComponent()
    {
        return guiHintComponent;
    }
    
    public virtual GUITexture GetGUILinkComponent()
    {
        return guiLinkComponent;
    }

    /// <summary>
    /// Records the size as both current and last applied. The hierarchy text receives the size
    /// divided by kGlobals.skinSize, and the GUIText the size as given; for example, 30 with
    /// skinSize 1.5 sends 20 to the hierarchy text.
    /// </summary>
    public virtual void SetFontSize(int _fontSize)
    {
        fontSize = _fontSize;
        lastFontSize = _fontSize;

        if (guiHierarchyText2D != null) guiHierarchyText2D.SetFontSize((int)(_fontSize / kGlobals.skinSize));
        else if (guiTextComponent) guiTextComponent.fontSize = _fontSize;
    }

    public virtual void SetFontStyle(FontStyle _fontStyle)
    {
        if (guiTextComponent) guiTextComponent.fontStyle = _fontStyle;
        fontStyle = _fontStyle;
        lastFontStyle = _fontStyle;

        if (guiHierarchyText2D != null) guiHierarchyText2D.SetFontStyle(_fontStyle);
    }

    /// <summary>
    /// Scales the original size by a percentage and the skin size: originalFontSize 20,
    /// relativeFontSize 150 and skinSize 1 give round(30.0) = 30.
    /// </summary>
    public virtual void SetRelativeFontSize(int relativeFontSize)
    {
        SetFontSize((int)Mathf.Round(originalFontSize * 0.01f * relativeFontSize * kGlobals.skinSize));
    }

    public virtual int GetOriginalFontSize()
    {
        return originalFontSize;
    }
    
    public virtual Color GetOriginalBackgroundColor()
    {
        return originalBackgroundColor;
    }
    
    public virtual Color GetOriginalTextColor()
    {
        return originalTextColor;
    }
    
    /// <summary>
    /// Returns the visible value stored by Start or by the last StoreVisible call.
    /// </summary>
    public virtual bool GetStoredVisible()
    {
        return originalVisible;
    }
    
    public virtual void StoreVisible()
    {
        originalVisible = visible;
    }
    
    public virtual bool GetOriginalBackground()
    {
        return originalBackground;
    }

    public virtual kCameraControl GetCurrentCamera()
    {
        return currentCamera;
    }
    
    /// <summary>
    /// Returns the gui rect of the text in screen space
    /// </summary>
    public virtual Rect GetScreenRect()
    {
        Rect tempRect = new Rect(0, 0, 0, 0);

        // Uses the hierarchy text's rect when one is assigned, otherwise the GUIText's screen
        // rect, otherwise an empty rect.
        if (guiHierarchyText2D != null) tempRect = guiHierarchyText2D.GetRect();
        else if (guiTextComponent)
        {
            tempRect = guiTextComponent.GetScreenRect();
        }
        else tempRect = new Rect(0, 0, 0, 0);

        return tempRect;
    }

    /// <summary>
    /// Refreshes textures after a skin change: the default background (unless a custom one is set),
    /// the selection for the current state, and the hint and link icons with centred insets. A
    /// missing texture or component leaves the previous one in place.
    /// </summary>
    public virtual void UpdateTextures()
    {
        //updates the custom background texture if there is any, otherwise update with the default ones
        Texture2D bgTexture;
        if (!backgroundTexture)
        {
            bgTexture = null;
            if (k.textManager.IsBackgroundColored(backgroundColor)) bgTexture = k.textManager.text2DResources.backgroundColored;
            else bgTexture = k.textManager.text2DResources.backgroundGrey;
            if (bgTexture) SetBackgroundTexture(bgTexture);
        }

        //update the "selected" background texture
        SetSelectedState(selected);

        //update the hint "(?)" texture
        Texture2D hintTexture = k.textManager.text2DResources.hintTexture;
        if (hintTexture && guiHintComponent)
        {
            guiHintComponent.texture = hintTexture;
            SetPixelInset(guiHintComponent, hintTexture);
        }

        //update the link texture
        Texture2D linkTexture = k.textManager.text2DResources.GetLinkTexture();
        if (linkTexture && guiLinkComponent)
        {
            guiLinkComponent.texture = linkTexture;
            SetPixelInset(guiLinkComponent, linkTexture);
        }
    }

    /// <summary>
    /// Applies the skin's regular font to the hierarchy text when one is assigned; otherwise it
    /// sets the font and its material on the GUIText.
    /// </summary>
    public virtual void UpdateFont()
    {
        SetFont(kSkinManager.skin.fontRegular);
    }

    /// <summary>
    /// The background is shown while visible and at least one of these holds: the background flag
    /// is on, the mode is not Common, or a selection is active.
    /// </summary>
    public virtual bool IsBackgroundVisible()
    {
        bool returnValue = visible && (background || mode != TextMode.Common || selected != TextSelectedState.None);
        return returnValue;
    }

    /// <summary>
    /// A flag is shown only when the text is translatable, loaded from the data file, the primary
    /// and secondary language ids differ, and the mode is not Game.
    /// </summary>
    public virtual bool IsTranslatable()
    {
        bool returnValue = translatable && loadFromDataFile && (kService.data.languageId != kService.data.secondaryLanguageId) && mode != TextMode.Game;
        return returnValue;
    }

    public virtual bool IsStuck()
    {
        return isStuck;
    }

    public virtual void SetExternalStuckHandling(bool _externalStuckHandling)
    {
        externalStuckHandling = _externalStuckHandling;
    }

    /// <summary>
    /// Used with external stuck handling: DoPositionAndFadeDistance reads this screen position and
    /// derives stuckPosition from it. GetStuckPosition returns that derived world position, not
    /// this argument.
    /// </summary>
    public virtual void SetStuckPosition(Vector3 _stuckPosition, bool _isStruck)
    {
        stuckScreenPosition = _stuckPosition;
        isStuck = _isStruck;
    }

    public virtual Vector3 GetStuckPosition()
    {
        return stuckPosition;
    }

    /// <summary>
    /// Rescales the font size, hint width, fixed offset and, for the default background, the
    /// padding and border from the values captured in Start, so repeated calls do not compound.
    /// Example: originalFontSize 20, kGlobals.fontSize 100 and skinSize 1.5 give round(30) = 30.
    /// </summary>
    public virtual void SkinSizeMultiply()
    {
        SetFontSize((int)Mathf.Round(this.originalFontSize * 0.01f * kGlobals.fontSize * kGlobals.skinSize));

        hintMaxWidth = originalHintMaxWidth;
        // The hint width is scaled only for OnGUI rendering.
        if (k.service.UsingOnGUI())
            hintMaxWidth *= kGlobals.skinSize;

        fixedOffset.x = originalOffsetX * kGlobals.skinSize;
        fixedOffset.y = originalOffsetY * kGlobals.skinSize;

        //if there is no background texture, update for default texture
        if (!backgroundTexture)
        {
            padding.left = (int)(originalPadding.left * kGlobals.skinSize);
            padding.right = (int)(originalPadding.right * kGlobals.skinSize);
            padding.top = (int)(originalPadding.top * kGlobals.skinSize);
            padding.bottom = (int)(originalPadding.bottom * kGlobals.skinSize);

            SetBorder(guiBackgroundComponent, new RectSideOffset(
                (int)(kConstants.TEXT2D_BG_BORDER_LEFT * kGlobals.skinSize),
                (int)(kConstants.TEXT2D_BG_BORDER_RIGHT * kGlobals.skinSize),
                (int)(kConstants.TEXT2D_BG_BORDER_TOP * kGlobals.skinSize),
                (int)(kConstants.TEXT2D_BG_BORDER_BOTTOM * kGlobals.skinSize)
            ));
        }
    }

    public virtual string GetTranslationId()
    {
        return translationId;
    }

    public virtual void SetTranslationId(string _text)
    {
        translationId = _text;
    }

    /// <summary>
    /// Caches whether the links service has a link for the translation id, so it should run after
    /// SetTranslationId.
    /// </summary>
    public virtual void CheckLinks()
    {
	    hasLink = k.links.HasLink(translationId);
    }

    /// <summary>
    /// These alignments replace the inspector ones only for positions fixed to the physical screen;
    /// the virtual-screen branch keeps reading fixedHorzAlign and fixedVertAlign.
    /// </summary>
    public virtual void OverrideFixedPositioning(HorizontalAlign _fixedHorzAlign, VerticalAlign _fixedVertAlign)
    {
        overriddenFixedHorzAlign = _fixedHorzAlign;
        overriddenFixedVertAlign = _fixedVertAlign;
        overrideFixedPositioning = true;
    }

    /// <summary>
    /// Reads the GUIText rect directly and bypasses the hierarchy text.
    /// </summary>
    public virtual Rect GetGUITextComponentScreenRect()
    {
        return guiTextComponent.GetScreenRect();
    }
    
    /// <summary>
    /// Per-frame layout. It sizes the background rectangle, finds the label's viewport position
    /// (fixed, or following the transform), clamps it when stuck, places every companion element
    /// and orders them by depth. It then computes text and background alpha from camera distance,
    /// the fade band, screen edges, line overrun and the fade factor. It needs the text, background
    /// and camera to exist and otherwise does nothing.
    /// </summary>
    private void DoPositionAndFadeDistance()
    {
        //...access the current transition...
        currentTransition = k.cameraManager.GetCurrentTransition();

        //...manage camera access depending on transition type
        if (currentTransition != null && currentTransition.transitionType == TransitionType.Switch && currentTransition.fadingStruct != null)
        {
            // In a Switch transition with a solid colour or texture fade, the target camera is
            // used once smoothTime reaches 0.5 and the source camera before that.
            if (currentTransition.fadingStruct.method == FadingMethod.SolidColor || currentTransition.fadingStruct.method == FadingMethod.Texture)
            {
                if (currentTransition.smoothTime >= 0.5f)
                {
                    currentCamera = currentTransition.toCamera;
                }
                else currentCamera = currentTransition.fromCamera;
            }
        }

        if (guiTextComponent && guiBackgroundComponent && currentCamera)
        {
            bool isRtl = k.data.IsRightToLeft(languageMode);
            // Offset from this object to its visibility point, taken from visibilityObject or the
            // stored vector; its length becomes objectDepth below.
            Vector3 visibilityOffset = visibilityObject ? visibilityObject.position - transform.position : visibilityPoint;
            Vector3 guiTextPosition = new Vector3();

            #region positioning
            // Starts from the raw text rect, which is then grown for the background and recentred
            // around zero.
            textRect = GetScreenRect();

            #region resize background in case there is no custom background texture
            //checks whether to draw the background or not
            if (IsBackgroundVisible() && guiHierarchyText2D == null)
            {
                //if there is a custom texture we calculate the proper positiong using padding
                //to extend the texture through the borders
                if (backgroundTexture)
                {
                    // Custom texture: the rect grows by the padding plus fixed pixel amounts and
                    // shifts by the padding difference. Example: a text width of 100 with 8 left
                    // and 8 right padding gives a width of 129 and x = -64.5 + 1 - 8 + 8 = -63.5.
                    textRect.width += 13 + padding.left + padding.right;
                    textRect.height += 5 + padding.top + padding.bottom;
                    textRect.x = 0 - textRect.width * 0.5f + 1 - padding.left + padding.right;
                    textRect.y = 0 - textRect.height * 0.5f - 0.5f + padding.top - padding.bottom;
                }
                else //otherwise we use the "grey stripe" texture
                {
                    // Default texture: fixed growth scaled by skin size, then centred with a
                    // one-pixel nudge.
                    textRect.width += 30 * kGlobals.skinSize;
                    textRect.height += 23 * kGlobals.skinSize;
                    textRect.x = 0 - textRect.width * 0.5f + 1;
                    textRect.y = 0 - textRect.height * 0.5f - 1;
                }
            }
            else
            {
                // With no background drawn, or with a hierarchy text, the rect is just centred on
                // zero.
                textRect.x = 0 - textRect.width * 0.5f;
                textRect.y = 0 - textRect.height * 0.5f;
            }

            // Hidden text uses a fixed-size box from kConstants regardless of the text's length.
            if (hidden != TextHiddenState.Visible)
            {
                textRect.width = kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize;
                textRect.height = kConstants.TEXTGAME_HIDDEN_TEXT_HEIGHT * kGlobals.skinSize;
                textRect.x = 0 - textRect.width * 0.5f + 1;
                textRect.y = 0 - textRect.height * 0.5f - 1;
            }
            #endregion

            #region positioning
            if (@fixed)
            {
                if (fixedAlignTo == FixedAlignTo.PhysicalScreen)
                {
                    // Physical screen: positions are in Screen pixels measured from the top-left.
                    // HorizontalAlign.None follows the text direction, left for left-to-right and
                    // right for right-to-left, and VerticalAlign.None behaves as Top.
                    HorizontalAlign _fixedHorzAlign = overrideFixedPositioning ? overriddenFixedHorzAlign : fixedHorzAlign;
                    VerticalAlign _fixedVertAlign = overrideFixedPositioning ? overriddenFixedVertAlign : fixedVertAlign;

                    // fixedPosition holds the rect's top-left corner. Example: Right alignment
                    // with Screen.width 1920, a rect width of 200 and an offset of 10 gives x =
                    // 1920 - 210 = 1710.
                    if (_fixedHorzAlign == HorizontalAlign.Left || _fixedHorzAlign == HorizontalAlign.None && !k.data.IsRightToLeft()) fixedPosition.x = fixedOffset.x;
                    else if (_fixedHorzAlign == HorizontalAlign.Center) fixedPosition.x = (Screen.width * 0.5f) - (textRect.width * 0.5f);
                    else if (_fixedHorzAlign == HorizontalAlign.Right || _fixedHorzAlign == HorizontalAlign.None && k.data.IsRightToLeft()) fixedPosition.x = Screen.width - (textRect.width + fixedOffset.x);

                    if (_fixedVertAlign == VerticalAlign.Top || _fixedVertAlign == VerticalAlign.None) fixedPosition.y = fixedOffset.y;
                    else if (_fixedVertAlign == VerticalAlign.Center) fixedPosition.y = (Screen.height * 0.5f) - (textRect.height * 0.5f);
                    else if (_fixedVertAlign == VerticalAlign.Bottom) fixedPosition.y = Screen.height - (textRect.height + fixedOffset.y);
                }
                else //fixed to virtual screen
                {
                    // Virtual screen: the kScreen.rect helpers turn offsets and sizes into
                    // positions.
                    if (fixedHorzAlign == HorizontalAlign.Left || fixedHorzAlign == HorizontalAlign.None && !k.data.IsRightToLeft()) fixedPosition.x = kScreen.rect.Left((int)fixedOffset.x);
                    else if (fixedHorzAlign == HorizontalAlign.Center) fixedPosition.x = kScreen.rect.HorzCenter((int)textRect.width);
                    else if (fixedHorzAlign == HorizontalAlign.Right || fixedHorzAlign == HorizontalAlign.None && k.data.IsRightToLeft()) fixedPosition.x = kScreen.rect.Right((int)(textRect.width + fixedOffset.x));

                    if (fixedVertAlign == VerticalAlign.Top || fixedVertAlign == VerticalAlign.None) fixedPosition.y = kScreen.rect.Top((int)fixedOffset.y);
                    else if (fixedVertAlign == VerticalAlign.Center) fixedPosition.y = kScreen.rect.VertCenter((int)(textRect.height * 0.5f));
                    else if (fixedVertAlign == VerticalAlign.Bottom) fixedPosition.y = kScreen.rect.Bottom((int)(textRect.height + fixedOffset.y));
                }

                float flagOffsetX = 0f;
                float flagOffsetY = 0f;

                // Translatable text aligned on the flag's side is pushed away by the flag width
                // plus 15 pixels; otherwise a hint on the opposite side pushes the text the other
                // way. For right-to-left text the sides and the sign are mirrored.
                if (isRtl)
                {
                    if (IsTranslatable() && (fixedHorzAlign == HorizontalAlign.Right || fixedHorzAlign == HorizontalAlign.None))
                    {
                        flagOffsetX = guiFlagComponent.pixelInset.width + 15.0f;
                    }
                    else if (HasHint() && fixedHorzAlign == HorizontalAlign.Left) flagOffsetX = -(guiHintComponent.pixelInset.width + 15.0f);
                    // Subtracting the negative rect origin moves from the top-left corner to the
                    // centre, and y is flipped from top-down to bottom-up before conversion to
                    // viewport. Example: fixedPosition (1710, 10) with a rect origin of (-100,
                    // -20) and no flag gives screen (1810, Screen.height - 30).
                    guiTextPosition = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector3(fixedPosition.x - textRect.x - flagOffsetX, Screen.height - (fixedPosition.y - textRect.y + flagOffsetY), 0));
                }
                else
                {
                    if (IsTranslatable() && (fixedHorzAlign == HorizontalAlign.Left || fixedHorzAlign == HorizontalAlign.None))
                    {
                        flagOffsetX = guiFlagComponent.pixelInset.width + 15.0f;
                    }
                    else if (HasHint() && fixedHorzAlign == HorizontalAlign.Right)
                        flagOffsetX = -(guiHintComponent.pixelInset.width + 15.0f);
                    guiTextPosition = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector3(fixedPosition.x - textRect.x + flagOffsetX, Screen.height - (fixedPosition.y - textRect.y + flagOffsetY), 0));
                }
            }
            else guiTextPosition = currentCamera.GetComponent<Camera>().WorldToViewportPoint(transform.position);
            #endregion

            // screenPosition is in pixels; for a point behind the camera its viewport z is
            // negative, which the alpha code tests later.
            screenPosition = currentCamera.GetComponent<Camera>().ViewportToScreenPoint(guiTextPosition);

            // Sticking applies only to non-fixed labels that have a first line.
            if (stuck && lines.Length > 0 && lines[0] && !@fixed)
            {
                if (!externalStuckHandling)
                {
                    Vector2 blend = new Vector2(0.0f, 0.0f);
                    // stuckScreenLimit starts as the unclamped position and is replaced after a
                    // horizontal clamp, so the vertical blend starts from the already clamped
                    // point.
                    Vector3 stuckScreenLimit = screenPosition;
                    Vector3 lineScreenAverage = currentCamera.GetComponent<Camera>().WorldToScreenPoint(kUtils.AveragePosition(lines));
                    Vector3 lineAverage = kUtils.AveragePosition(lines);

                    //manage left/right

                    float leftLimit = kScreen.rect.left + (stuckMargins.left * kGlobals.skinSize) + (textRect.width / 2);
                    float rightLimit = kScreen.rect.right - (stuckMargins.right * kGlobals.skinSize) - (textRect.width / 2);

                    isStuck = false;

                    if (screenPosition.x < leftLimit)
                    {
                        screenPosition.x = leftLimit;
                        // The blend measures how far the clamp moved the label along the way to
                        // the lines' average screen point, and the other axis is pulled toward
                        // that point by the same fraction. Example: x -100, leftLimit 50 and an
                        // average x of 200 give 150 / 300 = 0.5, so y moves halfway toward the
                        // average y.
                        blend.x = (-stuckScreenLimit.x + leftLimit) / (-stuckScreenLimit.x + lineScreenAverage.x);
                        screenPosition.y = Mathf.Lerp(screenPosition.y, lineScreenAverage.y, blend.x);
                        stuckScreenLimit = screenPosition;
                        isStuck = true;
                    }
                    else if (screenPosition.x > rightLimit)
                    {
                        screenPosition.x = rightLimit;
                        blend.x = (stuckScreenLimit.x - rightLimit) / (stuckScreenLimit.x - lineScreenAverage.x);
                        screenPosition.y = Mathf.Lerp(screenPosition.y, lineScreenAverage.y, blend.x);
                        stuckScreenLimit = screenPosition;
                        isStuck = true;
                    }

                    //manage top/bottom

                    float topLimit = kUtils.ReverseY(kScreen.rect.top + stuckMargins.top + (textRect.height / 2));
                    // Both limits go through kUtils.ReverseY, and screen y is then clamped with
                    // topLimit as the upper bound and bottomLimit as the lower bound.
                    float bottomLimit = kUtils.ReverseY(kScreen.rect.bottom - stuckMargins.bottom - (textRect.height / 2));

                    if (screenPosition.y > topLimit)
                    {
                        screenPosition.y = topLimit;
                        blend.y = (-stuckScreenLimit.y + topLimit) / (-stuckScreenLimit.y + lineScreenAverage.y);
                        screenPosition.x = Mathf.Lerp(screenPosition.x, lineScreenAverage.x, blend.y);
                        isStuck = true;
                    }
                    else if (screenPosition.y < bottomLimit)
                    {
                        screenPosition.y = bottomLimit;
                        blend.y = (stuckScreenLimit.y - bottomLimit) / (stuckScreenLimit.y - lineScreenAverage.y);
                        screenPosition.x = Mathf.Lerp(screenPosition.x, lineScreenAverage.x, blend.y);
                        isStuck = true;
                    }

                    // When the label is clamped, the world position of the clamped point is kept
                    // for GetStuckPosition.
                    if (isStuck)
                    {
                        guiTextPosition = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(screenPosition);
                        stuckPosition = currentCamera.GetComponent<Camera>().ViewportToWorldPoint(guiTextPosition);
                    }
                }
                else
                {
                    // With external handling, the supplied screen position replaces the computed
                    // one only while the external code reports the label as stuck.
                    if (externalStuckHandling && isStuck)
                    {
                        screenPosition = stuckScreenPosition;
                        guiTextPosition = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(stuckScreenPosition);
                        stuckPosition = currentCamera.GetComponent<Camera>().ViewportToWorldPoint(guiTextPosition);
                    }
                }
            }

            //moves all 2dItems for gui rendering, depending on native resolution
            guiTextComponent.transform.position = guiTextPosition;
            // Text, background, selection and hint first share the viewport centre; flag, hint and
            // link are then moved beside the text below.
            guiBackgroundComponent.transform.position = guiTextPosition;
            guiBackgroundComponent.pixelInset = textRect;
            if (guiSelectionComponent)
            {
                guiSelectionComponent.transform.position = guiTextPosition;
                guiSelectionComponent.pixelInset = textRect;
            }
            guiHintComponent.transform.position = guiTextPosition;

            // Left-to-right puts the flag on the left of the text (further out past the link icon
            // when a link exists), the hint on the right and the link on the left; right-to-left
            // mirrors them. All three sit 2 skin-scaled pixels below the centre, and hidden text
            // measures against the constant hidden width.
            if (isRtl)
            {
                guiFlagComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x + (textRect.width * 0.5f + (hasLink ? guiLinkComponent.pixelInset.width * 1.2f : 0) + guiFlagComponent.pixelInset.width * 0.5f), screenPosition.y - 2 * kGlobals.skinSize));
                guiHintComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x - ((hidden == TextHiddenState.Visible ? textRect.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5f + guiHintComponent.pixelInset.width * 0.5f + 4 * kGlobals.skinSize), screenPosition.y - 2 * kGlobals.skinSize));
                // The link is placed 0.75 of its width out instead of 0.5 when neither a
                // background nor a selection is drawn.
                guiLinkComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x + (hidden == TextHiddenState.Visible ? textRect.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5f + guiLinkComponent.pixelInset.width * (!(background || selected != TextSelectedState.None) ? 0.75f : 0.5f), screenPosition.y - 2 * kGlobals.skinSize));
            }
            else
            {
	        //flag position
                guiFlagComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x - (textRect.width * 0.5f + (hasLink ? guiLinkComponent.pixelInset.width * 1.2f : 0) + guiFlagComponent.pixelInset.width * 0.5f), screenPosition.y - 2 * kGlobals.skinSize));
                guiHintComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x + (hidden == TextHiddenState.Visible ? textRect.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5f + guiHintComponent.pixelInset.width - 4 * kGlobals.skinSize, screenPosition.y - 2 * kGlobals.skinSize));
                guiLinkComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector2(screenPosition.x - ((hidden == TextHiddenState.Visible ? textRect.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5f + guiLinkComponent.pixelInset.width * (!(background || selected != TextSelectedState.None) ? 0.75f : 0.5f)), screenPosition.y - 2 * kGlobals.skinSize));
            }
            #endregion

            //distance from camera to object
            float selfDistance = !@fixed ? Vector3.Distance(transform.position, currentCamera.transform.position) : 0.0001f;
            // selfDistance is the camera distance, or near zero for fixed labels.
            // visibilityDistance is the camera distance to the visibility point plus
            // visibilityOffset, and objectDepth is the length of the offset.
            float visibilityDistance = Vector3.Distance(transform.position + visibilityOffset, currentCamera.transform.position);
            float objectDepth = Vector3.Distance(transform.position, transform.position + visibilityOffset);

            visibilityDistance += this.visibilityOffset;

            #region transparency & fading distance
            // Depth is set to minus the camera distance. The background sits 0.001 below the text,
            // the selection 0.001 above, and the flag, hint and link 0.0001 above.
            float localZ = -selfDistance;
            Vector3 tempPosition = guiTextComponent.transform.localPosition;
            tempPosition.z = localZ;
            guiTextComponent.transform.localPosition = tempPosition;

            if (guiHierarchyText2D != null) guiHierarchyText2D.SetDepth(-selfDistance);

            localZ = -selfDistance - 0.001f;
            tempPosition = guiBackgroundComponent.transform.localPosition;
            tempPosition.z = localZ;
            guiBackgroundComponent.transform.localPosition = tempPosition;

            if (guiSelectionComponent)
            {
                localZ = -selfDistance + 0.001f;
                tempPosition = guiSelectionComponent.transform.localPosition;
                tempPosition.z = localZ;
                guiSelectionComponent.transform.localPosition = tempPosition;
            }

            localZ = -selfDistance + 0.0001f;
            tempPosition = guiFlagComponent.transform.localPosition;
            tempPosition.z = localZ;
            guiFlagComponent.transform.localPosition = tempPosition;

            localZ = -selfDistance + 0.0001f;
            tempPosition = guiHintComponent.transform.localPosition;
            tempPosition.z = localZ;
            guiHintComponent.transform.localPosition = tempPosition;

            localZ = -selfDistance + 0.0001f;
            tempPosition = guiLinkComponent.transform.localPosition;
            tempPosition.z = localZ;
            guiLinkComponent.transform.localPosition = tempPosition;

            #region text and background colors
            Color tempTextColor = textColor;
            Color tempBackgroundColor = backgroundColor;
            float edgeAlpha = 1.0f;

            // Fixed labels keep the full alpha of their colours before the edge and fade
            // multipliers.
            if (@fixed)
            {
                tempTextColor.a = textColor.a;
                tempBackgroundColor.a = backgroundColor.a;
            }
            else
            {
                // Viewport z is positive only for points in front of the camera; anything behind
                // it gets alpha 0.
                if (guiTextPosition.z > 0) //text is in front of the camera?
                {
                    // Alpha is full until the camera is within objectDepth of the visibility
                    // distance and zero beyond it, with a linear ramp between that is scaled by
                    // fadeSpeed and clamped. Example: objectDepth 2, visibilityDistance 10,
                    // selfDistance 9.9 and fadeSpeed 4 give 0.05 x 4 = 0.2 of the colour alpha.
                    if (selfDistance <= (visibilityDistance - objectDepth))
                    {
                        tempTextColor.a = textColor.a;
                        tempBackgroundColor.a = backgroundColor.a;
                    }
                    else if (selfDistance >= visibilityDistance)
                    {
                        tempTextColor.a = 0.0f;
                        tempBackgroundColor.a = 0.0f;
                    }
                    else //transition between (visibilityDistance - textDepth) and visibilityDistance
                    {
                        tempTextColor.a = Mathf.Clamp(textColor.a / objectDepth * (visibilityDistance - selfDistance) * fadeSpeed, 0.0f, textColor.a);
                        tempBackgroundColor.a = Mathf.Clamp(backgroundColor.a / objectDepth * (visibilityDistance - selfDistance) * fadeSpeed, 0.0f, backgroundColor.a);
                    }

                    //manage fade distance
                    if (fadeDistance.inner > 0 || fadeDistance.outer > 0)
                    {
                        // The ramps are 20% of inner and 40% of outer. Example: inner 10 gives a
                        // ramp from 10 to 12, so a distance of 11 halves the alpha; outer 50 gives
                        // a ramp from 30 to 50, so a distance of 40 halves it. Beyond outer or
                        // inside inner the alpha is 0.
                        float innerFade = fadeDistance.inner * 0.2f;
                        float outerFade = fadeDistance.outer * 0.4f;

                        if (fadeDistance.outer > 0 && selfDistance > fadeDistance.outer || fadeDistance.inner > 0 && selfDistance < fadeDistance.inner)
                        {
                            tempTextColor.a = 0.0f;
                            tempBackgroundColor.a = 0.0f;
                        }
                        else if (selfDistance > fadeDistance.inner && selfDistance < fadeDistance.inner + innerFade && fadeDistance.inner > 0)
                        {
                            tempTextColor.a = tempTextColor.a / innerFade * (selfDistance - fadeDistance.inner);
                            tempBackgroundColor.a = tempBackgroundColor.a / innerFade * (selfDistance - fadeDistance.inner);
                        }
                        else if (selfDistance < fadeDistance.outer && selfDistance > fadeDistance.outer - outerFade && fadeDistance.outer > 0)
                        {
                            tempTextColor.a = tempTextColor.a / outerFade * (fadeDistance.outer - selfDistance);
                            tempBackgroundColor.a = tempBackgroundColor.a / outerFade * (fadeDistance.outer - selfDistance);
                        }
                    }

                    //manage edge fading
                    if (hideOnEdges)
                    {
                        // Collects the pixel distances from screenPosition to each of the four
                        // screen edges. Below the threshold, kUtils.NormalizeMinMax maps the
                        // nearest one to an alpha factor.
                        float[] distances = new float[0];
                        distances = distances.Concat(new float[]{screenPosition.x}).ToArray();
                        distances = distances.Concat(new float[]{Screen.width - screenPosition.x}).ToArray();
                        distances = distances.Concat(new float[]{Screen.height - screenPosition.y}).ToArray();
                        distances = distances.Concat(new float[]{screenPosition.y}).ToArray();

                        float closest = kUtils.GetMinimumValue(distances);
                        if (closest < kConstants.TEXT2D_EDGE_DISTANCE_THRESHOLD) edgeAlpha = kUtils.NormalizeMinMax(closest, 0, kConstants.TEXT2D_EDGE_DISTANCE_THRESHOLD);
                    }
                }
                else
                {
                    tempTextColor.a = 0.0f;
                    tempBackgroundColor.a = 0.0f;
                }
            }

            // The multipliers apply in order: edge, then line overrun for stuck labels, then the
            // fade factor for OnGUI.
            tempTextColor.a *= edgeAlpha;
            tempBackgroundColor.a *= edgeAlpha;

            if (stuck && lines.Length > 0 && lines[0] && !@fixed)
            {
                tempTextColor.a *= lines[0].GetStuckOverRunAlpha();
                tempBackgroundColor.a *= lines[0].GetStuckOverRunAlpha();
            }

            if (k.service.UsingOnGUI())
            {
                tempTextColor.a *= alphaFadeFactor;
                tempBackgroundColor.a *= alphaFadeFactor;
            }

            SetTextColor(tempTextColor);
            SetBackgroundColor(tempBackgroundColor);

            // Lines follow the text alpha; the selection, flag, hint and link get half of it.
            SetLinesAlpha(tempTextColor.a);
            SetSelectionAlpha(tempTextColor.a * 0.5f);
            SetFlagAlpha(tempTextColor.a * 0.5f);
            SetHintAlpha(tempTextColor.a * 0.5f);
            SetLinkAlpha(tempTextColor.a * 0.5f);

            // A near-zero alpha marks the label as faded, which disables all its elements in
            // UpdateGUIEnabledState.
            isFaded = tempTextColor.a <= 0.001f ? true : false;
            #endregion

            #endregion
        }
    }

    /// <summary>
    /// Instantiates the text prefab from Resources, names it after this object, puts it on the same
    /// layer and registers it with the temporary service under this object's name. It then copies
    /// the initial text and formatting to the GUIText, which stays disabled until
    /// UpdateGUIEnabledState enables it. An error is logged when the object or component is
    /// missing.
    /// </summary>
    private void CreateGUIText()
    {
        //instantiate gameobject
        GameObject newObject = (GameObject)Instantiate((GameObject)Resources.Load(kConstants.TEXT2D_PREFAB_TEXT, typeof(GameObject)));

        if (newObject)
        {
            newObject.name = kConstants.TEXT2D_OBJECT_TEXT + " (" + gameObject.name + ")";
            newObject.layer = gameObject.layer;

            kService.temporary.Attach(newObject, gameObject.name);

            //access components
            guiTextComponent = newObject.GetComponent( typeof(GUIText) ) as GUIText;

            //set the initial configuration of the text component
            guiTextComponent.text = label.GetText();
            guiTextComponent.alignment = alignment;
            guiTextComponent.fontSize = fontSize;
            guiTextComponent.fontStyle = fontStyle;
            guiTextComponent.lineSpacing = lineSpacing;
            guiTextComponent.enabled = false;
        }

        if (!newObject || !guiTextComponent) UnityEngine.Debug.LogError(kLogMessages.ERR_TEXT2D_TEXT_CREATE_FAILED, this);
    }

    /// <summary>
    /// Same pattern as CreateGUIText for the background GUITexture prefab, which is created
    /// disabled.
    /// </summary>
    private void CreateGUIBackground()
    {
        GameObject newObject = null;
        string objectName = string.Empty;

        newObject = (GameObject)Instantiate((GameObject)Resources.Load(kConstants.TEXT2D_PREFAB_BACKGROUND, typeof(GameObject)));
        objectName = kConstants.TEXT2D_OBJECT_BACKGROUND;

        if (newObject)
        {
            newObject.name = objectName + " (" + gameObject.name + ")";
            newObject.layer = gameObject.layer;

            kService.temporary.Attach(newObject, gameObject.name);

            //access components
            guiBackgroundComponent = newObject.GetComponent( typeof(GUITexture) ) as GUITexture;

            //set the initial configuration of the background component
            guiBackgroundComponent.enabled = false;
        }

        if (!newObject || !guiBackgroundComponent) UnityEngine.Debug.LogError(kLogMessages.ERR_TEXT2D_BACKGROUND_CREATE_FAILED, this);
    }

    /// <summary>
    /// Same pattern for the flag GUITexture, created disabled until a translatable state enables
    /// it.
    /// </summary>
    private void CreateGUIFlag()
    {
        //instantiate gameobject
        GameObject newObject = (GameObject)Instantiate((GameObject)Resources.Load(kConstants.TEXT2D_PREFAB_FLAG, typeof(GameObject)));

        if (newObject)
        {
            newObject.name = kConstants.TEXT2D_OBJECT_FLAG + " (" + gameObject.name + ")";
            newObject.layer = gameObject.layer;

            kService.temporary.Attach(newObject, gameObject.name);

            //access components
            guiFlagComponent = newObject.GetComponent( typeof(GUITexture) ) as GUITexture;

            //set the initial configuration of the flag component
            guiFlagComponent.enabled = false;
        }

        if (!newObject || !guiFlagComponent) UnityEngine.Debug.LogError(kLogMessages.ERR_TEXT2D_FLAG_CREATE_FAILED, this);
    }

    /// <summary>
    /// Same pattern for the hint GUITexture, created disabled.
    /// </summary>
    private void CreateGUIHint()
    {
        //instantiate gameobject
        GameObject newObject = (GameObject)Instantiate((GameObject)Resources.Load(kConstants.TEXT2D_PREFAB_HINT, typeof(GameObject)));

        if (newObject)
        {
            newObject.name = kConstants.TEXT2D_OBJECT_HINT + " (" + gameObject.name + ")";
            newObject.layer = gameObject.layer;

            kService.temporary.Attach(newObject, gameObject.name);

            //access components
            guiHintComponent = newObject.GetComponent( typeof(GUITexture) ) as GUITexture;

            //set the initial configuration of the hint component
            guiHintComponent.enabled = false;
        }

        if (!newObject || !guiHintComponent) UnityEngine.Debug.LogError(kLogMessages.ERR_TEXT2D_HINT_CREATE_FAILED, this);
    }

    /// <summary>
    /// Same pattern for the link GUITexture, registered through k.temporary.
    /// </summary>
    private void CreateGUILink()
    {
        //instantiate gameobject
        GameObject newObject = (GameObject)Instantiate((GameObject)Resources.Load(kConstants.TEXT2D_PREFAB_LINK, typeof(GameObject)));

        if (newObject)
        {
            newObject.name = kConstants.TEXT2D_OBJECT_LINK + " (" + gameObject.name + ")";
            newObject.layer = gameObject.layer;

            k.temporary.Attach(newObject, gameObject.name);

            //access components
            guiLinkComponent = newObject.GetComponent( typeof(GUITexture) ) as GUITexture;

            //set the initial configuration of the link component
            guiLinkComponent.enabled = false;
        }

        if (!newObject || !guiLinkComponent) UnityEngine.Debug.LogError(kLogMessages.ERR_TEXT2D_HINT_CREATE_FAILED, this);
    }

    /// <summary>
    /// Derives each element's enabled flag from visibility, hidden state, faded state and feature
    /// checks. The hierarchy text gets flags without the visible and isFaded terms, while the GUI
    /// components get the full conditions.
    /// </summary>
    protected virtual void UpdateGUIEnabledState()
    {
        bool guiTextComponentEnabled = visible && hidden == TextHiddenState.Visible && !isFaded;
        bool guiBackgroundComponentEnabled = IsBackgroundVisible() && !isFaded;
        bool guiSelectionComponentEnabled = IsBackgroundVisible() && !isFaded;
        bool guiFlagComponentEnabled = visible && IsTranslatable() && !isFaded;
        // The hint needs visibility, hint text, a non-faded label and a camera that allows hints.
        bool guiHintComponentEnabled = visible && HasHint() && !isFaded && IsHintShowingAtCurrentCamera();

	    if (guiHierarchyText2D != null)
	    {
		    guiHierarchyText2D.SetTextEnabled(hidden == TextHiddenState.Visible);
		    guiHierarchyText2D.SetBackgroundEnabled(background || mode != TextMode.Common || selected != TextSelectedState.None);
		    guiHierarchyText2D.SetSelectionEnabled(background || mode != TextMode.Common || selected != TextSelectedState.None);
		    guiHierarchyText2D.SetFlagEnabled(IsTranslatable());
		    guiHierarchyText2D.SetHintEnabled(HasHint() && IsHintShowingAtCurrentCamera());
	    }

	    if (guiTextComponent) guiTextComponent.enabled = guiTextComponentEnabled;
	    if (guiBackgroundComponent) guiBackgroundComponent.enabled = guiBackgroundComponentEnabled;
	    if (guiSelectionComponent) guiSelectionComponent.enabled = guiSelectionComponentEnabled;
	    if (guiFlagComponent) guiFlagComponent.enabled = guiFlagComponentEnabled;
	    if (guiHintComponent) guiHintComponent.enabled = guiHintComponentEnabled;
	    // The link also needs the links service to be visible, its own object to be active in the
	    // hierarchy, and kGlobals.relatedVisible.
	    if (guiLinkComponent) guiLinkComponent.enabled = visible && hasLink && k.links.GetVisible() && guiLinkComponent.gameObject.activeInHierarchy && !isFaded && kGlobals.relatedVisible;
    }
    
    /// <summary>
    /// With a hierarchy text the texture goes there; otherwise it goes to the background component
    /// with an inset centred on the texture's size.
    /// </summary>
    private void SetBackgroundTexture(Texture2D texture)
    {
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetBackgroundTexture(texture);
        else if (guiBackgroundComponent)
        {
            guiBackgroundComponent.texture = texture;
            if (texture) SetPixelInset(guiBackgroundComponent, texture);
        }
    }

    /// <summary>
    /// Writes the material colour only when it differs from the current one.
    /// </summary>
    protected virtual void SetTextColor(Color color)
    {
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetTextColor(color);
        else if (guiTextComponent && guiTextComponent.material.color != color) guiTextComponent.material.color = color;
    }

    protected virtual void SetBackgroundColor(Color color)
    {
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetBackgroundColor(color);
        else if (guiBackgroundComponent && guiBackgroundComponent.color != color) guiBackgroundComponent.color = color;
    }

    /// <summary>
    /// The hint is tinted with half the given colour in every channel, alpha included, so white
    /// becomes (0.5, 0.5, 0.5, 0.5); layout overwrites the alpha each frame through SetHintAlpha.
    /// </summary>
    protected virtual void SetHintColor(Color color)
    {
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetHintColor(color);
        else if (guiHintComponent && guiHintComponent.color != color / 2) guiHintComponent.color = color / 2;
    }

    /// <summary>
    /// The link tint is halved the same way and is not forwarded to the hierarchy text.
    /// </summary>
    private void SetLinkColor(Color color)
    {
        if (guiLinkComponent) guiLinkComponent.color = color * 0.5f;
    }

    protected virtual void SetLinesAlpha(float alpha)
    {
        for (int i = 0; i < lines.Length; i++)
            if (lines[i])
            {
                lines[i].SetLineAlpha(alpha);
                lines[i].SetSymbolsAlpha(alpha);
            }
    }

    protected virtual void SetSelectionAlpha(float alpha)
    {
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetSelectionAlpha(alpha);
        else if (guiSelectionComponent)
        {
            Color color = guiSelectionComponent.color;
            color.a = alpha;
            guiSelectionComponent.color = color;
        }
    }

    private void SetFlagAlpha(float alpha)
    {
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetFlagAlpha(alpha);
        else if (guiFlagComponent)
        {
            if (guiFlagComponent.color.a != alpha)
            {
                Color color = guiFlagComponent.color;
                color.a = alpha;
                guiFlagComponent.color = color;
            }
        }
    }

    protected virtual void SetHintAlpha(float alpha)
    {
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetHintAlpha(alpha);
        else if (guiHintComponent)
        {
            if (guiHintComponent.color.a != alpha)
            {
                Color color = guiHintComponent.color;
                color.a = alpha;
                guiHintComponent.color = color;
            }
        }
    }

    /// <summary>
    /// Unlike the other alpha setters, this one updates both the hierarchy text and the link
    /// component.
    /// </summary>
    private void SetLinkAlpha(float alpha)
    {
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetLinkAlpha(alpha);
        if (guiLinkComponent)
        {
            Color color = guiLinkComponent.color;
            color.a = alpha;
            guiLinkComponent.color = color;
        }
    }

    private void SetAlignment(TextAlignment _alignment)
    {
        alignment = _alignment;
        lastAlignment = _alignment;

        if (guiHierarchyText2D != null) guiHierarchyText2D.SetAlignment(_alignment);
        else if (guiTextComponent) guiTextComponent.alignment = _alignment;
    }

    private void SetLineSpacing(float _lineSpacing)
    {
        lineSpacing = _lineSpacing;
        lastLineSpacing = _lineSpacing;

        if (guiHierarchyText2D != null) guiHierarchyText2D.SetLineSpacing(_lineSpacing);
        else if (guiTextComponent) guiTextComponent.lineSpacing = _lineSpacing;
    }

    private void SetFlagTexture(Texture2D texture)
    {
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetFlagTexture(texture);
        else if (guiFlagComponent && texture)
        {
            guiFlagComponent.texture = texture;
            SetPixelInset(guiFlagComponent, texture);
        }
    }

    /// <summary>
    /// Centres the inset on the element's position using the texture size; integer division rounds
    /// odd sizes toward zero, so a width of 33 gives x = -16.
    /// </summary>
    protected virtual void SetPixelInset(GUITexture _guiTexture, Texture2D texture)
    {
        if (_guiTexture && texture) _guiTexture.pixelInset = new Rect(-(texture.width / 2), -(texture.height / 2), (float)texture.width, (float)texture.height);
    }

    /// <summary>
    /// For the default background with four equal borders, a font smaller than 15 skin-scaled
    /// pixels shrinks the border proportionally. Example: fontSize 12 and skinSize 1 give a ratio
    /// of 0.8, so a border of 20 becomes 16.
    /// </summary>
    private void SetBorder(GUITexture _guiTexture, RectSideOffset border)
    {
        float ratio = 1.0f;
        if (!backgroundTexture && border.left == border.right && border.left == border.top && border.left == border.bottom && fontSize < 15 * kGlobals.skinSize) ratio = fontSize * 1.0f / (15 * kGlobals.skinSize);
        if (_guiTexture) _guiTexture.border = new RectOffset((int)(border.left * ratio), (int)(border.right * ratio), (int)(border.top * ratio), (int)(border.bottom * ratio));
    }

    private void SetFont(Font _font)
    {
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetFont(_font);
        else if (guiTextComponent && _font)
        {
            guiTextComponent.font = _font;
            guiTextComponent.material = _font.material;
        }
    }

    /// <summary>
    /// Checks the camera manager's current camera, not the transition-adjusted currentCamera.
    /// </summary>
    private bool IsHintShowingAtCurrentCamera()
    {
        bool returnValue = true;
        kCameraControl myCamera = kService.cameraManager.GetCurrentCamera();
        if (myCamera && myCamera.HasFlag(CameraFlag.Animated) && !hintShowWhenAnimated) returnValue = false;
        return returnValue;
    }

    /// <summary>
    /// Starts a fade-out from the text material's current alpha; a call made while already fading
    /// out is ignored. Layout runs at once, and UpdateFade deactivates the objects when progress
    /// reaches 1.
    /// </summary>
    private void FadeOut()
    {
        if (fadeState != Text2DFadeState.FadingOut)
        {
            //reset fader value
            fadeProgress = 0;

            //set start and end values for the fade
            if (guiTextComponent) fadeAlphaFrom = guiTextComponent.material.color.a;
            fadeAlphaTo = 0;

            //change state
            fadeState = Text2DFadeState.FadingOut;

            //reset the current alpha
            alphaFadeFactor = 1.0f;

            //manage alpha and position
            DoPositionAndFadeDistance();
        }
    }

    /// <summary>
    /// Starts a fade-in from 0, runs layout with the fade factor already at 0, and then activates
    /// all objects. A call made while already fading in is ignored.
    /// </summary>
    private void FadeIn()
    {
        if (fadeState != Text2DFadeState.FadingIn)
        {
            //reset fader value
            fadeProgress = 0;

            //set start and end values for the fade
            fadeAlphaFrom = 0;
            fadeAlphaTo = 1f;

            //change state
            fadeState = Text2DFadeState.FadingIn;

            //reset the current alpha
            alphaFadeFactor = 0.0f;

            //manage alpha and position
            DoPositionAndFadeDistance();

            //activate components
            SetActiveComponents(true);
        }
    }

    /// <summary>
    /// Toggles this GameObject, every companion object and the hierarchy text together.
    /// </summary>
    protected virtual void SetActiveComponents(bool _active)
    {
        gameObject.SetActive(_active);

        if (guiTextComponent) guiTextComponent.gameObject.SetActive(_active);
        if (guiBackgroundComponent) guiBackgroundComponent.gameObject.SetActive(_active);
        if (guiSelectionComponent) guiSelectionComponent.gameObject.SetActive(_active);
        if (guiFlagComponent) guiFlagComponent.gameObject.SetActive(_active);
        if (guiHintComponent) guiHintComponent.gameObject.SetActive(_active);
        if (guiLinkComponent) guiLinkComponent.gameObject.SetActive(_active);
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetActive(_active);
    }

    /// <summary>
    /// Moves every companion object to one layer; UpdateFade uses this to render through the
    /// current camera during a fade.
    /// </summary>
    protected virtual void SetComponentsLayer(int _layer)
    {
        if (guiTextComponent) guiTextComponent.gameObject.layer = _layer;
        if (guiBackgroundComponent) guiBackgroundComponent.gameObject.layer = _layer;
        if (guiSelectionComponent) guiSelectionComponent.gameObject.layer = _layer;
        if (guiFlagComponent) guiFlagComponent.gameObject.layer = _layer;
        if (guiHintComponent) guiHintComponent.gameObject.layer = _layer;
        if (guiLinkComponent) guiLinkComponent.gameObject.layer = _layer;
        if (guiHierarchyText2D != null) guiHierarchyText2D.SetLayer(_layer);
    }
    
    /// <summary>
    /// For OnGUI rendering, returns the background's pixel inset; otherwise returns the hierarchy
    /// rect recentred on zero. The result is cached in guiBackgroundComponentPixelInset, and an
    /// empty rect is returned when neither source exists.
    /// </summary>
    public virtual Rect GetGUITexturePixelInset()
    {
        Rect returnValue;
        if (k.service.UsingOnGUI())
        {
            if (guiBackgroundComponent != null)
            {
                guiBackgroundComponentPixelInset = guiBackgroundComponent.pixelInset;
                returnValue = guiBackgroundComponent.pixelInset;
            }
            else returnValue = new Rect(0,0,0,0);
        }
        else
        {
            if (guiHierarchyText2D != null)
            {
                guiBackgroundComponentPixelInset = guiHierarchyText2D.GetRect();
                guiBackgroundComponentPixelInset.x = guiBackgroundComponentPixelInset.width * -0.5f;
                guiBackgroundComponentPixelInset.y = guiBackgroundComponentPixelInset.height * -0.5f;
                returnValue = guiBackgroundComponentPixelInset;
            }
            else returnValue = new Rect(0,0,0,0);
        }
        return returnValue;
    }

    public virtual void SetGUIHierarchyText2D(GUIHierarchyText2D _guiHierarchyText2D)
    {
        guiHierarchyText2D = _guiHierarchyText2D;
    }

    public virtual GUIHierarchyText2D GetGUIHierarchyText2D()
    {
        return guiHierarchyText2D;
    }

    /// <summary>
    /// Progress grows by the text manager's fadeSpeed per second, and Mathf.Lerp clamps it, so a
    /// speed of 2 finishes in half a second. At the end the companions return to this object's
    /// layer, a finished fade-out deactivates them, and the factor resets to 1.
    /// </summary>
    private void UpdateFade()
    {
        if (fadeState == Text2DFadeState.FadingIn || fadeState == Text2DFadeState.FadingOut)
        {
            fadeProgress += Time.deltaTime * k.textManager.fadeSpeed;
            alphaFadeFactor = Mathf.Lerp(fadeAlphaFrom, fadeAlphaTo, fadeProgress);

            if (currentCamera)
            {
                int layerAsCurrentCamera = 0;
                // Scans the 32 layers for the lowest index the current camera renders; if it
                // renders none, layer 0 is used.
                for (int i = 0; i < 32; i++)
                {
                    if (kUtils.IsLayerInLayerMask(i, currentCamera.GetComponent<Camera>().cullingMask))
                    {
                        layerAsCurrentCamera = i;
                        break;
                    }
                }

                SetComponentsLayer(layerAsCurrentCamera);
            }

            //reset fading
            if (fadeProgress >= 1f)
            {
                if (fadeState == Text2DFadeState.FadingOut) SetActiveComponents(false);
                fadeState = Text2DFadeState.None;
                fadeProgress = 0;
                alphaFadeFactor = 1.0f;

                SetComponentsLayer(gameObject.layer);
            }
        }
        else alphaFadeFactor = 1.0f;
    }

    /// <summary>
    /// Draws the editor icon at the label's position.
    /// </summary>
    public virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Gizmo Text Object");
    }

    /// <summary>
    /// When selected and a visibility offset exists, draws a line and an icon at the visibility
    /// point, plus lines from this object to each connector line object.
    /// </summary>
    public virtual void OnDrawGizmosSelected()
    {
        Vector3 visibilityOffset = visibilityObject ? visibilityObject.position - transform.position : visibilityPoint;
        if (visibilityOffset != Vector3.zero)
        {
            Gizmos.color = new Color(0.60392156862745f, 0.30196078431373f, 0.85882352941176f);
            Gizmos.DrawLine(transform.position, transform.position + visibilityOffset);
            Gizmos.DrawIcon(transform.position + visibilityOffset, "Gizmo Visibility Point");
            Gizmos.color = new Color(0, 0, 0);
            for (int i = 0; i < lines.Length; i++) Gizmos.DrawLine(transform.position, lines[i].transform.position);
        }
    }
}
