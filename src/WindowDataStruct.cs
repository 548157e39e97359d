/*
 * Serializable data holders for window rows: WindowDataStruct carries up to two text cells with
 * their raw text, RTL flags and optional colors, while ColumnsSettings and ColumnSettings hold
 * color and alignment settings that ItemStruct groups into two columns plus a full-width one.
 */
using UnityEngine;

[System.Serializable]
public class WindowDataStruct
{
    public string data1;
    public string data2;
    public string rawData1;
    public string rawData2;
    public bool rtl1;
    public bool rtl2;
    public Color color1;
    public Color color2;
    public bool hasCustomColor1;
    public bool hasCustomColor2;

    public WindowDataStruct() : base() {
        data1 = string.Empty;
        data2 = string.Empty;
        rawData1 = string.Empty;
        rawData2 = string.Empty;
        rtl1 = true;
        rtl2 = true;
    }

    public virtual bool OneColumn()
    {
        // True only when data1 is non-empty and data2 is empty; for example data1 "A" and data2 ""
        // gives true, but adding data2 "B" gives false.
        return !(kUtils.StringEmpty(data1) || !kUtils.StringEmpty(data2));
    }

    public virtual bool TwoColumns()
    {
        // Depends on data2 alone, so an empty data1 with a non-empty data2 still counts as two
        // columns.
        return !kUtils.StringEmpty(data2);
    }

    public virtual bool HasData()
    {
        // True when either cell holds text.
        return !(kUtils.StringEmpty(data1) && kUtils.StringEmpty(data2));
    }
}





[System.Serializable]
public class ColumnsSettings
{
	public bool customTextColor = false;
	public Color textColor = Color.black;
	public WindowHorizontalAlign align = WindowHorizontalAlign.Left;
    public int maxWidth = 250;

    public ColumnsSettings(WindowHorizontalAlign _align)
    {
        align = _align;
    }

    public ColumnsSettings()
    {
        align = WindowHorizontalAlign.Left;
    }
}




[System.Serializable]
public class ColumnSettings
{
	public bool customTextColor = false;
	public Color textColor = Color.black;
	public WindowHorizontalAlign align = WindowHorizontalAlign.Left;
}





[System.Serializable]
public class ItemStruct
{
	/// <summary>
	/// The first column is built right-aligned, unlike the left-aligned defaults of the others.
	/// </summary>
	public ColumnsSettings column1 = new ColumnsSettings( WindowHorizontalAlign.Right );
	public ColumnsSettings column2 = new ColumnsSettings();
	public ColumnSettings fullWidthColumn = new ColumnSettings();
}
