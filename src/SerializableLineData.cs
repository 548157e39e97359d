/*
 * Snapshots a kLine component's end settings, tint, render queue and visibility together with the
 * transform data from SerializableTransformData. The GameObject entry points use the kLine
 * overloads when that component exists and otherwise handle only the transform level.
 */
using UnityEngine;

[System.Serializable]

public class SerializableLineData : SerializableTransformData
{
	/// <summary>
	/// The @ prefix lets the keyword base serve as a field name; it is unrelated to the base. calls
	/// below.
	/// </summary>
	public LineEndStruct @base = new LineEndStruct ();
	public LineEndStruct peak = new LineEndStruct ();
	public Color tintColor = new Color (0.5f, 0.5f, 0.5f, 1.0f);
	public int renderQueue = 3005;
	public bool visible = true;
	public bool ignoreGlobalSettings;
	
	public override void Setup (GameObject _object)
	{
		if (_object.GetComponent (typeof(kLine))) {
			Setup ((kLine)(_object.GetComponent (typeof(kLine))));
		} else {
			base.Setup (_object);
		}
	}
	
	public override void Apply (GameObject _object)
	{
		if (_object.GetComponent (typeof(kLine))) {
			Apply ((kLine)(_object.GetComponent (typeof(kLine))));
		} else {
			base.Apply (_object);
		}
	}
	
	public virtual void Setup (kLine line)
	{
		base.Setup (line.gameObject);
		@base = line.@base;
		peak = line.peak;
		tintColor = line.tintColor;
		renderQueue = line.renderQueue;
		visible = line.visible;
		ignoreGlobalSettings = line.ignoreGlobalSettings;
	}
	
	public virtual void Apply (kLine line)
	{
		base.Apply (line.gameObject);
		line.@base = @base;
		line.peak = peak;
		line.tintColor = tintColor;
		line.renderQueue = renderQueue;
		line.visible = visible;
		line.ignoreGlobalSettings = ignoreGlobalSettings;
	}
}
