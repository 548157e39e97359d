/*
 * Shows a tooltip-style hint panel next to a 2D or 3D text element and animates it open and
 * closed. Show(HintStruct) records the hint, stages its label in pendingLabel and queues a Hide,
 * then ApplyPendingLabel. Update ticks two countdowns: one runs CalcRect after the label has been
 * relaid out, and the other runs DoShow, which queues the open animation. CalcRect measures the
 * label, has k.textHint place the rect against the text's screen rect, and stores the centre in
 * screenPosition. Update moves the transform to that centre whenever it changes. skipShowHint
 * remembers the last hint's parent, so repeated Show calls for the same text do nothing until a
 * resize, or a click or scroll elsewhere, clears it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;

[Serializable]
public class GUIHierarchyHint : GUIHierarchyGraphic, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
	/// <summary>
	/// Moved from Opening to Opened and from Closing to Closed by UpdateHintAnimationState;
	/// OnHierarchyElementPointerDown only hides when this is Opened.
	/// </summary>
	public GUIHierarchyHintAnimationState hintAnimationState;
	
	public float transitionDuration;
	
	public AnimationClip animationClipOpen;
	
	public AnimationClip animationClipClose;
	
	/// <summary>
	/// Overwritten by CalcRect from the label's preferred width; kept unscaled, like height.
	/// </summary>
	public float width;
	
	public float height;
	
	/// <summary>
	/// One-shot flag: Update draws the debug rect once and clears it.
	/// </summary>
	public bool createDebugRect;
	
	/// <summary>
	/// One-shot flag: Update runs CalcRect once with the current hint and clears it.
	/// </summary>
	public bool calcRect;
	
	/// <summary>
	/// -1 means idle; any other value counts down once per Update, and CalcRect runs when it
	/// reaches 0.
	/// </summary>
	protected int calcRectCountdown;
	
	/// <summary>
	/// Same scheme as calcRectCountdown, but it triggers DoShow.
	/// </summary>
	protected int doShowCountdown;
	
	/// <summary>
	/// Centre of the hint rect in unscaled screen units, written by CalcRect and by the close
	/// handling in UpdateHintAnimationState.
	/// </summary>
	public Vector3 screenPosition;
	
	public Vector3 relativePositionVector3;
	
	public GUIHierarchyText2D guiHierarchyText2D;
	
	public kText2D text2D;
	
	public kText3D text3D;
	
	public GUIHierarchyScrollPanel scrollPanel;
	
	public GUIHierarchyImage background;
	
	public GUIHierarchyLabel label;
	
	/// <summary>
	/// The position last applied to the transform; ScreenPositionChanged compares against it.
	/// </summary>
	protected Vector3 lastScreenPosition;
	
	protected bool isActive;
	
	protected bool isTextEnabled;
	
	protected bool isBackgroundEnabled;
	
	protected GUIHierarchyLayoutDefault layoutDefault;
	
	/// <summary>
	/// Hint currently shown; the flag- and countdown-driven CalcRect calls in Update use it.
	/// </summary>
	protected HintStruct hint;

	/// <summary>
	/// Set only once GetAnimationClips has found the asset database clips, so later calls retry
	/// until then.
	/// </summary>
	protected bool animationClipsGot = false;
	
	/// <summary>
	/// Screen rect of the text the hint attaches to; CalcRect passes it to the placement call and
	/// draws it as the red debug rect.
	/// </summary>
	private Rect textRect;
	
	private bool hasBackground;
	
	private Vector2 pixelCorrectionVector;

	private bool updateRootLayoutElement = false;

	private float lastLabellabelPreferredWidth;
	
	/// <summary>
	/// Set when a close starts; Update clears it once the close clip has ended.
	/// </summary>
	private bool skipShow = false;
	
	/// <summary>
	/// Copy of the last hint passed to Show; a later hint with the same parent is ignored while
	/// this is set.
	/// </summary>
	private HintStruct skipShowHint = null;
	
	/// <summary>
	/// Padding in unscaled pixels that CalcRect adds on each side: 10 horizontally and 5
	/// vertically.
	/// </summary>
	private Vector2 hintBorder = new Vector2(10, 5);
	
	private bool backgroundEnabled = true;
	
	/// <summary>
	/// Lets both Hide overloads act only once per show.
	/// </summary>
	private bool hintShown = false;
	
	/// <summary>
	/// Label text staged by SetLabel and applied later by the queued ApplyPendingLabel action.
	/// </summary>
	private GUITextData pendingLabel;
	
	public GUIHierarchyHint()
	{
		transitionDuration = 0.15f;
		
		width = 20f;
		
		height = 15f;
		
		// Both countdowns start at -1, so nothing is triggered until Show or ApplyPendingLabel
		// sets them.
		calcRectCountdown = -1;
		
		doShowCountdown = -1;
		
		isActive = true;
		
		isTextEnabled = true;
		
		isBackgroundEnabled = true;
	}
	
	public override void Awake()
	{
		base.Awake();
		
		lateUpdateAutoLayoutCountdownStart = 4;
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// Compares x and y rounded to tenths and ignores z. For example, 100.04 and 100.02 both give
	/// 1000, so there is no change; 100.06 gives 1001, so it counts as a change.
	/// </summary>
	public virtual bool ScreenPositionChanged()
	{
		bool result = false;

		if (Mathf.Round(screenPosition.x * 10) != Mathf.Round(lastScreenPosition.x * 10) || Mathf.Round(screenPosition.y * 10) != Mathf.Round(lastScreenPosition.y * 10) )
		{
			result = true;
		}

		return result;
	}
	
	public override void LateUpdateAutoLayout()
	{
		base.LateUpdateAutoLayout();
	}
	
	/// <summary>
	/// Converts the label size to scaled pixels, grows it by hintBorder, lets kHint.CalcRect place
	/// it relative to textRect, then divides back to unscaled units.
	/// </summary>
	public virtual void CalcRect(HintStruct _hint)
	{
		width = label.layoutElement.preferredWidth;
		
		height = label.rectTransform.sizeDelta.y;

		// A label that has not been laid out yet has height 0; in that case nothing is
		// recalculated until the flag or countdown triggers CalcRect again.
		if (height > 0)
		{
			rect.width = width * manager.GetScaleFactor();
			rect.height = height * manager.GetScaleFactor();

			// If the hint has no parent, or the parent is neither kind of text, textRect and
			// hasBackground keep the values from the previous call.
			if ( _hint != null && _hint.parent != null )
			{
				if ( _hint.IsParentText2D() && guiHierarchyText2D != null )
				{
					textRect = guiHierarchyText2D.GetRectForHint();

					hasBackground = (_hint.parent as kText2D).IsBackgroundVisible();

					pixelCorrectionVector = k.textHint.pixelCorrection.bgText2D;
				}
				else if ( _hint.IsParentText3D() )
				{
					textRect = (_hint.parent as kText3D).GetScreenRect();

					// Lowers y by the rect's height, for example y 300 with height 20 becomes 280.
					textRect.y = textRect.y - textRect.height;

					hasBackground = (_hint.parent as kText3D).IsBackgroundVisible();

					pixelCorrectionVector = k.textHint.pixelCorrection.bgText3D;
				}
			}
			else
			{
				Debug.Log("FAIL (_hint != null && _hint.parent != null)");
			}
			
			// With a scale factor of 2 and a label 120 wide, the rect goes from 240 to 240 +
			// 2·10·2 = 280 wide, with x moved left by 20.
			rect.x -= hintBorder.x * manager.GetScaleFactor();
			
			rect.width += hintBorder.x * 2 * manager.GetScaleFactor();
			
			rect.y -= hintBorder.y * manager.GetScaleFactor();
			
			rect.height += hintBorder.y * 2 * manager.GetScaleFactor();

			// kHint.CalcRect works in scaled pixels; the next four lines undo the scale so rect is
			// unscaled again.
			rect = ((kHint)k.textHint).CalcRect(rect, false, textRect, hasBackground, Vector2.zero, true);

			rect.x = rect.x / manager.GetScaleFactor();

			rect.y = rect.y / manager.GetScaleFactor();

			rect.width = rect.width / manager.GetScaleFactor();

			rect.height = rect.height / manager.GetScaleFactor();

			layoutDefault.RemoveDebugRect(this, Color.green);
			
			layoutDefault.AddDebugRect(this, rect, Color.green, 0);

			layoutDefault.RemoveDebugRect(guiHierarchyText2D, Color.red);
			
			layoutDefault.AddDebugRect(guiHierarchyText2D, textRect, Color.red, 0);
			
			// For example, rect (100, 50, 140, 30) gives a centre of (170, 65), with z = 0.
			screenPosition = new Vector2(rect.x + (rect.width * 0.5f), rect.y + (rect.height * 0.5f));

			// Runs after rect is final, because UpdateRootLayoutElement compares rect.height with
			// height.
			UpdateRootLayoutElement();
			
			layoutDefault.AddDebugRect(this, rect, Color.yellow, 0);
		}
	}
	
	/// <summary>
	/// Recreates the LayoutElement if SetMaxWidth destroyed it. Min width is the label's preferred
	/// width plus 21. Min height is rect.height when that is smaller than height; otherwise it is
	/// height + 10·skinSize, for example 15 + 10 = 25 at skinSize 1.
	/// </summary>
	public virtual void UpdateRootLayoutElement()
	{
		if (layoutElement == null)
		{
			layoutElement = gameObject.AddComponent(typeof(LayoutElement)) as LayoutElement;
		}

		layoutElement.minWidth = label.layoutElement.preferredWidth + 21f;

		if (rect.height < height)
		{
			layoutElement.minHeight = rect.height;
		} 
		else
		{
			layoutElement.minHeight = height + (10f * manager.skinSize);
		}
	}
	
	public override void Update()
	{
		// Order within each tick: position, debug rect, CalcRect triggers, DoShow trigger, label
		// width watch, skipShow reset, then animation state.
		base.Update();
		
		if ( ScreenPositionChanged() )
		{
			relativePositionVector3 = new Vector3(screenPosition.x, screenPosition.y, 0);
			
			// On a world-space canvas the screen point is projected through the canvas camera;
			// otherwise screen coordinates are used directly as the local position.
			if (manager.canvas.renderMode == RenderMode.WorldSpace)
			{
				 RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, new Vector2(screenPosition.x, screenPosition.y), manager.canvas.worldCamera, out relativePositionVector3);

				// Keeps the hint on the canvas plane whatever depth the projection returned.
				relativePositionVector3.z = 0;
			}
			
			rectTransform.localPosition = relativePositionVector3;
			
			// Recorded only after moving, so each new position is applied once.
			lastScreenPosition = screenPosition;
		}
		
		if (createDebugRect)
		{
			CreateDebugRect();
			
			createDebugRect = false;
		}
		
		if (calcRect)
		{
			CalcRect(hint);
			
			calcRect = false;
		}
				
		// A value of 6 runs CalcRect on the seventh tick (6, 5, 4, 3, 2, 1, 0) and then settles at
		// -1.
		if (calcRectCountdown > -1)
		{
			if (calcRectCountdown == 0)
			{
				CalcRect(hint);
			}
			
			calcRectCountdown--;
		}
		
		if (doShowCountdown > -1)
		{
			if (doShowCountdown == 0)
			{
				DoShow();
			}			
			
			doShowCountdown--;
		}

		if ( label != null )
		{
			// Any change in the label's preferred width, for example after a new text, refreshes
			// the root layout element on the same tick.
			if ( lastLabellabelPreferredWidth != label.labelLayoutElement.preferredWidth )
			{
				updateRootLayoutElement = true;
				
				lastLabellabelPreferredWidth = label.labelLayoutElement.preferredWidth;
			}
			
			if (updateRootLayoutElement)
			{
				UpdateRootLayoutElement();
				
				updateRootLayoutElement = false;
			}
		}
		
		if (skipShow && AnimationClipEnded(animationClipClose))
		{
			skipShow = false;
		}
		
		UpdateHintAnimationState();
	}
	
	public virtual void CreateDebugRect()
	{
		if (layoutDefault != null)
		{
			layoutDefault.RemoveDebugRect(this, Color.green);
			
			layoutDefault.AddDebugRect(this, rect, Color.green, 0);
		}
	}	
	
	/// <summary>
	/// False when already initialized, when there is no manager, or when the manager has no
	/// imageDataManager.
	/// </summary>
	public override bool InitializationRequirementsMet()
	{
		bool result = !initialized;
		
		if (result)
		{
			result = manager != null;
		}
		
		if (result)
		{
			result = manager.imageDataManager != null;
		}

		return result;
	}
	
	public override bool ReadyToInitialize()
	{
		bool result = InitializationAllowed();
		
		if (result)
		{
			result = InitializationRequirementsMet();
		}

		return result;
	}
	
	/// <summary>
	/// Registers the clips once; the open clip is paired with activating the GameObject and the
	/// close clip with deactivating it.
	/// </summary>
	public override void InitializeAnimationStateData()
	{
		if (!animationStateDataInitialized)
		{
			base.InitializeAnimationStateData();
			
			AddAnimationStateData(animationClipOpen, animationClipClose);
			
			SetAction(animationClipOpen, GUIHierarchyElementAnimationAction.GameObjectActive);
			
			SetAction(animationClipClose, GUIHierarchyElementAnimationAction.GameObjectInactive);
		}
	}
	
	/// <summary>
	/// Fills only clips that are still unassigned, so clips set in the inspector are kept.
	/// </summary>
	public virtual void GetAnimationClips()
	{
		if (manager && manager.assetDatabase && manager.assetDatabase.animationClips != null)
		{
			if (!animationClipClose)
			{
				animationClipClose = manager.assetDatabase.animationClips.hintClose;
			}
			
			if (!animationClipOpen)
			{
				animationClipOpen = manager.assetDatabase.animationClips.hintOpen;
			}

			animationClipsGot = true;
		}
	}
	
	public override void Initialize()
	{
		base.Initialize();
		
		AddHierarchyElement(scrollPanel);
		
		AddHierarchyElement(background);
		
		AddHierarchyElement(label);

		AddHierarchyGraphic(label);
		
		AddHierarchyGraphic(background);
		
		AddHierarchyGraphic(scrollPanel);
		
		// Starts invisible, so the pointer handlers ignore events until the hint is shown.
		visibility = 0;
	}
	
	/// <summary>
	/// Builds the root horizontal layout with a content size fitter, then a layout-ignoring
	/// background, a scroll panel under it, and the label inside the scroll content wrapper.
	/// Children that already exist are reused, but their layout settings are applied again.
	/// </summary>
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();

		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
		layoutGroupSettings.childAlignmentMirror = true;
		SetHorizontalLayoutGroup(layoutGroupSettings);

		contentSizeFitter = gameObject.AddComponent(typeof(ContentSizeFitter)) as ContentSizeFitter;
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

		if (background == null)
		{
			background = manager.CreateGUIHierarchyImage("background", transform, "GUI Hint");
		}
		
		background.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
		background.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		background.layoutElementSettings.ignoreLayout = true;
		background.SetLayoutElement(background.layoutElementSettings);

		background.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		background.layoutGroupSettings.padding = new RectOffset(5,5,1,1);
		background.layoutGroupSettings.paddingMirror = true;
		background.layoutGroupSettings.childForceExpandWidth = true;
		background.layoutGroupSettings.childForceExpandHeight = true;
		background.SetHorizontalLayoutGroup(background.layoutGroupSettings);
		
		// The background starts fully transparent; SetBackgroundAlpha or SetBackgroundColor
		// reveals it later.
		Color bgColor = background.image.color;
		bgColor.a = 0;
		background.image.color = bgColor;
		
		background.SetKeepAlwaysEnabled(true);

		if (!scrollPanel)
		{
			scrollPanel = manager.CreateGUIHierarchyScrollPanel("scrollPanel", background.transform, GUIHierarchyScrollPanelOrientation.Vertical);
		}

		scrollPanel.CreateRectTransformData(TextAnchor.MiddleCenter, new Vector2(0,0));
		scrollPanel.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		scrollPanel.layoutGroupSettings.childForceExpandHeight = true;
		scrollPanel.SetHorizontalLayoutGroup(scrollPanel.layoutGroupSettings);
		scrollPanel.scrollBarSize = 6;
		scrollPanel.scrollBarImageId = "GUI Vertical ScrollBar";
		scrollPanel.scrollBarHandleImageId = "GUI Vertical ScrollBar Thumb";
		scrollPanel.SetDragDelegateObject(gameObject);
		scrollPanel.Initialize();
		scrollPanel.scrollBar.SetDisableWhenInvisible(true);
		scrollPanel.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		scrollPanel.layoutElementSettings.ignoreLayout = true;
		scrollPanel.SetLayoutElement(scrollPanel.layoutElementSettings);

		scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings.childAlignment = TextAnchor.UpperCenter;
		scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings.childForceExpandWidth = true;
		scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings.padding = new RectOffset(5,5,5,5);
		scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings.paddingMirror = true;
		scrollPanel.scrollContentRect.contentWrapper.SetVerticalLayoutGroup(scrollPanel.scrollContentRect.contentWrapper.layoutGroupSettings);

		scrollPanel.contentSizeFitter = scrollPanel.scrollContentRect.contentWrapper.gameObject.AddComponent(typeof(ContentSizeFitter)) as ContentSizeFitter;
		// The content fitter follows the panel's axis. A panel created here is vertical, so only
		// the vertical branch applies to it.
		if (scrollPanel.orientation == GUIHierarchyScrollPanelOrientation.Vertical)
		{
			scrollPanel.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		}
		if (scrollPanel.orientation == GUIHierarchyScrollPanelOrientation.Horizontal)
		{
			scrollPanel.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		}

		if (label == null)
		{
			label = manager.CreateGUIHierarchyLabel("label", scrollPanel.scrollContentRect.contentWrapper.transform, "Hint");

			// Only a newly created label gets this element as its text update callback.
			label.SetTextUpdateCallbackElement(this);
		}
	}

	public virtual void SetHintAnimationState(GUIHierarchyHintAnimationState _state)
	{
		hintAnimationState = _state;
	}
	
	public virtual void UpdateHintAnimationState()
	{
		if (hintAnimationState == GUIHierarchyHintAnimationState.Opening && AnimationClipEnded(animationClipOpen))
		{
			hintAnimationState = GUIHierarchyHintAnimationState.Opened;
		}

		// On close, the hint is parked at (-10000, -10000). screenPosition is set to the same
		// point, so a later CalcRect that yields the previous centre still counts as a change and
		// moves the hint back.
		if (hintAnimationState == GUIHierarchyHintAnimationState.Closing && AnimationClipEnded(animationClipClose))
		{
			hintAnimationState = GUIHierarchyHintAnimationState.Closed;

			rectTransform.localPosition = new Vector3(-10000, -10000, 0);
			
			screenPosition = rectTransform.localPosition;
			
			if (manager != null)
			{
				// Reports a pointer exit with no event data whenever the close finishes.
				manager.RegisterPointerExit(this, null);
			}
		}
	}
	
	public virtual void SetGUIHierarchyText2D(GUIHierarchyText2D _guiHierarchyText2D)
	{
		guiHierarchyText2D = _guiHierarchyText2D;
	}
	
	public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault)
	{
		layoutDefault = _layoutDefault;
	}
	
	/// <summary>
	/// Stages the text only when the label and its current text data exist; otherwise the call has
	/// no effect.
	/// </summary>
	public virtual void SetLabel(GUITextData _hintLabel)
	{
		if (label != null && label.label != null)
		{
			pendingLabel = _hintLabel;
		}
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

	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}	
	
	/// <summary>
	/// Entry point for the queued SetMaxWidth action; params[0] is converted to a float.
	/// </summary>
	public virtual void SetMaxWidth(object[] @params)
	{
		float maxWidth = System.Convert.ToSingle(@params[0]);
		
		SetMaxWidth(maxWidth);
	}	

	/// <summary>
	/// Applies the hint's wrapped max width to the label, pins the label's min width to its
	/// preferred width, removes the root LayoutElement and makes the fitter size to minimum on both
	/// axes.
	/// </summary>
	public virtual void SetMaxWidth(float maxWidth)
	{
		if ( label != null && label.labelLayoutElement != null )
		{
			label.SetMaxWidth( hint.wrappedMaxWidth );

			if ( label.layoutElement == null )
			{
				label.layoutElement = label.gameObject.AddComponent( typeof( LayoutElement ) ) as LayoutElement;
			}

			label.layoutElement.minWidth = label.layoutElement.preferredWidth;

			if ( layoutElement != null )
			{
				GameObject.Destroy( layoutElement );
			}

			if ( contentSizeFitter == null )
			{
				contentSizeFitter = gameObject.AddComponent( typeof( ContentSizeFitter ) ) as ContentSizeFitter;
			}
		
			contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
			contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
		}
	}
	
	public virtual void SetTextAlpha()
	{
		if (label != null)
		{
			SetTextAlpha( label.visibility );
		}
	}
	
	/// <summary>
	/// The label's visibility becomes alpha, or 0 when inactive or text is disabled; for example
	/// 0.8 while inactive gives 0.
	/// </summary>
	public virtual void SetTextAlpha( float alpha )
	{
		if (
			label != null &&
			label.text != null
		)
		{
			label.visibility = alpha * ((isActive && isTextEnabled) ? 1f : 0);
			
			UpdateImageComponent( label );
		}
	}
	
	public virtual void SetTextColor()
	{
		SetTextColor(label.text.color);
	}
	
	public virtual void SetTextColor( Color color )
	{
		if (
			label != null &&
			label.text != null
		)
		{
			label.text.color = color;
			
			label.visibility = color.a * ((isActive && isTextEnabled) ? 1f : 0);
			
			UpdateImageComponent( label );
		}
	}	
	
	
	
	public virtual void SetBackgroundAlpha()
	{
		if (background != null)
		{
			SetBackgroundAlpha( background.visibility );
		}
	}
	
	/// <summary>
	/// Scales alpha by 1.5, or by 0 when inactive or the background is disabled; for example 0.5
	/// becomes 0.75 and 1 becomes 1.5.
	/// </summary>
	public virtual void SetBackgroundAlpha(float alpha)
	{
		if (background != null && background.image != null)
		{
			alpha *= 1.5f * ((isActive && isBackgroundEnabled) ? 1f : 0);
			
			background.SetVisibility(alpha);
			
			UpdateImageComponent( background );
		}
	}
	
	public virtual void SetBackgroundColor()
	{
		SetBackgroundColor(background.image.color);
	}
	
	public virtual void SetBackgroundColor(Color color)
	{
		if ( background != null && background.image != null )
		{
			// Uses the same 1.5 scaling as SetBackgroundAlpha, applied to the colour's own alpha.
			color.a = color.a * ( 1.5f * ((isActive && isBackgroundEnabled ) ? 1f : 0) );
			
			background.image.color = color;
			
			background.SetVisibility( color.a );
			
			UpdateImageComponent( background );
		}
	}
	
	/// <summary>
	/// Enables the Image only while visibility is above 0, and writes enabled only when it differs.
	/// </summary>
	public virtual void UpdateImageComponent( GUIHierarchyImage guiHierarchyImage )
	{
		if (guiHierarchyImage.visibility > 0)
		{
			if ( guiHierarchyImage.image.enabled == false )
			{
				guiHierarchyImage.image.enabled = true;
			}
		}
		else 
		{
			if (guiHierarchyImage.image.enabled == true)
			{
				guiHierarchyImage.image.enabled = false;
			}
		}
	}

	public virtual void UpdateImageComponent( GUIHierarchyLabel guiHierarchyLabel )
	{
	}
	
	/// <summary>
	/// Turning the hint off drives both alphas to 0; turning it on restores both to full.
	/// </summary>
	public override void SetActive( bool _active )
	{
		isActive = _active;
		
		float alpha = _active == false ? 0f : 1f;

		SetTextAlpha( alpha );
		
		SetBackgroundAlpha( alpha );
	}
	
	public virtual void SetFontSize(int _fontSize)
	{
	}
	
	public virtual void SetFontStyle(FontStyle _fontStyle)
	{
	}
	
	public virtual void SetDepth(float _depth)
	{
	}
	
	public virtual void SetAlignment(TextAlignment _alignment)
	{
	}
	
	public virtual void SetFont(Font _font)
	{
	}
	
	public virtual void SetLineSpacing(float _lineSpacing)
	{
	}
	
	public virtual void SetFlagTexture(Texture2D texture)
	{
	}
	
	public virtual void SetBackgroundTexture(Texture2D texture)
	{
	}
	
	/// <summary>
	/// Sets the layer on the root, the background and the label.
	/// </summary>
	public virtual void SetLayer(int _layer)
	{
		gameObject.layer = _layer;
		
		background.gameObject.layer = _layer;
		
		label.gameObject.layer = _layer;
	}
	
	/// <summary>
	/// Reapplies a full alpha of 1 so the new flag takes effect at once; SetBackgroundEnabled does
	/// the same for the background.
	/// </summary>
	public virtual void SetTextEnabled(bool _enabled)
	{
		isTextEnabled = _enabled;
		
		SetTextAlpha( 1f );
	}

	public virtual void SetBackgroundEnabled(bool _enabled)
	{
		isBackgroundEnabled = _enabled;
		
		SetBackgroundAlpha( 1f );
	}
	
	/// <summary>
	/// True only when both hints and both parents are non-null and the parents are the same
	/// reference; two null hints give false.
	/// </summary>
	protected virtual bool HintsIdentical(HintStruct hint1, HintStruct hint2)
	{
		return hint1 != null && hint1.parent != null && hint2 != null && hint2.parent != null && hint1.parent == hint2.parent;
	}

	/// <summary>
	/// Queues SetMaxWidth before Show queues its own actions, and does neither if the parent
	/// repeats the remembered hint.
	/// </summary>
	public virtual void ShowAndSetWidth(float hintMaxWidth, HintStruct _hint)
	{
		if ( !HintsIdentical(skipShowHint, _hint ) )
		{
			object[] introParams = new object[]{ hintMaxWidth, null };
			
			CreateQueuedAction( "SetMaxWidth", introParams, "SetMaxWidth: hintMaxWidth - " + _hint.wrappedMaxWidth );		
			
			Show(_hint);
		}

	}

	/// <summary>
	/// For a new parent, the previous hint is closed through a queued Hide. When the target text
	/// changed, ApplyPendingLabel is queued and DoShow is scheduled 10 ticks later; otherwise the
	/// text references are cleared.
	/// </summary>
	public virtual void Show(HintStruct _hint)
	{
		if ( !HintsIdentical(skipShowHint, _hint ) )
		{
			hint = _hint;
			
			bool show2D = false;
			
			bool show3D = false;

			base.Show();
			
			// show2D is set only when the hint's GUIHierarchyText2D differs from the one already
			// held.
			if (_hint.IsParentText2D())
			{
				text2D = _hint.parent as kText2D;
				
				text3D = null;
				
				if (guiHierarchyText2D != text2D.GetGUIHierarchyText2D())
				{
					guiHierarchyText2D = text2D.GetGUIHierarchyText2D();
					
					show2D = true;
				}

				SetLabel(text2D.GetHintLabel());
			}
			else if (_hint.IsParentText3D())
			{
				text2D = null;
				
				text3D = null;
				
				guiHierarchyText2D = null;
				
				if (text3D != _hint.parent as kText3D)
				{
					text3D = _hint.parent as kText3D;
					
					show3D = true;
				}
				
				SetLabel(text3D.GetHintLabel());
				
				guiHierarchyText2D = null;
			}
			
			ClearEndedActions();

			if ( animationClipsGot == false )
			{
				GetAnimationClips();
			}
			
			object[] introParams = null;

			// The close is queued first, so any hint still on screen animates out before the new
			// one is prepared.
			introParams = new object[]{ animationClipClose, (float)transitionDuration, null };

			CreateQueuedAction( "Hide", introParams, "Hide: clip - " + (animationClipClose != null ? animationClipClose.name : "NULL") + ", transitionDuration - " + transitionDuration );
			
			if ( show2D || show3D )
			{
				introParams = new object[]{};
				
				CreateQueuedAction( "ApplyPendingLabel", introParams, "ApplyPendingLabel" );
	
				// DoShow runs on the eleventh tick, after the CalcRect countdown started by
				// ApplyPendingLabel has had time to run.
				doShowCountdown = 10;
				
			}
			else
			{
				text2D = null;
				
				text3D = null;
				
				guiHierarchyText2D = null;
				
				text3D = null;
			}
			
			hintShown = true;
		}
		
		// Recorded even when the show was skipped, so repeated calls for the same text stay
		// ignored until OnScreenResize or an outside click, scroll or pointer down clears it.
		if ( _hint != null && _hint.parent != null )
		{
			skipShowHint = new HintStruct(_hint);
		}
	}
	
	/// <summary>
	/// Queues the open animation as an action, so it runs in order with the other queued actions.
	/// </summary>
	public virtual void DoShow()
	{
		object[] introParams = null;

		introParams = new object[]{ animationClipOpen, (float)transitionDuration, null };

		CreateQueuedAction( "Show", introParams, "Show: clip - " + (animationClipOpen != null ? animationClipOpen.name : "NULL") + ", transitionDuration - " + transitionDuration );
	}

	/// <summary>
	/// Starts the CalcRect countdown so the rect is measured once the new text has been laid out,
	/// then marks the text Updated and refreshes the label.
	/// </summary>
	public virtual void ApplyPendingLabel(object[] @params)
	{
		calcRectCountdown = 6;
		
		if (pendingLabel != null)
		{
			label.label = pendingLabel;
			
			label.label.state = GUITextDataState.Updated;

			label.UpdateText();

			pendingLabel = null;
		}
	}

	/// <summary>
	/// Entry point for the queued Show action; it reads the duration from params[1] and plays the
	/// configured open clip.
	/// </summary>
	public virtual void Show(object[] @params)
	{
		AnimationClip animationClip = @params[0] as AnimationClip;
		
		float transitionDuration = System.Convert.ToSingle( @params[1] );
		
		Show(transitionDuration);
	}
	
	public override void Show()
	{
		base.Show();

		if (animationClipsGot == false)
		{
			GetAnimationClips();
		}

		Show(transitionDuration);
	}
	
	/// <summary>
	/// Plays the open clip if one exists, enters Opening, marks the hint shown and stops rotation
	/// through k.control.
	/// </summary>
	public virtual void Show(float transitionDuration)
	{
		if (InTestMode())
		{
			Debug.Log(gameObject.name + " - Show(transitionDuration : float);");
		}
		
		if (animationClipsGot == false)
		{
			GetAnimationClips();
		}
		
		if (animationClipOpen != null)
		{
			PlayAnimationClip(animationClipOpen, transitionDuration);
		}
		
		SetHintAnimationState( GUIHierarchyHintAnimationState.Opening );
		
		hintShown = true;
		
		k.control.SetRotating(false);
	}

	public virtual void Hide(object[] @params)
	{
		AnimationClip animationClip = @params[0] as AnimationClip;
		
		float transitionDuration = System.Convert.ToSingle( @params[1] );
		
		Hide(transitionDuration);
	}

	/// <summary>
	/// Clears the text references, queues the close animation and hides k.textHint at once.
	/// hintShown stays true until the queued Hide(float) runs.
	/// </summary>
	public virtual void Hide()
	{
		if ( hintShown )
		{
			text2D = null;
			
			text3D = null;
			
			guiHierarchyText2D = null;
			
			if (animationClipsGot == false)
			{
				GetAnimationClips();
			}
			
			object[] introParams = null;
			
			introParams = new object[]{ animationClipClose, (float)transitionDuration, null };
			
			CreateQueuedAction( "Hide", introParams, "Hide: clip - " + (animationClipClose != null ? animationClipClose.name : "NULL") + ", transitionDuration - " + transitionDuration );
			
			( (kHint)k.textHint ).HideImmediate();
		}
	}

	/// <summary>
	/// Plays the close clip, sets skipShow, enters Closing and clears hintShown, so a second close
	/// is ignored.
	/// </summary>
	public virtual void Hide( float transitionDuration )
	{
		if ( hintShown )
		{
			if (InTestMode())
			{
				Debug.Log(gameObject.name + " - Hide(transitionDuration : float);");
			}
			
			if (animationClipsGot == false)
			{
				GetAnimationClips();
			}
			
			if (animationClipClose != null)
			{
				PlayAnimationClip(animationClipClose, transitionDuration);	
			}
			
			skipShow = true;
			
			SetHintAnimationState( GUIHierarchyHintAnimationState.Closing );
			
			hintShown = false;
		}
	}

	public override GUIHierarchyElement GetAnimationActionTarget()
	{
		return null;
	}

	public virtual void OnPointerMoved(object[] @params)
	{
	}
	
	public virtual void OnClickedAnywhere(object[] @params)
	{
	}
	
	public virtual void OnText2DClick(object[] @params)
	{
	}
	
	public virtual void OnText3DClick(object[] @params)
	{
	}
	
	/// <summary>
	/// Hides the hint and forgets the last one, so the same text can show its hint again after the
	/// resize.
	/// </summary>
	public virtual void OnScreenResize(object[] @params)
	{
		Hide();

		skipShowHint = null;
	}
	
	/// <summary>
	/// The three pointer handlers forward events to the manager only while the hint has some
	/// visibility.
	/// </summary>
	public virtual void OnPointerClick (PointerEventData eventData)
	{
		if( manager != null
		&& visibility > 0
		)
		{
			manager.RegisterPointerClick( this, eventData );
		}
	}
	public virtual void OnPointerEnter( PointerEventData eventData )
	{
		if( manager != null
		&& visibility > 0
		)
		{
			manager.RegisterPointerEnter( this, eventData );
		}
	}
	
	public virtual void OnPointerExit( PointerEventData eventData )
	{
		if( manager != null
		&& visibility > 0
		)
		{
			manager.RegisterPointerExit( this, eventData );
		}
	}
	
	/// <summary>
	/// For a 2D target, checks whether the element lies inside it; otherwise asks the text manager
	/// whether the mouse is over a 3D text.
	/// </summary>
	public virtual bool ClickedOnSameText( GUIHierarchyElement hierarchyElement )
	{
		if ( guiHierarchyText2D != null )
		{
			return IsChildOf(hierarchyElement, guiHierarchyText2D );
		}
		
		return k.textManager.IsMouseOverText3D();
	}
	
	/// <summary>
	/// Hides unless the scroll hit the hint itself, something inside the target text, something
	/// inside the hint, or the same text. It runs only for 2D targets.
	/// </summary>
	public virtual void OnHierarchyElementScroll(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (!IsConcealed() && guiHierarchyText2D != null)
		{
			bool isParentElement = false;
			
			if (guiHierarchyText2D != null)
			{
				isParentElement = IsChildOf(hierarchyElement, guiHierarchyText2D);
			}
			
			if (!(rectTransform == hierarchyElement.rectTransform || isParentElement || IsChildOf(hierarchyElement, this) || ClickedOnSameText(hierarchyElement)))
			{
				Hide();
				
				skipShowHint = null;
			}
		}
	}
	
	/// <summary>
	/// Same rule as the scroll handler, but applied to clicks.
	/// </summary>
	public virtual void OnHierarchyElementClick(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (!IsConcealed() && guiHierarchyText2D != null)
		{
			bool isParentElement = false;
			
			if (guiHierarchyText2D != null)
			{
				isParentElement = IsChildOf(hierarchyElement, guiHierarchyText2D);
			}
			
			if (!(rectTransform == hierarchyElement.rectTransform || isParentElement || IsChildOf(hierarchyElement, this) || ClickedOnSameText(hierarchyElement)))
			{
				Hide();
				
				skipShowHint = null;
			}
		}
	}
	
	/// <summary>
	/// Unlike click and scroll, this also applies to 3D targets, and it hides only a fully opened
	/// hint, so a hint that is still opening survives the pointer down.
	/// </summary>
	public virtual void OnHierarchyElementPointerDown(GUIHierarchyElement hierarchyElement, PointerEventData eventData)
	{
		if (!IsConcealed())
		{
			bool isParentElement = false;
			
			if (guiHierarchyText2D != null)
			{
				isParentElement = IsChildOf(hierarchyElement, guiHierarchyText2D);
			}
			
			if (!(rectTransform == hierarchyElement.rectTransform || isParentElement || IsChildOf(hierarchyElement, this)))
			{
				if (hintAnimationState == GUIHierarchyHintAnimationState.Opened)
				{
					Hide();
					
					skipShowHint = null;
				}
			}
		}
	}
}
