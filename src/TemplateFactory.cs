using System;
using UnityEngine;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// ExecuteInEditMode lets Unity call its messages outside play mode too.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class TemplateFactory : MonoBehaviour
{
	/// @cond
	// Add to ignore
	public virtual void Main(){}
	/// @endcond
}
