/*
 * Flags and an optional draft describing a pending table edit.
 */
using System;

[Serializable]
public class GUIHierarchyTableEditStruct
{
	public bool setNode;
	public bool addRow;
	
	public GUIHierarchyTableElementDraft draft;
	
	public bool createDraft;
	
	public bool useDraft;
}
