/*
 * Shows one related project as a horizontal row: a thumbnail inside a background with a one-unit
 * border, a type badge in the thumbnail's lower-left corner, a title and a description stacked
 * beside it, and a thin separator. InitializeHierarchy builds any child element not already
 * assigned and sets its layout. Initialize then registers every child and subscribes to skin-size
 * changes. Each frame, Update pulls the thumbnail sprite from the related data, applies a
 * requested aspect-ratio change, and trims the description to the height left beside the
 * thumbnail. The thumbnail keeps a fixed height of 70 and takes its width from imageAspectRatio.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Boo.Lang.Runtime;

[System.Serializable]
public class GUIHierarchyRelatedPageProject : GUIHierarchyButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
	public GUIHierarchyImage projectThumbnailBackground;
	public GUIHierarchyImage projectThumbnail;
	public GUIHierarchyElement titlePadding;
	public GUIHierarchyLabel title;
	public GUIHierarchyElement descriptionPadding;
	public GUIHierarchyLabel description;
	public GUIHierarchyElement endSeparatorWrapper;
	public GUIHierarchyImage endSeparator;
    /// <summary>
    /// Wraps relatedPageProjectData for the labels and thumbnail sprite; InitializeHierarchy
    /// replaces it each time it runs.
    /// </summary>
    public GUIHierarchyRelatedPageProjectData guiHierarchyRelatedPageProjectData;
    
    public GUIRelatedPageProjectData relatedPageProjectData;
    
    /// <summary>
    /// One-shot request flag: Update calls SetImageAspectRatio once and then clears the flag.
    /// </summary>
    public bool setImageAspectRatio;
	
    public GUIHierarchyElement cornerIconWrapper;
    public GUIHierarchyImage cornerIconBackground;
    public GUIHierarchyImage cornerIcon;
    /// <summary>
    /// When set, the next Update re-fits the description even if the text column is not taller than
    /// the thumbnail; Update clears it after that check.
    /// </summary>
    public bool descriptionUpdated;
    
	/// <summary>
	/// Width-to-height ratio of the thumbnail, starting at 1 (a 70 by 70 image);
	/// SetImageAspectRatio turns it into layout sizes.
	/// </summary>
	private float imageAspectRatio;
	
	public GUIHierarchyRelatedPageProject() : base()
	{
		imageAspectRatio = 1f;
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	public override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
        // Runs before the size checks, so a sprite found this frame is sized before the
        // description is fitted.
        UpdateProjectImage();
		
		if (setImageAspectRatio)
		{
			SetImageAspectRatio();
			setImageAspectRatio = false;
		}
		
		// A thumbnail that has a sprite but whose Image component is disabled is retried with
		// DoUpdateSprite on every frame until that state changes.
		if (projectThumbnail != null && projectThumbnail.image != null && projectThumbnail.image.enabled == false && projectThumbnail.image.sprite != null)
        {
            projectThumbnail.DoUpdateSprite();
        }
        
        if (titlePadding != null && projectThumbnailBackground != null)
        {
            // The description is re-fitted when the title column has grown taller than the
            // thumbnail background or a refresh was requested; otherwise the text is left alone.
            if (titlePadding.rectTransform.rect.height > projectThumbnailBackground.rectTransform.rect.height || descriptionUpdated == true)
            {
                // Text that already holds "..." is treated as trimmed and is not shortened again,
                // so repeated frames do not keep cutting it.
                if (IsTextEllipsized(description.label.GetText()) == false)
                {
                    // The usable width is the title column minus its horizontal padding; with the
                    // padding set in InitializeHierarchy (11 left, 0 right), a 250-wide column
                    // leaves 239.
                    relatedPageProjectData.relatedStruct.descriptionRect.width = titlePadding.rectTransform.rect.width - titlePadding.layoutGroupSettings.padding.left - titlePadding.layoutGroupSettings.padding.right;
                    // The height left for the description is the thumbnail background height minus
                    // the title height and both vertical paddings. For example, 72 - 20 - (0 + 5)
                    // - (4 + 0) = 43.
                    relatedPageProjectData.relatedStruct.descriptionRect.height = (projectThumbnailBackground.rectTransform.rect.height - title.rectTransform.rect.height)- titlePadding.layoutGroupSettings.padding.top - titlePadding.layoutGroupSettings.padding.bottom - descriptionPadding.layoutGroupSettings.padding.top - descriptionPadding.layoutGroupSettings.padding.bottom;
                    description.fontData.guiStyle.wordWrap = true;
                    string labelText = description.label.GetText();
                    // The sizes are cast to int, so fractional space is dropped before
                    // kUtils.EllipsizeString fits the text to that box using the description's
                    // GUIStyle.
                    string labelString = kUtils.EllipsizeString(labelText, (int)relatedPageProjectData.relatedStruct.descriptionRect.width, (int)relatedPageProjectData.relatedStruct.descriptionRect.height, description.fontData.guiStyle);
                    description.label.SetText(labelString);
                }
                // Cleared even when the text was already trimmed, so a refresh request is handled
                // at most once.
                descriptionUpdated = false;
            }
        }
    }
	
	//Check for leftover ellipsis from previous text
    public virtual bool IsTextEllipsized(string _text)
    {
        return (_text.IndexOf("...") > -1);
    }
    
    /// <summary>
    /// Only runs after initialization. When the wrapper already has an image, it is put on a
    /// thumbnail that has no sprite yet and the size is recomputed. Otherwise the related data is
    /// asked to update its sprite and the result is copied over, so a later frame can take the
    /// first branch.
    /// </summary>
    public virtual void UpdateProjectImage()
    {
        if (guiHierarchyRelatedPageProjectData != null && initialized)
        {
            if (guiHierarchyRelatedPageProjectData.image)
            {
                if (projectThumbnail && projectThumbnail.image && projectThumbnail.image.sprite == null)
                {
                    projectThumbnail.image.sprite = guiHierarchyRelatedPageProjectData.image;
                    SetImageAspectRatio();
                }
            }
            else
            {
                relatedPageProjectData.UpdateSprite();
                guiHierarchyRelatedPageProjectData.image = relatedPageProjectData.image;
            }
        }
    }
    
    /// <summary>
    /// True only before initialization and only once relatedPageProjectData is assigned.
    /// </summary>
    public override bool InitializationRequirementsMet()
	{
		bool result = (initialized == false);
		
		if (result)
		{
			result = relatedPageProjectData != null;
		}
		
		return result;
	}
	
	/// <summary>
	/// InitializationAllowed is checked first; the requirements are evaluated only if it passes.
	/// </summary>
	public override bool ReadyToInitialize()
	{
		bool result = InitializationAllowed();
		
		if (result)
		{
			result = InitializationRequirementsMet();
		}
		
		return result;
	}
	
	public override void Initialize()
	{
		base.Initialize();
		
		// Registers the children built in InitializeHierarchy; this relies on the fields being
		// filled, either there or in advance.
		AddHierarchyElement(titlePadding);
        AddHierarchyElement(title);
        AddHierarchyElement(descriptionPadding);
        AddHierarchyElement(description);
        AddHierarchyElement(projectThumbnailBackground);
        AddHierarchyElement(projectThumbnail);
        AddHierarchyElement(endSeparatorWrapper);
        AddHierarchyElement(endSeparator);
        AddHierarchyElement(cornerIconWrapper);
        AddHierarchyElement(cornerIconBackground);
        AddHierarchyElement(cornerIcon);
        
        manager.SetSkinSizeChangeCallbackObject(this);
        // Applies the manager's current desired skin size at once, so the separator height is
        // correct before any change callback arrives.
        OnSkinSizeChange(manager.desiredSkinSize);
    }
	
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		
        // Row layout: a horizontal group padded 0 left, 10 right, 5 top and bottom, at least 70
        // high and stretching to the available width.
        layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        layoutGroupSettings.padding = new RectOffset(0, 10, 5, 5);
        layoutGroupSettings.paddingMirror = true;
        layoutGroupSettings.childAlignment = TextAnchor.UpperLeft;
        layoutGroupSettings.childAlignmentMirror = true;
        SetHorizontalLayoutGroup(layoutGroupSettings);
		
        layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        layoutElementSettings.minHeight = 70;
        layoutElementSettings.flexibleWidth = 1;
        SetLayoutElement(layoutElementSettings);
        
        // Unconstrained vertical fit leaves the row height to the layout element rather than to
        // its content.
        contentSizeFitter = (ContentSizeFitter)gameObject.AddComponent(typeof(ContentSizeFitter));
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
		
        // Each child is created only when the field is empty, so elements assigned beforehand are
        // reused but still get the layout settings below.
        if (!projectThumbnailBackground)
        {
            projectThumbnailBackground = manager.CreateGUIHierarchyImage("projectThumbnailBackground", rectTransform, "GUI Related Image");
        }
        layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // The one-unit padding on every side of the background is why SetImageAspectRatio makes
        // the background 2 larger than the image in each direction.
        layoutGroupSettings.padding = new RectOffset(1, 1, 1, 1);
        projectThumbnailBackground.SetHorizontalLayoutGroup(layoutGroupSettings);
        if (!projectThumbnail)
        {
            projectThumbnail = manager.CreateGUIHierarchyImage("projectThumbnail", projectThumbnailBackground.rectTransform, string.Empty);
        }
        // Runs once the thumbnail exists, so both it and its background receive their sizes.
        SetImageAspectRatio();
        
		if (!titlePadding)
        {
            titlePadding = manager.CreateGUIHierarchyElement("titlePadding", rectTransform);
        }
        titlePadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // Padding of 11 left and 5 bottom; Update subtracts these values when it sizes the
        // description.
        titlePadding.layoutGroupSettings.padding = new RectOffset(11, 0, 0, 5);
        titlePadding.layoutGroupSettings.paddingMirror = true;
        titlePadding.layoutGroupSettings.childAlignment = TextAnchor.UpperLeft;
        titlePadding.layoutGroupSettings.childAlignmentMirror = true;
        titlePadding.layoutGroupSettings.childForceExpandWidth = false;
        titlePadding.SetVerticalLayoutGroup(titlePadding.layoutGroupSettings);
        titlePadding.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        // With a minimum height of 72, the text column starts as tall as the default thumbnail
        // background (70 + 2).
        titlePadding.layoutElementSettings.minWidth = 211;
        titlePadding.layoutElementSettings.minHeight = 72;
        titlePadding.SetLayoutElement(titlePadding.layoutElementSettings);
        
		if (!title)
        {
            title = manager.CreateGUIHierarchyLabel("title", titlePadding.rectTransform, "Related Label");
        }
        
        // Built here because the title and description labels are taken from this wrapper.
        guiHierarchyRelatedPageProjectData = new GUIHierarchyRelatedPageProjectData(relatedPageProjectData);
		title.label = guiHierarchyRelatedPageProjectData.label;
        title.SetMaxWidth(200);
        
        if (descriptionPadding == null)
        {
            descriptionPadding = manager.CreateGUIHierarchyElement("descriptionPadding", titlePadding.transform);
        }
        descriptionPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        descriptionPadding.layoutGroupSettings.padding = new RectOffset(0, 0, 4, 0);
        descriptionPadding.layoutGroupSettings.paddingMirror = true;
        descriptionPadding.SetHorizontalLayoutGroup(descriptionPadding.layoutGroupSettings);
        if (!description)
        {
            description = manager.CreateGUIHierarchyLabel("description", descriptionPadding.rectTransform, "Related Label Description");
        }
        // The description gets a fresh layout element with default settings, so no size limits
        // come from the layout element.
        layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        description.SetLayoutElement(layoutElementSettings);
        
        // The wrapper is rebuilt from the same related data before its description label is read.
        guiHierarchyRelatedPageProjectData = new GUIHierarchyRelatedPageProjectData(relatedPageProjectData);
        description.label = guiHierarchyRelatedPageProjectData.descriptionLabel;
        description.SetMaxWidth(200);
		
        GUIHierarchyElementRectTransformOrder order1 = new GUIHierarchyElementRectTransformOrder();
        // Orders the thumbnail background before the title column inside the row.
        order1.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), order1.elements, new GUIHierarchyElement[] { projectThumbnailBackground as GUIHierarchyElement });
        order1.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), order1.elements, new GUIHierarchyElement[] { titlePadding as GUIHierarchyElement });
        AddRectTransformOrder(order1);
		
        if (endSeparatorWrapper == null)
        {
            // The separator wrapper lives inside the text column but ignores layout, so it takes
            // no space from the title and description.
            endSeparatorWrapper = manager.CreateGUIHierarchyElement("endSeparatorWrapper", titlePadding.transform);
        }
        endSeparatorWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
        endSeparatorWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        endSeparatorWrapper.layoutGroupSettings.padding = new RectOffset(5, 0, 0, 0);
        endSeparatorWrapper.layoutGroupSettings.paddingMirror = true;
        endSeparatorWrapper.layoutGroupSettings.childAlignment = TextAnchor.LowerCenter;
        endSeparatorWrapper.layoutGroupSettings.childAlignmentMirror = true;
        endSeparatorWrapper.layoutGroupSettings.childForceExpandWidth = true;
        endSeparatorWrapper.SetHorizontalLayoutGroup(endSeparatorWrapper.layoutGroupSettings);
        endSeparatorWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        endSeparatorWrapper.layoutElementSettings.ignoreLayout = true;
        endSeparatorWrapper.SetLayoutElement(endSeparatorWrapper.layoutElementSettings);
        if (!endSeparator)
		{
			endSeparator = manager.CreateGUIHierarchyImage("endSeparator", endSeparatorWrapper.rectTransform, "GUI Related Separator");
		}
		endSeparator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// Preferred height of 1; OnSkinSizeChange later replaces it with a value scaled to the
		// skin size.
		endSeparator.layoutElementSettings.preferredHeight = 1;
		endSeparator.SetLayoutElement(endSeparator.layoutElementSettings);
        
        if (cornerIconWrapper == null)
        {
            // The badge wrapper is parented to the thumbnail and ignores layout, so it overlays
            // the image instead of shifting it.
            cornerIconWrapper = manager.CreateGUIHierarchyElement("cornerIconWrapper", projectThumbnail.transform);
        }
        cornerIconWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
        cornerIconWrapper.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
        cornerIconWrapper.layoutElementSettings.ignoreLayout = true;
        cornerIconWrapper.SetLayoutElement(cornerIconWrapper.layoutElementSettings);
        if (cornerIconBackground == null)
        {
            cornerIconBackground = manager.CreateGUIHierarchyImage("cornerIconBackground", cornerIconWrapper.transform, "GUI Related Type Background");
        }
        // Background and icon share the same 28 by 28 lower-left placement, so the icon sits
        // exactly on its background.
        cornerIconBackground.CreateRectTransformData(TextAnchor.LowerLeft, TextAnchor.LowerLeft, new Vector2(28, 28));
        cornerIconBackground.UseRTLPivot(false);
        if (cornerIcon == null)
        {
            // The icon sprite is picked by the project's related type at creation; an existing
            // icon keeps its sprite.
            cornerIcon = manager.CreateGUIHierarchyImage("cornerIcon", cornerIconWrapper.transform, GetSpriteNameByRelatedType(relatedPageProjectData.relatedStruct.type));
        }
        cornerIcon.CreateRectTransformData(TextAnchor.LowerLeft, TextAnchor.LowerLeft, new Vector2(28, 28));
        cornerIcon.UseRTLPivot(false);
        
        // Sizes the separator with kGlobals.skinSize here; Initialize applies the manager's
        // desired skin size again afterwards.
        OnSkinSizeChange(kGlobals.skinSize);
    }
	
	/// <summary>
	/// Maps each handled related type to a sprite name; any other value returns an empty string.
	/// </summary>
	public virtual string GetSpriteNameByRelatedType(RelatedType relatedType)
	{
		string result = string.Empty;
		
		switch(relatedType)
		{
			case RelatedType.Scene:
				result = "GUI Related Type 3D";
			break;
			
			case RelatedType.Image:
				result = "GUI Related Type Image";
			break;
			
			case RelatedType.Video:
				result = "GUI Related Type Video";
			break;
			
			case RelatedType.Sound:
				result = "GUI Related Type Sound";
			break;
            
            case RelatedType.Tool:
                result = "GUI Related Type Tool";
            break;
            
            case RelatedType.Clip:
                result = "GUI Related Type Clip";
            break;
            
            case RelatedType.Microcurriculum:
                result = "GUI Related Type Microcurriculum";
            break;
		}
		
		return result;
	}
	
	/// <summary>
	/// Stores the ratio so later calls without an argument, including the one triggered by the
	/// Update flag, keep using it.
	/// </summary>
	public virtual void SetImageAspectRatio(float aspectRatio)
	{
		imageAspectRatio = aspectRatio;
		SetImageAspectRatio();
	}
	
	public virtual void SetImageAspectRatio()
	{
		// Height is fixed and width follows the ratio, rounded down. A ratio of 1.5 gives floor(70
		// * 1.5) = 105, so the image is 105 by 70 and its background 107 by 72.
		float imageHeight = 70f;
		float imageWidth = 70f;
		
		imageWidth = Mathf.Floor(imageHeight * imageAspectRatio);
		
        if (projectThumbnailBackground != null)
        {
            // A new settings object replaces the old one, so minimum and preferred sizes are
            // always set together and nothing from an earlier call remains.
            projectThumbnailBackground.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
            projectThumbnailBackground.layoutElementSettings.minWidth = imageWidth + 2;
            projectThumbnailBackground.layoutElementSettings.minHeight = imageHeight + 2;
            projectThumbnailBackground.layoutElementSettings.preferredWidth = imageWidth + 2;
            projectThumbnailBackground.layoutElementSettings.preferredHeight = imageHeight + 2;
            projectThumbnailBackground.SetLayoutElement(projectThumbnailBackground.layoutElementSettings);
        }
        
	    if (projectThumbnail != null)
		{
            projectThumbnail.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
            projectThumbnail.layoutElementSettings.minWidth = imageWidth;
            projectThumbnail.layoutElementSettings.minHeight = imageHeight;
            projectThumbnail.layoutElementSettings.preferredWidth = imageWidth;
            projectThumbnail.layoutElementSettings.preferredHeight = imageHeight;
			projectThumbnail.SetLayoutElement(projectThumbnail.layoutElementSettings);
		}
	}
	
	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}
	
	/// <summary>
	/// Only deactivates the object; OnSkinSizeChange still updates the separator's layout while it
	/// is hidden.
	/// </summary>
	public virtual void HideEndSeparator()
	{
		if (endSeparator)
		{
			endSeparator.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Stores the manager before running the parameterless overload, which works with the stored
	/// field.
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
	
	//Callbacks --------------------------------------------------------------------------
	public override void OnPointerEnter(PointerEventData eventData)
	{
		// Hover changes are applied whenever event data is given.
		if(eventData != null)
		{
			SetHoverState(true);
		}
	}
	
	/// <summary>
	/// Clears the hover state; as with pointer enter, a null event leaves the hover state as it
	/// was.
	/// </summary>
	public override void OnPointerExit(PointerEventData eventData)
	{
		if(eventData != null)
		{
			SetHoverState(false);
		}
	}

    /// <summary>
    /// Aims for a separator of whole pixels. floor(skinSize) / skinSize with skinSize 1.5 gives 1 /
    /// 1.5 ≈ 0.667 units, marked as a pixel value. Any skin size below 1 gives 0.
    /// </summary>
    public override void OnSkinSizeChange(float skinSize)
    {
        if (endSeparator != null)
        {
            float separatorHeightPixel = Mathf.Floor(skinSize);
            endSeparator.layoutElementSettings.preferredHeight = separatorHeightPixel / skinSize;
            endSeparator.layoutElementSettings.forcePixelValue = true;
            endSeparator.SetLayoutElement(endSeparator.layoutElementSettings);
        }
    }
}
