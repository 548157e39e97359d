/*
 * Drives a UI button whose look, placement and click behaviour come from a CornerButton data
 * object. InitializeHierarchy builds enabled and disabled sprites from that object and registers
 * them as image data. It then pins the RectTransform to an edge, corner or centre, and sizes the
 * element through a layout element and a ContentSizeFitter. Each frame, Update reapplies placement
 * when asked to, swaps the sprite when the data object's state changes, and mirrors its visible
 * flag onto the image. Clicks arrive in OnButtonClick, which runs the data object's click and
 * refreshes the sprite at once, while hover events go to the manager.
 */
using UnityEngine;
using UnityEngine.Events;
using LitJson;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class GUIHierarchyCornerButton : GUIHierarchyButton, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Setting this to true makes the next Update reapply UpdateRectTransformSettings once; Update
    /// then clears it again.
    /// </summary>
    public bool updateRectTransformSettings;

    /// <summary>
    /// Source of this button's textures, size, alignment, offsets, state and visibility; most
    /// methods here read it directly.
    /// </summary>
    public CornerButton cornerButton;

    private GUIHierarchyLayoutDefault layoutDefault;

    /// <summary>
    /// Key under which the sprite pair is registered in the manager's universalImageDataManager,
    /// built as "CornerButton" joined with the data object's id.
    /// </summary>
    private string imageDataId;

    /// <summary>
    /// Set in InitializeHierarchy from the scalable disabled texture when one exists, otherwise
    /// from the plain one.
    /// </summary>
    private Sprite spriteDisabled;

    /// <summary>
    /// Set in InitializeHierarchy from the scalable enabled texture when one exists, otherwise from
    /// the plain one.
    /// </summary>
    private Sprite spriteEnabled;

    /// <summary>
    /// Added to horizontalOffset for Left and Right alignment only; Center placement ignores it.
    /// </summary>
    private float defaultHorizontalOffset;
    
    public override void Awake()
    {
        base.Awake();
    }
    
    public override void Start()
    {
        base.Start();
    }
    
    public override void Update()
    {
        base.Update();
        if (updateRectTransformSettings)
        {
            UpdateRectTransformSettings();
            updateRectTransformSettings = false;
        }
        // activeState holds the last state shown, so a mismatch means the data object changed
        // state outside OnButtonClick and the sprite must be swapped here.
        if (activeState != cornerButton.state)
        {
            activeState = cornerButton.state;
            UpdateSprite();
        }
        // Visibility is mirrored only once initialized and with an image, so a change to
        // cornerButton.visible before setup takes effect on the first Update after it.
        if (initialized == true && image != null && cornerButton != null)
        {
            image.enabled = cornerButton.visible;
        }
    }
    
    public override bool InitializationRequirementsMet()
    {
        return !initialized;
    }
    
    /// <summary>
    /// Checks InitializationAllowed first and tests the not-yet-initialized requirement only if
    /// that passes; while initialized is true the button does not report ready.
    /// </summary>
    public override bool ReadyToInitialize()
    {
        bool result = InitializationAllowed();
        if (result == true)
        {
            result = InitializationRequirementsMet();
        }
        return result;
    }
    
    public override void Initialize()
    {
        base.Initialize();
        SetClickCallbackObject(gameObject);
    }
    
    public override void InitializeHierarchy()
    {
        base.InitializeHierarchy();
        manager.SetupGUIHierarchyButton(this, string.Empty, string.Empty);
        if (cornerButton != null)
        {
            // For each state a scalable texture wins over the plain one; the plain texture is used
            // only when no scalable texture is set.
            if (cornerButton.textureDisabledScalable != null)
            {
                spriteDisabled = manager.CreateSprite(cornerButton.textureDisabledScalable);
            }
            else
            {
                spriteDisabled = manager.CreateSprite(cornerButton.textureDisabled);
            }
            if (cornerButton.textureEnabledScalable != null)
            {
                spriteEnabled = manager.CreateSprite(cornerButton.textureEnabledScalable);
            }
            else
            {
                spriteEnabled = manager.CreateSprite(cornerButton.textureEnabled);
            }
            // Distinct data ids give distinct keys, so each corner button's sprite pair is
            // registered separately.
            imageDataId = RuntimeServices.op_Addition("CornerButton", cornerButton.id);
            SetImageData(manager.universalImageDataManager.AddNewSprite(imageDataId, spriteDisabled, spriteEnabled));
        }
        // Placement is applied once here; later changes need updateRectTransformSettings set to
        // true.
        UpdateRectTransformSettings();
        layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // The + 0f makes the division floating-point, so a width of 50 over a skinSize of 4 yields
        // a preferred width of 12.5 rather than a truncated 12; height is scaled the same way.
        layoutElementSettings.preferredWidth = (cornerButton.width + 0f) / kGlobals.skinSize;
        layoutElementSettings.preferredHeight = (cornerButton.height + 0f) / kGlobals.skinSize;
        SetLayoutElement(layoutElementSettings);
        // The fitter sizes the rect on both axes to the preferred width and height just set,
        // instead of leaving size to the anchors.
        contentSizeFitter = ((ContentSizeFitter) gameObject.AddComponent(typeof(ContentSizeFitter)));
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
    }
    
    /// <summary>
    /// Handles each axis on its own. Min and max anchors are set equal, so the rect does not
    /// stretch, and the pivot sits on the same edge, so the offset is measured from that edge. An
    /// alignment value outside the three handled cases leaves that axis untouched.
    /// </summary>
    public virtual void UpdateRectTransformSettings()
    {
        HorizontalCornerButtonAlign cornerButtonAlignHorizontal = cornerButton.horizontalAlign;
        VerticalCornerButtonAlign cornerButtonAlignVertical = cornerButton.verticalAlign;
        if (cornerButtonAlignHorizontal == HorizontalCornerButtonAlign.Left)
        {
            int anchorMinX = 0;
            Vector2 anchorMin = rectTransform.anchorMin;
            anchorMin.x = anchorMinX;
            rectTransform.anchorMin = anchorMin;
            int anchorMaxX = 0;
            Vector2 anchorMax = rectTransform.anchorMax;
            anchorMax.x = anchorMaxX;
            rectTransform.anchorMax = anchorMax;
            int pivotX = 0;
            Vector2 pivot = rectTransform.pivot;
            pivot.x = pivotX;
            rectTransform.pivot = pivot;
            // Positive offsets move the button rightwards, away from the left edge.
            float anchoredPositionX = (cornerButton.horizontalOffset + defaultHorizontalOffset);
            Vector2 anchoredPosition = rectTransform.anchoredPosition;
            anchoredPosition.x = anchoredPositionX;
            rectTransform.anchoredPosition = anchoredPosition;
        }
        else if (cornerButtonAlignHorizontal == HorizontalCornerButtonAlign.Center)
        {
            float anchorMinX = 0.5f;
            Vector2 anchorMin = rectTransform.anchorMin;
            anchorMin.x = anchorMinX;
            rectTransform.anchorMin = anchorMin;
            float anchorMaxX = 0.5f;
            Vector2 anchorMax = rectTransform.anchorMax;
            anchorMax.x = anchorMaxX;
            rectTransform.anchorMax = anchorMax;
            float pivotX = 0.5f;
            Vector2 pivot = rectTransform.pivot;
            pivot.x = pivotX;
            rectTransform.pivot = pivot;
            // A centred button shifts from the middle of the parent by horizontalOffset alone.
            int anchoredPositionX = cornerButton.horizontalOffset;
            Vector2 anchoredPosition = rectTransform.anchoredPosition;
            anchoredPosition.x = anchoredPositionX;
            rectTransform.anchoredPosition = anchoredPosition;
        }
        else if (cornerButtonAlignHorizontal == HorizontalCornerButtonAlign.Right)
        {
            int anchorMinX = 1;
            Vector2 anchorMin = rectTransform.anchorMin;
            anchorMin.x = anchorMinX;
            rectTransform.anchorMin = anchorMin;
            int anchorMaxX = 1;
            Vector2 anchorMax = rectTransform.anchorMax;
            anchorMax.x = anchorMaxX;
            rectTransform.anchorMax = anchorMax;
            int pivotX = 1;
            Vector2 pivot = rectTransform.pivot;
            pivot.x = pivotX;
            rectTransform.pivot = pivot;
            // Negated so that a positive offset moves inward from the right edge: horizontalOffset
            // 10 gives x = -(10 + defaultHorizontalOffset).
            float anchoredPositionX = (cornerButton.horizontalOffset + defaultHorizontalOffset) * -1;
            Vector2 anchoredPosition = rectTransform.anchoredPosition;
            anchoredPosition.x = anchoredPositionX;
            rectTransform.anchoredPosition = anchoredPosition;
        }
        if (cornerButtonAlignVertical == VerticalCornerButtonAlign.Top)
        {
            int anchorMinY = 1;
            Vector2 anchorMin = rectTransform.anchorMin;
            anchorMin.y = anchorMinY;
            rectTransform.anchorMin = anchorMin;
            int anchorMaxY = 1;
            Vector2 anchorMax = rectTransform.anchorMax;
            anchorMax.y = anchorMaxY;
            rectTransform.anchorMax = anchorMax;
            int pivotY = 1;
            Vector2 pivot = rectTransform.pivot;
            pivot.y = pivotY;
            rectTransform.pivot = pivot;
            // Negated so that a positive verticalOffset pushes the button down from the top edge,
            // e.g. offset 8 gives y = -8.
            float anchoredPositionY = cornerButton.verticalOffset * -1;
            Vector2 anchoredPosition = rectTransform.anchoredPosition;
            anchoredPosition.y = anchoredPositionY;
            rectTransform.anchoredPosition = anchoredPosition;
        }
        else if (cornerButtonAlignVertical == VerticalCornerButtonAlign.Center)
        {
            float anchorMinY = 0.5f;
            Vector2 anchorMin = rectTransform.anchorMin;
            anchorMin.y = anchorMinY;
            rectTransform.anchorMin = anchorMin;
            float anchorMaxY = 0.5f;
            Vector2 anchorMax = rectTransform.anchorMax;
            anchorMax.y = anchorMaxY;
            rectTransform.anchorMax = anchorMax;
            float pivotY = 0.5f;
            Vector2 pivot = rectTransform.pivot;
            pivot.y = pivotY;
            rectTransform.pivot = pivot;
            int anchoredPositionY = cornerButton.verticalOffset;
            Vector2 anchoredPosition = rectTransform.anchoredPosition;
            anchoredPosition.y = anchoredPositionY;
            rectTransform.anchoredPosition = anchoredPosition;
        }
        else if (cornerButtonAlignVertical == VerticalCornerButtonAlign.Bottom)
        {
            int anchorMinY = 0;
            Vector2 anchorMin = rectTransform.anchorMin;
            anchorMin.y = anchorMinY;
            rectTransform.anchorMin = anchorMin;
            int anchorMaxY = 0;
            Vector2 anchorMax = rectTransform.anchorMax;
            anchorMax.y = anchorMaxY;
            rectTransform.anchorMax = anchorMax;
            int pivotY = 0;
            Vector2 pivot = rectTransform.pivot;
            pivot.y = pivotY;
            rectTransform.pivot = pivot;
            // Bottom keeps the offset's sign, so offset 8 gives y = 8, moving up from the bottom
            // edge.
            int anchoredPositionY = cornerButton.verticalOffset;
            Vector2 anchoredPosition = rectTransform.anchoredPosition;
            anchoredPosition.y = anchoredPositionY;
            rectTransform.anchoredPosition = anchoredPosition;
        }
    }
    
    /// <summary>
    /// Stores the manager first so that the parameterless SetManager and the later hover forwarding
    /// can use it.
    /// </summary>
    public override void SetManager(GUIHierarchyManager _manager)
    {
        manager = _manager;
        SetManager();
    }
    
    public override void SetManager()
    {
        base.SetManager();
    }
    
    public virtual void SetLayoutDefault(GUIHierarchyLayoutDefault _layoutDefault)
    {
        layoutDefault = _layoutDefault;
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
    /// Hover is reported to the manager, not handled here; with no manager set, the event is
    /// dropped.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (manager != null)
        {
            manager.RegisterPointerEnter(this, eventData);
        }
    }
    
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (manager != null)
        {
            manager.RegisterPointerExit(this, eventData);
        }
    }
    
    /// <summary>
    /// Expects params[0] to be the pointer event data and params[1] the clicked button, coercing
    /// either through the Boo runtime when it has another type.
    /// </summary>
    public virtual void OnButtonClick(object[] @params)
    {
        object eventDataParam = (@params[0]);
        if (!(eventDataParam is PointerEventData))
        {
            eventDataParam = (RuntimeServices.Coerce(eventDataParam, typeof(PointerEventData)));
        }
        PointerEventData eventData = ((PointerEventData)eventDataParam);
        object buttonParam = (@params[1]);
        if (!(buttonParam is GUIHierarchyButton))
        {
            buttonParam = (RuntimeServices.Coerce(buttonParam, typeof(GUIHierarchyButton)));
        }
        GUIHierarchyButton ghButton = ((GUIHierarchyButton)buttonParam);
        // Reacts only when the click targets this instance and data exists, so callbacks for other
        // buttons are ignored; syncing activeState here keeps Update from seeing a state change
        // and swapping the sprite a second time.
        if (ghButton == this && cornerButton != null)
        {
            cornerButton.DoClick();
            activeState = cornerButton.state;
            UpdateSprite();
        }
    }
}
