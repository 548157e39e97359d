/*
 * A button subclass that carries an icon id, an order number, a visibility flag that starts as
 * true, and a stored layout default. Its own OnClick is empty. OnPointerClick logs any click that
 * is not a left-button click and still hands every click to the base button. The other overrides
 * only forward to the base.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[Serializable]
public class GUIHierarchyIcon : GUIHierarchyButton {

    public string iconId;
    public int iconOrder;
    public bool visible;
    protected GUIHierarchyLayoutDefault layoutDefault;

    /// <summary>
    /// New icons start visible.
    /// </summary>
    public GUIHierarchyIcon (){ this.visible = true; }

    public override void Awake (){
        base.Awake();
    }

    public override void Start (){
        base.Start();
    }

    public override void Update (){
        base.Update();
    }

    public override void UpdateSprite (){
        base.UpdateSprite();
    }

    public override void SetManager (){
        base.SetManager();
    }

    /// <summary>
    /// Only stores the reference; nothing here reads it.
    /// </summary>
    public virtual void SetLayoutDefault (GUIHierarchyLayoutDefault layoutDefault){ this.layoutDefault = layoutDefault; }

    public override void SetupAutoLayout (){
        base.SetupAutoLayout();
    }

    public override void UpdateAutoLayout (){
        base.UpdateAutoLayout();
    }

    public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType){
        base.ForceUpdateAutoLayout(changeType);
    }

    public override void UpdateLayoutOrientation (){
        base.UpdateLayoutOrientation();
    }

    /// <summary>
    /// Replaces the base click action with an empty one.
    /// </summary>
    public override void OnClick (){
    }

    public override void OnPointerClick (PointerEventData eventData){
        // Only non-left clicks are logged, with the object name and the button. Left clicks and
        // null events reach the base without a log entry.
        if (((eventData != null) && (eventData.button != PointerEventData.InputButton.Left))){ UnityEngine.Debug.Log(this.gameObject.name + " OnClick - " + eventData.button); }
        base.OnPointerClick(eventData);
    }
}
