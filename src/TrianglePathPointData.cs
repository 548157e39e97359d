/*
 * Holds one path point's date range, display color and arrow line reference.
 */
using UnityEngine;

[System.Serializable]
public class TrianglePathPointData : MonoBehaviour {

	public int dateFrom;
	public int dateTo;
	public Color color = Color.white;
	public kLine arrow;

	public virtual void  Start (){
	}

	public virtual void  Update (){
	}
}
