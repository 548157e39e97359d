/*
 * Holds inspector flags and a draft reference for editing a table cell.
 */
using System;

[Serializable]
public class GUIHierarchyTableCellEditStruct {
    public bool setupLabel;
    public bool addSubRow;
    public bool removeSubRow;
    public int removeSubRowIndex;
    public GUIHierarchyTableElementDraft draft;
}
