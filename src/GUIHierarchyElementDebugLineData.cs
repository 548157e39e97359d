/*
 * Serializable record of a coloured debug line between two points, built either whole or one end
 * at a time. Vector3.zero marks an end as unset, so a point placed exactly at the origin reads as
 * unset.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIHierarchyElementDebugLineData
{

	public Vector3 from;
	public Vector3 to;
	public Color color;

	public GUIHierarchyElementDebugLineData(Vector3 from, Vector3 to, Color color)
	{
		this.from = from;
		this.to = to;
		this.color = color;
	}

	public GUIHierarchyElementDebugLineData(Vector3 position, GUIHierarchyElementDebugLineType type, Color color)
	{
		SetPosition(position, type, color);
	}

	public virtual bool  IsPositionSet(Vector3 position, GUIHierarchyElementDebugLineType type)
	{
		// The position argument is not read. From checks from, To checks to, and any other type
		// gives false.
		return ((type != GUIHierarchyElementDebugLineType.From) ? (type == GUIHierarchyElementDebugLineType.To && to != Vector3.zero) : from != Vector3.zero);
	}

	public virtual void SetPosition(Vector3 position, GUIHierarchyElementDebugLineType type, Color color)
	{
		if (type == GUIHierarchyElementDebugLineType.From)
		{
			from = position;
		}
		if (type == GUIHierarchyElementDebugLineType.To)
		{
			to = position;
		}
		// The colour is replaced on every call, so the end set last decides it.
		this.color = color;
	}

}
