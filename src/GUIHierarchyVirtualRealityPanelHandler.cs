/*
 * Builds world-space VR panels: when the public setup flag is set, the next Update finds the
 * scene's GUIHierarchyManager and attaches a GUIHierarchyWorldSpaceCanvasHandler to each of its
 * canvases. Each handler targets one quad and sets its render camera.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using LitJson;

	[System.Serializable]
public class GUIHierarchyVirtualRealityPanelHandler : MonoBehaviour {
		public Transform vrPanelQuad;
		public GUIHierarchyManager guiHierarchyManager;
		public bool setup = false;
	
	    public GUIHierarchyVirtualRealityPanelHandler () {}
	    public virtual void Start () {}
	
	    public virtual void Update () {
	        if(setup)
	        {
	            Setup();
	            // Cleared after Setup so each time the flag is set, Setup runs only once.
	            setup = false;
	        }
	    }
	
	    public virtual void Setup () {

			guiHierarchyManager = (GUIHierarchyManager)UnityEngine.Object.FindObjectOfType(typeof(GUIHierarchyManager));

			
			// With no quad assigned, this object's own transform is the target.
			if(vrPanelQuad == null)
			    vrPanelQuad = transform;
			
			if(vrPanelQuad != null && guiHierarchyManager != null)
			{
				for(var k = 0; k < guiHierarchyManager.canvasData.Length; k++)
				{
					// AddComponent runs on every Setup call, so setting the flag again adds
					// another handler to each canvas.
					var gui = (GUIHierarchyWorldSpaceCanvasHandler)guiHierarchyManager.canvasData[k].canvas.gameObject.AddComponent(typeof(GUIHierarchyWorldSpaceCanvasHandler));
					gui.targetQuad = vrPanelQuad;
					gui.setWorldPosition = true;
					gui.SetRenderCamera();
				}
			}
	    }
	}
