using UnityEngine;

/// <summary>
/// Runs in edit mode too, which is why old objects are removed with DestroyImmediate.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class GUIHierarchyAnchorManager : MonoBehaviour {

	public bool isRTL = false; // Is Right-To-Left toggled
	public GUIHierarchyAnchorSettings[] anchorSettings; // The GUIHierarchyAnchorSettings instances in the scene
	[System.NonSerialized] public GUIHierarchyAnchorLinkData[] anchorLink; // The GUIHierarchyAnchorLinkData's that contain the anchorSettings
	public GUIHierarchyAnchorSettings[] anchorRoots; // The GUIHierarchyAnchorSettings instances with no anchorSettings target, so they are not represented in the anchorLink...
	// This anchorLink can have multiple roots

	public bool resetAnchors = false;
	public bool destroyAnchorLink = false;
	public bool createAnchorLink = false;

	public GUIHierarchyAnchorManager()
	{
		anchorSettings = new GUIHierarchyAnchorSettings[0];
		anchorLink = new GUIHierarchyAnchorLinkData[0];
		anchorRoots = new GUIHierarchyAnchorSettings[0];
	}

	public virtual void Awake ()
	{
	
	}

	public virtual void Start ()
	{

	}

	public virtual void Update ()
	{
		// Flags are handled in this order each frame: reset, destroy, create.
		if (resetAnchors)
		{
			ResetAnchors();
			resetAnchors = false;
		}

		if (destroyAnchorLink)
		{
			DestroyAnchorLink();
			destroyAnchorLink = false;
		}

		if (createAnchorLink)
		{
			CreateAnchorLink();
			createAnchorLink = false;
		}

		// An empty list, on first run or after ResetAnchors, triggers rediscovery and a new link.
		// With no settings in the children this repeats every frame.
		if (anchorSettings.Length == 0)
		{
			FindAnchorSettings();
			CreateAnchorLink();
		}

		UpdateAnchorLink();
	}

	// Find all GUIHierarchyAnchorSettings instances in child hierarchy
	public virtual void FindAnchorSettings()
	{
		anchorSettings = new GUIHierarchyAnchorSettings[0];	
		foreach( GUIHierarchyAnchorSettings anchorSetting in gameObject.GetComponentsInChildren(typeof(GUIHierarchyAnchorSettings)))
			anchorSettings = KTools.AddGUIHierarchyAnchorSettingsElement(anchorSetting, anchorSettings);
	}

	// Update anchor link
	public virtual void UpdateAnchorLink()
	{
		// SetRTL comes first because both updates read isRTL. The dummy is updated before the
		// anchor that is parented to it.
		for (int i=0; i<anchorSettings.Length; i++)
		{
			anchorSettings[i].SetRTL(isRTL);
			anchorSettings[i].UpdateDummy();
			anchorSettings[i].UpdateAnchor();
		}
	}

	// Destroy anchor link dummy/anchor objects
	public virtual void DestroyAnchorLink()
	{
		for (int i=0; i<anchorSettings.Length; i++)
			anchorSettings[i].DestroyAll();
	}

	// Create a new anchor link based on the anchorSettings
	public virtual void CreateAnchorLink()
	{
		// Old dummy/anchor objects go before new ones are made, so each settings object keeps a
		// single pair.
		DestroyAnchorLink();
		anchorRoots = new GUIHierarchyAnchorSettings[0];
		anchorLink = new GUIHierarchyAnchorLinkData[0];

		for (int i=0; i<anchorSettings.Length; i++)
		{
			GUIHierarchyAnchorSettings tmpAnchorSettings = anchorSettings[i];
			if (tmpAnchorSettings.target)
			{
				// Every element in the GUIHierarchyAnchorSettings element should have a GUIHierarchyAnchorSettings target that points to a moving up tree...
				// Until its at the root or there aren't any more target elements
				// If a target doesn contain a target element assign the instance to the anchorRoots array

				// Avoid endless while loop
				int maxIterations = 999;
				// Walks up the target chain to its top element. For example C > B > A with A
				// untargeted adds A. A cycle never reaches an untargeted element and adds no root.
				for (int j=0; tmpAnchorSettings && j < maxIterations; tmpAnchorSettings = tmpAnchorSettings.target, j++)
				{
					if (!tmpAnchorSettings.target)
					{
						AddAnchorRoot(tmpAnchorSettings);
						break;
					}
				}
			} else
				AddAnchorRoot(tmpAnchorSettings);
		}
		
		// Create new anchor links statring from the anchorRoots, which will define each root link
		for (int i=0; i<anchorRoots.Length; i++)
			anchorLink = KTools.AddGUIHierarchyAnchorLinkDataElement(new GUIHierarchyAnchorLinkData(anchorRoots[i], GetAnchorChildren(anchorRoots[i]), this), anchorLink);
	
		if (anchorLink.Length>0)
			PrintAnchorLink();
	}

	// Return the anchor component for the target ap
	public virtual Transform GetAnchorTransformForTarget(GUIHierarchyAnchorSettings target)
	{
		return GetAnchorTransformForTarget(anchorLink, target);
	}

	// Return the anchor component for the target ap
	public virtual Transform GetAnchorTransformForTarget(GUIHierarchyAnchorLinkData[] anchorLink, GUIHierarchyAnchorSettings target)
	{
		// Depth-first search matched by gameObject. Returns null when no link holds the target.
		for (int i=0; i<anchorLink.Length; i++)
		{
			RectTransform tmpAnchor = null;

			// Is the current traget equal to the current GUIHIerarchyAnchorLinkData
			if (anchorLink[i].anchorSettings && anchorLink[i].anchorSettings.gameObject == target.gameObject)
				return anchorLink[i].anchor;
			else // Iterate recoursively through child elements
				tmpAnchor = GetAnchorTransformForTarget(anchorLink[i].anchorLink, target) as RectTransform;

			// If there were any results returnd return them
			if (tmpAnchor != null)
				return tmpAnchor;
		}
		
		return null;
	}

	// Search for anchorSettings target matches, and return them in an array
	public virtual GUIHierarchyAnchorSettings[] GetAnchorChildren(GUIHierarchyAnchorSettings parentAnchorSettings)
	{
		// Children are settings whose target references the given one. The result is empty for
		// leaves.
		GUIHierarchyAnchorSettings[] anchorChildren = new GUIHierarchyAnchorSettings[0];

		for (int i=0; i<anchorSettings.Length; i++)
		{
			if (anchorSettings[i].target == parentAnchorSettings)
				anchorChildren = KTools.AddGUIHierarchyAnchorSettingsElement(anchorSettings[i], anchorChildren);
		}
		
		return anchorChildren;
	}

	// Print the anchor hierarchy in a human reabable form
	public virtual void PrintAnchorLink()
	{
		Debug.Log (PrintAnchorLink(anchorLink, string.Empty, 0));
	}

	// Print the anchor hierarchy in a human reabable form
	public virtual string PrintAnchorLink(GUIHierarchyAnchorLinkData[] anchorLink, string @out, int depth)
	{
		// Each line shows name, (target, target's anchor) and [depth], with "?" when there is no
		// target. Children are indented one tab per level.
		for (int i=0; i<anchorLink.Length; i++)
		{
			string tempName = "?";

			string tempAnchorName = "?";
			if (anchorLink[i].anchorSettings.target != null)
			{
				tempName = anchorLink[i].anchorSettings.target.name;
				RectTransform tempAnchor = GetAnchorTransformForTarget(anchorLink[i].anchorSettings.target) as RectTransform;
				if (tempAnchor)
					tempAnchorName = tempAnchor.name;
			}

			@out += PrintAnchorLink(anchorLink[i].anchorLink, GetTab(depth) + anchorLink[i].anchorSettings.name + "(" + tempName + " " + tempAnchorName + ") " + "[" + depth + "]\n", depth+1);
		}
		
		return @out;
	}

	// Return the tab (indent) string for the @depth
	public virtual string GetTab(int depth)
	{
		string tab = string.Empty;
		for (int i=0; i<depth; i++)
			tab += "\t";
		
		return tab;
	}
	
	// Add anchor root to the anchorRoots array
	public virtual void AddAnchorRoot(GUIHierarchyAnchorSettings anchorRoot)
	{
		// Several chains can end at the same root, so duplicates are skipped.
		if (!IsAnchorSettingsInArray(anchorRoot, anchorRoots))
			anchorRoots = KTools.AddGUIHierarchyAnchorSettingsElement(anchorRoot, anchorRoots); // Add root to anchorRoots array
	}
	
	// Is @anchorSettings element already in @array
	public virtual bool IsAnchorSettingsInArray(GUIHierarchyAnchorSettings anchorSettings, GUIHierarchyAnchorSettings[] array)
	{
		for (int i=0; i<array.Length; i++)
		{
			if (array[i] == anchorSettings)
				return true;
		}
		
		return false;
	}

	// Reset the anchorSettings list
	public virtual void ResetAnchors()
	{
		// Only clears the list. The next Update finds settings again and rebuilds the link.
		anchorSettings = new GUIHierarchyAnchorSettings[0];	
	}

	public virtual void Main()
	{

	}
}
