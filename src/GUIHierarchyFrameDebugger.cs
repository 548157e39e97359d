/*
 * Records function calls and animation clip times reported by GUIHierarchyElements, each with a
 * stack trace, grouped into frames keyed by Time.realtimeSinceStartup. AddFunctionData and
 * AddAnimationData first call UpdateCurrentUpdateData, which reuses the frame for the current
 * timestamp or appends a new one. OnDrawGizmos plots clip time against elapsed time as a line
 * graph scaled to the object's transform. Ticking reset in the inspector clears the log on the
 * next Update.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GUIHierarchyFrameDebuggerFunctionFrameData {
	public string functionName;
	public string stackTrace;
	
	public GUIHierarchyFrameDebuggerFunctionFrameData(string _functionName, string _stackTrace) {
		functionName = _functionName;
		stackTrace = _stackTrace;
	}
}

[Serializable]
public class GUIHierarchyFrameDebuggerAnimationFrameData {
	public string animationClipName;
	public float animationClipTime;
	public string stackTrace;
	
	public GUIHierarchyFrameDebuggerAnimationFrameData(string _animationClipName, float _animationClipTime, string _stackTrace) {
		animationClipName = _animationClipName;
		animationClipTime = _animationClipTime;
		stackTrace = _stackTrace;
	}
}

[Serializable]
public class GUIHierarchyFrameDebuggerFrameData {
	public float time;
	public GUIHierarchyFrameDebuggerFunctionFrameData[] functionData;
	public GUIHierarchyFrameDebuggerAnimationFrameData[] animationData;
	public GUIHierarchyElement guiHierarchyElement;

	/// <summary>
	/// Starts with empty arrays so the Add methods can always concatenate.
	/// </summary>
	public GUIHierarchyFrameDebuggerFrameData(float _time) {
		time = _time;
		functionData = new GUIHierarchyFrameDebuggerFunctionFrameData[0];
		animationData = new GUIHierarchyFrameDebuggerAnimationFrameData[0];
	}

	public virtual void AddFunctionData(string _functionName, string _stackTrace) {
		// Appends by concatenating into a fresh array, so each addition copies every existing
		// entry.
		functionData = (GUIHierarchyFrameDebuggerFunctionFrameData[]) RuntimeServices.AddArrays(typeof(GUIHierarchyFrameDebuggerFunctionFrameData), functionData, new GUIHierarchyFrameDebuggerFunctionFrameData[]{new GUIHierarchyFrameDebuggerFunctionFrameData(_functionName, _stackTrace)});
	}

	public virtual void AddAnimationData(string _animationClipName, float _animationClipTime, string _stackTrace) {
		animationData = (GUIHierarchyFrameDebuggerAnimationFrameData[]) RuntimeServices.AddArrays(typeof(GUIHierarchyFrameDebuggerAnimationFrameData), animationData, new GUIHierarchyFrameDebuggerAnimationFrameData[]{new GUIHierarchyFrameDebuggerAnimationFrameData(_animationClipName, _animationClipTime, _stackTrace)});
	}
}

[Serializable]
public class GUIHierarchyFrameDebugger : MonoBehaviour {
	/// <summary>
	/// A one-shot trigger: Update calls Reset and clears the flag.
	/// </summary>
	public bool reset;

	/// <summary>
	/// When false, both Add methods ignore calls entirely.
	/// </summary>
	public bool registerData = true;
	/// <summary>
	/// The x origin of the graph. Only Reset sets it, so it stays 0 until the first reset.
	/// </summary>
	public float startTime;
	public GUIHierarchyFrameDebuggerFrameData[] frameData = new GUIHierarchyFrameDebuggerFrameData[0];
	public GUIHierarchyElement guiHierarchyElement;

	public GUIHierarchyFrameDebuggerFrameData currentUpdateData;
	public bool newFrameDataFound;
	
	/// <summary>
	/// Grows in OnDrawGizmos and returns to 0 only through Reset, so it is the largest clip time
	/// seen since the last reset.
	/// </summary>
	private float maximumAnimationClipTime;
	private float maximumTime;
	
	private Vector3 pointSize = Vector3.zero;
	private Vector3 lastTempVector = Vector3.zero;
	private Vector3 tempVector = Vector3.zero;
	
	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;
	
	public virtual void Start() {
		
	}
	
	public virtual void Update() {
		if (reset) {
			Reset();
			reset = false;
		}
	}
	
	public virtual void Reset() {
		maximumAnimationClipTime = 0;
		startTime = Time.realtimeSinceStartup;
		frameData = new GUIHierarchyFrameDebuggerFrameData[0];
	}
	
	/// <summary>
	/// Scans from the newest frame backwards and stops at an exact timestamp match or at the first
	/// older frame, since frames are appended in time order. For example, with frames at 1.0 and
	/// 1.5, a call at 1.5 reuses the last frame and a call at 1.7 appends a new one.
	/// </summary>
	public virtual void UpdateCurrentUpdateData() {
		var i = 0;
		
		newFrameDataFound = false;
		
		for (i = frameData.Length - 1; i >= 0; i--) {
			if (frameData[i].time == Time.realtimeSinceStartup) {
				currentUpdateData = frameData[i];
				newFrameDataFound = true;
				break;
			} else if (frameData[i].time < Time.realtimeSinceStartup) {
				break;
			}
		}

		if (!newFrameDataFound) {
			currentUpdateData = new GUIHierarchyFrameDebuggerFrameData(Time.realtimeSinceStartup);
			frameData = (GUIHierarchyFrameDebuggerFrameData[]) RuntimeServices.AddArrays(typeof(GUIHierarchyFrameDebuggerFrameData), frameData, new GUIHierarchyFrameDebuggerFrameData[]{currentUpdateData});
		}
	}
	
	public virtual void AddFunctionData(string functionName, GUIHierarchyElement _guiHierarchyElement) {
		if (registerData) {
			guiHierarchyElement = _guiHierarchyElement;
			
			UpdateCurrentUpdateData();
			
			currentUpdateData.AddFunctionData(functionName, StackTraceUtility.ExtractStackTrace());
		}
	}
	
	public virtual void AddAnimationData(string animationClipName, float animationClipTime, GUIHierarchyElement _guiHierarchyElement) {
		if (registerData) {
			guiHierarchyElement = _guiHierarchyElement;
			
			UpdateCurrentUpdateData();
			
			currentUpdateData.AddAnimationData(animationClipName, animationClipTime, StackTraceUtility.ExtractStackTrace());
		}
	}
	
	/// <summary>
	/// Draws a red line along the graph's top edge, at the object's position plus localScale.y, and
	/// localScale.x wide.
	/// </summary>
	public virtual void OnDrawGizmos() {
		var i = 0;
		var j = 0;
		
		for (i = 0; i < frameData.Length; i++) {
			for (j = 0; j < frameData[i].animationData.Length; j++) if (maximumAnimationClipTime < frameData[i].animationData[j].animationClipTime) maximumAnimationClipTime = frameData[i].animationData[j].animationClipTime;
		}

		Gizmos.color = Color.red;
		
		Gizmos.DrawLine(new Vector3(transform.position.x, transform.position.y + transform.localScale.y, 0), new Vector3(transform.position.x + transform.localScale.x, transform.position.y + transform.localScale.y, 0));
		
		if (frameData.Length > 0) {
			// Starting from the zero vector means no segment is drawn into the first point.
			lastTempVector = Vector3.zero;
			maximumTime = frameData[frameData.Length - 1].time;

			// Maps the span from startTime to the newest frame onto localScale.x, and the largest
			// clip time onto localScale.y. For example, a 10 s span at scale.x 5 gives 0.5 units
			// per second.
			pointSize.x = (1f / (maximumTime - startTime)) * transform.localScale.x;
			pointSize.y = (1f / maximumAnimationClipTime) * transform.localScale.y;
			
			for (i = 0; i < frameData.Length; i++) {
				for (j = 0; j < frameData[i].animationData.Length; j++) {
					tempVector.x = (frameData[i].time - startTime) * pointSize.x;
					tempVector.y = frameData[i].animationData[j].animationClipTime * pointSize.y;

					DrawPoint(lastTempVector, tempVector);

					lastTempVector = tempVector;
				}
			}	
		}
	}
	
	/// <summary>
	/// Skips any pair in which either point is exactly zero, including the first point. Otherwise
	/// it draws a white segment and a green cross at its start, sized at 0.75 of the horizontal
	/// gap.
	/// </summary>
	public virtual void DrawPoint(Vector3 point1, Vector3 point2) {
		if (point1 != Vector3.zero && point2 != Vector3.zero) {
			point1 += transform.position;
			point2 += transform.position;

			Gizmos.color = Color.white;
			Gizmos.DrawLine(point1, point2);

			Gizmos.color = Color.green;
			DrawPoint(point1, Mathf.Abs(point1.x - point2.x) * 0.75f);
		}
	}
	
	/// <summary>
	/// Draws an X of side pointSize around point, along the transform's right and up axes. For
	/// point (0,0) and size 2 with an identity rotation, the lines are (-1,-1)–(1,1) and
	/// (-1,1)–(1,-1).
	/// </summary>
	public virtual void DrawPoint(Vector3 point, float pointSize) {
		p0 = point;
		p1 = point;
		p2 = point;
		p3 = point;
		
		p0 += transform.right * pointSize * -0.5f;
		p2 += transform.right * pointSize * -0.5f;
		p1 += transform.right * pointSize * 0.5f;
		p3 += transform.right * pointSize * 0.5f;
		
		p0 += transform.up * pointSize * -0.5f;
		p3 += transform.up * pointSize * -0.5f;
		p1 += transform.up * pointSize * 0.5f;
		p2 += transform.up * pointSize * 0.5f;
		
		Gizmos.DrawLine(p0, p1);
		Gizmos.DrawLine(p2, p3);
	}
}
