/*
 * Binds a slider to one numeric setting. The slider's 0 to 1 position maps linearly onto the
 * setting's sliderMin to sliderMax range. The chosen value is written back to the setting and
 * announced with a setting-change event. UpdateTransformedValue and UpdateNormalizedValue convert
 * in each direction, and both do nothing until a setting and a slider exist.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchySettingsPageSlider : GUIHierarchySlider
{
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
    }

    public override void UpdateSlider(float normalizedValue)
    {
        // After the slider moves, sliderValue is reset to the setting's stored value rather than
        // the new position.
        this.SetSliderValue(normalizedValue);
        this.sliderValue = this.settingStruct.sliderValue;
    }

    public override void UpdateSettings(float _transformedValue)
    {
        // Stores transformedValue in the setting and mirrors it locally before the event reports
        // the stored value.
        this.settingStruct.sliderValue = this.transformedValue;
        this.sliderValue = this.transformedValue;
        k.events.DoSettingChange(this.settingsGroupStruct, this.settingStruct, this.settingStruct.sliderValue);
    }

    public override void UpdateTransformedValue()
    {
        // Example: min 0, max 2 and a slider position of 0.25 give 0.5.
        if (!RuntimeServices.EqualityOperator(settingStruct, null) && this.slider != null) this.transformedValue = this.settingStruct.sliderMin + (this.settingStruct.sliderMax - this.settingStruct.sliderMin) * this.GetSliderValue();
    }

    public override void UpdateNormalizedValue()
    {
        // The inverse mapping: a value of 0.5 on a 0 to 2 range gives 0.25.
        if (!RuntimeServices.EqualityOperator(settingStruct, null) && this.slider != null) this.normalizedValue = (this.settingStruct.sliderValue - this.settingStruct.sliderMin) / (this.settingStruct.sliderMax - this.settingStruct.sliderMin);
    }

    public override float GetSettingsValue()
    {
        // Returns 0 when there is no setting or no slider.
        return RuntimeServices.EqualityOperator(settingStruct, null) || this.slider == null ? 0 : this.settingStruct.sliderValue;
    }

    public override bool InitializationRequirementsMet()
    {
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
        // Seeds the displayed value from the setting when one is assigned.
        if (settingStruct != null) this.sliderValue = this.settingStruct.sliderValue;
    }

    public override void InitializeHierarchy()
    {
        base.InitializeHierarchy();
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

    public override void OnMove()
    {
        UnityEngine.Debug.Log("OnMove");
    }

    public GUIHierarchySettingsPageSlider()
    {
    }
}
