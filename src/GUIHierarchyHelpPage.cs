/*
 * Builds a scrollable help page that turns each entry returned by k.helpPage.GetContents() into a
 * GUIHierarchyHelpPageContent element under the scroll panel's content wrapper.
 * InitializeHierarchy sets up a vertically stacking, preferred-height wrapper, registers the page
 * with k.helpPage and then builds the entries. Initialize sets the title and registers the wrapper
 * and the entries as hierarchy elements. After that, Update acts on flags: createContent rebuilds
 * every entry, updateTexts copies label text from k.helpPage by index, and initializeContent
 * counts frames down before initializing the entries. Most other overrides only forward to the
 * base page.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Boo.Lang.Runtime;

[Serializable]
public class GUIHierarchyHelpPage : GUIHierarchyPage , IDragHandler {

    /// <summary>
    /// When set, the next Update copies the label texts once and then clears the flag.
    /// </summary>
    public bool updateTexts;
    
    /// <summary>
    /// When set, the next Update destroys and rebuilds all entries and then clears the flag.
    /// </summary>
    public bool createContent;
    public GUIHierarchyHelpPageContent[] contents;

    /// <summary>
    /// Frame countdown, where -1 means idle. With a value of 2, Update lowers it to 1, then to 0,
    /// and on the third Update it initializes the entries and ends at -1.
    /// </summary>
    private int initializeContent;

    /// <summary>
    /// Starts with no entries and the countdown idle, so Update does nothing until a flag or
    /// counter is set.
    /// </summary>
    public GUIHierarchyHelpPage (){ this.contents = new GUIHierarchyHelpPageContent[0]; this.initializeContent = (-1); }

    public override void Awake (){
        base.Awake();
        this.pageId = kConstants.TB_ID_HELP;
    }

    public override void Start (){
        base.Start();
    }

    public override void Update (){
        base.Update();
        // Rebuilding runs before the text update, so when both flags are set in the same frame the
        // texts go to the new entries.
        if (this.createContent){
            this.CreateContent();
            this.createContent = false;
        }
        if (this.updateTexts){
            this.UpdateTexts();
            this.updateTexts = false;
        }
        if ((this.initializeContent > (-1))){
            if ((this.initializeContent == 0)){
                this.InitializeContent();
            }
            --this.initializeContent;
        }
    }

    public override void UpdateHeaderSize (){
        base.UpdateHeaderSize();
    }

    public override void UpdateContentFading (){
        base.UpdateContentFading();
    }

    public override void UpdateVisibility (){
        base.UpdateVisibility();
    }

    public override void Show (){
        base.Show();
    }

    public override void Hide (){
        base.Hide();
    }

    public override void UpdateSprite (){
        base.UpdateSprite();
    }

    /// <summary>
    /// Each check runs only if the previous one passed: not yet initialized, then a manager
    /// assigned, then k.helpPage reporting itself initialized.
    /// </summary>
    public override bool InitializationRequirementsMet (){
        bool requirementsMet = !this.initialized;
        if (requirementsMet){ requirementsMet = (this.manager != null); }
        if (requirementsMet){ requirementsMet = k.helpPage.IsInitialized(); }
        return requirementsMet;
    }

    public override bool ReadyToInitialize (){
        bool ready = this.InitializationAllowed();
        if (ready){ ready = this.InitializationRequirementsMet(); }
        return ready;
    }

    /// <summary>
    /// Registers the wrapper first and then each entry that currently exists in contents.
    /// </summary>
    public override void Initialize (){
        base.Initialize();
        this.title.label = k.guiTextDataManager.helpPage.title;
        this.AddHierarchyElement(this.contentWrapper);
        int index = 0;
        while ((index < this.contents.Length)){
            this.AddHierarchyElement(this.contents[index]);
            ++index;
        }
    }

    public override void GetElementImageSettings (){
        base.GetElementImageSettings();
    }

    public override void InitializeHierarchy (){
        base.InitializeHierarchy();
        // The icon's image data is only looked up when the manager has an image data manager, so
        // the icon can keep an id without image data.
        if ((this.icon != null)){
            this.icon.id = "GUI Tool Button Icon Help";
            if ((this.manager.imageDataManager != null)){ this.icon.SetImageData(this.manager.GetImageData(this.icon.id)); }
        }
        // The wrapper is created only if none is assigned, and is parented under the scroll
        // panel's own content wrapper.
        if ((this.contentWrapper == null)){ this.contentWrapper = this.manager.CreateGUIHierarchyElement("contentWrapper", this.scrollPanel.scrollContentRect.contentWrapper.transform); }
        this.contentWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
        // RectOffset takes left, right, top and bottom, so this gives 6 pixels of padding on the
        // right only.
        this.contentWrapper.layoutGroupSettings.padding = new RectOffset(0, 6, 0, 0);
        this.contentWrapper.layoutGroupSettings.paddingMirror = true;
        this.contentWrapper.layoutGroupSettings.childForceExpandWidth = true;
        this.contentWrapper.SetVerticalLayoutGroup(this.contentWrapper.layoutGroupSettings);
        this.contentWrapper.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
        // A vertical preferred-size fitter lets the wrapper's height follow the stacked entries.
        this.contentWrapper.contentSizeFitter = this.contentWrapper.gameObject.AddComponent<ContentSizeFitter>();
        this.contentWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        // The page is handed to k.helpPage before any entries are built.
        k.helpPage.SetGUIHierarchyHelpPage(this);
        this.CreateContent();
        this.AddGraphicException(this.scrollPanel);
        this.AddGraphicException(this.scrollPanel.scrollBar, true);
    }

    /// <summary>
    /// Pairs entry i with k.helpPage.GetContent(i). This relies on contents being in the same order
    /// CreateContent built them from GetContents().
    /// </summary>
    public virtual void UpdateTexts (){
        int index = 0;
        while ((index < this.contents.Length)){
            this.UpdateContent(this.contents[index], k.helpPage.GetContent(index));
            ++index;
        }
    }

    /// <summary>
    /// Does nothing unless the source content, its label, the target entry, its label component and
    /// that component's label all exist. The raw text is preferred, and GetText() is used only when
    /// the raw text is empty. For right-to-left data the text goes into the second argument of
    /// SetText with the first left empty, otherwise the other way round.
    /// </summary>
    public virtual void UpdateContent (GUIHierarchyHelpPageContent content, HelpContent helpPageContent){
        if (!RuntimeServices.EqualityOperator(helpPageContent, null) && !RuntimeServices.EqualityOperator(helpPageContent.label, null) && (content != null) && (content.label != null)){
            if (!RuntimeServices.EqualityOperator(content.label.label, null)){
                string txt = helpPageContent.label.GetRawText();
                if ((txt == String.Empty)){ txt = helpPageContent.label.GetText(); }
                if (k.data.IsRightToLeft()){
                    content.label.label.SetText(String.Empty, txt);
                }
                else{
                    content.label.label.SetText(txt, String.Empty);
                }
            }
        }
    }

    public virtual void InitializeContent (){
        int index = 0;
        while ((index < this.contents.Length)){
            this.contents[index].Initialize();
            ++index;
        }
    }

    /// <summary>
    /// Rebuilds from scratch. It destroys the old entry objects, empties the array, and creates one
    /// entry per source item, named "content0", "content1" and so on, under the scroll panel's
    /// content wrapper transform. It then registers each new entry.
    /// </summary>
    public virtual void CreateContent (){
        int index = 0;
        while ((index < this.contents.Length)){
            // DestroyImmediate removes the old objects at once instead of at the end of the frame,
            // before their replacements are created.
            UnityEngine.Object.DestroyImmediate(this.contents[index].gameObject);
            ++index;
        }
        this.contents = new GUIHierarchyHelpPageContent[0];
        index = 0;
        while ((index < k.helpPage.GetContents().Length)){
            this.contents = this.contents.Concat(new GUIHierarchyHelpPageContent[]{this.CreateContent(k.helpPage.GetContents()[index], "content" + index, this.scrollPanel.scrollContentRect.contentWrapper.rectTransform)}).ToArray<GUIHierarchyHelpPageContent>();
            ++index;
        }
        index = 0;
        while ((index < this.contents.Length)){
            this.AddHierarchyElement(this.contents[index]);
            ++index;
        }
    }

    /// <summary>
    /// Creates one entry object through the manager and anchors it to the upper center. The help
    /// content and the page are set before Initialize because the entry's Initialize registers its
    /// children with the page's scroll panel only when a page is set. The entry is then registered,
    /// and its graphics are added to the scroll panel when one exists.
    /// </summary>
    public virtual GUIHierarchyHelpPageContent CreateContent (HelpContent helpContent, string name, Transform parent){
        RectTransform rectTransform = this.manager.CreateUIElement(name, parent, null);
        GUIHierarchyHelpPageContent content = rectTransform.gameObject.AddComponent<GUIHierarchyHelpPageContent>();
        content.CreateRectTransformData(TextAnchor.UpperCenter, Vector2.zero);
        content.helpContent = helpContent;
        content.SetManager(this.manager);
        content.SetHelpPage(this);
        content.Initialize();
        this.AddHierarchyElement(content);
        if ((this.scrollPanel != null)){ this.AddGraphicsFromHierarchyElementList(this.scrollPanel, content); }
        return content;
    }

    public override void SetManager (){
        base.SetManager();
    }

    public override void SetupAutoLayout (){
        base.SetupAutoLayout();
    }

    public override void UpdateAutoLayout (){
        base.UpdateAutoLayout();
    }

    public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType){
        base.ForceUpdateAutoLayout(changeType);
    }

    public override void UpdateLayoutOrientation (){
        base.UpdateLayoutOrientation();
    }

    public override void UpdateAnimationStates (){
        base.UpdateAnimationStates();
    }

    public override void StartContentChange (){
        base.StartContentChange();
    }

    public override void DoContentChange (){
        base.DoContentChange();
    }

    public override void EndContentChange (){
        base.EndContentChange();
    }

    public override void SetTitle (string _title){
        base.SetTitle(_title);
    }

    public override void SetTitle (string _title, string _rawTitle){
        base.SetTitle(_title, _rawTitle);
    }

    public override void OnReady (){
        base.OnReady();
    }

    public override void OnLanguageChanged (object[] __params){
        base.OnLanguageChanged(__params);
    }

    public override void OnDrag (){
        base.OnDrag();
    }

    public override void OnDrag (PointerEventData eventData){
        base.OnDrag(eventData);
    }
}
