/*
 * Base component for one info page block: it holds its position, a selection flag, the manager and
 * a deprecated flag. Destroy only deactivates and flags the block, so the owning content destroys
 * its GameObject and removes it from its array in a later Update. Subclasses supply GetElements
 * and extend Destroy.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIHierarchyInfoPageContentBase : MonoBehaviour
{
    public int index;
    public bool selected;
    protected GUIHierarchyManager manager;
    protected bool deprecated;

    public GUIHierarchyInfoPageContentBase ()
    {
    }

    public virtual void Awake ()
    {
    }

    public virtual void Start ()
    {
    }

    public virtual void Update ()
    {
    }

    public virtual GUIHierarchyElement[] GetElements ()
    {
        return null;
    }

    public virtual bool IsDeprecated ()
    {
        return deprecated;
    }

    public virtual void SetManager (GUIHierarchyManager _manager)
    {
        manager = _manager;
    }

    public virtual void SetSelection(bool _selected)
    {
        selected = _selected;
    }

    public virtual void Destroy ()
    {
        gameObject.SetActive (false);
        enabled = false;
        // IsDeprecated reports this flag, which the owning content polls every frame.
        deprecated = true;
    }
}
