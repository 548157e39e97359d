using UnityEngine;

/// <summary>
/// One node of the anchor tree. Constructing it recursively builds its whole subtree and creates
/// the dummy/anchor pair for its settings.
/// </summary>
[System.Serializable]
public class GUIHierarchyAnchorLinkData {
	[System.NonSerialized] public GUIHierarchyAnchorSettings anchorSettings; // The current script settings
	public GUIHierarchyAnchorLinkData[] anchorLink; // The children GUIHierarchyAnchorLinkData
	public RectTransform dummy;
	public RectTransform anchor;
	public GUIHierarchyAnchorManager manager;
	
	
	public GUIHierarchyAnchorLinkData(GUIHierarchyAnchorSettings anchorSettings, GUIHierarchyAnchorSettings[] anchorChildren, GUIHierarchyAnchorManager manager) 
	{
		anchorLink = new GUIHierarchyAnchorLinkData[0];
		this.anchorSettings = anchorSettings;
		this.manager = manager;
		
		// Handle if there are anchor childs
		if (anchorChildren.Length>0) {
			
			// Add each child to a new data element
			for (int i=0; i<anchorChildren.Length; i++)
				anchorLink = KTools.AddGUIHierarchyAnchorLinkDataElement(new GUIHierarchyAnchorLinkData(anchorChildren[i], manager.GetAnchorChildren(anchorChildren[i]), manager), anchorLink);
		}

		// Setup dummy and anchor
		dummy = CreateUIElement(anchorSettings.name + "_dummy", anchorSettings.transform.parent);
		// The anchor is a child of the dummy, which sits beside the element under the element's
		// parent.
		anchor = CreateUIElement(anchorSettings.name + "_anchor", dummy);

		// Assign the anchor and dummy the the anchorSettings script
		anchorSettings.dummy = dummy;
		anchorSettings.anchor = anchor;
	}

	// Create a new UI gameObject
	public virtual RectTransform CreateUIElement(string name, Transform parent)
	{
		GameObject gUIElement = new GameObject(name);
		// false keeps the new object's local values instead of preserving its world position.
		gUIElement.transform.SetParent(parent, false);
		gUIElement.transform.localEulerAngles = Vector3.zero;
		gUIElement.transform.localScale = Vector3.one;
		
		return gUIElement.AddComponent(typeof(RectTransform)) as RectTransform;
	}
}
