/*
 * Serializable pair of fade distances, defaulting to an inner value of 0.1 and an outer value of
 * 100.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using String = System.String;

[System.Serializable]
public class FadeDistanceStruct{
	public float inner;
	public float outer;
	public FadeDistanceStruct (){
		this.inner = 0.1F;
		this.outer = 100.0F;
	}
}
