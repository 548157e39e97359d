/*
 * MonoBehaviour base class with one empty virtual Main, which the window classes override. It
 * keeps no state, and Unity can add it through the component menu.
 */
using Boo.Lang;
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Common")]
public class kCommon : MonoBehaviour
{
	//-------------------------------------------------------------------------
	//-- Methods --------------------------------------------------------------
	//-------------------------------------------------------------------------
	// PUBLIC
	//-------------------------------------------------------------------------
	public virtual void Main() {
	}

	//-------------------------------------------------------------------------
	// PRIVATE
	//-------------------------------------------------------------------------
}
