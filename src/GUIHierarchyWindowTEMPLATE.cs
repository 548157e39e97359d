using UnityEngine;

/// <summary>
/// Skeleton window subclass. Each override calls its base and leaves room for window-specific code
/// after it.
/// </summary>
[System.Serializable]
public class GUIHierarchyWindowTEMPLATE : GUIHierarchyWindow {
	
	public GUIHierarchyWindowTEMPLATE() 
	{
		
	}

	public override void Awake ()
	{
		base.Awake();
		
		
	}
	
	public override void Start ()
	{
		base.Start();

	}
	
	public override void Update ()
	{
		base.Update();

	}



	public override bool InitializationRequirementsMet()
	{
		// This requirement might not be necesary as it si checked if ReadyToInitialize()
		// Usually should never contain 'initialized'
		return (!initialized);
	}

	public override bool ReadyToInitialize()
	{
		// When settings ReadyToInitialize like this InitializationRequirementsMet
		// must be called
		bool ready = InitializationAllowed();
		// Requirements are checked only when initialization is allowed.
		if (ready)
		{
			ready = InitializationRequirementsMet();
		}
		
		return ready;
	}

	public override void Initialize()
	{
		base.Initialize();
		
		
	}

	public override void InitializeCustomWindow()
	{
		// This function is custom (defined by window creator), can be called from
		// Initialize at any time for the user's convenience
		base.InitializeCustomWindow();

	}

	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();

	}

	public override void UpdateSprite()
	{
		// -------- !!! --------- !!! -------- !!! --------
		// Should be used to update only the sprite, for
		// internal optimized sprite usage
		// -------- !!! --------- !!! -------- !!! --------
		base.UpdateSprite();

	}



	public override void SetManager(GUIHierarchyManager _manager)
	{
		// Stores the manager, then the parameterless overload runs base.SetManager().
		// base.SetManager(_manager) is not called.
		manager = _manager;
		SetManager();
	}

	public override void SetManager()
	{
		base.SetManager();

	}



	public override void SetupAutoLayout()
	{
		base.SetupAutoLayout();

	}

	public override void UpdateAutoLayout()
	{
		base.UpdateAutoLayout();
		
	}

	public override void LateUpdateAutoLayout()
	{
		base.LateUpdateAutoLayout();
		
	}

	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
		
	}


	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();

	}

	/// <summary>
	/// Each content-change hook runs the base step first, so added code sees its result.
	/// </summary>
	public override void StartContentChange()
	{
		base.StartContentChange();

	}

	public override void DoContentChange()
	{
		base.DoContentChange();

	}

	public override void EndContentChange()
	{
		base.EndContentChange();

	}
}
