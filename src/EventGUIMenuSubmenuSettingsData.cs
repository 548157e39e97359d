/*
 * Submenu flags; preservedStates collapses sibling submenus when an item is clicked.
 */
using UnityEngine;

[System.Serializable]
public class EventGUIMenuSubmenuSettingsData{

    public		bool preservedStates;
    public		bool deselectableStates;
    public		bool closeOnAction;
}
