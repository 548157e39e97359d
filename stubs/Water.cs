// Stand-in for the Standard Assets Water script (global namespace, a scene component): src uses only its WaterMode enum.
using UnityEngine;

public class Water : MonoBehaviour {
	public enum WaterMode { Simple = 0, Reflective = 1, Refractive = 2 }
}
