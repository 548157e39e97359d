/*
 * Fades a UI element and everything registered under it using one visibility value from 0 to 1.
 * UpdateVisibility runs each frame from Update. It writes that value to the element's CanvasGroup
 * alpha when the element is not concealed, passes it to each child hierarchy graphic through
 * SetVisibility, and puts it into the alpha channel of each registered Unity Graphic's color.
 * Children and graphics sit in arrays that are rebuilt one element larger on every add. AddGraphic
 * skips duplicates, but AddHierarchyGraphic does not.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

[System.Serializable]
public class GUIHierarchyGraphic : GUIHierarchyElement 
{
	/// <summary>
	/// Public, so it can be set directly from the inspector or other code; UpdateVisibility clamps
	/// it back into 0..1 before using it.
	/// </summary>
	[Range(0.0f,1.0f)] public float visibility = 1.0f;
	public GUIHierarchyGraphic[] graphic = new GUIHierarchyGraphic[]{};
	public Graphic[] baseGraphic = new Graphic[]{};
	/// <summary>
	/// When true, SetVisibility never goes below 0.00001, so visibility set that way never reaches
	/// exactly zero.
	/// </summary>
	private bool keepAlwaysEnabled = false;

	public virtual void AddHierarchyGraphic(GUIHierarchyGraphic hierarchyGraphic)
	{
		if(hierarchyGraphic != null)
		{
			// Each add copies the whole array into a new one that is one element longer. The same
			// child added twice is kept twice and receives SetVisibility twice per update.
			graphic = graphic.Concat(new GUIHierarchyGraphic[] {hierarchyGraphic}).ToArray();
		}
	}
	public virtual void AddHierarchyGraphic(GUIHierarchyGraphic[] hierarchyGraphics)
	{
		// Null entries are skipped, but the array argument itself must not be null or reading
		// Length throws.
		for(int n=0;n < hierarchyGraphics.Length;n++) 
		{
			if(hierarchyGraphics[n] != null)
			{
				graphic = graphic.Concat(new GUIHierarchyGraphic[] {hierarchyGraphics[n]}).ToArray();
			}
		}
	}
	public virtual void RemoveGraphic(Graphic _graphic)
	{
		// Rebuilds the array without every entry equal to _graphic, so all duplicates go at once.
		// If nothing matches, the contents stay the same in a new array.
		Graphic[] _baseGraphic = new Graphic[]{};

		for(int n=0;n<baseGraphic.Length;n++) 
		{
			if(baseGraphic[n] != _graphic) _baseGraphic = _baseGraphic.Concat(new Graphic[]{baseGraphic[n]}).ToArray();
		}

		baseGraphic = _baseGraphic;
	}
    public virtual void AddGraphic(Graphic _graphic)
	{
		if(_graphic != null)
		{
			bool alreadyAdded = false;
			// Uses reference equality, so the same Graphic is never stored twice through this
			// method.
			for(int n=0;n < baseGraphic.Length;n++) 
			{
				if(baseGraphic[n] == _graphic) 
				{
					alreadyAdded = true;
					break;
				}
			}
			if(!alreadyAdded) baseGraphic = baseGraphic.Concat(new Graphic[]{_graphic}).ToArray();
		}
	}
    public override void Awake()
    {
		base.Awake();
    }
    public override void Start()
	{
		base.Start();
	}
	public override void Update () 
	{
		base.Update();
		UpdateVisibility();
	}

	//initialization
	public override bool InitializationRequirementsMet()
	{
		// Can only initialize while not yet initialized; ReadyToInitialize checks
		// InitializationAllowed first and this second.
		return (!initialized);
	}
    public override bool ReadyToInitialize()
	{
		bool output = InitializationAllowed();
		if(output) output = InitializationRequirementsMet();
		return output;
	}
	public override void Initialize()
	{
		base.Initialize();
	}
	public override void RevealHierarchy ()
	{
		base.RevealHierarchy();

        // Runs after the base reveal so the stored visibility, not whatever the base set, ends up
        // as the group alpha.
        if (canvasGroup != null) canvasGroup.alpha = visibility;
	}
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
	}
    public override void UpdateSprite()
    {
        base.UpdateSprite();
    }
    public override void SetManager()
	{
		base.SetManager();
	}

	//layout
	public override void SetupAutoLayout()
	{
		base.SetupAutoLayout();
	}
	public override void UpdateAutoLayout()
	{
		base.UpdateAutoLayout();
	}
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}
	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}
	//enabling and disabling
    public virtual bool GetKeepAlwaysEnabled()
	{
		return keepAlwaysEnabled;
	}
    public virtual void SetKeepAlwaysEnabled(bool _keepAlwaysEnabled)
	{
		keepAlwaysEnabled = _keepAlwaysEnabled;
	}
	//APIs
    public virtual float GetWidth()
	{
		return rectTransform.rect.width;
	}
    public virtual float GetHeight()
	{
		return rectTransform.rect.height;
	}

    public virtual void SetVisibility(float _visibility) 
	{
		// For example, SetVisibility(0) gives 0.00001 with keepAlwaysEnabled and 0 without it;
		// SetVisibility(1.5) gives 1 either way. The inequality check below skips the log and the
		// propagation when the value has not changed.
		if(keepAlwaysEnabled) _visibility = Mathf.Clamp(_visibility, 0.00001f, 1.0f);
		else _visibility = Mathf.Clamp(_visibility, 0.0f, 1.0f);

		if(visibility != _visibility)
		{
			if(testMode) UnityEngine.Debug.Log(gameObject.name + " - SetVisibility(" + _visibility + ")");
			visibility = _visibility;
			UpdateVisibility();
		}
	}
	public virtual void UpdateVisibility()
	{
		visibility = Mathf.Clamp(visibility, 0.0f, 1.0f);

		// While IsConcealed() is true the CanvasGroup alpha is left untouched, but children and
		// graphics below still receive the value.
		if(canvasGroup != null && !IsConcealed() && canvasGroup.alpha != visibility) canvasGroup.alpha = visibility;
		
		for(int n=0;n < graphic.Length;n++) 
		{
			// Each child applies its own clamping, including its own keepAlwaysEnabled floor, so a
			// child can end slightly above a parent set to 0.
			if(graphic[n] != null) graphic[n].SetVisibility(visibility);
		}
		for(int n=0;n < baseGraphic.Length;n++) 
		{
			if(baseGraphic[n] != null)
			{
				// Only the alpha channel is replaced and RGB is kept; the write happens only when
				// alpha differs, so an unchanged graphic is not reassigned every frame.
				if(baseGraphic[n].color.a != visibility)
				{
					Color color = baseGraphic[n].color;
					color.a = visibility;
					baseGraphic[n].color = color;
				}
			}
		}
	}
    public virtual bool IsGUIHierarchyGraphicInArray(GUIHierarchyGraphic g, GUIHierarchyGraphic[] array)
	{
		for(int n=0;n < array.Length;n++) 
		{
			if(array[n] != null && array[n] == g)return true;
		}
		return false;
	}	
	public virtual bool IsGUIHierarchyGraphicInArray(Graphic g, GUIHierarchyGraphic[] array)
	{
		for(int n=0;n < array.Length;n++) 
		{
			// Matches a plain Graphic to a hierarchy graphic that shares its RectTransform; g must
			// be non-null.
			if(array[n] != null && array[n].rectTransform == g.rectTransform) return true;
		}
		return false;
	}
	public virtual bool GraphicIncluded(Graphic searchedGraphic)
	{
		// Direct graphics are searched before recursing into children, so a direct match returns
		// without touching the child tree.
		for(int n=0;n < baseGraphic.Length;n++) 
		{
			if(baseGraphic[n] == searchedGraphic) return true;
		}
		for(int n=0;n < graphic.Length;n++) 
		{
			// Recurses into child hierarchy graphics. A null entry here is skipped.
			if(graphic[n] != null && graphic[n].GraphicIncluded(searchedGraphic)) return true;
		}

		return false;
	}
}
