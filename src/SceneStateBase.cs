/*
 * Base component that carries scene state as LitJson data; only the JsonData overload of SetJson
 * stores anything, and GetJson returns null here.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class SceneStateBase : MonoBehaviour
{
	public JsonData jsonData;
	
	public virtual void Start ()
	{
		
	}
	
	public virtual void Update ()
	{
		
	}
	
	public virtual void SetState ()
	{
		
	}
	
	public virtual void ApplyState ()
	{
		
	}
	
	public virtual void SetJson (System.String json)
	{
		
	}
	
	public virtual System.String GetJson ()
	{
		return null;
	}
	
	public virtual void SetJson (JsonData _jsonData)
	{
		jsonData = _jsonData;
	}
} //class
