/*
 * Holds a table column's id, its width and the cells it contains. It can be copied, and its id and
 * width can be exchanged with a draft object.
 */
using System;

[Serializable]
public class GUIHierarchyTableColumnWidthStruct
{	
	public string columnId;
	public int width;
	
	public GUIHierarchyTableCell[] cells = new GUIHierarchyTableCell[0];
	
	public GUIHierarchyTableColumnWidthStruct()
	{
	
	}
	
	public GUIHierarchyTableColumnWidthStruct(GUIHierarchyTableColumnWidthStruct @struct)
	{
		columnId = @struct.columnId;
		width = @struct.width;
		cells = new GUIHierarchyTableCell[0];
		// The new array holds the same cell objects as the source; the cells themselves are not
		// cloned.
		for(int a = 0; a < @struct.cells.Length; a++)
		{
			cells = (GUIHierarchyTableCell[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUIHierarchyTableCell), cells, new GUIHierarchyTableCell[]{@struct.cells[a]});
		}		
	}
	
	/// <summary>
	/// Only the id and width move between this object and a draft; cells are left untouched both
	/// ways.
	/// </summary>
	public virtual void UseDraft(GUIHierarchyTableColumnWidthDraftStruct draft)
	{
		columnId = draft.columnId;
		width = draft.width;
	}
	
	public virtual GUIHierarchyTableColumnWidthDraftStruct GetDraft()
	{
		GUIHierarchyTableColumnWidthDraftStruct result = new GUIHierarchyTableColumnWidthDraftStruct();
		
		result.columnId = columnId;
		result.width = width;

		return result;
	}
}
