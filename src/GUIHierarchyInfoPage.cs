/*
 * Shows an info page with one GUIHierarchyInfoPageContent per item in kInfos.infos, keeping only
 * the selected entry active. Update polls k.guiTextDataManager.infoPage.currentInfo, and when that
 * changes to an info with a different index it starts a content change. The resulting
 * DoContentChange resets the scroll position and activates the matching entry. SetInfo only queues
 * a request, which the next Update applies through DoSetInfo to refresh the matching entry and
 * optionally select it. A request made before initialization is kept and replayed when the
 * hierarchy is built. Language changes refresh the data of all entries.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Boo.Lang.Runtime;

[Serializable]
public class GUIHierarchyInfoPage : GUIHierarchyPage , IDragHandler {

    /// <summary>
    /// Index of the entry to show; -1 means the current info matched no entry.
    /// </summary>
    public int contentIndex;
    public GUIHierarchyInfoPageContent[] content;
    
    protected InfoStruct lastCurrentInfo;
    /// <summary>
    /// Starts at 0, so an initial contentIndex of 0 does not start a content change.
    /// </summary>
    protected int lastContentIndex;

    protected InfoStruct initializationInfoStruct;

    /// <summary>
    /// Set by SelectContent and consumed by the next Update, which re-runs the wrapper's auto
    /// layout after entries are switched on or off.
    /// </summary>
    protected bool contentWrapperUpdateAutoLayout;

    /// <summary>
    /// A pending SetInfo request. Only the last request before the next Update is applied.
    /// </summary>
    private bool doSetInfo;
    private InfoStruct setInfo;
    private bool setInfoAndSwitch;

    public GUIHierarchyInfoPage (){ this.content = new GUIHierarchyInfoPageContent[0]; }

    public override void Awake (){
        base.Awake();
        this.pageId = kConstants.TB_ID_INFO;
    }

    public override void Start (){
        base.Start();
    }

    public override void Update (){
        base.Update();
        // Recomputes the index only when the current info object changes, rather than searching
        // every frame.
        if (!RuntimeServices.EqualityOperator(this.lastCurrentInfo, k.guiTextDataManager.infoPage.currentInfo)){
            this.contentIndex = this.GetContentIndex(k.guiTextDataManager.infoPage.currentInfo);
            this.lastCurrentInfo = k.guiTextDataManager.infoPage.currentInfo;
        }
        // An index of -1 is ignored, so an info with no entry leaves the current selection in
        // place.
        if ((((this.contentIndex != (-1)) && (this.contentIndex != this.lastContentIndex)))){
            this.StartContentChange();
            this.lastContentIndex = this.contentIndex;
        }
        if (this.contentWrapperUpdateAutoLayout){
            this.contentWrapper.UpdateAutoLayout();
            this.contentWrapperUpdateAutoLayout = false;
        }
        if (this.doSetInfo){
            this.DoSetInfo(this.setInfo, this.setInfoAndSwitch);
            this.doSetInfo = false;
        }
    }

    public virtual void SetInfo (InfoStruct info, bool switchContent){
        this.doSetInfo = true;
        this.setInfo = info;
        this.setInfoAndSwitch = switchContent;
    }

    /// <summary>
    /// Matches entries by id and stops at the first match. Before initialization the info is only
    /// remembered and the entry data is not refreshed, although the index can still switch.
    /// </summary>
    public virtual void DoSetInfo (InfoStruct info, bool switchContent){
        if (!this.initialized){ this.initializationInfoStruct = info; }
        int index = 0;
        while ((index < this.content.Length)){
            if ((this.content[index].infoStructData.infoStruct.id == info.id)){
                if (this.initialized){
                    this.content[index].infoStructData = k.guiTextDataManager.infoPage.GetInfoStructData(info);
                    this.content[index].UpdateContent();
                }
                if (switchContent){
                    this.contentIndex = index;
                }
                break;
            }
            ++index;
        }
    }

    /// <summary>
    /// Unlike DoSetInfo, this compares whole InfoStruct values through the Boo equality operator,
    /// not just ids, and returns -1 when nothing matches.
    /// </summary>
    public virtual int GetContentIndex (InfoStruct infoStruct){
        int index = 0;
        while ((index < this.content.Length)){
            if (RuntimeServices.EqualityOperator(this.content[index].infoStructData.infoStruct, infoStruct)){
                return index;
            }
            ++index;
        }
        return (-1);
    }

    public virtual void UpdateContent (){
        int index = 0;
        while ((index < this.content.Length)){
            // Entries without an info struct keep their data but still get UpdateContent.
            // Afterwards the scroll content goes back to its start position.
            if (!RuntimeServices.EqualityOperator(this.content[index].infoStructData.infoStruct, null)){ this.content[index].infoStructData = k.guiTextDataManager.infoPage.GetInfoStructData(this.content[index].infoStructData.infoStruct); }
            this.content[index].UpdateContent();
            ++index;
        }
        if ((((this.scrollPanel != null) && (this.scrollPanel.scrollContentRect != null)))){ this.scrollPanel.scrollContentRect.ResetContentPosition(); }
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
    /// assigned, then k.infos reporting itself initialized.
    /// </summary>
    public override bool InitializationRequirementsMet (){
        bool requirementsMet = !this.initialized;
        if (requirementsMet){ requirementsMet = (this.manager != null); }
        if (requirementsMet){ requirementsMet = k.infos.IsInitialized(); }
        return requirementsMet;
    }

    public override bool ReadyToInitialize (){
        bool ready = this.InitializationAllowed();
        if (ready){ ready = this.InitializationRequirementsMet(); }
        return ready;
    }

    public override void Initialize (){
        base.Initialize();
        this.title.label = k.guiTextDataManager.infoPage.title;
    }

    public override void GetElementImageSettings (){
        base.GetElementImageSettings();
    }

    public override void InitializeHierarchy (){
        base.InitializeHierarchy();
        if ((this.icon != null)){
            this.icon.id = "GUI Tool Button Icon Info";
            if ((this.manager.imageDataManager != null)){ this.icon.SetImageData(this.manager.GetImageData(this.icon.id)); }
        }
        // Both arrays are rebuilt here. The entries are named "content_0", "content_1" and so on,
        // and windowContents lists the same entries in the same order.
        this.content = new GUIHierarchyInfoPageContent[0];
        this.windowContents = new GUIHierarchyWindowContent[0];
        int index = 0;
        while ((index < kInfos.infos.Length)){
            this.content = this.content.Concat(new GUIHierarchyInfoPageContent[]{this.CreateContent("content_" + index, this.scrollPanel.scrollContentRect.contentWrapper.rectTransform, kInfos.infos[index])}).ToArray<GUIHierarchyInfoPageContent>();
            ++index;
        }
        index = 0;
        while ((index < this.content.Length)){
            this.windowContents = this.windowContents.Concat(new GUIHierarchyWindowContent[]{this.content[index] as GUIHierarchyWindowContent}).ToArray<GUIHierarchyWindowContent>();
            ++index;
        }
        // A request stored before initialization is queued again with switching on, so it takes
        // effect on a later Update.
        if (!RuntimeServices.EqualityOperator(this.initializationInfoStruct, null)){ this.SetInfo(this.initializationInfoStruct, true); }
        this.SelectContent(this.contentIndex);
    }

    /// <summary>
    /// Only creates the entry and sets its data, page and manager; the entry is not initialized
    /// here.
    /// </summary>
    public virtual GUIHierarchyInfoPageContent CreateContent (string name, Transform parent, InfoStruct infoStruct){
        RectTransform rectTransform = this.manager.CreateUIElement(name, parent, null);
        GUIHierarchyInfoPageContent content = rectTransform.gameObject.AddComponent<GUIHierarchyInfoPageContent>();
        content.infoStructData = k.guiTextDataManager.infoPage.GetInfoStructData(infoStruct);
        content.SetPage(this);
        content.SetManager(this.manager);
        return content;
    }

    public override void SelectContent (int contentIndex){
        // Negative indexes are raised to 0, so -1 shows the first entry. An index past the end
        // leaves every entry inactive.
        contentIndex = Mathf.Max(0, contentIndex);
        int index = 0;
        while ((index < this.content.Length)){
            if ((contentIndex == index)){ this.content[index].gameObject.SetActive(true); }
            else{ this.content[index].gameObject.SetActive(false); }
            ++index;
        }
        this.contentWrapperUpdateAutoLayout = true;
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

    /// <summary>
    /// The scroll is reset before the new entry is activated, so the new content starts at the top.
    /// </summary>
    public override void DoContentChange (){
        base.DoContentChange();
        this.ResetScroll();
        if ((this.contentIndex > (-1))){ this.SelectContent(this.contentIndex); }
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
        // Re-fetches every entry's data so the text follows the new language.
        this.UpdateContent();
    }

    public override void OnDrag (){
        base.OnDrag();
    }

    public override void OnDrag (PointerEventData eventData){
        base.OnDrag(eventData);
    }
}
