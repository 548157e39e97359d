/*
 * Builds one settings group panel: a vertical stack holding a wrapper that contains a title gap,
 * one toggle button or slider per setting, and a closing separator line. InitializeHierarchy
 * creates these parts from settingsGroupStruct, picking a control per setting type and filling the
 * buttons and sliders arrays. Initialize registers every part with the hierarchy and subscribes
 * the group to skin-size changes. OnSkinSizeChange recomputes the separator's height from the skin
 * size. Each created control gets this group's struct and its own setting struct so its events can
 * name both.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchySettingsPageGroup : GUIHierarchyElement
{
    public GUIHierarchyLabel title;
    public GUIHierarchyElement settingsWrapper;
    public GUIHierarchyElement titleSeparator;
    public GUIHierarchyElement endSeparatorPadding;
    public GUIHierarchyImage endSeparator;
    public GUIHierarchySettingsPageButton[] buttons;
    public GUIHierarchySettingsPageSlider[] sliders;
    public SettingsGroupStruct settingsGroupStruct;

    public GUIHierarchySettingsPageGroup()
    {
        // Start empty so AddArrays and the loops in Initialize work before any control is added.
        this.buttons = new GUIHierarchySettingsPageButton[] {};
        this.sliders = new GUIHierarchySettingsPageSlider[] {};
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
    }

    public override bool InitializationRequirementsMet()
    {
        // True only while the group has not yet been initialized.
        return this.initialized == false;
    }

    public override bool ReadyToInitialize()
    {
        var result = this.InitializationAllowed();
        if (result)
        {
            result = this.InitializationRequirementsMet();
        }

        return result;
    }

    public override void Initialize()
    {
        base.Initialize();
        // Registration order: the fixed parts, then every slider, then every button.
        this.AddHierarchyElement(this.title);
        this.AddHierarchyElement(this.settingsWrapper);
        this.AddHierarchyElement(this.titleSeparator);
        this.AddHierarchyElement(this.endSeparatorPadding);
        this.AddHierarchyElement(this.endSeparator);
        var i = 0;
        for (; i < this.sliders.Length; i++) this.AddHierarchyElement(this.sliders[i]);
        i = 0;
        for (; i < this.buttons.Length; i++) this.AddHierarchyElement(this.buttons[i]);
        // Registered for later skin-size changes, then applied once with the current desired size.
        this.manager.SetSkinSizeChangeCallbackObject(this);
        this.OnSkinSizeChange(this.manager.desiredSkinSize);
    }

    public override void InitializeHierarchy()
    {
        base.InitializeHierarchy();
        // A new settings object is made before each use, so later edits never touch one already
        // passed on.
        this.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        this.layoutGroupSettings.childForceExpandWidth = true;
        this.SetVerticalLayoutGroup(this.layoutGroupSettings);
        this.contentSizeFitter = (ContentSizeFitter) this.gameObject.AddComponent(typeof(ContentSizeFitter));
        this.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        // The wrapper holds every row; the group stacks it vertically and fits to its preferred
        // height.
        if (!this.settingsWrapper) this.settingsWrapper = this.manager.CreateGUIHierarchyElement("settingsWrapper", this.transform);
        this.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        this.layoutGroupSettings.childForceExpandWidth = true;
        this.settingsWrapper.SetVerticalLayoutGroup(this.layoutGroupSettings);
        // Anchored middle-centre with a zero offset.
        this.settingsWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
        this.contentSizeFitter = (ContentSizeFitter) this.settingsWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
        this.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        // An empty gap 5 units high ahead of the first setting row.
        if (!this.titleSeparator) this.titleSeparator = this.manager.CreateGUIHierarchyElement("titleSeparator", this.settingsWrapper.rectTransform);
        this.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        this.layoutElementSettings.preferredHeight = 5;
        this.titleSeparator.SetLayoutElement(this.layoutElementSettings);
        var i = 0;
        // Settings are walked in order; Toggle makes a button, Slider makes a slider, any other
        // type adds nothing. Each child is named "setting_" plus the setting id and appended to
        // its array.
        for (; i < this.settingsGroupStruct.settings.Length; i++)
        {
            if (this.settingsGroupStruct.settings[i].type == SettingType.Toggle)
                this.buttons = (GUIHierarchySettingsPageButton[]) RuntimeServices.AddArrays(typeof(GUIHierarchySettingsPageButton), this.buttons, new GUIHierarchySettingsPageButton[] {this.CreateSettingButton(this.settingsGroupStruct.settings[i], "setting_" + this.settingsGroupStruct.settings[i].id, this.settingsWrapper.rectTransform)});
            if (this.settingsGroupStruct.settings[i].type == SettingType.Slider)
                this.sliders = (GUIHierarchySettingsPageSlider[]) RuntimeServices.AddArrays(typeof(GUIHierarchySettingsPageSlider), this.sliders, new GUIHierarchySettingsPageSlider[] {this.CreateSettingSlider(this.settingsGroupStruct.settings[i], "setting_" + this.settingsGroupStruct.settings[i].id, this.settingsWrapper.rectTransform)});
        }

        if (!this.endSeparatorPadding) this.endSeparatorPadding = this.manager.CreateGUIHierarchyElement("endSeparatorPadding", this.settingsWrapper.rectTransform);
        this.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // RectOffset takes left, right, top, bottom: 0, 6, 6, 6.
        this.layoutGroupSettings.padding = new RectOffset(0, 6, 6, 6);
        this.layoutGroupSettings.paddingMirror = true;
        this.layoutGroupSettings.childForceExpandWidth = true;
        this.endSeparatorPadding.SetHorizontalLayoutGroup(this.layoutGroupSettings);
        if (!this.endSeparator) this.endSeparator = this.manager.CreateGUIHierarchyImage("endSeparator", this.endSeparatorPadding.rectTransform, "GUI Settings Group Separator");
        this.endSeparator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // Initial height; the OnSkinSizeChange call below replaces it.
        this.endSeparator.layoutElementSettings.preferredHeight = 1;
        this.endSeparator.SetLayoutElement(this.endSeparator.layoutElementSettings);
        // Uses kGlobals.skinSize here, while Initialize uses manager.desiredSkinSize.
        this.OnSkinSizeChange(kGlobals.skinSize);
    }

    public virtual GUIHierarchySettingsPageSlider CreateSettingSlider(SettingStruct settingStruct, string name, Transform parent)
    {
        // Creates a bare UI object under parent and attaches the slider component to it.
        var pSliderRT = this.manager.CreateUIElement(name, parent, null);
        var pSlider = (GUIHierarchySettingsPageSlider) pSliderRT.gameObject.AddComponent(typeof(GUIHierarchySettingsPageSlider));
        // 86 wide and as tall as the thumb image; the handle width comes from the same thumb.
        pSlider.size = new Vector2(86, this.manager.GetImageData("GUI Tool Bar Slider Thumb").GetHeight());
        pSlider.handleWidth = this.manager.GetImageData("GUI Tool Bar Slider Thumb").GetWidth();
        pSlider.settingsGroupStruct = this.settingsGroupStruct;
        pSlider.settingStruct = settingStruct;
        pSlider.SetManager(this.manager);
        var pSliderPaddingElement = pSlider.GetSliderPaddingElement();
        // When no padding element is returned, no padding is applied; otherwise 10 on the left and
        // 16 on the right.
        if (pSliderPaddingElement)
        {
            pSliderPaddingElement.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
            pSliderPaddingElement.layoutGroupSettings.padding = new RectOffset(10, 16, 0, 0);
            pSliderPaddingElement.layoutGroupSettings.paddingMirror = true;
            pSliderPaddingElement.layoutGroupSettings.childForceExpandWidth = true;
            pSliderPaddingElement.SetHorizontalLayoutGroup(pSliderPaddingElement.layoutGroupSettings);
        }

        return pSlider;
    }

    public virtual GUIHierarchySettingsPageButton CreateSettingButton(SettingStruct settingStruct, string name, Transform parent)
    {
        var pButtonRT = this.manager.CreateUIElement(name, parent, null);
        var pButton = (GUIHierarchySettingsPageButton) pButtonRT.gameObject.AddComponent(typeof(GUIHierarchySettingsPageButton));
        pButton.settingsGroupStruct = settingsGroupStruct;
        pButton.settingStruct = settingStruct;
        var iconT = "GUI Settings Toggle Icon";
        // The locale is the id with every "Languages_" removed, so "Languages_de" gives "de"; a
        // locale with narration gets the narrated suffix on its toggle icon name.
        if (settingStruct.id.IndexOf("Languages_") > -1)
        {
            var pLocale = settingStruct.id.Replace("Languages_", string.Empty);
            if (k.audioListener.HasNarration(pLocale)) iconT += " " + kConstants.SETTING_TOGGLE_IMAGE_NARRATED;
        }

        // The setup returns the button, which is reassigned before its label and icon are touched.
        pButton = (GUIHierarchySettingsPageButton) this.manager.SetupGUIHierarchyButton(pButton, string.Empty, iconT);
        pButton.label = this.manager.CreateGUIHierarchyLabel("label", pButton.rectTransform, "Settings Toggle Label");
        pButton.label.label = settingStruct.label;
        pButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // 14 on the left with children aligned middle-left; mirror flags are set for both.
        pButton.layoutGroupSettings.padding = new RectOffset(14, 0, 0, 0);
        pButton.layoutGroupSettings.paddingMirror = true;
        pButton.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
        pButton.layoutGroupSettings.childAlignmentMirror = true;
        pButton.SetHorizontalLayoutGroup(pButton.layoutGroupSettings);
        pButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // The row is at least 25 tall; its icon prefers 25 by 25.
        pButton.layoutElementSettings.minHeight = 25;
        pButton.SetLayoutElement(pButton.layoutElementSettings);
        pButton.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        pButton.icon.layoutElementSettings.preferredWidth = 25;
        pButton.icon.layoutElementSettings.preferredHeight = 25;
        pButton.icon.SetLayoutElement(pButton.icon.layoutElementSettings);
        return pButton;
    }

    public override void UpdateSprite()
    {
        base.UpdateSprite();
    }

    public override void SetManager(GUIHierarchyManager _manager)
    {
        // Stores the manager before the base setup runs through the parameterless overload.
        this.manager = _manager;
        this.SetManager();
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

    public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
    {
        base.ForceUpdateAutoLayout(changeType);
    }

    public override void UpdateLayoutOrientation()
    {
        base.UpdateLayoutOrientation();
    }

    public override void OnSkinSizeChange(float skinSize)
    {
        // Skipped while no separator exists.
        if (this.endSeparator != null)
        {
            var svalue = Mathf.Floor(skinSize);
            // Example: skinSize 2.5 gives floor 2 and height 0.8, and 0.8 times 2.5 is 2; skinSize
            // 2 gives 1, and any skinSize below 1 gives 0.
            this.endSeparator.layoutElementSettings.preferredHeight = svalue / skinSize;
            this.endSeparator.layoutElementSettings.forcePixelValue = true;
            this.endSeparator.SetLayoutElement(this.endSeparator.layoutElementSettings);
        }
    }
}
