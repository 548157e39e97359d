/*
 * Serializable set of layout sizing values (minimum, preferred and flexible width and height) plus
 * two flags; a new instance starts with all six sizes at -1 and both flags false.
 */
using UnityEngine;

[System.Serializable]
public class GUIHierarchyElementLayoutElementSettings {

    public bool ignoreLayout;
    public float minWidth;
    public float minHeight;
    public float preferredWidth;
    public float preferredHeight;
    public float flexibleWidth;
    public float flexibleHeight;
    public bool forcePixelValue;

    public GUIHierarchyElementLayoutElementSettings()
    {
        minWidth = -1;
        minHeight = -1;
        preferredWidth = -1;
        preferredHeight = -1;
        flexibleWidth = -1;
        flexibleHeight = -1;
        // Both flags are false by default, so a new instance does not ignore layout or force pixel
        // values.
        ignoreLayout = false;
        minWidth = -1;
        minHeight = -1;
        preferredWidth = -1;
        preferredHeight = -1;
        flexibleWidth = -1;
        flexibleHeight = -1;
        forcePixelValue = false;
    }
}
