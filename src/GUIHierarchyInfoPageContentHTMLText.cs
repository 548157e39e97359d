/*
 * Paragraph block: a label nested inside a padding button that stays hidden until the block is
 * selected. SetSelection shows the button and whitens the text, and deselection hides the button
 * and restores the font color. Destroy removes both objects.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIHierarchyInfoPageContentHTMLText : GUIHierarchyInfoPageContentBase
{
    public string text;
    public HTMLTextType type;
    public HTMLText htmlBlock;
    public GUIHierarchyButton labelPadding;
    public GUIHierarchyLabel labelReference;

    public GUIHierarchyInfoPageContentHTMLText ()
    {
        text = string.Empty;
        type = HTMLTextType.Paragraph;
    }

    public override void Awake ()
    {
    }

    public override void Start ()
    {
    }

    public override void Update ()
    {
    }

    public override GUIHierarchyElement[] GetElements ()
    {
        // Only the label is exposed for registration; the padding button is left out.
        return new GUIHierarchyLabel[]{ labelReference };
    }

    public override void SetSelection (bool _selected)
    {
        base.SetSelection (_selected);

        if (labelPadding != null && labelReference != null) {
            // When selected, the button takes the label's current visibility (for example, 0.5
            // gives 0.5). Otherwise it is hidden with 0.
            labelPadding.visibility = _selected ? 1f * labelReference.visibility : 0;

            if (_selected) {
                labelReference.text.color = Color.white;
            } else {
                // Deselection restores the color set in the label's font data.
                labelReference.text.color = labelReference.fontData.color;
            }
        }
    }

    public override void Destroy ()
    {
        base.Destroy ();

        if (labelPadding != null)
            Destroy (labelPadding.gameObject);

        if (labelReference != null)
            Destroy (labelReference.gameObject);

        base.Destroy ();
    }
}
