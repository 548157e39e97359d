/*
 * A text-game button that keeps a draggable highlighted copy of itself inside a GUI hierarchy
 * window. An original button asks for a copy during Initialize, and Update creates it once the
 * window reference has been set through SetGUIHierarchyWindowTextGame. While the copy is not being
 * dragged, each frame it follows the original's world position, width, scale and rotation. The
 * original drives the copy's visibility. Dragging the copy either moves it freely or, while the
 * window content is taller than its scroll view, scrolls that content. Releasing the copy passes
 * its rect to the text-game window for an intersection check.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;

[Serializable]
public class GUIHierarchyWindowTextGameButton : GUIHierarchyButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public TextGameButton textGameButton;
    public TextGameButtonState textGameButtonState;
    public bool done;
    public bool used;
    public GUIHierarchyElement buttonWrapper;
    public GUIHierarchyElement buttonContentWrapper;
    public GUIHierarchyImage separator;
    /// <summary>
    /// Raised in Initialize for original buttons; Update consumes it by calling DoClone once the
    /// window reference exists, then clears it.
    /// </summary>
    public bool doClone;
    public bool isClone;
    /// <summary>
    /// An original holds its drag copy here, and the copy's source field points back to the
    /// original.
    /// </summary>
    public GUIHierarchyWindowTextGameButton clone;
    public GUIHierarchyWindowTextGameButton source;
    protected bool dragging;
    /// <summary>
    /// Local position at pointer down, plus the pointer movement since then, divided by the
    /// manager's scale factor.
    /// </summary>
    protected Vector2 dragOriginPosition;
    protected Vector2 dragDeltaPosition;
    protected GUIHierarchyWindowTextGame guiHierarchyWindowTextGame;
    /// <summary>
    /// Vertical scroll offset as dragged, its clamped value, and whether the drag currently moves
    /// the scroll content rather than the button vertically.
    /// </summary>
    protected float scrollPositionY;
    protected float clampedScrollPositionY;
    protected bool emulateScroll;
    /// <summary>
    /// Computed by UpdateBetweenHeaderAndFooter, which the original calls on its copy each frame.
    /// </summary>
    protected bool betweenHeaderAndFooter;
    protected Rect headerRect;
    protected Rect footerRect;
    protected Rect buttonRect;
    public Vector3 currentPosition;
    public GUIHierarchyWindowTextGameButton()
    {
        textGameButtonState = TextGameButtonState.None;
        dragOriginPosition = Vector2.zero;
        dragDeltaPosition = Vector2.zero;
    }
    public override void Awake()
    {
        base.Awake();
    }
    public override void Start()
    {
        base.Start();
    }
    public override void Update()
    {
        base.Update();
        if (doClone && guiHierarchyWindowTextGame != null)
        {
            DoClone();
            doClone = false;
        }
        if (clone != null)
        {
            // A Selected original keeps its copy fully shown; otherwise the copy takes the
            // complement, so an original at 0.25 gives a copy at 0.75.
            if (textGameButtonState == TextGameButtonState.Selected) clone.SetVisibility(1);
            else clone.SetVisibility(1 - visibility);
            if (clone.visibility == 0) clone.image.enabled = true;
            clone.UpdateBetweenHeaderAndFooter();
        }
        if (source != null)
        {
            // When not dragged, the copy snaps to the original's world position and the original
            // is shown; during a drag the original is hidden, so only the moving copy is seen.
            if (dragging == false)
            {
                worldRect = GetWorldRect(source);
                SetElementPosition(new Vector2(worldRect.x, worldRect.y));
                source.SetVisibility(1);
            }
            else source.SetVisibility(0);
            // Width, scale and rotation follow the original every frame, while the copy's own
            // vertical offset and height are left as they are.
            rectTransform.offsetMax = new Vector2(source.rectTransform.offsetMax.x, rectTransform.offsetMax.y);
            rectTransform.sizeDelta = new Vector2(source.rectTransform.sizeDelta.x, rectTransform.sizeDelta.y);
            rectTransform.localScale = source.rectTransform.localScale;
            rectTransform.localRotation = source.rectTransform.localRotation;
        }
        // During a drag the shared copy wrapper goes under buttonCloneWrapperParent with image and
        // mask on while scrolling is emulated, otherwise onto the window canvas with both off; the
        // parent checks avoid reparenting on every frame.
        if (guiHierarchyWindowTextGame != null && guiHierarchyWindowTextGame.buttonCloneWrapperParent != null && guiHierarchyWindowTextGame.buttonCloneWrapper != null && dragging)
        {
            if (emulateScroll == true)
            {
                if (guiHierarchyWindowTextGame.buttonCloneWrapper.transform.parent != guiHierarchyWindowTextGame.buttonCloneWrapperParent.transform)
                {
                    guiHierarchyWindowTextGame.buttonCloneWrapper.transform.SetParent(guiHierarchyWindowTextGame.buttonCloneWrapperParent.transform);
                    guiHierarchyWindowTextGame.buttonCloneWrapperImage.enabled = true;
                    guiHierarchyWindowTextGame.buttonCloneWrapperMask.enabled = true;
                }
            }
            else
            {
                if (guiHierarchyWindowTextGame.buttonCloneWrapper.transform.parent == guiHierarchyWindowTextGame.buttonCloneWrapperParent.transform)
                {
                    guiHierarchyWindowTextGame.buttonCloneWrapper.transform.SetParent(guiHierarchyWindowTextGame.GetWindowCanvas().transform);
                    guiHierarchyWindowTextGame.buttonCloneWrapperImage.enabled = false;
                    guiHierarchyWindowTextGame.buttonCloneWrapperMask.enabled = false;
                }
            }
        }
    }
    public virtual void UpdateBetweenHeaderAndFooter()
    {
        headerRect = GetWorldRect(guiHierarchyWindowTextGame.header);
        footerRect = GetWorldRect(guiHierarchyWindowTextGame.footer);
        buttonRect = GetWorldRect(source);
        // True when the button's top edge is below the header's y and its y is above the footer's
        // top edge; e.g. header y 500, footer y 100 height 50, button y 300 height 40 gives 340 <
        // 500 and 300 > 150, so true.
        this.betweenHeaderAndFooter = ((buttonRect.y + buttonRect.height * 1f) < headerRect.y) && (buttonRect.y > (footerRect.y + footerRect.height * 1f));
    }
    public virtual void SetTextGameButtonState(TextGameButtonState _textGameButtonState)
    {
        if (textGameButtonState != _textGameButtonState) textGameButtonState = _textGameButtonState;
    }
    public virtual TextGameButtonState GetTextGameButtonState()
    {
        return textGameButtonState;
    }
    public override void SetVisibility(float _visibility)
    {
        // When a copy goes from fully hidden to visible, it registers itself with the manager as
        // pointer-entered, passing no event data.
        if (visibility == 0 && _visibility > 0 && isClone == true) manager.RegisterPointerEnter(this, null);
        base.SetVisibility(_visibility);
    }
    public virtual bool IsClone()
    {
        return isClone;
    }
    public virtual void DoClone()
    {
        // The copy is built by the window with the true flag, linked both ways, and given the
        // highlight image and the selected font.
        clone = guiHierarchyWindowTextGame.CreateButton(textGameButton, true);
        clone.name = gameObject.name + "_clone";
        clone.isClone = true;
        clone.source = this;
        clone.SetImageData(manager.GetImageData("GUI Window Button Highlight"));
        clone.SetEmptyImage(false);
        clone.label.fontData = new GUIFontDatabaseItem(manager.guiFontDatabase.GetFontData("Text Game Button Selected"));
        guiHierarchyWindowTextGame.UpdateButton(clone);
        // The copy's minimum width is fixed at this button's current width and it ignores layout,
        // so the layout group leaves it alone and Update places it instead.
        clone.layoutElementSettings = clone.GetBaseLayoutElement();
        clone.layoutElementSettings.minWidth = rectTransform.rect.width;
        clone.layoutElementSettings.ignoreLayout = true;
        clone.SetLayoutElement(clone.layoutElementSettings);
        // The copy moves under the copy wrapper only when this button has click callback objects;
        // otherwise it stays where CreateButton put it.
        if (clickCallbackObjects.Length > 0) clone.rectTransform.SetParent(guiHierarchyWindowTextGame.buttonCloneWrapper.rectTransform);
    }
    public override bool InitializationRequirementsMet()
    {
        // Returns false once initialized, so ReadyToInitialize stops allowing a second
        // initialization.
        return !(initialized);
    }
    public override bool ReadyToInitialize()
    {
        return InitializationAllowed() && InitializationRequirementsMet();
    }
    public override void Initialize()
    {
        base.Initialize();
        AddHierarchyElement(buttonWrapper);
        AddHierarchyElement(separator);
        // Only originals without a copy request one, and creation waits in Update until the window
        // reference is set.
        if (isClone == false) if (clone == null) doClone = true;
    }
    public override void InitializeHierarchy()
    {
        base.InitializeHierarchy();
        label.name = gameObject.name + "_label";

    }
    public override void UpdateSprite()
    {
        base.UpdateSprite();
    }
    public virtual void SetLabelText(string _labelText)
    {
        this.label.label.SetNewText(_labelText);
        // Text set on an original is mirrored to its copy; a copy does not forward it further.
        if (clone != null && isClone == false) clone.SetLabelText(_labelText);
    }
    public virtual void SetGUIHierarchyWindowTextGame(GUIHierarchyWindowTextGame _guiHierarchyWindowTextGame)
    {
        this.guiHierarchyWindowTextGame = _guiHierarchyWindowTextGame;
    }
    public override void SetManager()
    {
        base.SetManager();
    }
    public override void SetActive(bool _active)
    {
        // Changing an original's active state also hides its copy and ends any drag on it, before
        // the base change runs.
        if (clone != null && isClone == false)
        {
            clone.SetVisibility(0);
            clone.SetActive(_active);
            clone.ResetDragging();
        }
        base.SetActive(_active);
    }
    public override void SetupAutoLayout()
    {
        base.SetupAutoLayout();
    }
    /// <summary>
    /// Empty hook that UpdateAutoLayout calls before the base layout pass.
    /// </summary>
    public override void BeforeUpdateAutoLayout()
    {
    }
    public override void UpdateAutoLayout()
    {
        BeforeUpdateAutoLayout();
        base.UpdateAutoLayout();
    }
    public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
    {
        base.ForceUpdateAutoLayout(changeType);
    }
    public override void UpdateLayoutOrientation()
    {
        base.UpdateLayoutOrientation();
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        // Presses while the right mouse button is down are ignored.
        if (manager.RightMouseButtonDown() == false)
        {
            if (testMode == true) Debug.Log(gameObject.name + " - OnPointerDown" + string.Empty);
            this.dragging = true;
            this.dragDeltaPosition = Vector2.zero;
            this.dragOriginPosition = (Vector2)this.rectTransform.localPosition;
            this.scrollPositionY = guiHierarchyWindowTextGame.scrollContentWrapper.rectTransform.anchoredPosition.y;
            // Scrolling is emulated only when the content is taller than the viewport; e.g.
            // content 800 in a 500 viewport gives true, with a scroll range of 0 to 300.
            this.emulateScroll = (guiHierarchyWindowTextGame.scrollContentWrapper.rectTransform.rect.height - guiHierarchyWindowTextGame.windowScrollRect.rectTransform.rect.height) > 0;
            if (source != null)
            {
                // Pressing a copy selects its original through the original's click handler if it
                // is not already Selected, then clears the text manager's selection.
                if (source.textGameButtonState != TextGameButtonState.Selected) source.OnPointerClick(eventData);
                kService.textManager.ClearSelected();
            }
        }
    }
    public virtual void ResetDragging()
    {
        this.dragging = false;
        // Also clears this button's mouse-over mark in the window's default layout.
        guiHierarchyWindowTextGame.GetLayoutDefault().SetMouseOver(this, false);
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        this.dragging = false;
        if (guiHierarchyWindowTextGame != null && guiHierarchyWindowTextGame.textGameWindow != null)
        {
            Rect rect = GetRect();
            // The button's rect at release goes to the text-game window for intersection testing.
            guiHierarchyWindowTextGame.textGameWindow.CheckTextIntersection(GetRect());
            // In compact mode the word stays selected, as the only one shown.
            if (source != null && guiHierarchyWindowTextGame.textGameWindow.mode != TextGameWindowMode.Compact) source.textGameButton.state = TextGameButtonState.None;
        }
    }
    public virtual void OnDrag(PointerEventData eventData)
    {
        // Only a drag with the left button alone is handled, and only with non-null event data.
        if (RuntimeServices.EqualityOperator(eventData, null) == false) if (manager.LeftMouseButtonDown() == true && manager.MiddleMouseButtonDown() == false && manager.RightMouseButtonDown() == false)
            {
                if (isClone == true)
                {
                    if (testMode == true) Debug.Log(gameObject.name + " - OnDrag" + string.Empty);
                    currentPosition = this.rectTransform.localPosition;
                    dragDeltaPosition.x += eventData.delta.x / manager.GetScaleFactor();
                    // Scrolling continues while horizontal drift stays under half the button
                    // width; e.g. at width 200 a drift of 99 keeps scrolling and 100 switches to
                    // free movement. Once cleared, emulateScroll stays false for the rest of the
                    // drag, because only OnPointerDown sets it.
                    if (Mathf.Abs(dragDeltaPosition.x) < (this.rectTransform.rect.width * 0.5f) && emulateScroll == true && betweenHeaderAndFooter == true)
                    {
                        this.scrollPositionY += eventData.delta.y / manager.GetScaleFactor();
                        // Clamped to 0 through content height minus viewport height.
                        this.clampedScrollPositionY = Mathf.Clamp(scrollPositionY, 0, guiHierarchyWindowTextGame.scrollContentWrapper.rectTransform.rect.height - guiHierarchyWindowTextGame.windowScrollRect.rectTransform.rect.height);
                        currentPosition.x = dragOriginPosition.x;
                    }
                    else
                    {
                        emulateScroll = false;
                        currentPosition.x = dragOriginPosition.x + dragDeltaPosition.x;
                    }
                    if (emulateScroll == true)
                    {
                        guiHierarchyWindowTextGame.scrollContentWrapper.rectTransform.anchoredPosition = new Vector2(guiHierarchyWindowTextGame.scrollContentWrapper.rectTransform.anchoredPosition.x, clampedScrollPositionY);
                    }
                    dragDeltaPosition.y += eventData.delta.y / manager.GetScaleFactor();
                    // The button follows the pointer vertically only while the scroll is
                    // unclamped; e.g. offset 290, maximum 300, delta 20 gives 310, clamped to 300,
                    // so scroll emulation ends and the button does not move this event.
                    if (clampedScrollPositionY == scrollPositionY) currentPosition.y = dragOriginPosition.y + dragDeltaPosition.y;
                    else emulateScroll = false;
                    // Resynchronizes the raw offset with the clamped one so the next delta starts
                    // from a valid value.
                    scrollPositionY = clampedScrollPositionY;
                    this.rectTransform.localPosition = currentPosition;
                    source.SetVisibility(0);
                }
                else
                {
                    // Dragging an original creates its copy if it has none yet.
                    if (clone == null) DoClone();
                }
            }
    }
    public override void OnClick()
    {

    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // Only copies report pointer enter and exit to the manager.
        if (isClone == true) manager.RegisterPointerEnter(this, eventData);
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (isClone == true) manager.RegisterPointerExit(this, eventData);
    }
}
