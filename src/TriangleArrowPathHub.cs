/*
 * Builds and manages arrow paths on top of a TrianglePathManager. For one countryData entry,
 * Create makes a TriangleArrowPathManager under the entry's pathLayer, with one stage cloned from
 * stagePrototype per path segment, and appends it to managers. In the editor (ExecuteInEditMode),
 * ticking create runs Create once for index. In play mode, Update keeps each manager's active
 * state equal to its country's selected flag, and ShowArrows and HideArrows forward to every
 * manager.
 */
using UnityEngine;
using System;
using System.Linq;

[Serializable]
[ExecuteInEditMode]
public class TriangleArrowPathHub : MonoBehaviour 
{
	//SET VARIABLES
	public TrianglePathManager trianglePathManager;
	public int index;
	public bool create;
	public TriangleArrowPathManager[] managers;
	public TriangleArrowPathStage stagePrototype;
	public float arrowBaseDistance;
	/// <summary>
	/// These values are copied into each manager when it is created, so later changes here do not
	/// reach existing managers.
	/// </summary>
	public float arrowHeadDistance;

	//PRIVATE VARIABLES
	private TriangleArrowPathManager newTriangleArrowPathManager;
	private TriangleArrowPathStage newTriangleArrowPathStage;
	
	public TriangleArrowPathHub()
	{
		//SET VARIABLES
		managers = new TriangleArrowPathManager[0];
		arrowBaseDistance = 0.08f;
		arrowHeadDistance = 0.16f;
	}
	
	public virtual void RegisterManager(TriangleArrowPathManager _manager)
	{
		bool alreadyRegistered = false;
		for (int i=0; i<managers.Length; i++) if (managers[i] == _manager) alreadyRegistered = true;
		// A manager already in the list is not added again.
		if (!alreadyRegistered) managers = managers.Concat(new TriangleArrowPathManager[] { _manager }).ToArray();
	}
	
	public virtual void ShowArrows()
	{
		Debug.Log(gameObject.name + " - ShowArrows" + "");
		for (int i=0; i<managers.Length; i++) managers[i].ShowArrows();
	}

	public virtual void HideArrows()
	{
		Debug.Log(gameObject.name + " - HideArrows" + "");
		for (int i=0; i<managers.Length; i++) managers[i].HideArrows();
	}
	
	public virtual void Awake()
	{
		//DISABLE PARENT MESH
		if (Application.isPlaying)
		{
			// In play mode each manager's parent renderer, where one exists, is switched off.
			for (int i=0; i<managers.Length; i++) if (managers[i].transform.parent != null && managers[i].transform.parent.gameObject.renderer != null) managers[i].transform.parent.gameObject.renderer.enabled = false;
		}		
	}
			
	public virtual void Create(int _index)
	{
		TriangleCountryPathData newCountryData = trianglePathManager.countryData[_index];
		// Entries lacking a pathLayer or a pathPointDataManager are skipped, and nothing is
		// created for them.
		if (newCountryData.pathLayer != null && newCountryData.pathPointDataManager != null)
		{
			//CREATE NEW TriangleArrowPathManager
			GameObject path = new GameObject("countryPathData_" + newCountryData.id);
			newTriangleArrowPathManager = (TriangleArrowPathManager)path.AddComponent(typeof(TriangleArrowPathManager));
			//SET PARENT lAYER
			newTriangleArrowPathManager.transform.parent = newCountryData.pathLayer.transform;
			//SET POSITION
			newTriangleArrowPathManager.transform.localPosition = new Vector3(0, 0, -0.1f);
			newTriangleArrowPathManager.transform.localEulerAngles = Vector3.zero;
			newTriangleArrowPathManager.transform.localScale = Vector3.one;
			//SET VARIABLES
			newTriangleArrowPathManager.index = _index;
			// Play mode takes the layer's material. Edit mode uses sharedMaterial, so the editor
			// does not create a per-renderer material copy.
			if (Application.isPlaying) newTriangleArrowPathManager.material = newCountryData.pathLayer.material;
			else newTriangleArrowPathManager.material = newCountryData.pathLayer.sharedMaterial;
			// pathCurve comes from the PathCurve on the path point manager's object, and the stage
			// loop below reads its points.
			newTriangleArrowPathManager.pathCurve =	(PathCurve)newCountryData.pathPointDataManager.gameObject.GetComponent(typeof(PathCurve));
			newTriangleArrowPathManager.arrowBaseDistance =	arrowBaseDistance;
			newTriangleArrowPathManager.arrowHeadDistance =	arrowHeadDistance;
			
			//CREATE ARROW CHAIN - (SEGMENTS - 1)
			for (int i=0; i<newTriangleArrowPathManager.pathCurve.points.Length-1; i++)
			{
				//CREATE ARROW
				newTriangleArrowPathStage = (TriangleArrowPathStage)((TriangleArrowPathStage)Instantiate(stagePrototype)).GetComponent(typeof(TriangleArrowPathStage));
				//SET PARENT
				newTriangleArrowPathStage.transform.parent = newTriangleArrowPathManager.transform;
				//SET POSITION
				newTriangleArrowPathStage.transform.localPosition = Vector3.zero;
				// Each stage sits at the manager's origin, turned 180 degrees about Y. A curve
				// with 4 points gives 3 stages, each named after the stages count at the moment it
				// is added.
				newTriangleArrowPathStage.transform.localEulerAngles = new Vector3(0, -180, 0);
				newTriangleArrowPathStage.transform.localScale = Vector3.one;
				//SET VARIABLES						
				newTriangleArrowPathStage.name = "stage_" + newTriangleArrowPathManager.stages.Length;
				newTriangleArrowPathManager.stages = newTriangleArrowPathManager.stages.Concat(new TriangleArrowPathStage[] { newTriangleArrowPathStage }).ToArray();
				
			}
							
			//ADD TO managers
			managers = managers.Concat(new TriangleArrowPathManager[] { newTriangleArrowPathManager }).ToArray();
		}
	}
	
	public virtual void Update()
	{	
		if (create)
		{
			// create acts as a one-shot trigger: it is cleared after Create, so each tick builds
			// one manager for index.
			Create(index);
			create = false;
		}
		
		//TriangleArrowPathManager game objects No Active state sync with TrianglePathManager  
		if (Application.isPlaying)
		{
			// SetActive is called only when the active state differs from the country's selected
			// flag.
			for (int i=0; i<managers.Length; i++) if (managers[i].gameObject.activeSelf != trianglePathManager.countryData[managers[i].index].selected) managers[i].gameObject.SetActive(trianglePathManager.countryData[managers[i].index].selected);
		}		
	}
}
