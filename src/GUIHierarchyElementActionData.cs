/*
 * Serializable data holders for an element action: a name, type, state, target function name and
 * one parameter object. Each parameter constructor fills one group of fields (raw parameters, a
 * position, or an animation clip with its transition duration) and leaves the rest at their
 * defaults.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIHierarchyElementActionParameterData
{

	public object[] @params;
	public Vector2 position;
	public AnimationClip animationClip;
	public float transitionDuration;

	public GUIHierarchyElementActionParameterData(object[] _params)
	{
		@params = _params;
	}

	public GUIHierarchyElementActionParameterData(Vector2 _position)
	{
		position = _position;
	}

	public GUIHierarchyElementActionParameterData(AnimationClip _animationClip, float _transitionDuration)
	{
		animationClip = _animationClip;
		transitionDuration = _transitionDuration;
	}
}

[Serializable]
public class GUIHierarchyElementActionData
{

	public string name;
	public GUIHierarchyElementActionDataType type;
	public GUIHierarchyElementActionDataState state;
	public GUIHierarchyElementActionParameterData parameter;
	public string functionName;

	public GUIHierarchyElementActionData()
	{
	}
}
