/*
 * Builds and maintains the on-screen blocks of an info page from the entries in
 * infoStructData.htmlBlocks: headings, paragraphs, images and image captions each get a child
 * GameObject with a block component, plus a padding element and a label or image made through
 * manager. InitializeHierarchy sets up the vertical layout and then calls CreateHtmlBlocks.
 * CreateHtmlBlocks walks the source entries in order, appends each created component to
 * htmlBlocks, and then registers the components' elements as hierarchy graphics. Every Update
 * destroys blocks flagged as deprecated, compacts their emptied slots out of htmlBlocks, and syncs
 * each block's selection with k.infoPage. UpdateContent flags all current blocks and builds a
 * fresh set, and OnButtonClick maps a clicked button back to its block position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class GUIHierarchyInfoPageContent : GUIHierarchyWindowContent
{
    /// <summary>
    /// Optional; when it is unset, new labels and images are not passed to
    /// AddContentHierarchyGraphic.
    /// </summary>
    public GUIHierarchyInfoPage page;
    /// <summary>
    /// Source entries; initialization needs this to be non-null and to hold at least one entry.
    /// </summary>
    public GUIInfoPageTextInfoStructData infoStructData;
    /// <summary>
    /// Created block components in creation order. The position in this array, not the block's own
    /// index field, is what OnButtonClick and UpdatePageBoxSelection pass to k.infoPage.
    /// </summary>
    public GUIHierarchyInfoPageContentBase[] htmlBlocks;
    /// <summary>
    /// Scratch array that compaction refills and then swaps in as htmlBlocks.
    /// </summary>
    GUIHierarchyInfoPageContentBase[] tempHtmlBlocks;
    /// <summary>
    /// Set when a null slot is seen; cleared once compaction has run.
    /// </summary>
    bool needToRearrangeHtmlBlocks;

    public GUIHierarchyInfoPageContent ()
    {
        // Both arrays start empty so the Length-based loops work before any block exists.
        htmlBlocks = new GUIHierarchyInfoPageContentBase[0];
        tempHtmlBlocks = new GUIHierarchyInfoPageContentBase[0];
    }

    public override void Awake ()
    {
        base.Awake ();
    }

    public override void Start ()
    {
        base.Start ();
    }

    public override void Update ()
    {
        base.Update ();
        // Deprecation runs before selection so that compacted-out slots are not visited by the
        // selection sync in the same frame.
        UpdateHtmlBlocksDeprecation ();
        UpdatePageBoxSelection ();
    }

    public virtual void UpdateHtmlBlocksDeprecation ()
    {
        // Removal takes two passes: one frame destroys a flagged block's GameObject, and a later
        // frame sees that slot as null and rebuilds the array.
        int index = 0;

        // Iterate through blocks and destroy deprecated ones
        for (index = 0; index < htmlBlocks.Length; index++) {
            // Unity's overloaded null check also reports destroyed components as null, which is
            // how slots emptied by an earlier Destroy are caught.
            if (htmlBlocks [index] != null) {
                if (htmlBlocks [index].IsDeprecated ()) {
                    // Unity destroys the object at the end of the frame, so its slot reads as null
                    // only on a later pass.
                    Destroy (htmlBlocks [index].gameObject);
                }
            } else {
                needToRearrangeHtmlBlocks = true;
            }
        }

        // Transfer all remaining blocks to the new array
        if (needToRearrangeHtmlBlocks) {
            // Restart from empty so that only live entries are copied.
            tempHtmlBlocks = new GUIHierarchyInfoPageContentBase[0];

            for (index = 0; index < htmlBlocks.Length; index++) {
                if (htmlBlocks [index] != null) {
                    // AddArrays concatenates the arrays into a new one and keeps the order; for
                    // example, [A, null, C] becomes [A, C].
                    tempHtmlBlocks = (GUIHierarchyInfoPageContentBase[])RuntimeServices.AddArrays (typeof(GUIHierarchyInfoPageContentBase), tempHtmlBlocks, new GUIHierarchyInfoPageContentBase[]{ htmlBlocks [index] });
                }
            }

            // Replace old array
            htmlBlocks = tempHtmlBlocks;
            needToRearrangeHtmlBlocks = false;
        }
    }

    public override bool InitializationRequirementsMet ()
    {
        // Returns false once the content is initialized, so a second initialization is never
        // requested.
        bool status = !initialized;

        if (status) {
            status = !RuntimeServices.EqualityOperator (infoStructData, null);
        }

        // Check that there are blocks to show
        if (status) {
            // An empty entry list leaves nothing to build, so initialization waits.
            status = infoStructData.htmlBlocks.Length > 0;
        }

        return status;
    }

    public override bool ReadyToInitialize ()
    {
        // The base permission check is made first, and the requirement check runs only if it
        // passes.
        bool status = InitializationAllowed ();

        if (status) {
            status = InitializationRequirementsMet ();
        }

        return status;
    }

    public override void Initialize ()
    {
        // After base initialization, the info page component on k is switched on.
        base.Initialize ();

        // Enable info page component
        k.infoPage.enabled = true;
    }

    // Creates info page block game object and places it in the proper position in the hierarchy
    public virtual GameObject CreateBlockGameObject (string name)
    {
        // Each block gets its own GameObject parented to this transform; for example, a name such
        // as "block_3[HTMLImage]" records the entry's position and kind.
        GameObject heading = new GameObject (name);
        heading.transform.parent = transform;
        return heading;
    }

    // Heading block
    public virtual void AddHTMLHeading (HTMLHeading htmlBlock, int index)
    {
        // index is the entry's position in infoStructData.htmlBlocks, so for a heading at position
        // 2 the object is named "block_2[HTMLHeading]".
        GUIHierarchyInfoPageContentHTMLHeading headingScript = (GUIHierarchyInfoPageContentHTMLHeading)CreateBlockGameObject ("block_" + index + "[HTMLHeading]").AddComponent (typeof(GUIHierarchyInfoPageContentHTMLHeading));

        headingScript.index = index;
        headingScript.text = htmlBlock.text;
        headingScript.level = htmlBlock.level;
        // The source entry is kept so the block can read from it later.
        headingScript.htmlBlock = htmlBlock;

        // Fix references
        htmlBlocks = (GUIHierarchyInfoPageContentBase[])RuntimeServices.AddArrays (typeof(GUIHierarchyInfoPageContentBase), htmlBlocks, new GUIHierarchyInfoPageContentBase[]{ headingScript as GUIHierarchyInfoPageContentBase });

        // Label padding
        headingScript.labelPadding = manager.CreateGUIHierarchyElement ("labelPadding", transform);
        headingScript.labelPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
        // RectOffset takes left, right, top and bottom, so headings get 4 px on each side and 10
        // px above and below.
        headingScript.labelPadding.layoutGroupSettings.padding = new RectOffset (4, 4, 10, 10);
        headingScript.labelPadding.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
        headingScript.labelPadding.layoutGroupSettings.childAlignmentMirror = true;
        headingScript.labelPadding.SetHorizontalLayoutGroup (headingScript.labelPadding.layoutGroupSettings);
        headingScript.labelPadding.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
        headingScript.labelPadding.layoutElementSettings.flexibleWidth = 1;
        headingScript.labelPadding.SetLayoutElement (headingScript.labelPadding.layoutElementSettings);

        // Label
        headingScript.labelReference = manager.CreateGUIHierarchyLabel ("label", headingScript.labelPadding.rectTransform, "HTML h" + headingScript.level);
        headingScript.labelReference.label.text = headingScript.text;

        // Register with the page
        if (page)
            page.AddContentHierarchyGraphic (headingScript.labelReference);
    }

    // Text block
    public virtual void AddHTMLText (HTMLText htmlBlock, int index)
    {
        GUIHierarchyInfoPageContentHTMLText textScript = (GUIHierarchyInfoPageContentHTMLText)CreateBlockGameObject ("block_" + index + "[HTMLText]").AddComponent (typeof(GUIHierarchyInfoPageContentHTMLText));

        textScript.index = index;
        textScript.text = htmlBlock.text;
        textScript.type = htmlBlock.type;
        textScript.htmlBlock = htmlBlock;

        // Fix references
        htmlBlocks = (GUIHierarchyInfoPageContentBase[])RuntimeServices.AddArrays (typeof(GUIHierarchyInfoPageContentBase), htmlBlocks, new GUIHierarchyInfoPageContentBase[]{ textScript as GUIHierarchyInfoPageContentBase });

        // Label padding
        textScript.labelPadding = manager.CreateGUIHierarchyButton ("labelPadding", transform, "GUI Help Link");
        // Clicks are sent to this GameObject, where OnButtonClick matches the button back to its
        // block.
        textScript.labelPadding.SetClickCallbackObject (gameObject);
        // The button starts hidden; the text block's SetSelection makes it visible only while the
        // block is selected.
        textScript.labelPadding.visibility = 0;
        textScript.labelPadding.Initialize ();
        textScript.labelPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
        // Paragraphs use tighter vertical padding (2 px) than headings (10 px).
        textScript.labelPadding.layoutGroupSettings.padding = new RectOffset (4, 4, 2, 2);
        textScript.labelPadding.layoutGroupSettings.childAlignment = TextAnchor.MiddleLeft;
        textScript.labelPadding.layoutGroupSettings.childAlignmentMirror = true;
        textScript.labelPadding.SetHorizontalLayoutGroup (textScript.labelPadding.layoutGroupSettings);
        textScript.labelPadding.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
        textScript.labelPadding.layoutElementSettings.flexibleWidth = 1;
        textScript.labelPadding.SetLayoutElement (textScript.labelPadding.layoutElementSettings);
        
        // Label
        textScript.labelReference = manager.CreateGUIHierarchyLabel ("label", textScript.labelPadding.rectTransform, "HTML p");
        textScript.labelReference.label.text = textScript.text;

        // Register with the page
        if (page)
            page.AddContentHierarchyGraphic (textScript.labelReference);
    }

    // Image block
    public virtual void AddHTMLImage (HTMLImage htmlBlock, int index)
    {
        GUIHierarchyInfoPageContentHTMLImage imageScript = (GUIHierarchyInfoPageContentHTMLImage)CreateBlockGameObject ("block_" + index + "[HTMLImage]").AddComponent (typeof(GUIHierarchyInfoPageContentHTMLImage));

        imageScript.index = index;
        imageScript.image = htmlBlock.image;
        imageScript.src = htmlBlock.src;
        imageScript.width = htmlBlock.width;
        imageScript.height = htmlBlock.height;
        imageScript.htmlBlock = htmlBlock;
        // The image block needs the manager later, because its UpdateSprite builds the sprite
        // through it.
        imageScript.SetManager (manager);

        // Fix references
        htmlBlocks = (GUIHierarchyInfoPageContentBase[])RuntimeServices.AddArrays (typeof(GUIHierarchyInfoPageContentBase), htmlBlocks, new GUIHierarchyInfoPageContentBase[]{ imageScript as GUIHierarchyInfoPageContentBase });

        // Image padding
        imageScript.imagePadding = manager.CreateGUIHierarchyElement ("imagePadding", transform);
        imageScript.imagePadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
        imageScript.imagePadding.layoutGroupSettings.padding = new RectOffset (4, 4, 10, 10);
        imageScript.imagePadding.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        imageScript.imagePadding.SetHorizontalLayoutGroup (imageScript.imagePadding.layoutGroupSettings);
        imageScript.imagePadding.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
        imageScript.imagePadding.layoutElementSettings.flexibleWidth = 1;
        imageScript.imagePadding.SetLayoutElement (imageScript.imagePadding.layoutElementSettings);

        // Image
        imageScript.imageReference = manager.CreateGUIHierarchyImage ("image", imageScript.imagePadding.rectTransform, string.Empty);

        // Register with the page
        if (page)
            page.AddContentHierarchyGraphic (imageScript.imageReference);
    }

    // Image caption
    public virtual void AddHTMLImageCaption (HTMLText htmlBlock, int index)
    {
        // Captions use the same button-and-label structure as paragraphs, but with centered
        // alignment.
        GUIHierarchyInfoPageContentHTMLImageCaption imageCaptionScript = (GUIHierarchyInfoPageContentHTMLImageCaption)CreateBlockGameObject ("block_" + index + "[HTMLImageCaption]").AddComponent (typeof(GUIHierarchyInfoPageContentHTMLImageCaption));
        imageCaptionScript.index = index;
        imageCaptionScript.text = htmlBlock.text;
        imageCaptionScript.htmlBlock = htmlBlock;

        // Fix references
        htmlBlocks = (GUIHierarchyInfoPageContentBase[])RuntimeServices.AddArrays (typeof(GUIHierarchyInfoPageContentBase), htmlBlocks, new GUIHierarchyInfoPageContentBase[]{ imageCaptionScript as GUIHierarchyInfoPageContentBase });

        // Label padding
        imageCaptionScript.labelPadding = manager.CreateGUIHierarchyButton ("labelPadding", transform, "GUI Help Link");
        imageCaptionScript.labelPadding.SetClickCallbackObject (gameObject);
        imageCaptionScript.labelPadding.visibility = 0;
        imageCaptionScript.labelPadding.Initialize ();
        imageCaptionScript.labelPadding.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
        imageCaptionScript.labelPadding.layoutGroupSettings.padding = new RectOffset (4, 4, 2, 2);
        imageCaptionScript.labelPadding.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
        imageCaptionScript.labelPadding.layoutGroupSettings.childAlignmentMirror = true;
        imageCaptionScript.labelPadding.SetHorizontalLayoutGroup (imageCaptionScript.labelPadding.layoutGroupSettings);
        imageCaptionScript.labelPadding.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings ();
        imageCaptionScript.labelPadding.layoutElementSettings.flexibleWidth = 1;
        imageCaptionScript.labelPadding.SetLayoutElement (imageCaptionScript.labelPadding.layoutElementSettings);
        
        // Label
        imageCaptionScript.labelReference = manager.CreateGUIHierarchyLabel ("label", imageCaptionScript.labelPadding.rectTransform, "HTML p lex-kep");
        imageCaptionScript.labelReference.label.text = imageCaptionScript.text;

        // Register with the page
        if (page)
            page.AddContentHierarchyGraphic (imageCaptionScript.labelReference);
    }

    public override void InitializeHierarchy ()
    {
        base.InitializeHierarchy ();

        // Layout group
        this.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings ();
        // 2 px on the left and 8 px on the right, with 5 px between stacked blocks and children
        // stretched to full width.
        this.layoutGroupSettings.padding = new RectOffset (2, 8, 0, 0);
        this.layoutGroupSettings.spacing = 5;
        this.layoutGroupSettings.paddingMirror = true;
        this.layoutGroupSettings.childForceExpandWidth = true;
        this.SetVerticalLayoutGroup (this.layoutGroupSettings);
      
        // RectTransform
        this.CreateRectTransformData (TextAnchor.MiddleCenter, new Vector2 ());
        // Blocks are created only after the layout group exists, so each new padding element is
        // laid out by it.
        CreateHtmlBlocks ();
    }

    public virtual void UpdateContent ()
    {
        // Recreate html blocks when the content gets updated
        if (initialized) {
            int index = 0;

            // Destroy blocks
            for (index = 0; index < htmlBlocks.Length; index++) {
                // A block's Destroy only deactivates and flags it. Its GameObject is destroyed and
                // its slot compacted in later Update passes, so until then htmlBlocks holds the
                // old blocks ahead of the new ones.
                htmlBlocks [index].Destroy ();
            }

            // Create new blocks
            CreateHtmlBlocks ();
        }
    }

    public virtual bool IsItalic (string _text)
    {
        bool status = false;
        // Surrounding whitespace is ignored, so "  <i>Fig</i> " is checked as "<i>Fig</i>".
        _text = _text.Trim ();

        // Check if <i> tags are enclosed at the beginning and the end of the string
        if (_text.ToCharArray ().Length > 6) {
            // Checks the first 3 and last 4 characters; "<i>Fig</i>" has length 10, so it compares
            // "<i>" and then "</i>" starting at position 6.
            if (_text.Substring (0, 3) == "<i>" && _text.Substring (_text.Length - 4, 4) == "</i>") {
                status = true;
            }
        }

        return status;
    }

    public virtual void CreateHtmlBlocks ()
    {
        int index = 0;
        bool imageCaptionBlockOverride;

        for (index = 0; index < infoStructData.htmlBlocks.Length; index++) {
            // The override flag is cleared for each entry, so it never carries over to the next
            // one.
            imageCaptionBlockOverride = false;
            
            // Override image caption block type when <i> comes after the image            
            if (index > 0) {
                // The comparison is on the exact runtime type, so only an entry whose type is
                // exactly HTMLImage makes the next entry a caption candidate.
                if (RuntimeServices.EqualityOperator (infoStructData.htmlBlocks [index - 1].GetType (), typeof(HTMLImage))) {
                    // Only an HTMLText block after an image is checked for a caption.
                    if (infoStructData.htmlBlocks [index] is HTMLText && IsItalic ((infoStructData.htmlBlocks [index] as HTMLText).text)) {
                        imageCaptionBlockOverride = true;
                    }
                }
            }
            
            // The order of branches matters. An HTMLText entry with the override set reaches the
            // caption branch before the plain text branch. An entry of any other type creates
            // nothing, but its position is still used up in later block names.
            if (RuntimeServices.EqualityOperator (infoStructData.htmlBlocks [index].GetType (), typeof(HTMLHeading))) {
                AddHTMLHeading ((HTMLHeading)infoStructData.htmlBlocks [index], index);
            } else if (RuntimeServices.EqualityOperator (infoStructData.htmlBlocks [index].GetType (), typeof(HTMLImage))) {
                AddHTMLImage ((HTMLImage)infoStructData.htmlBlocks [index], index);
            } else if (RuntimeServices.EqualityOperator (infoStructData.htmlBlocks [index].GetType (), typeof(HTMLImageCaption)) || imageCaptionBlockOverride) {
                AddHTMLImageCaption ((HTMLText)infoStructData.htmlBlocks [index], index);
            } else if (RuntimeServices.EqualityOperator (infoStructData.htmlBlocks [index].GetType (), typeof(HTMLText))) {
                AddHTMLText ((HTMLText)infoStructData.htmlBlocks [index], index);
            }
        }

        // Add all elements from this object to the graphics
        for (index = 0; index < htmlBlocks.Length; index++) {
            // After all entries are built, the elements of every component in htmlBlocks,
            // including any not yet compacted out, are cast to GUIHierarchyGraphic and registered.
            AddHierarchyGraphic (System.Array.ConvertAll (htmlBlocks [index].GetElements (), e => (GUIHierarchyGraphic)e));
        }
    }

	public override void UpdateSprite ()
	{
		base.UpdateSprite ();
	}

	public virtual void SetPage (GUIHierarchyInfoPage _page)
	{
		page = _page;
	}

	public override void SetManager (GUIHierarchyManager _manager)
	{
		this.manager = _manager;
		// The manager is stored first so that the parameterless override and its base see the new
		// value.
		SetManager ();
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

    public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType)
    {
        base.ForceUpdateAutoLayout (changeType);
    }

    public override void UpdateLayoutOrientation ()
    {
        base.UpdateLayoutOrientation ();
    }

    public virtual void OnButtonClick (object[] @params)
    {
        // The first parameter is the pointer event data and the second is the button that was
        // clicked.
        PointerEventData eventData = (PointerEventData)RuntimeServices.Coerce (@params [0], typeof(PointerEventData));
        GUIHierarchyButton buttonInstance = (GUIHierarchyButton)RuntimeServices.Coerce (@params [1], typeof(GUIHierarchyButton));
        GUIHierarchyInfoPageContentHTMLText htmlBlockInstance = null;
        int index;

        // Look for the block that has this GUIHierarchyButton object
        for (index = 0; index < htmlBlocks.Length; index++) {
            // The as-cast yields null for blocks that are not GUIHierarchyInfoPageContentHTMLText,
            // so those blocks are skipped.
            htmlBlockInstance = htmlBlocks [index] as GUIHierarchyInfoPageContentHTMLText;

            // Matching is by identity against the block's padding button, and the first match ends
            // the search.
            if (htmlBlockInstance != null && htmlBlockInstance.labelPadding == buttonInstance) {
                // The array position is forwarded, which matches the creation order until
                // compaction shifts the entries.
                k.infoPage.ClickPageBlock (index);
                break;
            }
        }
    }

    public virtual void UpdatePageBoxSelection ()
    {
        int index;

        for (index = 0; index < htmlBlocks.Length; index++) {
            // Check if states are different
            if (htmlBlocks [index].selected != k.infoPage.IsPageBlockSelected (index)) {
                htmlBlocks [index].SetSelection (k.infoPage.IsPageBlockSelected (index));
            }
        }
    }
}
