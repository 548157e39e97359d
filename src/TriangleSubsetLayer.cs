/*
 * MonoBehaviour whose only member, Main, has an empty body.
 */
using System;

[System.Serializable]
public class TriangleSubsetLayer : UnityEngine.MonoBehaviour
{
	public virtual void Main()
	{
	}
}
