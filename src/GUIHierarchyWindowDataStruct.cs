/*
 * Holds one row of a page: display and raw text for two columns, their colors and direction flags,
 * a visibility flag, an index and the owning window.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GUIHierarchyWindowDataStruct
{
	public string	data1;
	public string	data2;

	public string	rawData1;
	public string	rawData2;

	public bool		rtl1;
	public bool		rtl2;

	public Color	color1;
	public Color	color2;

	public bool		visible;
	public int		dataIndex;

	public GUIHierarchyWindowData	guiHierarchyWindowData;

	public GUIHierarchyWindowDataStruct()
	{
		data1	= string.Empty;
		data2	= string.Empty;

		rawData1= string.Empty;
		rawData2= string.Empty;

		rtl1	= true;
		rtl2	= true;

		color1	= Color.clear;
		color2	= Color.clear;
	}

	/// <summary>
	/// One column means data1 has text and data2 has none, as judged by kUtils.StringEmpty;
	/// TwoColumns checks only data2.
	/// </summary>
	public virtual bool	OneColumn()
	{
		bool oneColumn = !kUtils.StringEmpty(data1);

		if(oneColumn)
		{
			oneColumn = kUtils.StringEmpty(data2);
		}

		return oneColumn;
	}

	public virtual bool	TwoColumns()
	{
		return !kUtils.StringEmpty(data2);
	}

	public virtual bool	HasData()
	{
		bool hasData = !kUtils.StringEmpty(data1);

		if(!hasData)
		{
			hasData = !kUtils.StringEmpty(data2);
		}
		
		return hasData;
	}
}
