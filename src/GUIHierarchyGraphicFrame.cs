/*
 * Keeps a UI frame inside a bounding rectangle and optionally holds it at a fixed gap from one
 * edge. The bounding rectangle is the virtual screen's RectTransform if one is set, otherwise the
 * item's parent. When alwaysUpdatePosition is set, each Update calls UpdatePosition, which
 * measures the item relative to the screen's bottom-left corner into borderMin/borderMax, then
 * turns that into per-side overflow (how far it sticks out) and edgeOffset (gap to the edge).
 * StickToEdge then restores the gap recorded in originalEdgeOffset on the aligned side, and
 * ClampPosition pushes the item back inside. The measurement fields are shared scratch state that
 * every GetPositionOverflow call overwrites, so each step depends on the measurement taken just
 * before it. Every move goes through a Shift method that appends to a history, which is cleared at
 * the start of each UpdatePosition.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// One logged move: a direction arrow plus a reason such as clamp, sticking or repulsion, and the
/// distance moved.
/// </summary>
[System.Serializable]
public class GUIHierarchyGraphicFrameAnchoredPositionShiftHistory
{
	public string note;
	public float amount;
	public GUIHierarchyGraphicFrameAnchoredPositionShiftHistory(string note,float amount)
	{
		this.note = note;
		this.amount = amount;
	}
}


[System.Serializable]
public class GUIHierarchyGraphicFrame : GUIHierarchyGraphic
{
	private Vector2 virtualScreenPivot = new Vector2(-1,-1);

	public bool alwaysUpdatePosition = true;
	public bool updatePosition = true;
	public int horizontalOffset = 20;
	public int verticalOffset = 10;
	public HorizontalAlign horizontalAlign = HorizontalAlign.None;
	public VerticalAlign verticalAlign = VerticalAlign.None;
	protected HorizontalAlign lastHorizontalAlign = HorizontalAlign.None;
	protected VerticalAlign lastVerticalAlign = VerticalAlign.None;
	public bool horizontalClamp = true;
	public bool verticalClamp = true;
	/// <summary>
	/// Per-side distance the item extends past the screen; only one of overflow and edgeOffset is
	/// nonzero on each side.
	/// </summary>
	protected RectOffset overflow;
	protected RectOffset edgeOffset;
	/// <summary>
	/// Gaps captured by UpdateOriginalEdgeOffset that StickToEdge tries to restore; all zero
	/// disables sticking.
	/// </summary>
	protected RectOffset originalEdgeOffset;
	protected Vector2 borderMin;
	protected Vector2 borderMax;
	protected float itemRectTransformWidth;
	protected float itemRectTransformHeight;
	protected GUIHierarchyVirtualScreen virtualScreen;
	protected bool dragging = false;
	protected bool ignoreAlignmentUpdate = false;
	protected Vector2 dragOriginPosition = Vector2.zero;
	protected Vector2 dragDeltaPosition = Vector2.zero;
	protected float pageOffsetSize;
	protected GUIHierarchyGraphicFrameAnchoredPositionShiftHistory[] anchoredPositionShiftHistory = new GUIHierarchyGraphicFrameAnchoredPositionShiftHistory[]{};
	public virtual void SetVirtualScreen(GUIHierarchyVirtualScreen _virtualScreen)
	{
		virtualScreen = _virtualScreen;
	}
    public override void Awake()
    {
		base.Awake();
		overflow = new RectOffset(0,0,0,0);
		edgeOffset = new RectOffset(0,0,0,0);
		originalEdgeOffset = new RectOffset(0,0,0,0);
    }
    public override void Start()
	{
		base.Start();
	}
	public override void Update () 
	{
		base.Update();
		if(alwaysUpdatePosition) UpdatePosition();
		// OnAlignmentChange copies the current alignments into the last values, so this fires once
		// per change rather than every frame.
		if( horizontalAlign != lastHorizontalAlign || verticalAlign != lastVerticalAlign ) OnAlignmentChange();
	}

	//initialization
	public override bool InitializationRequirementsMet()
	{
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

	//clamping
	public virtual void SetHorizontalClamp(bool _horizontalClamp)
	{
		horizontalClamp = _horizontalClamp;
	}
	public virtual void SetVerticalClamp(bool _verticalClamp)
	{
		verticalClamp = _verticalClamp;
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
	//positions

	public virtual void UpdatePosition()
	{	
		// The history is cleared first so that, after this call, it lists only the moves made
		// during this update.
		ResetAnchoredPositionShiftHistory();

		if(virtualScreen != null) GetPositionOverflow(rectTransform,virtualScreen.rectTransform);
		else GetPositionOverflow(rectTransform, rectTransform.parent as RectTransform);
		// StickToEdge uses the edgeOffset values just measured; ClampPosition then measures again
		// itself, because sticking may have moved the item.
		StickToEdge();

		if(virtualScreen != null) ClampPosition(rectTransform,virtualScreen.rectTransform,false);
		else ClampPosition(rectTransform, rectTransform.parent as RectTransform,false);
	}
	public virtual void ClampPosition(RectTransform itemRectTransform)
	{
		if(virtualScreen != null) ClampPosition(itemRectTransform,virtualScreen.rectTransform,false);
		else ClampPosition(itemRectTransform, itemRectTransform.parent as RectTransform,false);
	}
	public virtual void GetPositionOverflow(RectTransform itemRectTransform)
	{
		if(virtualScreen != null) GetPositionOverflow(itemRectTransform,virtualScreen.rectTransform);
		else GetPositionOverflow(itemRectTransform, itemRectTransform.parent as RectTransform);
	}
	public virtual void GetPositionOverflow(RectTransform itemRectTransform, RectTransform screenRectTransform)
	{
		CalculateRelativePosition(itemRectTransform,screenRectTransform);
		CalculateBorder(itemRectTransform,screenRectTransform);
		CalculateOverflow(itemRectTransform,screenRectTransform);
	}
	public virtual void CalculateRelativePosition(RectTransform itemRectTransform, RectTransform screenRectTransform)
	{
		// The screen's parent must be a RectTransform, otherwise the cast yields null and reading
		// rect throws. Without a virtual screen, that is the item's grandparent.
		pageOffsetSize = (screenRectTransform.parent as RectTransform).rect.width - screenRectTransform.rect.width;

		// Adding width*pivot converts from pivot-centred local coordinates to coordinates from the
		// screen's bottom-left. For example, with screen width 800, pivot 0.5 and item local x of
		// -100, relative x is 300. When manager.isRTL is true, the width gap between the screen
		// and its parent is also subtracted.
		if(manager.isRTL) relativePosition = new Vector2(itemRectTransform.localPosition.x + screenRectTransform.rect.width*screenRectTransform.pivot.x-pageOffsetSize,itemRectTransform.localPosition.y + screenRectTransform.rect.height*screenRectTransform.pivot.y);
		else relativePosition = new Vector2(itemRectTransform.localPosition.x + screenRectTransform.rect.width*screenRectTransform.pivot.x,itemRectTransform.localPosition.y + screenRectTransform.rect.height*screenRectTransform.pivot.y);

		itemRectTransformWidth = itemRectTransform.rect.width;
		itemRectTransformHeight = itemRectTransform.rect.height;

	}
	public virtual void CalculateBorder(RectTransform itemRectTransform, RectTransform screenRectTransform)
	{
		// Edges are floored to whole units. For example, relative x 300 with width 200 and pivot
		// 0.5 gives borderMin.x 200 and borderMax.x 400.
		borderMin = new Vector2(Mathf.Floor(relativePosition.x - itemRectTransformWidth*itemRectTransform.pivot.x),Mathf.Floor(relativePosition.y - itemRectTransformHeight*itemRectTransform.pivot.y));
		borderMax = new Vector2(Mathf.Floor(relativePosition.x + itemRectTransformWidth*(1-itemRectTransform.pivot.x)),Mathf.Floor(relativePosition.y + itemRectTransformHeight*(1-itemRectTransform.pivot.y)));
	}
	public virtual void CalculateOverflow(RectTransform itemRectTransform, RectTransform screenRectTransform)
	{
		overflow.left=0;
		overflow.right=0;
		overflow.top=0;
		overflow.bottom=0;

		edgeOffset.left=0;
		edgeOffset.right=0;
		edgeOffset.top=0;
		edgeOffset.bottom=0;

		// For example, on an 800-wide screen, borderMax.x 850 gives overflow.right 50 with
		// edgeOffset.right 0, while 760 gives edgeOffset.right 40. Values are truncated by the int
		// cast.
		if(borderMax.x> screenRectTransform.rect.width) overflow.right =  (int)(borderMax.x - screenRectTransform.rect.width);
		else edgeOffset.right = (int)(screenRectTransform.rect.width - borderMax.x);

		if(borderMin.x < 0) overflow.left =  (int)(0 - borderMin.x);
		else edgeOffset.left =  (int)borderMin.x;
		
		if(borderMax.y > screenRectTransform.rect.height) overflow.top =  (int)(borderMax.y - screenRectTransform.rect.height);
		else edgeOffset.top = (int)(screenRectTransform.rect.height - borderMax.y);

		if(borderMin.y < 0) overflow.bottom =  (int)(0 - borderMin.y);
		else edgeOffset.bottom = (int)(borderMin.y - verticalOffset);

	}
	public virtual void StickToEdge()
	{
		// While dragging, or once after ignoreAlignmentUpdate is set, the current gaps become the
		// target instead of being corrected.
		if(dragging || ignoreAlignmentUpdate) UpdateOriginalEdgeOffset();
		else if(updatePosition) 
		{
			if(originalEdgeOffset.left != 0 || originalEdgeOffset.right != 0 || originalEdgeOffset.top != 0 || originalEdgeOffset.bottom != 0)
			{
				// For example, if the original left gap is 30 and the measured gap is now 50, the
				// item moves left 20 so the gap returns to 30. The other sides work the same way,
				// each moving toward its own edge.
				if(horizontalAlign == HorizontalAlign.Left) ShiftAnchoredPositionLeft(rectTransform,edgeOffset.left - originalEdgeOffset.left,"sticking");
				if(horizontalAlign == HorizontalAlign.Right) ShiftAnchoredPositionRight(rectTransform,edgeOffset.right - originalEdgeOffset.right,"sticking");
				// Centering only zeroes anchoredPosition.x. It is logged with amount 0 because no
				// distance is computed.
				if(horizontalAlign == HorizontalAlign.Center) SetAnchoredPositionCenter(rectTransform);
				if(verticalAlign == VerticalAlign.Top) ShiftAnchoredPositionUp(rectTransform,edgeOffset.top - originalEdgeOffset.top,"sticking");
				if(verticalAlign == VerticalAlign.Bottom) ShiftAnchoredPositionDown(rectTransform,edgeOffset.bottom - originalEdgeOffset.bottom,"sticking");
			}
		}

		// UpdateOriginalEdgeOffset has just made the gaps equal, so the flag is cleared on the
		// same call that took the snapshot. Setting it therefore captures the current gaps only
		// once.
		if(ignoreAlignmentUpdate && edgeOffset.left == originalEdgeOffset.left && edgeOffset.right == originalEdgeOffset.right && edgeOffset.top == originalEdgeOffset.top && edgeOffset.bottom == originalEdgeOffset.bottom) ignoreAlignmentUpdate = false;
	}
	public virtual void UpdateOriginalEdgeOffset()
	{
		originalEdgeOffset.left = edgeOffset.left;
		originalEdgeOffset.right = edgeOffset.right;
		originalEdgeOffset.top = edgeOffset.top;
		originalEdgeOffset.bottom = edgeOffset.bottom;
	}
	public virtual void SetAnchoredPositionCenter(RectTransform itemRectTransform)
	{
		itemRectTransform.anchoredPosition = new Vector2(0,itemRectTransform.anchoredPosition.y);
		AddAnchoredPositionShiftHistory("<- " + "center",0);
	}
	public virtual void ShiftAnchoredPositionLeft(RectTransform itemRectTransform, float amount, string note)
	{
		
		itemRectTransform.anchoredPosition = new Vector2(itemRectTransform.anchoredPosition.x-amount,itemRectTransform.anchoredPosition.y);
		AddAnchoredPositionShiftHistory("<- " + note,amount);
	}
	public virtual void ShiftAnchoredPositionRight(RectTransform itemRectTransform, float amount, string note)
	{
		itemRectTransform.anchoredPosition = new Vector2(itemRectTransform.anchoredPosition.x+amount,itemRectTransform.anchoredPosition.y);
		AddAnchoredPositionShiftHistory("-> " + note,amount);
	}
	public virtual void ShiftAnchoredPositionDown(RectTransform itemRectTransform, float amount, string note)
	{
		itemRectTransform.anchoredPosition = new Vector2(itemRectTransform.anchoredPosition.x,itemRectTransform.anchoredPosition.y-amount);
		AddAnchoredPositionShiftHistory("V " + note,amount);
	}
	public virtual void ShiftAnchoredPositionUp(RectTransform itemRectTransform, float amount, string note)
	{
		itemRectTransform.anchoredPosition = new Vector2(itemRectTransform.anchoredPosition.x,itemRectTransform.anchoredPosition.y+amount);
		AddAnchoredPositionShiftHistory("^ " + note,amount);
	}
	/// <summary>
	/// The history array is rebuilt one element longer on each move.
	/// </summary>
	public virtual void AddAnchoredPositionShiftHistory(string note, float amount)
	{
		anchoredPositionShiftHistory = anchoredPositionShiftHistory.Concat(new GUIHierarchyGraphicFrameAnchoredPositionShiftHistory[]{new GUIHierarchyGraphicFrameAnchoredPositionShiftHistory(note,amount)}).ToArray();
	}
	public virtual void ResetAnchoredPositionShiftHistory()
	{
		anchoredPositionShiftHistory = new GUIHierarchyGraphicFrameAnchoredPositionShiftHistory[]{};
	}
	//This does the clamping, overriders just need to set the correct overflow distance and margins - palcementWRTexpectedHOLDERSIZE = margin
	public virtual void ClampPosition(RectTransform itemRectTransform, RectTransform screenRectTransform, bool repulsionOffset)
	{
		// Captured before any shift so the final comparison can tell whether this call moved the
		// item at all.
		Vector3 originalPosition = itemRectTransform.anchoredPosition;

		if(itemRectTransform != null && screenRectTransform != null)
		{
			// Measures again here because this method can be called directly, without
			// UpdatePosition having measured first.
			GetPositionOverflow(itemRectTransform,screenRectTransform);

			// reset overflow for Right (i.e. positive) by the object's width in cases where the width is larger than the screen size
			if(itemRectTransformWidth > screenRectTransform.rect.width) overflow.right =  (int)(overflow.right - (itemRectTransformWidth - screenRectTransform.rect.width));

			// reset overflow for Bottom (i.e. negative) by the object's height in cases where the height is larger than the screen size 
			if(itemRectTransformHeight > screenRectTransform.rect.height) overflow.bottom =  (int)(overflow.bottom - (itemRectTransformHeight - screenRectTransform.rect.height));

			//	round overflow - doesn't make a significant difference, but for perfect centeringm, this is a best practice
			overflow.left = (int)Mathf.Floor(overflow.left);
			overflow.right = (int)Mathf.Floor(overflow.right);
			overflow.top = (int)Mathf.Floor(overflow.top);
			overflow.bottom = (int)Mathf.Floor(overflow.bottom);

			// Records whether a clamp shift happened, which makes the edge gaps stale.
			bool overwriteEdgeOffsets = false;
			if(updatePosition) 
			{
				//clamp to parent rect
				if(horizontalClamp)
				{
					// For example, overflow.right 50 moves the item left 50, so its right edge
					// lands on the screen edge.
					if(overflow.right > 0)
					{
						ShiftAnchoredPositionLeft(itemRectTransform,overflow.right,"clamp");
						overwriteEdgeOffsets = true;
					}

					if(overflow.left > 0)
					{
						ShiftAnchoredPositionRight(itemRectTransform,overflow.left,"clamp");
						overwriteEdgeOffsets = true;
					}
				}
				if(verticalClamp)
				{
					//y-axis is flipped - top is negative, bottom is positive
					if(overflow.top > 0)
					{
						ShiftAnchoredPositionDown(itemRectTransform,overflow.top,"clamp");
						overwriteEdgeOffsets = true;
					}

					if(overflow.bottom > 0)
					{
						ShiftAnchoredPositionUp(itemRectTransform,overflow.bottom,"clamp");
						overwriteEdgeOffsets = true;
					}
				}
			}

			// Measures again so the offset step below works from gaps taken after clamping.
			if(overwriteEdgeOffsets) GetPositionOverflow(itemRectTransform,screenRectTransform);
			//apply negative offset
			if(updatePosition) 
			{
				//we need negative values for sticking panels to the sides, but only for non-overflow sides - so x<0 is valid only if x.overflow = 0
				if(horizontalClamp && horizontalOffset < 0)
				{
					// Snaps the item flush to the aligned side by moving it the full gap. The
					// amount is the gap itself, not horizontalOffset.
					if(edgeOffset.left > 0 && horizontalAlign == HorizontalAlign.Left) ShiftAnchoredPositionLeft(itemRectTransform,edgeOffset.left,"sticking");
					if(edgeOffset.right > 0 && horizontalAlign == HorizontalAlign.Right) ShiftAnchoredPositionRight(itemRectTransform,edgeOffset.right,"sticking");
				}
				if(verticalClamp && verticalOffset < 0)
				{
					if(edgeOffset.top > 0 && verticalAlign == VerticalAlign.Top) ShiftAnchoredPositionUp(itemRectTransform,edgeOffset.top,"sticking");
					if(edgeOffset.bottom > 0 && verticalAlign == VerticalAlign.Bottom) ShiftAnchoredPositionDown(itemRectTransform,edgeOffset.bottom,"sticking");
				}
				//apply positive offfset 
				if(repulsionOffset) 	
				{	
					if(horizontalClamp && horizontalOffset > 0)
					{
						// For example, with horizontalOffset 20, a right gap of 5 and a left gap
						// of 100, the item moves left 15 so the right gap becomes 20. The opposite
						// gap must exceed the offset so the move cannot push the item into the
						// other edge.
						if(edgeOffset.right >= 0 && edgeOffset.right < horizontalOffset && edgeOffset.left > horizontalOffset) ShiftAnchoredPositionLeft(itemRectTransform,horizontalOffset - edgeOffset.right,"repulsion");
						if(edgeOffset.left >= 0 && edgeOffset.left < horizontalOffset && edgeOffset.right > horizontalOffset) ShiftAnchoredPositionRight(itemRectTransform,horizontalOffset - edgeOffset.left,"repulsion");
					}
					if(verticalClamp && verticalOffset > 0)
					{
						//y-axis is flipped - top is negative, bottom is positive
						if(edgeOffset.top >= 0 && edgeOffset.top < verticalOffset && edgeOffset.bottom > verticalOffset) ShiftAnchoredPositionDown(itemRectTransform,verticalOffset - edgeOffset.top,"repulsion");
						if(edgeOffset.bottom >= 0 && edgeOffset.bottom < verticalOffset && edgeOffset.top > verticalOffset) ShiftAnchoredPositionUp(itemRectTransform,verticalOffset - edgeOffset.bottom,"repulsion");
					}
				}
			}
		}




		// The hook fires only when this call changed anchoredPosition; the Vector3 cast lets it
		// compare against the captured value.
		if(originalPosition != (Vector3)itemRectTransform.anchoredPosition) OnGraphicFramePositionChange();
	}
	public virtual void OnAlignmentChange()
	{
		lastHorizontalAlign = horizontalAlign;
		lastVerticalAlign = verticalAlign;
	}
	/// <summary>
	/// Does nothing here; it runs after any ClampPosition call that moved the item.
	/// </summary>
	public virtual void OnGraphicFramePositionChange()
	{
	}
}
