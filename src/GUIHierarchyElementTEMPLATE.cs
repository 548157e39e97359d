using UnityEngine;

/// <summary>
/// Skeleton element subclass. Every override calls its base first, leaving room for
/// element-specific code after it.
/// </summary>
[System.Serializable]
public class GUIHierarchyElementTEMPLATE : GUIHierarchyElement {
	

	public GUIHierarchyElementTEMPLATE()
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
		// InitializationRequirementsMet runs only when InitializationAllowed is true.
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





	public override void InitializeHierarchy()
	{
		// -------- !!! --------- !!! -------- !!! --------
		// This function assumes that ALL children GUI that 
		// are ready for hierarchy. Final hierarchy check 
		// should be done here.
		// -------- !!! --------- !!! -------- !!! --------
		base.InitializeHierarchy();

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
		// -------- !!! --------- !!! -------- !!! --------
		// This function assumes that ALL children GUI that 
		// initialized. Final initialization checks
		// should be done here (so they can be handled by
		// the AutoLayout effectively).
		// -------- !!! --------- !!! -------- !!! --------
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

}
