/*
 * Editor-side component whose only member, Main, does nothing.
 */
using UnityEditor;
using UnityEngine;

using System;
	
	[System.Serializable]
	public class CreateTools : MonoBehaviour{
		public virtual void Main(){}
	}
