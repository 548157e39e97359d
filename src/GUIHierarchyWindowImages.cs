/*
 * Shows a window of image groups: one group is visible at a time, and a bottom bar holds left and
 * right step buttons around an "n / total" counter. Groups added before initialization are queued
 * as data and turned into group components during InitializeHierarchy. After that they are created
 * at once. Page changes made through the public indices are picked up by Update, and button clicks
 * are routed to windowImages. Image sizes are worked out from the screen, the skin size and the
 * header and button bar widths each time the height is updated.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Window that keeps a selected group and a selected image inside it. Both indices are public, so
/// any writer can change them and Update will apply the change on the next frame.
/// </summary>
[System.Serializable()]
public class GUIHierarchyWindowImages : GUIHierarchyWindow
{
    /// <summary>
    /// Live group components under groupWrapper, in the order they were added; groupIndex indexes
    /// this array.
    /// </summary>
    public GUIHierarchyWindowImagesGroup[] groups = new GUIHierarchyWindowImagesGroup[0];
    public int groupIndex;
    public int contentIndex;

    /// <summary>
    /// Values from the previous frame, compared in Update so a change to groupIndex or contentIndex
    /// is applied only once.
    /// </summary>
    protected int lastGroupIndex;
    protected int lastContentIndex;

    public WindowImages windowImages;
    public GUIHierarchyElement wrapper;
    public GUIHierarchyWindowImagesContent[] contents = new GUIHierarchyWindowImagesContent[0];
    public GUIHierarchyElement buttonWrapper;
    public GUIHierarchyElement groupWrapper;
    public GUIHierarchyElement buttonWrapperLeft;
    public GUIHierarchyElement buttonWrapperCenter;
    public GUIHierarchyElement buttonWrapperRight;
    public GUIHierarchyButton buttonLeft;
    public GUIHierarchyLabel centerLabel;
    public GUIHierarchyButton buttonRight;
    /// <summary>
    /// Used twice: as the preferred height of the button bar, and as a deduction from the space
    /// left for images in UpdateImageHeight.
    /// </summary>
    protected int buttonWrapperHeight = 36;
    protected float maxImageHeight;
    protected float maxImageWidth;
    protected float targetImageHeight;
    protected float targetImageWidth;
    protected float screenSizeRatio;
    protected float imageHeight;
    protected float minimumWidth;
    protected float imageWidth;
    protected GUIHierarchyImage currentImage;
    protected float minimumButtonBarWidth;
    /// <summary>
    /// Group data received through AddGroup before initialization; InitializeHierarchy turns each
    /// entry into a group once groupWrapper exists.
    /// </summary>
    public WindowImageGroupStruct[] pendingGroupData = new WindowImageGroupStruct[0];
    /// <summary>
    /// Requested image index that could not be applied yet; -1 means none is waiting, and Update
    /// retries it once the stored indices fall inside the groups.
    /// </summary>
    protected int pendingcontentIndex = -1;
    /// <summary>
    /// Current button captions. They are compared with the original captions in UpdateLabels to
    /// decide whether the center counter is shown.
    /// </summary>
    protected string buttonLeftText = "<<";
    protected string originalButtonLeftText = "<<";
    protected string buttonRightText = ">>";
    protected string originalButtonRightText = ">>";

    public override void Awake()
    {
        base.Awake();
        // Records the captions present at startup as the baseline; any later SetButton*Text call
        // that changes them hides the counter.
        originalButtonLeftText = buttonLeftText;
        originalButtonRightText = buttonRightText;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();

        // Change detection: writing contentIndex directly (not through SetImageIndex) is still
        // applied here, and the bar is refreshed afterwards.
        if(groupIndex != lastGroupIndex || contentIndex != lastContentIndex)
        {
            SetImageIndex(contentIndex);
            lastGroupIndex = groupIndex;
            lastContentIndex = contentIndex;
            UpdateButtonWrapper();
        }

        if(groupIndex < groups.Length && contentIndex < groups[groupIndex].contents.Length)
        {
            // Hides the step button at either end. For example, with 3 images and contentIndex 2
            // the right button is hidden and the left one is shown; with 1 image both are hidden.
            if(contentIndex <= 0) buttonLeft.visibility = 0;
            else buttonLeft.visibility = 1;
                
            if(contentIndex >= groups[groupIndex].contents.Length-1) buttonRight.visibility = 0;
            else buttonRight.visibility = 1;
        }
        // Applies an index stored by SetImageIndex while no group was ready, then clears it so it
        // is applied only once.
        if(groupIndex < groups.Length && contentIndex < groups[groupIndex].contents.Length && pendingcontentIndex > -1)
        {
            SetImageIndex(pendingcontentIndex);
            pendingcontentIndex = -1;
        }
    }

    public override bool InitializationRequirementsMet()
    {
        // Lets initialization happen only once: after initialized is set, this returns false.
        return !initialized;
    }

    public override bool ReadyToInitialize()
    {
        // The requirement check runs only when the base allows initialization.
        var ready = InitializationAllowed();
        if(ready)
            ready = InitializationRequirementsMet();

        return ready;
    }

    public override void Initialize()
    {
        base.Initialize();

        // Registers the window's own elements with the base hierarchy, in order from outer wrapper
        // to the buttons.
        AddHierarchyElement(wrapper);

        AddHierarchyElement(contentWrapper);

        AddHierarchyElement(buttonWrapper);
        AddHierarchyElement(buttonWrapperLeft);
        AddHierarchyElement(buttonLeft);
        AddHierarchyElement(buttonWrapperCenter);

        AddHierarchyElement(buttonWrapperRight);
        AddHierarchyElement(buttonRight);
    }

    public override void InitializeCustomWindow()
    {
        base.InitializeCustomWindow();

        if(customWindow != null)
        {
            // Looks up WindowImages on the custom window and gives it a link back to this window.
            // InitializeHierarchy reads windowImages at its end, so this lookup has to succeed
            // before then.
            windowImages = customWindow.gameObject.GetComponent(typeof(WindowImages)) as WindowImages;
            if(windowImages != null) windowImages.SetGUIHierarchyWindowImages(this);
        }
    }

    public override void InitializeHierarchy()
    {
        base.InitializeHierarchy();
        // The window asks for its configured width and height; the -1 minimums leave the minimum
        // size unset.
        layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        layoutElementSettings.minWidth = -1;
        layoutElementSettings.minHeight = -1;
        layoutElementSettings.preferredWidth = width;
        layoutElementSettings.preferredHeight = height;
        SetLayoutElement(layoutElementSettings);
        
        contentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // Scrollable content gets 5 units of space above and below; otherwise there is no padding.
        if(scrollableContent)
            contentWrapper.layoutGroupSettings.padding = new RectOffset(0,0,5,5);
        else
            contentWrapper.layoutGroupSettings.padding = new RectOffset(0,0,0,0);
        contentWrapper.layoutGroupSettings.paddingMirror = true;
        contentWrapper.layoutGroupSettings.childForceExpandWidth = true;
        contentWrapper.SetVerticalLayoutGroup(contentWrapper.layoutGroupSettings);

        // Each structural element is created only when it was not assigned already, so elements
        // set up in advance are reused and only their layout settings are applied again.
        if(wrapper == null) wrapper = manager.CreateGUIHierarchyElement("wrapper", contentWrapper.transform);
        wrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);

        wrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        wrapper.layoutGroupSettings.childForceExpandWidth = true;
        wrapper.SetVerticalLayoutGroup(wrapper.layoutGroupSettings);

        // Horizontal row that holds every group. Its flexibleHeight of 1 lets it take the height
        // the fixed-height button bar leaves over.
        if(groupWrapper == null) groupWrapper = manager.CreateGUIHierarchyElement("groupWrapper", wrapper.transform);

        groupWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        groupWrapper.layoutGroupSettings.childForceExpandWidth = true;
        groupWrapper.layoutGroupSettings.childForceExpandHeight = true;
        groupWrapper.SetHorizontalLayoutGroup(groupWrapper.layoutGroupSettings);

        groupWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        groupWrapper.layoutElementSettings.flexibleHeight = 1;
        groupWrapper.SetLayoutElement(groupWrapper.layoutElementSettings);

        // Bottom bar: a preferred height of buttonWrapperHeight, with a ContentSizeFitter that
        // sets its height to the preferred size and leaves its width to the parent.
        if(buttonWrapper == null) buttonWrapper = manager.CreateGUIHierarchyElement("buttonWrapper", wrapper.transform);
        buttonWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        buttonWrapper.layoutElementSettings.preferredHeight = buttonWrapperHeight;
        buttonWrapper.SetLayoutElement(buttonWrapper.layoutElementSettings);

        buttonWrapper.contentSizeFitter = buttonWrapper.gameObject.AddComponent(typeof(ContentSizeFitter)) as ContentSizeFitter;
        buttonWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        buttonWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

        // The left, center and right cells have matching padding and are aligned left, center and
        // right, so the two buttons sit at the bar's edges and the counter sits between them.
        if(buttonWrapperLeft == null) buttonWrapperLeft = manager.CreateGUIHierarchyElement("buttonWrapperLeft", buttonWrapper.transform);
        buttonWrapperLeft.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
        buttonWrapperLeft.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        buttonWrapperLeft.layoutGroupSettings.padding = new RectOffset(5,0,5,0);
        buttonWrapperLeft.layoutGroupSettings.paddingMirror = true;
        buttonWrapperLeft.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
        buttonWrapperLeft.layoutGroupSettings.childAlignmentMirror = true;
        buttonWrapperLeft.layoutGroupSettings.childForceExpandHeight = true;
        buttonWrapperLeft.SetHorizontalLayoutGroup(buttonWrapperLeft.layoutGroupSettings);

        if(buttonWrapperCenter == null) buttonWrapperCenter = manager.CreateGUIHierarchyElement("buttonWrapperCenter", buttonWrapper.transform);
        buttonWrapperCenter.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);

        buttonWrapperCenter.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        buttonWrapperCenter.layoutGroupSettings.padding = new RectOffset(0,0,5,0);
        buttonWrapperCenter.layoutGroupSettings.paddingMirror = true;
        buttonWrapperCenter.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        buttonWrapperCenter.layoutGroupSettings.childAlignmentMirror = true;
        buttonWrapperCenter.SetHorizontalLayoutGroup(buttonWrapperCenter.layoutGroupSettings);

        if(buttonWrapperRight == null) buttonWrapperRight = manager.CreateGUIHierarchyElement("buttonWrapperRight", buttonWrapper.transform);
        buttonWrapperRight.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);

        buttonWrapperRight.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        buttonWrapperRight.layoutGroupSettings.padding = new RectOffset(0,5,5,0);
        buttonWrapperRight.layoutGroupSettings.paddingMirror = true;
        buttonWrapperRight.layoutGroupSettings.childAlignment = TextAnchor.MiddleRight;
        buttonWrapperRight.layoutGroupSettings.childAlignmentMirror = true;
        buttonWrapperRight.layoutGroupSettings.childForceExpandHeight = true;
        buttonWrapperRight.SetHorizontalLayoutGroup(buttonWrapperRight.layoutGroupSettings);


        // A button gets a caption label only when it has none. The label asks for a width of 60
        // and is capped at 200.
        if(buttonLeft == null) buttonLeft = manager.CreateGUIHierarchyButton("buttonLeft", buttonWrapperLeft.transform, "GUI Button", string.Empty);
        if(!buttonLeft.label)
        {
            buttonLeft.label = manager.CreateGUIHierarchyLabel("buttonLabel", buttonLeft.transform, "Help Label Center");
            buttonLeft.label.label = new GUITextData();
            buttonLeft.label.label.SetText(buttonLeftText);
            buttonLeft.label.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
            buttonLeft.label.layoutElementSettings.preferredWidth = 60;
            buttonLeft.label.SetLayoutElement(buttonLeft.label.layoutElementSettings);
            buttonLeft.label.SetMaxWidth(200);
        }
        buttonLeft.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        buttonLeft.layoutGroupSettings.padding = new RectOffset(10,10,0,0);
        buttonLeft.layoutGroupSettings.paddingMirror = true;
        buttonLeft.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        buttonLeft.layoutGroupSettings.childAlignmentMirror = true;
        buttonLeft.SetHorizontalLayoutGroup(buttonLeft.layoutGroupSettings);
        // Clicks on the button are sent to this object, where OnButtonClick tells the two buttons
        // apart by reference.
        buttonLeft.SetClickCallbackObject(gameObject);


        if(buttonRight == null) buttonRight = manager.CreateGUIHierarchyButton("buttonRight", buttonWrapperRight.transform, "GUI Button", string.Empty);
        if(!buttonRight.label)
        {
            buttonRight.label = manager.CreateGUIHierarchyLabel("buttonLabel", buttonRight.transform, "Help Label Center");
            buttonRight.label.label = new GUITextData();
            buttonRight.label.label.SetText(buttonRightText);
            buttonRight.label.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
            buttonRight.label.layoutElementSettings.preferredWidth = 60;
            buttonRight.label.SetLayoutElement(buttonRight.label.layoutElementSettings);
            buttonRight.label.SetMaxWidth(200);
        }
        buttonRight.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        buttonRight.layoutGroupSettings.padding = new RectOffset(10,10,0,0);
        buttonRight.layoutGroupSettings.paddingMirror = true;
        buttonRight.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        buttonRight.layoutGroupSettings.childAlignmentMirror = true;
        buttonRight.SetHorizontalLayoutGroup(buttonRight.layoutGroupSettings);
        buttonRight.SetClickCallbackObject(gameObject);

        // Turns each queued entry into a group. The group's name uses the count at that moment, so
        // the first becomes "group_0", then "group_1".
        for(var i = 0; i < pendingGroupData.Length; i++)
            groups = (GUIHierarchyWindowImagesGroup[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyWindowImagesGroup), groups, new GUIHierarchyWindowImagesGroup[] { CreateGroup("group_" + groups.Length, groupWrapper.rectTransform, pendingGroupData[i]) });

        if(centerLabel == null) centerLabel = manager.CreateGUIHierarchyLabel("centerLabel", buttonWrapperCenter.transform, "label");
        centerLabel.SetMaxWidth(200);
        centerLabel.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        centerLabel.layoutGroupSettings.padding = new RectOffset(10,10,0,0);
        centerLabel.layoutGroupSettings.paddingMirror = true;
        centerLabel.SetHorizontalLayoutGroup(buttonLeft.layoutGroupSettings);

        // Applies the group and image that windowImages holds. The group is set first because
        // switching groups resets contentIndex to 0.
        SetImageGroupIndex(windowImages.imageGroupIndex);
        SetImageIndex(windowImages.imageIndex);
    }

    public virtual void SetButtonLeftText(string _buttonLeftText)
    {
        // The caption changes only when it differs and the button and label exist. Otherwise the
        // call is ignored and buttonLeftText stays as it was.
        if(buttonLeftText != _buttonLeftText && buttonLeft != null && buttonLeft.label != null)
        {
            buttonLeftText = _buttonLeftText;
            buttonLeft.label.label.SetText(buttonLeftText);
            // Lays the label out again so a longer or shorter caption resizes the button.
            buttonLeft.label.UpdateAutoLayout();
        }
    }

    public virtual void SetButtonRightText(string _buttonRightText)
    {
        if(buttonRightText != _buttonRightText && buttonRight != null && buttonRight.label != null)
        {
            buttonRightText = _buttonRightText;
            buttonRight.label.label.SetText(buttonRightText);
            buttonRight.label.UpdateAutoLayout();
        }
    }

    public virtual void AddGroup(WindowImageGroupStruct groupData)
    {
        // Before initialization groupWrapper may not exist yet, so the data is queued. After
        // initialization the group is built under groupWrapper at once.
        if(!initialized)
            pendingGroupData = (WindowImageGroupStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WindowImageGroupStruct), pendingGroupData, new WindowImageGroupStruct[] { groupData });
        else
            groups = (GUIHierarchyWindowImagesGroup[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyWindowImagesGroup), groups, new GUIHierarchyWindowImagesGroup[] { CreateGroup("group_" + groups.Length, groupWrapper.rectTransform, groupData) });
    }

    public virtual GUIHierarchyWindowImagesGroup CreateGroup(string name, Transform parent, WindowImageGroupStruct groupData)
    {
        // Creates a plain UI element, adds the group component to it and gives it the manager, its
        // data and a link back to this window.
        RectTransform content = manager.CreateUIElement(name, parent, null);
        GUIHierarchyWindowImagesGroup group = content.gameObject.AddComponent(typeof(GUIHierarchyWindowImagesGroup)) as GUIHierarchyWindowImagesGroup;
        group.SetManager(manager);
        group.groupData = groupData;
        group.SetGUIHierarchyWindowImages(this);
        
        return group;
    }

    public virtual void SetImageGroupIndex(int _groupIndex)
    {
        // Choosing a different group starts at its first image; choosing the same group again
        // keeps contentIndex.
        if(groupIndex != _groupIndex) contentIndex = 0;
                
        groupIndex = _groupIndex;

        // Only the selected group is active. An index outside groups deactivates every group.
        for(var i = 0; i < groups.Length; i++)
        {
            if(groupIndex == i)
            {
                groups[i].SetActive(true);
                groups[i].SetImageIndex(contentIndex);
            }
            else
                groups[i].SetActive(false);
        }
        
        UpdateLabels();
    }

    public virtual void SetImageIndex(int _contentIndex)
    {
        Debug.Log(gameObject.name+" - SetImageIndex "+_contentIndex);
        // The check looks at the stored groupIndex and contentIndex. The new index is passed on to
        // the group as given; when the check fails it is kept in pendingcontentIndex for Update.
        if(groupIndex < groups.Length && contentIndex < groups[groupIndex].contents.Length)
        {
            contentIndex = _contentIndex;
            groups[groupIndex].SetImageIndex(contentIndex);

            UpdateLabels();
        }
        else
            pendingcontentIndex = _contentIndex;
    }

    public override void UpdateSprite()
    {
        base.UpdateSprite();
    }

    public override void UpdateHeight()
    {
        // Image sizes are set before the base height update so the base layout sees the new
        // preferred sizes.
        UpdateImageHeight();

        base.UpdateHeight();
    }

    public virtual float GetMinimumButtonBarWidth()
    {
        // Besides returning a width, this also sets headerPaddingOffset from the header's left and
        // right padding.
        headerPaddingOffset = 0;
        if(header != null && header.horizontalLayoutGroup != null)
            headerPaddingOffset = header.horizontalLayoutGroup.padding.left + header.horizontalLayoutGroup.padding.right;

        minimumButtonBarWidth = 0;
        // An inactive bar (a group with at most one image) needs no width, so the result is 0.
        if(buttonWrapper != null && buttonWrapper.gameObject.activeSelf)
        {
            if(buttonLeft != null && buttonRight != null && centerLabel != null)
            {
                minimumButtonBarWidth += buttonLeft.rectTransform.rect.width;
                minimumButtonBarWidth += buttonRight.rectTransform.rect.width;
                minimumButtonBarWidth += centerLabel.rectTransform.rect.width;
            }
            // Adds six fixed padding steps scaled by skinSize to the widths of both buttons and
            // the counter.
            minimumButtonBarWidth += fixedPaddingOffset * manager.skinSize * 6;
            minimumButtonBarWidth += headerPaddingOffset;
        }

        return minimumButtonBarWidth;

    }

    public virtual void UpdateImageHeight()
    {
        // Images may not be narrower than the widest of the header and the button bar.
        minimumWidth = Mathf.Max(GetMinimumHeaderWidth(), GetMinimumButtonBarWidth());
                
        if(groupIndex < groups.Length && contentIndex < groups[groupIndex].contents.Length)
        {
            contentWrapperPadding = contentWrapper.layoutGroupSettings.padding;
            // Space on the virtual screen in skin units, after the vertical offsets on both sides,
            // header, footer, button bar and content padding; the width does the same with
            // horizontal offsets and the content's outer width.
            maxImageHeight = virtualScreenRectTransform.rect.height/manager.skinSize - verticalOffset*2 - headerHeight - footerHeight - buttonWrapperHeight - contentWrapperPadding.top - contentWrapperPadding.bottom;
            maxImageWidth = virtualScreenRectTransform.rect.width/manager.skinSize - horizontalOffset*2 - GetContentOuterWidth();

            //if the image would be wider than the maximum width of the window, then use its aspect ratio to 
            //calculate the image height FROM THE WIDTH
            if(maxImageHeight > maxImageWidth / groups[groupIndex].contents[contentIndex].imageAspectRatio)
                maxImageHeight =  maxImageWidth / groups[groupIndex].contents[contentIndex].imageAspectRatio;

            // Scales pixel sizes against a reference screen height of 610: at 1220 pixels high the
            // ratio is 2, and at 305 it is 0.5.
            screenSizeRatio = Screen.height/610f;
            // Every image in the group is sized, not only the shown one. The aspect ratio used for
            // each is the one of the image at contentIndex.
            for(var i = 0; i < groups[groupIndex].contents.Length; i++)
            {
                currentImage = groups[groupIndex].contents[i].image;
                if(currentImage != null && currentImage.image != null && currentImage.image.sprite != null)
                {
                    // A scale of zero or less counts as 1. For example, a texture 300 high on a
                    // 610-pixel screen aims for 300.
                    targetImageHeight = currentImage.image.sprite.texture.height * (windowImages.imageScale <= 0? 1 : windowImages.imageScale) * screenSizeRatio;
                    targetImageWidth = targetImageHeight * groups[groupIndex].contents[contentIndex].imageAspectRatio;

                    // Clamping trace: target 300, max 200 gives height 200; aspect 1.5 gives width
                    // 300; a minimum width of 350 then widens it to 350, and the height becomes
                    // 350/1.5 ≈ 233, which can be more than the max.
                    if(maxImageHeight < targetImageHeight)
                        imageHeight = maxImageHeight;
                    else
                        imageHeight = targetImageHeight;

                    imageWidth = imageHeight * groups[groupIndex].contents[contentIndex].imageAspectRatio;

                    if(imageWidth < minimumWidth)
                    {
                        imageWidth = minimumWidth;
                        imageHeight = imageWidth / groups[groupIndex].contents[contentIndex].imageAspectRatio;
                    }

                    if(currentImage != null)
                    {
                        currentImage.layoutElementSettings = currentImage.GetBaseLayoutElement();

                        // With skin-based scaling the preferred size is the texture height times
                        // the scale. The screen ratio and the clamps above are not used, so the
                        // computed imageWidth and imageHeight are ignored.
                        if(windowImages.GetSkinBasedScale())
                        {
                            currentImage.layoutElementSettings.preferredHeight = currentImage.image.sprite.texture.height * (windowImages.imageScale <= 0? 1 : windowImages.imageScale);
                            currentImage.layoutElementSettings.preferredWidth = currentImage.layoutElementSettings.preferredHeight * groups[groupIndex].contents[contentIndex].imageAspectRatio;
                        }
                        else
                        {
                            currentImage.layoutElementSettings.preferredWidth = imageWidth;
                            currentImage.layoutElementSettings.preferredHeight = imageHeight;
                        }
                                    
                        currentImage.SetLayoutElement(currentImage.layoutElementSettings);
                    }
                }
            }
        }
        
        // When an extended layout element is present and enabled, its content size is recalculated
        // after the image sizes change.
        if(guiHierarchyExtendedLayoutElement && guiHierarchyExtendedLayoutElement.enabled)
            guiHierarchyExtendedLayoutElement.UpdateContentSize();
    }

    public override void SetManager(GUIHierarchyManager _manager)
    {
        // Stores the manager before the parameterless overload runs the base setup.
        manager = _manager;
        SetManager();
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
        // Image sizes are computed first so the base layout pass uses them.
        UpdateHeight();
        base.UpdateAutoLayout();
    }

    public override void LateUpdateAutoLayout()
    {
        base.LateUpdateAutoLayout();
    }

    public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
    {
        base.ForceUpdateAutoLayout(changeType);

    }

    public override void UpdateLayoutOrientation()
    {
        base.UpdateLayoutOrientation();
    }

    public override void StartContentChange()
    {
        base.StartContentChange();
    }

    public override void DoContentChange()
    {
        base.DoContentChange();

        // Applies the group again, which resets nothing if it is unchanged, then refreshes the
        // counter and the title for the current image.
        SetImageGroupIndex(groupIndex);
        if(groupIndex < groups.Length && contentIndex < groups[groupIndex].contents.Length)
        {
            if(centerLabel != null && centerLabel.label != null)
                centerLabel.label.SetText((contentIndex+1)+" / "+groups[groupIndex].contents.Length);

            title.label.SetText(groups[groupIndex].contents[contentIndex].contentData.title);
        }
    }

    public override void EndContentChange()
    {
        base.EndContentChange();
    }

    public override void OnButtonClick(params object[] param)
    {
        base.OnButtonClick(param);

        // param[0] is expected to be the pointer event and param[1] the clicked button; either
        // cast gives null on another type.
        PointerEventData eventData = param[0] as PointerEventData;
        GUIHierarchyButton button = param[1] as GUIHierarchyButton;
        
        if(button == buttonLeft)
        {
            StepLeft();
        }

        if(button == buttonRight)
        {
            StepRight();
        }
    }

    public virtual void StepLeft()
    {
        // Steps go through windowImages from its own imageIndex. Ends are not checked here; Update
        // hides the button at either end instead.
        windowImages.SetImageIndex(windowImages.imageIndex - 1);
    }

    public virtual void StepRight()
    {
        windowImages.SetImageIndex(windowImages.imageIndex + 1);
    }

    public virtual void UpdateLabels()
    {
        // The counter is 1-based: contentIndex 1 in a group of 5 reads "2 / 5".
        if(groupIndex < groups.Length && contentIndex < groups[groupIndex].contents.Length)
        {
            if(centerLabel != null && centerLabel.label != null)
                centerLabel.label.SetText((contentIndex+1)+" / "+groups[groupIndex].contents.Length);

            // A custom caption on either button hides the counter and leaves only the buttons.
            if(buttonLeftText != originalButtonLeftText || buttonRightText != originalButtonRightText)
                centerLabel.visibility = 0;
            else 
                centerLabel.visibility = 1;

            // The title follows the image at contentIndex and is passed true as its second
            // argument.
            SetTitle(groups[groupIndex].contents[contentIndex].contentData.title, true);
        }

        UpdateButtonWrapper();
    }


    public virtual void UpdateButtonWrapper()
    {
        // The bar is shown only for groups with more than one image. The activeSelf checks call
        // SetActive only when the state really changes.
        if(groupIndex < groups.Length)
        {
            if(groups[groupIndex].contents.Length <= 1 && buttonWrapper.gameObject.activeSelf) 
                buttonWrapper.SetActive(false);

            if(groups[groupIndex].contents.Length > 1 && !buttonWrapper.gameObject.activeSelf) 
                buttonWrapper.SetActive(true);
        }
    }
}
