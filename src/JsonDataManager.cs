/*
 * Edit-mode component importing LitJson; its Main method is empty.
 */
using System;
using UnityEngine;
using LitJson;


[System.Serializable]
[ExecuteInEditMode]
public class JsonDataManager : MonoBehaviour{
	public virtual void Main(){}
}
