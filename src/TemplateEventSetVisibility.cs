/*
 * Toggles or retextures groups of scene objects when the event starts. Each entry in settings
 * pairs a list of root objects with a target type (GameObject, Renderer, Text2D, Text3D) and a
 * mode (Visible, Hidden, Set, Reset). In play mode Awake flattens each entry's roots into
 * allObjectsChildren. For Renderer entries in Set or Reset mode, Awake also records each
 * renderer's current materials under its hierarchy path. StartEventSpecific then passes every
 * entry through SetVisibility, which dispatches on mode and type, and Reset restores the materials
 * recorded at Awake.
 */
using UnityEngine;
using System;
using System.Linq;

[Serializable]
[ExecuteInEditMode]
public class TemplateEventSetVisibility : TemplateEvent 
{	
	//SET VARIABLES
	public TemplateEventSetVisibilitySettings[] settings;
		
	public TemplateEventSetVisibility()
	{
		//SET VARIABLES
		settings = new TemplateEventSetVisibilitySettings[0];
	}
					
	public override void Awake () 
	{
		base.Awake();
		
		color = new Color(1,0.5f,1,0.5f);
		
		// Collection runs only in play mode, so an edit-mode Awake (ExecuteInEditMode) only sets
		// the color and leaves allObjectsChildren as serialized.
		if (Application.isPlaying)
		{
			//FILL ALL CHILDREN ARRAYS
			int i;
			int j;
			for (i=0; i<settings.Length; i++)
			{
				// The list is rebuilt from scratch on each play-mode Awake.
				// GetComponentsInChildren with true includes the root itself and inactive
				// descendants. Roots that overlap in the hierarchy add the shared objects more
				// than once.
				settings[i].allObjectsChildren = new GameObject[0];
				for (j=0; j<settings[i].objects.Length; j++)
				{
					// Empty slots in objects are skipped.
					if (settings[i].objects[j])
					{
						Component[] transforms;
						transforms = settings[i].objects[j].GetComponentsInChildren(typeof(Transform), true);
						for (int k=0;k<transforms.Length;k++)
						{
							// GameObject entries keep every transform found, while the other types
							// keep only objects carrying a Renderer, kText2D or kText3D
							// respectively. Each match grows the array by one through Concat.
							if (settings[i].type == TemplateEventSetVisibilityType.GameObject) settings[i].allObjectsChildren = settings[i].allObjectsChildren.Concat(new GameObject[] { transforms[k].gameObject }).ToArray();
							else if (settings[i].type == TemplateEventSetVisibilityType.Renderer) { if (transforms[k].gameObject.GetComponent<Renderer>()) settings[i].allObjectsChildren = settings[i].allObjectsChildren.Concat(new GameObject[] { transforms[k].gameObject }).ToArray(); }
							else if (settings[i].type == TemplateEventSetVisibilityType.Text2D) { if (transforms[k].gameObject.GetComponent(typeof(kText2D))) settings[i].allObjectsChildren = settings[i].allObjectsChildren.Concat(new GameObject[] { transforms[k].gameObject }).ToArray(); }
							else if (settings[i].type == TemplateEventSetVisibilityType.Text3D) { if (transforms[k].gameObject.GetComponent(typeof(kText3D))) settings[i].allObjectsChildren = settings[i].allObjectsChildren.Concat(new GameObject[] { transforms[k].gameObject }).ToArray(); }
						}
					}
				}
//Store Renderer Default Materials						
				bool storeDefaultMaterials = false;
				// Materials are recorded only for Renderer entries in Set or Reset mode, since
				// SetRenderers is the only reader of defaultMaterials.
				if (settings[i].mode == TemplateEventSetVisibilityMode.Set || settings[i].mode == TemplateEventSetVisibilityMode.Reset) 
				{ if (settings[i].type == TemplateEventSetVisibilityType.Renderer) storeDefaultMaterials = true; }
				if (storeDefaultMaterials)
				{
					for (j=0; j<settings[i].allObjectsChildren.Length; j++)
					{
						// The key is GetObjectPath, for example "Root/Arrow/", so Reset can find
						// the materials again from the object alone. Objects with identical paths
						// share one key.
						if (settings[i].allObjectsChildren[j].GetComponent<Renderer>()) settings[i].rendererSettings.defaultMaterials[GetObjectPath(settings[i].allObjectsChildren[j])] = settings[i].allObjectsChildren[j].GetComponent<Renderer>().materials;
					}
				}
			}
		}
	}
	
	public override void SetName()
	{
		//SET NAME		
		int i;
		int j;
		gameObject.name = "[Set Visibility] ";
		gameObject.name += " " + id;
		// For one entry of type Renderer, mode Hidden, objects Cube and Sphere, the summary reads
		// "|Set Renderer Hidden |  Cube Sphere". Entries with no objects add nothing.
		details = "|";
		for (i=0; i<settings.Length; i++)
		{
			if (settings[i].objects.Length > 0)
			{
				details += "Set ";
				if (settings[i].type == TemplateEventSetVisibilityType.GameObject) details += "GameObject";
				else if (settings[i].type == TemplateEventSetVisibilityType.Renderer) details += "Renderer";
				else if (settings[i].type == TemplateEventSetVisibilityType.Text2D) details += "Text2D";
				else if (settings[i].type == TemplateEventSetVisibilityType.Text3D) details += "Text3D";
				
				if (settings[i].mode == TemplateEventSetVisibilityMode.Visible) details += " Visible ";
				else if (settings[i].mode == TemplateEventSetVisibilityMode.Hidden) details += " Hidden ";
				else if (settings[i].mode == TemplateEventSetVisibilityMode.Set) details += " Set ";
				else if (settings[i].mode == TemplateEventSetVisibilityMode.Reset) details += " Reset ";
				
				details += "|  ";
				for (j=0; j<settings[i].objects.Length; j++)
				{
					if (settings[i].objects[j]) details += settings[i].objects[j].name;
					if (j<settings[i].objects.Length-1) details += " ";
				}
				if (i<settings.Length-1) details += "|";
			}	
		}
	}
		
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();	
	}
		
	public virtual void SetVisibility()
	{
		int i;
		for (i=0; i<settings.Length; i++) SetVisibility(i);
	}	
		
	public virtual void SetVisibility(int i)
	{
		// Set and Reset go to the material or content setters. SetGameObjects, SetText2Ds and
		// SetText3Ds are empty in this class, so those combinations change nothing here.
		if (settings[i].mode == TemplateEventSetVisibilityMode.Set || settings[i].mode == TemplateEventSetVisibilityMode.Reset)
		{
			if (settings[i].type == TemplateEventSetVisibilityType.GameObject) SetGameObjects(settings[i].allObjectsChildren);
			else if (settings[i].type == TemplateEventSetVisibilityType.Renderer) SetRenderers(settings[i].allObjectsChildren, settings[i].mode, settings[i].rendererSettings);
			else if (settings[i].type == TemplateEventSetVisibilityType.Text2D) SetText2Ds(settings[i].allObjectsChildren);
			else if (settings[i].type == TemplateEventSetVisibilityType.Text3D) SetText3Ds(settings[i].allObjectsChildren);
		}
		else
		{
			bool visibility;
			// In this branch any mode other than Visible, that is Hidden, turns the targets off.
			if (settings[i].mode == TemplateEventSetVisibilityMode.Visible) visibility = true;
			else visibility = false;
			if (settings[i].type == TemplateEventSetVisibilityType.GameObject) SetGameObjectsVisible(settings[i].allObjectsChildren, visibility);
			else if (settings[i].type == TemplateEventSetVisibilityType.Renderer) SetRenderersVisible(settings[i].allObjectsChildren, visibility);
			else if (settings[i].type == TemplateEventSetVisibilityType.Text2D) SetText2DsVisible(settings[i].allObjectsChildren, visibility);
			else if (settings[i].type == TemplateEventSetVisibilityType.Text3D) SetText3DsVisible(settings[i].allObjectsChildren, visibility);
		}
	}
			
	public virtual void SetGameObjectsVisible(GameObject[] gameObjects, bool visibility)
	{
		int i;
		// SetActive is applied to every collected object, parents and children alike.
		for (i=0; i<gameObjects.Length; i++) gameObjects[i].SetActive(visibility);
	}

	public virtual void SetRenderersVisible(GameObject[] gameObjects, bool visibility)
	{
		int i;
		for (i=0; i<gameObjects.Length; i++) if (gameObjects[i].GetComponent<Renderer>()) gameObjects[i].GetComponent<Renderer>().enabled = visibility;
	}
	
	public virtual void SetText2DsVisible(GameObject[] gameObjects, bool visibility)
	{
		int i;
		int j;
		for (i=0; i<gameObjects.Length; i++) 
		{
			kText2D text2D = (kText2D)gameObjects[i].GetComponent(typeof(kText2D));
			if (text2D) 
			{
				text2D.SetVisible(visibility);
				// The text and each of its non-null line objects are switched together.
				for (j=0; j<text2D.lines.Length; j++) if (text2D.lines[j]) text2D.lines[j].SetVisible(visibility);
			}
		}
	}

	public virtual void SetText3DsVisible(GameObject[] gameObjects, bool visibility)
	{
		int i;
		for (i=0; i<gameObjects.Length; i++) if (gameObjects[i].GetComponent(typeof(kText3D))) ((kText3D)gameObjects[i].GetComponent(typeof(kText3D))).SetVisible(visibility);
	}
		
	public virtual void SetGameObjects(GameObject[] gameObjects) {}
		
	public virtual void SetRenderers(GameObject[] gameObjects, TemplateEventSetVisibilityMode mode, TemplateEventSetVisibilityRendererSettings rendererSettings)
	{
		int i;
		for (i=0; i<gameObjects.Length; i++) 
		{
			// Objects carrying kText3D are left alone even though they have a Renderer.
			if (gameObjects[i].GetComponent<Renderer>() && !gameObjects[i].GetComponent(typeof(kText3D)))
			{
				// Set with an empty materials array leaves the renderer unchanged.
				if (mode == TemplateEventSetVisibilityMode.Set && rendererSettings.materials.Length > 0) gameObjects[i].GetComponent<Renderer>().materials = rendererSettings.materials;
				if (mode == TemplateEventSetVisibilityMode.Reset)
				{
					Renderer renderer = gameObjects[i].GetComponent<Renderer>();
					// Looks up the materials recorded in Awake by the object's current path. An
					// object renamed or moved since then yields a different key.
					Material[] defaultMaterials = (Material[])rendererSettings.defaultMaterials[GetObjectPath(gameObjects[i])];
					renderer.materials = defaultMaterials;
				}
			}
		}
	}
	
	public virtual void SetText2Ds(GameObject[] gameObjects) {}
	
	public virtual void SetText3Ds(GameObject[] gameObjects) {}
			
	public override void StartEventSpecific(object[] @params)
	{
		// The whole change happens between RegisterEventStart and RegisterEventEnd, within one
		// call.
		RegisterEventStart();
			SetVisibility();
		RegisterEventEnd();
	}
	
	//HELPER FUNCTIONS
	public virtual string GetObjectPath(GameObject go) 
	{	     
		// Walks from the object up to the root, prepending each name and a slash. An object Arrow
		// under Root gives "Root/Arrow/", with a trailing slash.
		Transform t = go.transform; 
		string path = String.Empty;      
		while (t) 
		{         
			path = t.name + "/" + path;  
			t = t.parent; 
		}       
		return path; 
	}
}
