/*
 * Button for event menus that hands pointer click, enter and exit events to a
 * GUIHierarchyLayoutDefault set through SetLayoutDefault; without one, those events are dropped.
 */
using UnityEngine;
using UnityEngine.Events;
using LitJson;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class GUIHierarchyEventGUIButton : GUIHierarchyButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    protected GUIHierarchyLayoutDefault layoutDefault;
    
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
        UpdateVisibilityChange();
    }
    
    /// <summary>
    /// Resets visibility to 1 on every Update.
    /// </summary>
    public virtual void UpdateVisibilityChange()
    {
        visibility = 1;
    }
    
    public override bool InitializationRequirementsMet()
    {
        return !initialized;
    }
    
    /// <summary>
    /// Ready only when initialization is allowed and the button is not yet initialized.
    /// </summary>
    public override bool ReadyToInitialize()
    {
        bool result = InitializationAllowed();
        if (result == true)
        {
            result = InitializationRequirementsMet();
        }
        return result;
    }
    
    public override void Initialize()
    {
        base.Initialize();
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
    
    public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault)
    {
        layoutDefault = _layoutDefault;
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
        // BeforeUpdateAutoLayout runs ahead of the base layout update on every call.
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
    
    public override void OnClick()
    {
        base.OnClick();
    }
    
    public override void OnPointerClick(PointerEventData eventData)
    {
        // Non-left clicks are logged with the object name and the button, but they are still
        // forwarded below just like left clicks.
        if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
        {
            Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, " OnClick - "), eventData.button));
        }
        if (layoutDefault != null)
        {
            layoutDefault.RegisterPointerClick(this, eventData);
        }
    }
    
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (layoutDefault != null)
        {
            layoutDefault.RegisterPointerEnter(this, eventData);
        }
    }
    
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (layoutDefault != null)
        {
            layoutDefault.RegisterPointerExit(this, eventData);
        }
    }
}
