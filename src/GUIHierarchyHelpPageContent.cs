/*
 * Lays out one help entry from a HelpContent. Its style decides whether it gets an icon, an icon
 * wrapper, a styled label, and for links with an icon a button wrapping both. InitializeHierarchy
 * creates these children and sets the entry's horizontal layout. Initialize registers them as
 * hierarchy elements and, when a help page was set, as graphics of that page's scroll panel. The
 * label's maximum width comes from the entry width minus the icon width and the wrapper padding.
 * It is recalculated on late initialization and on every auto-layout update, and it is retried on
 * each Update while no label exists. Icons whose image height is exactly 1 are resized whenever
 * the skin size changes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Boo.Lang.Runtime;

[Serializable]
public class GUIHierarchyHelpPageContent : GUIHierarchyElement {

    public GUIHierarchyButton button;
    public GUIHierarchyLabel label;
    public GUIHierarchyImage icon;
    public GUIHierarchyElement iconWrapper;
    public HelpContent helpContent;

    /// <summary>
    /// Set when SetLabelMaxWidth found no label, so that Update keeps retrying until a label
    /// exists.
    /// </summary>
    private bool setLabelMaxWidth;

    /// <summary>
    /// Filled from the image data manager for the icon's id. A height of exactly 1 switches on
    /// skin-size-driven resizing.
    /// </summary>
    private Vector2 imageSize;

    private GUIHierarchyHelpPage helpPage;

    public override void Awake (){
        base.Awake();
    }

    public override void Start (){
        base.Start();
    }

    public override void Update (){
        base.Update();
        if (this.setLabelMaxWidth){ this.SetLabelMaxWidth(); }
    }

    public virtual void SetHelpPage (GUIHierarchyHelpPage helpPage){ this.helpPage = helpPage; }

    /// <summary>
    /// The only requirement is that the entry is not already initialized, so an entry can
    /// initialize without a page or a manager check.
    /// </summary>
    public override bool InitializationRequirementsMet (){
        return !this.initialized;
    }

    public override bool ReadyToInitialize (){
        bool ready = this.InitializationAllowed();
        if (ready){ ready = this.InitializationRequirementsMet(); }
        return ready;
    }

    public override void Initialize (){
        base.Initialize();
        this.AddHierarchyElement(this.button);
        this.AddHierarchyElement(this.label);
        this.AddHierarchyElement(this.icon);
        this.AddHierarchyElement(this.iconWrapper);
        if ((this.helpPage != null)){
            this.helpPage.scrollPanel.AddHierarchyGraphic(this.button);
            this.helpPage.scrollPanel.AddHierarchyGraphic(this.label);
            this.helpPage.scrollPanel.AddHierarchyGraphic(this.icon);
            this.helpPage.scrollPanel.UpdateVisibility();
        }
        // Only icons with an image height of 1 register for skin size callbacks. They are resized
        // at once to the manager's desired skin size.
        if ((this.imageSize.y == 1f)){
            this.manager.SetSkinSizeChangeCallbackObject(this);
            this.OnSkinSizeChange(this.manager.desiredSkinSize);
        }
    }

    public override void InitializeHierarchy (){
        base.InitializeHierarchy();
        string imageId = String.Empty;
        // Separator and Link styles both use the "GUI Help Separator" image. Other styles use "GUI
        // Help " followed by the content's imageId, or no image when imageId is empty.
        if ((((this.helpContent.style == "Separator") || (this.helpContent.style == "Link")))){
            imageId = "GUI Help Separator";
        }
        else{
            if ((this.helpContent.imageId != String.Empty)){ imageId = "GUI Help " + this.helpContent.imageId; }
        }
        // A wrapper is made only for non-separator content with an imageId. A Link without an
        // imageId therefore gets its icon directly under the entry, and a separator never gets a
        // wrapper.
        if (((this.helpContent.style != "Separator") && (this.helpContent.imageId != String.Empty))){
            if ((this.iconWrapper == null)){ this.iconWrapper = this.manager.CreateGUIHierarchyElement("iconWrapper", this.rectTransform); }
            // The wrapper sizes itself to its children in both directions, so its width tracks the
            // icon plus the padding set later.
            this.iconWrapper.contentSizeFitter = this.iconWrapper.gameObject.AddComponent<ContentSizeFitter>();
            this.iconWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            this.iconWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        }
        if ((((this.icon == null) && (imageId != String.Empty)))){ this.icon = this.manager.CreateGUIHierarchyImage("icon", ((this.iconWrapper == null) ? this.rectTransform : this.iconWrapper.rectTransform), imageId); }
        if ((this.icon != null)){
            // The image's pixel size becomes the icon's preferred width and height.
            this.imageSize = this.manager.imageDataManager.GetImageSize(this.icon.id);
            this.icon.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
            this.icon.layoutElementSettings.preferredWidth = this.imageSize.x;
            this.icon.layoutElementSettings.preferredHeight = this.imageSize.y;
            this.icon.SetLayoutElement(this.icon.layoutElementSettings);
        }
        string guiStyle = String.Empty;
        // Maps the content style to a GUI style name. "Separator" and any unlisted style leave it
        // empty, and then no label is created.
        switch (this.helpContent.style) {
            case "Label": {
                guiStyle = "Help Label";
            } break;
            case "Link": {
                guiStyle = "Help Link";
            } break;
            case "Title": {
                guiStyle = "Help Title Label";
            } break;
            case "Subtitle": {
                guiStyle = "Help Subtitle Label";
            } break;
            case "Label Center": {
                guiStyle = "Help Label Center";
            } break;
        }
        if ((guiStyle != String.Empty)){
            this.label = this.manager.CreateGUIHierarchyLabel("label", this.rectTransform, guiStyle);
            // The width is left unset here with -1; SetLabelMaxWidth later sets the real limit
            // once the entry's rect width is known.
            this.label.SetMaxWidth(-1);
            this.label.label = this.helpContent.label;
            if ((this.icon != null)){
                switch (guiStyle) {
                    // For a link with an icon, a button with a horizontal layout becomes the
                    // parent of the label, and the label becomes the parent of the icon. Clicks
                    // are routed to this entry's GameObject.
                    case "Help Link": {
                        this.button = this.manager.CreateGUIHierarchyButton("link", this.rectTransform, String.Empty, String.Empty);
                        this.button.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
                        this.button.SetHorizontalLayoutGroup(this.button.layoutGroupSettings);
                        this.label.SetParent(this.button.rectTransform);
                        this.button.label = this.label;
                        this.button.SetClickCallbackObject(this.gameObject);
                        this.label.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
                        this.label.layoutGroupSettings.childAlignment = TextAnchor.LowerCenter;
                        this.label.layoutGroupSettings.childAlignmentMirror = true;
                        this.label.layoutGroupSettings.childForceExpandWidth = true;
                        this.label.SetHorizontalLayoutGroup(this.label.layoutGroupSettings);
                        this.icon.SetParent(this.label.rectTransform);
                    } break;
                    default: {
                        this.label.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
                        // Leaves room for the icon plus 5 pixels: with a 300-pixel entry and a
                        // 32-pixel icon this gives 263.
                        this.label.layoutElementSettings.preferredWidth = (this.rectTransform.rect.width - (this.imageSize.x + 5));
                        this.label.SetLayoutElement(this.label.layoutElementSettings);
                    } break;
                }
            }
        }
        if ((this.iconWrapper != null)){
            this.iconWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
            // The wrapper gets 8 pixels of right padding only when a label follows it, to separate
            // the icon from the text.
            if ((guiStyle != String.Empty)){
                this.iconWrapper.layoutGroupSettings.padding = new RectOffset(0, 8, 0, 0);
                this.iconWrapper.layoutGroupSettings.paddingMirror = true;
            }
            this.iconWrapper.SetHorizontalLayoutGroup(this.iconWrapper.layoutGroupSettings);
        }
        bool doCenter = false;
        // With an icon, a label and a wrapper, the wrapper is ordered before the label so the icon
        // sits to the left of the text.
        if ((((this.icon != null) && (this.label != null)) && (this.iconWrapper != null))){
            GUIHierarchyElementRectTransformOrder rectTransformOrder = new GUIHierarchyElementRectTransformOrder();
            rectTransformOrder.elements = rectTransformOrder.elements.Concat(new GUIHierarchyElement[]{this.iconWrapper}).ToArray<GUIHierarchyElement>();
            rectTransformOrder.elements = rectTransformOrder.elements.Concat(new GUIHierarchyElement[]{this.label}).ToArray<GUIHierarchyElement>();
            this.AddRectTransformOrder(rectTransformOrder);
            doCenter = false;
        }
        // A label without an icon is centered only for the "Title" and "Label Center" styles. An
        // icon without a label is always centered, and so is every separator.
        if ((((this.icon == null) && (this.label != null)))){
            if ((this.helpContent.style == "Title")){ doCenter = true; }
            else{
                if ((this.helpContent.style == "Label Center")){ doCenter = true; }
            }
        }
        if ((((this.icon != null) && (this.label == null)))){ doCenter = true; }
        if ((this.helpContent.style == "Separator")){ doCenter = true; }
        this.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        this.layoutGroupSettings.childForceExpandHeight = false;
        if (doCenter){ this.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter; }
        else{ this.layoutGroupSettings.childAlignment = TextAnchor.UpperLeft; }
        this.layoutGroupSettings.childAlignmentMirror = true;
        // A separator gets 10 pixels on each side and stretches its child across the width. Other
        // entries get only 5 pixels at the top and bottom and keep their children's own widths.
        if ((this.helpContent.style == "Separator")){
            this.layoutGroupSettings.padding = new RectOffset(10, 10, 5, 5);
            this.layoutGroupSettings.childForceExpandWidth = true;
        }
        else{
            this.layoutGroupSettings.padding = new RectOffset(0, 0, 5, 5);
            this.layoutGroupSettings.childForceExpandWidth = false;
        }
        this.layoutGroupSettings.paddingMirror = true;
        this.SetHorizontalLayoutGroup(this.layoutGroupSettings);
        // Applies the current skin size right away, so icons with a height of 1 are sized without
        // waiting for a change event.
        this.OnSkinSizeChange(kGlobals.skinSize);
    }

    public override void LateInitializeHierarchy (){
        base.LateInitializeHierarchy();
        this.SetLabelMaxWidth();
    }

    public override void UpdateSprite (){
        base.UpdateSprite();
    }

    public override void SetManager (GUIHierarchyManager manager){
        this.manager = manager;
        this.SetManager();
    }

    public override void SetManager (){
        base.SetManager();
    }

    public override void SetupAutoLayout (){
        base.SetupAutoLayout();
    }

    public override void UpdateAutoLayout (){
        base.UpdateAutoLayout();
        this.SetLabelMaxWidth();
    }

    public override void LateUpdateAutoLayout (){
        base.LateUpdateAutoLayout();
    }

    /// <summary>
    /// Subtracts the icon width, the wrapper's left and right padding, and 5 more pixels from the
    /// entry width. For example, a width of 300, an icon of 32 and padding of 0 and 8 give 300 -
    /// (40 + 5) = 255.
    /// </summary>
    public virtual void SetLabelMaxWidth (){
        if ((this.label != null)){
            float offset = 0;
            // Padding is counted only when the wrapper exists and has layout settings; otherwise
            // just the 5-pixel margin is taken off.
            if (((this.iconWrapper != null) && !RuntimeServices.EqualityOperator(this.iconWrapper.layoutGroupSettings, null))){
                offset = ((this.imageSize.x + ((float)(this.iconWrapper.layoutGroupSettings.padding.left))) + ((float)(this.iconWrapper.layoutGroupSettings.padding.right)));
            }
            this.label.SetMaxWidth((this.rectTransform.rect.width - (offset + 5)));
            this.label.UpdateLabelLayoutElement();
            this.setLabelMaxWidth = false;
        }
        else{ this.setLabelMaxWidth = true; }
    }

    public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType){
        base.ForceUpdateAutoLayout(changeType);
    }

    public override void UpdateLayoutOrientation (){
        base.UpdateLayoutOrientation();
    }

    /// <summary>
    /// Sets the preferred height to floor(skinSize)/skinSize with forcePixelValue on. A skin size
    /// of 1.5 gives 1/1.5, about 0.667, and a skin size of 2 gives 1.
    /// </summary>
    public override void OnSkinSizeChange (float skinSize){
        if ((((this.icon != null) && (this.imageSize.y == 1f)))){
            float newHeight = (float)System.Math.Floor(skinSize);
            this.icon.layoutElementSettings.preferredHeight = (newHeight / skinSize);
            this.icon.layoutElementSettings.forcePixelValue = true;
            this.icon.SetLayoutElement(this.icon.layoutElementSettings);
        }
    }

    /// <summary>
    /// Expects __params[0] to be pointer event data and __params[1] to be the clicked button. Each
    /// one is coerced through the Boo runtime when it is not already of that type.
    /// </summary>
    public virtual void OnButtonClick (object[] __params){
        object eventDataObject = __params[0];
        if (!(eventDataObject is PointerEventData)){ eventDataObject = RuntimeServices.Coerce(eventDataObject, typeof(PointerEventData)); }
        PointerEventData eventData = (PointerEventData)eventDataObject;
        object buttonObject = __params[1];
        if (!(buttonObject is GUIHierarchyButton)){ buttonObject = RuntimeServices.Coerce(buttonObject, typeof(GUIHierarchyButton)); }
        GUIHierarchyButton button = (GUIHierarchyButton)buttonObject;
    }
}
