/*
 * Turns one setting into a clickable toggle row whose active look follows the setting's state and
 * whose clicks raise a setting-click event naming its group and setting. For settings whose id
 * contains "Languages_", InitializeHierarchy adds a padded flag image chosen from the text after
 * that tag. It then fixes the left-to-right child order as icon, flag, label and refreshes the
 * layout. Initialize registers the flag parts with the hierarchy only when both exist. The two
 * struct fields are filled by the group that creates the button, before its setup runs.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class GUIHierarchySettingsPageButton : GUIHierarchyButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public GUIHierarchyElement flagIconPadding;
    public GUIHierarchyImage flagIcon;
    public SettingsGroupStruct settingsGroupStruct;
    public SettingStruct settingStruct;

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
        // Polled every frame, so a state changed elsewhere shows on the button without an explicit
        // refresh; skipped until a setting is assigned.
        if (RuntimeServices.EqualityOperator(this.settingStruct, null) == false)
        {
            this.SetActiveState(this.settingStruct.state);
        }
    }

    public override bool InitializationRequirementsMet()
    {
        // True only before the first initialization, so ReadyToInitialize lets setup run once.
        return this.initialized == false;
    }

    public override bool ReadyToInitialize()
    {
        // The requirement check only runs when initialization is allowed at all.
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
        // Both must exist; a flag icon without its padding parent is not registered.
        if (this.flagIconPadding && this.flagIcon)
        {
            this.AddHierarchyElement(this.flagIconPadding);
            this.AddHierarchyElement(this.flagIcon);
            this.AddHierarchyGraphic(this.flagIcon);
        }
    }

    public override void InitializeHierarchy()
    {
        base.InitializeHierarchy();
        var flagIconTag = "Languages_";
        // The first match anywhere in the id counts; settings without the tag return -1 and get no
        // flag.
        var flagIconIndex = settingStruct.id.IndexOf(flagIconTag);
        if (flagIconIndex > -1)
        {
            // Example: id "Languages_EN" gives cLocale "EN" and icon id "Icon flag_en".
            var cPos = flagIconIndex + flagIconTag.Length;
            var cLocale = settingStruct.id.Substring(cPos);
            var pLocaleIconID = "Icon flag_" + cLocale.ToLower();
            // Existing objects are reused; only missing ones are created.
            if (!this.flagIconPadding) this.flagIconPadding = this.manager.CreateGUIHierarchyElement("flagIconPadding", this.gameObject.transform);
            this.flagIconPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
            // 2 on the left, 8 on the right, no vertical padding.
            this.flagIconPadding.layoutGroupSettings.padding = new RectOffset(2, 8, 0, 0);
            this.flagIconPadding.layoutGroupSettings.paddingMirror = true;
            this.flagIconPadding.SetHorizontalLayoutGroup(this.flagIconPadding.layoutGroupSettings);
            // The fitter sizes the padding wrapper to its flag; the field now refers to this
            // wrapper's fitter.
            this.contentSizeFitter = (ContentSizeFitter) this.flagIconPadding.gameObject.AddComponent(typeof(ContentSizeFitter));
            this.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            this.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            if (!this.flagIcon) this.flagIcon = this.manager.CreateGUIHierarchyImage("flagIcon", this.flagIconPadding.transform, pLocaleIconID);
            // The flag is held at 25 by 25, minimum and preferred alike.
            this.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
            this.layoutElementSettings.minWidth = 25;
            this.layoutElementSettings.minHeight = 25;
            this.layoutElementSettings.preferredWidth = 25;
            this.layoutElementSettings.preferredHeight = 25;
            this.flagIcon.SetLayoutElement(this.layoutElementSettings);
        }

        // The order is built by concatenation: at most one of iconVisualBorder, iconPadding or
        // icon, checked in that preference, then the flag wrapper or bare flag, then the label; a
        // language row with padding gives [iconPadding, flagIconPadding, label].
        var buttonOrder = new GUIHierarchyElementRectTransformOrder();
        buttonOrder.elements = new GUIHierarchyElement[] {};
        if (this.iconVisualBorder) buttonOrder.elements = (GUIHierarchyElement[]) RuntimeServices.AddArrays(typeof(GUIHierarchyElement), buttonOrder.elements, new GUIHierarchyElement[] {this.iconVisualBorder});
        else if (this.iconPadding) buttonOrder.elements = (GUIHierarchyElement[]) RuntimeServices.AddArrays(typeof(GUIHierarchyElement), buttonOrder.elements, new GUIHierarchyElement[] {this.iconPadding});
        else if (this.icon) buttonOrder.elements = (GUIHierarchyElement[]) RuntimeServices.AddArrays(typeof(GUIHierarchyElement), buttonOrder.elements, new GUIHierarchyElement[] {this.icon});
        if (this.flagIconPadding) buttonOrder.elements = (GUIHierarchyElement[]) RuntimeServices.AddArrays(typeof(GUIHierarchyElement), buttonOrder.elements, new GUIHierarchyElement[] {this.flagIconPadding});
        else if (this.flagIcon) buttonOrder.elements = (GUIHierarchyElement[]) RuntimeServices.AddArrays(typeof(GUIHierarchyElement), buttonOrder.elements, new GUIHierarchyElement[] {this.flagIcon});
        buttonOrder.elements = (GUIHierarchyElement[]) RuntimeServices.AddArrays(typeof(GUIHierarchyElement), buttonOrder.elements, new GUIHierarchyElement[] {this.label});
        this.AddRectTransformOrder(buttonOrder);
        this.UpdateAutoLayout();
    }

    public override void UpdateSprite()
    {
        base.UpdateSprite();
    }

    public override void SetManager()
    {
        base.SetManager();
    }

    public override void SetupAutoLayout()
    {
        base.SetupAutoLayout();
    }

    public override void BeforeUpdateAutoLayout()
    {
        base.BeforeUpdateAutoLayout();
    }

    public override void UpdateAutoLayout()
    {
        // Runs the pre-layout hook before the base refresh.
        this.BeforeUpdateAutoLayout();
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

    public override void OnClick()
    {
        base.OnClick();
        k.events.DoSettingClick(this.settingsGroupStruct, this.settingStruct);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // Non-left clicks are logged but still fall through to the event below.
        if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
        {
            UnityEngine.Debug.Log(this.gameObject.name + " OnClick - " + eventData.button);
        }

        // Without both structs there is no setting to report, so no event is sent; nor for a
        // setting that its minVersion disabled.
        if (settingsGroupStruct != null && settingStruct != null && settingStruct.enabled)
        {
            k.events.DoSettingClick(settingsGroupStruct, settingStruct);
        }
    }

    public GUIHierarchySettingsPageButton()
    {
    }
}
