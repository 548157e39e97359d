/*
 * Defines two serializable info-page content blocks, a heading and an image caption, each pairing
 * text and an HTML block with a padding element and a label. The Awake, Start and Update overrides
 * do nothing. GetElements reports which elements the block exposes, and Destroy removes the owned
 * GameObjects before deferring to the base class.
 */
using UnityEngine;

using System;

[Serializable]
public class GUIHierarchyInfoPageContentHTMLHeading : GUIHierarchyInfoPageContentBase
{
    public GUIHierarchyInfoPageContentHTMLHeading()
    {
        // Text starts empty rather than null.
        this.text = string.Empty;
    }

    public string text;
    public GUIHierarchyElement labelPadding;
    public GUIHierarchyLabel labelReference;
    public int level;
    public HTMLHeading htmlBlock;

    public override void Awake()
    {
    }

    public override void Start()
    {
    }

    public override void Update()
    {
    }

    public override GUIHierarchyElement[] GetElements()
    {
        // Only the label is exposed; the padding element is left out here but is still destroyed
        // below.
        return new[] { (GUIHierarchyElement)labelReference };
    }

    public override void Destroy()
    {
        // Destroy GameObjects that this page owns.
        if (labelPadding != null)
        {
            // The null check keeps an unassigned padding from throwing when its gameObject is
            // read.
            GameObject.Destroy(labelPadding.gameObject);
        }
        if (labelReference != null)
        {
            GameObject.Destroy(labelReference.gameObject);
        }
        base.Destroy();
    }
}

[Serializable]
public class GUIHierarchyInfoPageContentHTMLImageCaption : GUIHierarchyInfoPageContentBase
{
    public GUIHierarchyInfoPageContentHTMLImageCaption()
    {
        this.text = string.Empty;
    }

    public string text;
    public GUIHierarchyButton labelPadding;
    public GUIHierarchyLabel labelReference;
    public HTMLText htmlBlock;

    public override void Awake()
    {
    }

    public override void Start()
    {
    }

    public override void Update()
    {
    }

    public override GUIHierarchyElement[] GetElements()
    {
        // Unlike the heading, the padding is exposed too, ahead of the label; an unassigned field
        // yields a null entry.
        return new[] { (GUIHierarchyElement)labelPadding, (GUIHierarchyElement)labelReference };
    }

    public override void Destroy()
    {
        // Destroy GameObjects that this page owns.
        if (labelReference != null)
        {
            GameObject.Destroy(labelReference.gameObject);
        }
        if (labelPadding != null)
        {
            GameObject.Destroy(labelPadding.gameObject);
        }
        // Base cleanup runs only after both owned objects are queued for destruction.
        base.Destroy();
    }
}
