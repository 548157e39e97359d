/*
 * Edit-mode component whose only method, Main, is empty.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class GizmoDrawer : MonoBehaviour
{
	public virtual void Main(){}
}
