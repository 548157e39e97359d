/*
 * Serves as the shared base for table rows and cells in a GUI hierarchy. It holds an element's
 * type, index, sprites, colors and cell size, and styles its background and grid image children
 * from those colors. An unset color (Color.clear) is resolved up the parent chain, so a cell can
 * inherit a row's grid color. Update counts down frame delays to defer the table layout refresh
 * and the application of a draft. UseDraft copies a draft's fields onto the element, and
 * subclasses extend it to build children.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;


[System.Serializable]
[ExecuteInEditMode()] 
public class GUIHierarchyTableElement : GUIHierarchyElement
{
	public GUIHierarchyTableElementType type;
	public int index;
	
	public Sprite backgroundSprite;
	public Sprite gridSprite;
	
	public GUIHierarchyImage backgroundImageElement;
	public GUIHierarchyImage gridImageElement;
	
	public Color backgroundColor;
	public Color gridColor;
	public Color textColor;
	
	public float cellWidth;
	public float cellHeight;
	
	/// <summary>
	/// Used to resolve inherited colors and to name cells; a null parent ends every parent walk.
	/// </summary>
	public GUIHierarchyTableElement parent;
	
	/// <summary>
	/// Next free sibling slot. SetSiblingIndexes leaves it just after the image children, so
	/// subclasses continue numbering from there.
	/// </summary>
	protected int siblingIndexCounter;
	/// <summary>
	/// Frame countdown for UpdateTableLayout; -1, as set in the constructor, means nothing is
	/// pending.
	/// </summary>
	protected int updateTableLayoutCounter;
	
	protected GUIHierarchyTableElementDraft useDraftItem;
	/// <summary>
	/// Frame countdown for applying useDraftItem, where -1 has the same meaning.
	/// </summary>
	protected int useDraftCounter;
	protected RectTransform parentRectTransform;
	
	/// <summary>
	/// Set by the row's UpdateResources. Until it is set, the layout countdown is held rather than
	/// decremented.
	/// </summary>
	protected bool readyForLayoutUpdate;
	
	public GUIHierarchyTableElement() : base()
	{
		this.type = GUIHierarchyTableElementType.None;
		this.backgroundColor = Color.clear;
		this.gridColor = Color.clear;
		this.textColor = Color.clear;
		this.updateTableLayoutCounter = -1;
		this.useDraftCounter = -1;
	}
	
	/// <summary>
	/// The base lifecycle runs only in play mode, but sibling order is set in the editor too,
	/// because the class runs in edit mode.
	/// </summary>
	public override void Awake () 
	{
        if(Application.isPlaying)
		{
			base.Awake();
		}
		this.SetSiblingIndexes();
	}
	
	/// <summary>
	/// Places the background image first and the grid image after it, so the grid draws over the
	/// background. With both present they take slots 0 and 1, and the counter ends at 2.
	/// </summary>
	public virtual void SetSiblingIndexes()
	{
		this.siblingIndexCounter = 0;
		
		if(this.backgroundImageElement != null)
		{
			this.backgroundImageElement.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
			this.backgroundImageElement.SetSiblingIndex(this.siblingIndexCounter);
			this.siblingIndexCounter++;
		}
		
		if(this.gridImageElement != null)
		{
			this.gridImageElement.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
			this.gridImageElement.SetSiblingIndex(this.siblingIndexCounter);
			this.siblingIndexCounter++;
		}
	}
	
	public override void Start () 
	{
		if(Application.isPlaying)
		{
			base.Start();
		}
	}
	
	public virtual bool IsReadyForLayoutUpdate()
	{
		return this.readyForLayoutUpdate;
	}
	
	// Update is called once per frame
	public override void Update () 
	{
		if(Application.isPlaying)
		{
			base.Update();
		}
		else 
		{
			this.UpdateName();
		}
		
		// Fetched lazily because GetLayoutElement and the row height code read it.
		if(this.layoutElement == null)
		{
			this.layoutElement = (UnityEngine.UI.LayoutElement)this.gameObject.GetComponent(typeof(UnityEngine.UI.LayoutElement));
		}
		
		this.UpdateResources();
		
		// A delay of 2 runs the layout on the third ready frame: 2 becomes 1, 1 becomes 0, then at
		// 0 it runs and drops to -1. Frames where the element is not ready do not count down.
		if(this.readyForLayoutUpdate && this.updateTableLayoutCounter > -1)
		{
			if(this.updateTableLayoutCounter == 0)
			{
				this.UpdateTableLayout();
			}
			this.updateTableLayoutCounter--;
		}
		
		// The draft countdown works the same way but does not wait for readiness.
		if(this.useDraftCounter > -1)
		{
			if(this.useDraftCounter == 0)
			{
				this.UseDraft(this.useDraftItem);
			}
			this.useDraftCounter--; 
		}
	}
	
	public virtual void UpdateName()
	{
		// The name is the lowercased type plus indexes, so a cell with index 3 whose parent has
		// index 2 becomes cell_2_3. A cell without a parent gets no suffix.
		this.gameObject.name = this.type.ToString().ToLower();
		if(this.type == GUIHierarchyTableElementType.Cell)
		{
			if(this.parent != null)
			{
				this.gameObject.name += "_" + this.parent.index + "_" + this.index;
			}
		}
		else if(this.type == GUIHierarchyTableElementType.Row)
		{
			this.gameObject.name += "_" + this.index;
		}
		else 
		{
			this.gameObject.name += "_" + this.index;
		}
	}
	
	public virtual void UpdateTableLayout(int delay)
	{
		this.updateTableLayoutCounter = delay; 
	}
	
	public virtual void UpdateTableLayout()
	{
		// Image alpha doubles as visibility, and a fully transparent color deactivates the image
		// object.
		if(this.gridImageElement != null && this.gridImageElement.image != null)
		{
			this.gridImageElement.image.color = this.GetGridColor();
			this.gridImageElement.visibility = this.GetGridColor().a;
			this.gridImageElement.gameObject.SetActive(this.gridImageElement.visibility > 0);
		}
		
		if(this.backgroundImageElement != null && this.backgroundImageElement.image != null)
		{
			this.backgroundImageElement.image.color = this.GetBackgroundColor();
			this.backgroundImageElement.visibility = this.GetBackgroundColor().a;
			this.backgroundImageElement.gameObject.SetActive(this.backgroundImageElement.visibility > 0);
		}
	}
	
	public virtual void UseDraft (GUIHierarchyTableElementDraft draft, int delay)
	{
		this.useDraftItem = draft;
		this.useDraftCounter = delay;
	}
	
	public virtual void UseDraft (GUIHierarchyTableElementDraft draft, RectTransform _parentRectTransform, int delay)
	{
		this.useDraftItem = draft;
		this.useDraftCounter = delay;
		this.parentRectTransform = _parentRectTransform;
	}
	
	/// <summary>
	/// A value of zero or below applies the stored draft at once. At exactly zero, Update also sees
	/// the counter and applies the draft once more on the next frame before the counter reaches -1.
	/// </summary>
	public virtual void SetUseDraftCounter(int _useDraftCounter)
	{
		this.useDraftCounter = _useDraftCounter;
		if(this.useDraftCounter <= 0)
		{
			this.UseDraft(this.useDraftItem);
		}
	}
	
	public virtual void SetParentRectTransform(RectTransform _parentRectTransform)
	{
		this.parentRectTransform = _parentRectTransform;
	}
	
	public virtual void UseDraft (GUIHierarchyTableElementDraft draft, RectTransform _parentRectTransform)
	{
		this.parentRectTransform = _parentRectTransform;
		this.UseDraft(draft);
	}
	
	/// <summary>
	/// Overwrites this element's type, index, sprites, colors and sizes with the draft's values,
	/// then renames the object to match.
	/// </summary>
	public virtual void UseDraft (GUIHierarchyTableElementDraft draft)
	{
		this.type = draft.type;
		this.index = draft.index;
		this.backgroundSprite = draft.backgroundSprite;
		this.gridSprite = draft.gridSprite;
		this.backgroundColor = draft.backgroundColor;
		this.gridColor = draft.gridColor;
		this.textColor = draft.textColor;
		this.cellWidth = draft.cellWidth;
		this.cellHeight = draft.cellHeight;
		this.UpdateName();
	}
	
	public virtual void UpdateResources()
	{
	}
	
	/// <summary>
	/// Color.clear means unset: the first non-clear color up the parent chain wins, otherwise clear
	/// is returned. A deliberately transparent black equals Color.clear and so also falls through
	/// to the parent.
	/// </summary>
	public virtual Color GetTextColor()
	{
		if(this.textColor != Color.clear)
		{
			return this.textColor;
		}
		if(this.parent != null)
		{
			return this.parent.GetTextColor();
		}
		return Color.clear;
	}
	
	/// <summary>
	/// Returns the value of the first attribute whose name does not contain nolang_, or an empty
	/// string when every name does or there are none.
	/// </summary>
	public virtual string GetNodeText(XMLNode _node)
	{
		for(int i=0; i<_node.attributeNames.Length; i++)
		{
			if(_node.attributeNames[i].IndexOf("nolang_") < 0)
			{
				return _node.attributes[_node.attributeNames[i]];
			}
		}
		return string.Empty;
	}
	
	public virtual Color GetBackgroundColor()
	{
		if(this.backgroundColor != Color.clear)
		{
			return this.backgroundColor;
		}
		if(this.parent != null)
		{
			return this.parent.GetBackgroundColor();
		}
		return Color.clear;
	}
	
	public virtual Color GetGridColor()
	{
		if(this.gridColor != Color.clear)
		{
			return this.gridColor;
		}
		if(this.parent != null)
		{
			return this.parent.GetGridColor();
		}
		return Color.clear;
	}

	public override UnityEngine.UI.LayoutElement GetLayoutElement()
	{
		return this.layoutElement;
	}
	
	public virtual int GetChildrenCount()
	{
		return 0;
	}
	
	/// <summary>
	/// -1 here stands for no preferred size; the row overrides the width and height versions.
	/// </summary>
	public virtual float GetPreferredWidth()
	{
		return -1;
	}
	
	public virtual float GetPreferredHeight(bool maximize)
	{
		return -1;
	}
	
	public virtual float GetPreferredHeight()
	{
		return -1;
	}
	
	/// <summary>
	/// In this base version every column gets the same cellWidth, and neither the index nor the
	/// cell is consulted.
	/// </summary>
	public virtual float GetColumnWidth(GUIHierarchyTableCell cell, int columnIdex)
	{
		return this.cellWidth;
	}
	
	public virtual float GetColumnWidth(int columnIdex)
	{
		return this.cellWidth;
	}
	
	public virtual int GetIndex(GUIHierarchyTableElement element)
	{
		return -1;
	}
	
	/// <summary>
	/// True only until the element has been initialized, so ReadyToInitialize, which also checks
	/// InitializationAllowed, lets initialization pass once.
	/// </summary>
	public override bool InitializationRequirementsMet()
	{
		return !this.initialized;
	}
	
	public override bool ReadyToInitialize()
	{
		bool result = this.InitializationAllowed();
		if (result) 
		{
			result = this.InitializationRequirementsMet();
		} 
		return result;
	}
	
	public override void Initialize ()
	{
		base.Initialize ();
	}
	public override void InitializeHierarchy ()
	{
		base.InitializeHierarchy ();
	}
	/// <summary>
	/// Stores the manager before calling the parameterless overload, so overrides of it, such as
	/// the row's propagation to cells, see the new value.
	/// </summary>
	public override void SetManager (GUIHierarchyManager _manager)
	{
		this.manager = _manager;
		this.SetManager();
	}

	public override void SetManager ()
	{
		base.SetManager ();
	}
	public override void SetupAutoLayout ()
	{
		base.SetupAutoLayout ();
	}
	public override void UpdateAutoLayout ()
	{
		base.UpdateAutoLayout ();
	}
	public override void LateUpdateAutoLayout ()
	{
		base.LateUpdateAutoLayout ();
	}
	public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout (changeType);
	}
	public override void UpdateLayoutOrientation ()
	{
		base.UpdateLayoutOrientation ();
	}
}
