/*
 * A window that passes language changes and table index selection on to a GUIHierarchyWindowTable
 * component. On Awake it registers itself with controlWindow when one is assigned.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class WindowTable : kWindow
{
	public kCustomWindow controlWindow;
	public GUIHierarchyTableManager guiHierarchyTableManager;
	
	protected GUIHierarchyWindowTable guiHierarchyWindowTable;
	
	public override void Awake()
	{
		base.Awake();
		
		if(controlWindow != null)
		{
			controlWindow.SetControlledWindow(this);
		}
	}
	public virtual void OnReady()
	{
	}
	
	/// <summary>
	/// Overridden to draw nothing.
	/// </summary>
	public override void OnGUI() {}
	public override void Update(){base.Update();}
	public override void OnDisable(){base.OnDisable();}
	public override void OnEnable(){base.OnEnable();}
	
	public override void OnLanguageChanged(object[] parameters)
	{
		if(guiHierarchyWindowTable != null)
			guiHierarchyWindowTable.OnLanguageChanged(parameters);
	}
	
	public virtual void OnSkinChanged(object[] parameters)
	{}
	
	public virtual void SetGUIHierarchyWindowTable(GUIHierarchyWindowTable _guiHierarchyWindow)
	{
		// The component is fetched from the passed object's GameObject and is null if that object
		// has none; the forwarding methods then do nothing.
		guiHierarchyWindowTable = (GUIHierarchyWindowTable)_guiHierarchyWindow.gameObject.GetComponent(typeof(GUIHierarchyWindowTable));
	}
	
	public override Type GetGUIHierarchyWindowType()
	{
		return typeof(GUIHierarchyWindowTable);
	}
	
	public virtual void SetTableIndex(object[] parameters)
	{
		// parameters[0] holds the table index.
		int tableIndex = RuntimeServices.UnboxInt32(parameters[0]);
		
		if(guiHierarchyWindowTable != null)
		{
			guiHierarchyWindowTable.SetTableIndex(tableIndex);
		}
	}
}
