using UnityEngine;

/// <summary>
/// Holds left-to-right layout values and derives the right-to-left padding and alignment from them
/// on request.
/// </summary>
[System.Serializable]
public class GUIHierarchyElementLayoutGroupSettings {

    public float spacing; //Horizontal or vertical spacing between children.
    public RectOffset padding; //The padding to add around the child layout elements.
    public bool paddingMirror; //Left Padding of Layout becomes Right.
    public RectOffset fixPadding; //Overwrite right and left Padding direction.
    public TextAnchor childAlignment; //The alignment to use for the child layout elements if they don't fill out the whole space available for the layout group.
    public bool childAlignmentMirror; //TextAnchor childAlignment direction.
    public bool childForceExpandWidth; //Should the layout group allocate width for each child?
    public bool childForceExpandHeight; //Should the layout group allocate height for each child?
    public bool testMode = false; //Manuel sets the size elements so the elements can be checked.

    private RectOffset paddingRTL; //Internal Use Only
    private TextAnchor childAlignmentRTL; //Internal Use Only

    public GUIHierarchyElementLayoutGroupSettings()
    {
        spacing = 0;
        paddingMirror = true;
        childAlignment = TextAnchor.UpperLeft;
        childAlignmentMirror = false;
        childAlignmentRTL = TextAnchor.UpperLeft;
        childForceExpandWidth = false;
        childForceExpandHeight = false;
    }

    /// <summary>
    /// An explicit right-to-left padding turns off mirroring, so GetPaddingRTL keeps this value
    /// instead of flipping padding.
    /// </summary>
    public virtual void SetPaddingRTL(RectOffset _paddingRTL)
    {
        paddingRTL = _paddingRTL;
        paddingMirror = false;
    }

    /// <summary>
    /// Without padding, the stored right-to-left value (or an all-zero one) is returned unchanged.
    /// </summary>
    public virtual RectOffset GetPaddingRTL()
    {
        if (paddingRTL == null)
            paddingRTL = new RectOffset(0, 0, 0, 0);

        if (padding != null)
        {
            // An all-zero right-to-left padding counts as unset and is replaced, even with
            // mirroring off.
            if ((paddingRTL.left == 0 && paddingRTL.right == 0 && paddingRTL.top == 0 && paddingRTL.bottom == 0) || paddingMirror)
            {
                if (paddingMirror)
                {
                    // Swaps left and right and keeps top and bottom, e.g. (10, 4, 2, 2) becomes
                    // (4, 10, 2, 2).
                    paddingRTL = new RectOffset(padding.right, padding.left, padding.top, padding.bottom);
                }
                else
                {
                    // Shares the same RectOffset object, so later edits to padding also show in
                    // the right-to-left value.
                    paddingRTL = padding;
                }
            }
        }

        return paddingRTL;
    }

    public virtual void SetChildAlignmentRTL(TextAnchor _childAlignmentRTL)
    {
        childAlignmentRTL = _childAlignmentRTL;
        childAlignmentMirror = false;
    }

    public virtual TextAnchor GetChildAlignmentRTL(GUIHierarchyElement hierarchyElement)
    {
        // UpperLeft is enum value 0, so an explicit UpperLeft is treated as unset and replaced by
        // childAlignment.
        if (childAlignmentRTL == 0 || childAlignmentMirror)
        {
            if (childAlignmentMirror)
            {
                childAlignmentRTL = hierarchyElement.MirrorTextAnchor(childAlignment);
            }
            else
            {
                childAlignmentRTL = childAlignment;
            }
        }

        return childAlignmentRTL;
    }

}
