/*
 * Drives a toolbar button from its ToolButtonStruct each frame. Update mirrors the struct's state
 * and visibility onto the button and, when a slider is attached, keeps the slider and the struct's
 * sliderValue in step in both directions. Update compares three numbers: the slider's cached
 * sliderValue, the transformedValue mapped from the slider's 0..1 position into
 * sliderMin..sliderMax, and the struct's value from GetSettingsValue. A drag is written to the
 * struct and reported through DoToolButtonChange, while an outside change to the struct moves the
 * slider. SetPageControl hands the button to one of four layout pages, chosen by its id.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;
using Debug = UnityEngine.Debug;

[Serializable]
public class GUIHierarchyToolButton : GUIHierarchyIcon
{

/// <summary>
/// Source of the id, state, visibility and slider range and value; each step in Update that reads
/// it checks it for null first.
/// </summary>
public ToolButtonStruct toolButtonStruct;
public GUIHierarchySlider slider;
/// <summary>
/// While this is false, Update calls SetPageControl every frame; here only an id outside the four
/// page ids sets it.
/// </summary>
protected bool pageControlSet;
protected GUIHierarchyToolBar toolBar;
public GUIHierarchyToolButton()
{
}

public override void Awake()
{
    base.Awake();
}

public override void Start()
{
    base.Start();
}

public virtual void SetPageControl()
{
    if (!RuntimeServices.EqualityOperator(toolButtonStruct, null))
    {
        var buttonId = toolButtonStruct.id;
        if (buttonId == "Settings")
        {
            this.layoutDefault.settingsPage.SetControl(this);
        }
        else if (buttonId == "Help")
        {
            this.layoutDefault.helpPage.SetControl(this);
        }
        else if (buttonId == "Related")
        {
            this.layoutDefault.relatedPage.SetControl(this);
        }
        else if (buttonId == "Info")
        {
            this.layoutDefault.infoPage.SetControl(this);
        }
        else
        {
            this.pageControlSet = true;
        }
    }
}

public override void Update()
{
    base.Update();
    if (!this.pageControlSet)
    {
        this.SetPageControl();
    }
    if (toolButtonStruct != null)
    {
        this.SetActiveState(toolButtonStruct.GetState());
    }
    if (!RuntimeServices.EqualityOperator(toolButtonStruct, null) && this.slider != null && this.slider.slider != null)
    {
        // Both derived values are refreshed first, because the comparisons below read them from
        // the slider.
        this.UpdateTransformedValue();
        this.UpdateNormalizedValue();
        // Example with sliderMin 0 and sliderMax 10: the user drags to 0.3, so transformedValue is
        // 3 while the cache and the struct both hold 5, and this branch writes 3 to the struct. If
        // the struct instead changes to 8 with the slider untouched, the next branch moves the
        // slider to 0.8. When all three values agree, nothing runs.
        if (this.slider.sliderValue != this.slider.transformedValue && this.slider.sliderValue == this.GetSettingsValue())
        {
            this.UpdateSettings(this.slider.transformedValue);
        }
        else if (this.slider.sliderValue == this.slider.transformedValue && this.slider.sliderValue != this.GetSettingsValue())
        {
            this.UpdateSlider(this.slider.normalizedValue);
        }
        else if (this.slider.sliderValue != this.slider.transformedValue && this.slider.sliderValue != this.GetSettingsValue())
        {
            Debug.Log(" =!= ");
            // When the drag and the struct both differ from the cached value, the struct wins and
            // the drag is overwritten.
            this.UpdateSlider(this.slider.normalizedValue);
        }
    }
    // This also checks toolButtonStruct for null, like the steps above. SetActive runs
    // only when the combined flag changes, not every frame.
    if (toolButtonStruct != null && this.visible != (toolButtonStruct.visible && toolButtonStruct.enabled))
    {
        this.visible = toolButtonStruct.visible && toolButtonStruct.enabled;
        this.gameObject.SetActive(this.visible);
    }
}

public virtual void UpdateSlider(float normalizedValue)
{
    if (!RuntimeServices.EqualityOperator(toolButtonStruct, null) && this.slider != null && this.slider.slider != null)
    {
        this.slider.SetSliderValue(normalizedValue);
        // Resetting the cache to the struct's value means transformedValue, recomputed next frame
        // from the new position, matches the cache, so the move is not read back as a drag.
        this.slider.sliderValue = toolButtonStruct.sliderValue;
    }
}

public virtual void UpdateSettings(float transformedValue)
{
    if (!RuntimeServices.EqualityOperator(toolButtonStruct, null) && this.slider != null && this.slider.slider != null)
    {
        toolButtonStruct.sliderValue = transformedValue;
        this.slider.sliderValue = transformedValue;
        // The event fires only after both the struct and the cache hold the new value.
        k.events.DoToolButtonChange(toolButtonStruct, toolButtonStruct.sliderValue);
    }
}

public virtual void UpdateTransformedValue()
{
    if (!RuntimeServices.EqualityOperator(toolButtonStruct, null) && this.slider != null && this.slider.slider != null)
    {
        // Maps the 0..1 position linearly into the struct's range: min 20, max 60 and position
        // 0.25 give 20 + 40 × 0.25 = 30.
        this.slider.transformedValue = toolButtonStruct.sliderMin + (toolButtonStruct.sliderMax - toolButtonStruct.sliderMin) * this.slider.GetSliderValue();
    }
}

public virtual void UpdateNormalizedValue()
{
    if (!RuntimeServices.EqualityOperator(toolButtonStruct, null) && this.slider != null && this.slider.slider != null)
    {
        // This is the inverse of the mapping above: 30 in 20..60 gives (30 − 20) / 40 = 0.25. It
        // requires sliderMax to differ from sliderMin.
        this.slider.normalizedValue = (toolButtonStruct.sliderValue - toolButtonStruct.sliderMin) / (toolButtonStruct.sliderMax - toolButtonStruct.sliderMin);
    }
}

public virtual float GetSettingsValue()
{
    return !RuntimeServices.EqualityOperator(toolButtonStruct, null) ? toolButtonStruct.sliderValue : 0;
}

public override void Initialize()
{
    base.Initialize();
    if (this.slider)
    {
        this.AddHierarchyElement(this.slider);
        if (this.iconVisualBorder)
        {
            GUIHierarchyElementRectTransformOrder order = new GUIHierarchyElementRectTransformOrder();
            order.AddElement(this.iconVisualBorder);
            order.AddElement(this.slider);
            this.AddRectTransformOrder(order);
        }
    }
}

public override void InitializeHierarchy()
{
    base.InitializeHierarchy();
    if (this.icon)
    {
        GUIHierarchyElementLayoutElementSettings layoutSettings = new GUIHierarchyElementLayoutElementSettings();
        layoutSettings.preferredWidth = this.icon.imageData.GetWidth();
        layoutSettings.preferredHeight = this.icon.imageData.GetHeight();
        this.icon.SetLayoutElement(layoutSettings);
    }
}

public override void UpdateSprite()
{
    base.UpdateSprite();
}

public override void SetManager()
{
    base.SetManager();
}

public virtual void SetToolBar(GUIHierarchyToolBar _toolBar)
{
    this.toolBar = _toolBar;
}

public override void SetupAutoLayout()
{
    base.SetupAutoLayout();
}

public override void BeforeUpdateAutoLayout()
{
}

public override void UpdateAutoLayout()
{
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
    kService.events.DoToolButtonClick(toolButtonStruct);
}

public override void OnPointerClick(PointerEventData eventData)
{
    base.OnPointerClick(eventData);
    kService.events.DoToolButtonClick(toolButtonStruct);
    if (this.slider)
    {
        // A pointer click raises the click event, then snaps the slider to the struct's stored
        // value, normalized as in UpdateNormalizedValue, and resyncs the cache.
        this.slider.SetSliderValue((toolButtonStruct.sliderValue - toolButtonStruct.sliderMin) / (toolButtonStruct.sliderMax - toolButtonStruct.sliderMin));
        this.slider.sliderValue = toolButtonStruct.sliderValue;
    }
}
}
