/// <summary>
/// Loads link definitions from the startup JSON during Initialize and resolves them on request.
/// Each translation id maps to one or more LinkStruct entries. Opening a link shows a related-scene
/// dialog for Scene3D entries, or opens the url through Application.OpenURL for WebPage entries.
/// Lookups are linear scans over linkTexts using kUtils.StringsEqual, and the OpenLink overloads
/// use only the first link of a matching entry.
/// </summary>
[UnityEngine.AddComponentMenu("Teltatix Assets NG/System/Links")]
[System.Serializable()]
public class kLinks : kAsset {
    
    public LinkTextStruct[] linkTexts = new LinkTextStruct[0];
    
    /// <summary>
    /// LoadLinks runs between base initialization and EndInitialization, so linkTexts is filled
    /// before initialization ends.
    /// </summary>
    public override void Initialize() {
        base.Initialize();
        this.LoadLinks();
        this.EndInitialization();
    }
    
    /// <summary>
    /// Expects dbinit's "links" to be an object whose keys are translation ids and whose values are
    /// arrays of link objects. A missing key leaves linkTexts unchanged. Entries are appended
    /// without clearing, so a second call adds them again.
    /// </summary>
    public virtual void LoadLinks() {
        if (kJson.JsonContainsKey(kData.dbinit, "links")) {
            System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(kData.dbinit["links"]);
            while (enumerator.MoveNext()) {
                System.Collections.Generic.KeyValuePair<string, LitJson.JsonData> jsonData = ((System.Collections.Generic.KeyValuePair<string, LitJson.JsonData>)(enumerator.Current));
                LinkTextStruct lts = new LinkTextStruct();
                lts.translationId = jsonData.Key;
                int c = jsonData.Value.Count;
                for (int i = 0; (i < c); i++) {
                    LinkStruct ls = new LinkStruct();
                    ls.JsonToObject(jsonData.Value[i]);
                    lts.links = ((LinkStruct[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LinkStruct), lts.links, new LinkStruct[] {
                                ls})));
                }
                this.linkTexts = ((LinkTextStruct[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LinkTextStruct), this.linkTexts, new LinkTextStruct[] {
                            lts})));
            }
        }
    }
    
    /// <summary>
    /// True as soon as any entry's translation id matches. An empty linkTexts gives false.
    /// </summary>
    public virtual bool HasLink(string _translationId) {
        {
            int iter = 0;
            for (; (iter < this.linkTexts.Length); ++iter) {
                int i = iter;
                if (kUtils.StringsEqual(_translationId, this.linkTexts[i].translationId)) {
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Opens the first link of every entry whose id matches, so duplicate ids open more than once.
    /// Each matching entry must hold at least one link, because links[0] is read without a length
    /// check.
    /// </summary>
    public virtual void OpenLink(string _translationId) {
        {
            int iter = 0;
            for (; (iter < this.linkTexts.Length); ++iter) {
                int i = iter;
                if (kUtils.StringsEqual(_translationId, this.linkTexts[i].translationId)) {
                    this.DoOpenLink(this.linkTexts[i].links[0]);
                }
            }
        }
    }
    
    /// <summary>
    /// Uses the button's id as the translation id, with the same matching and first-link rule as
    /// the string overload.
    /// </summary>
    public virtual void OpenLink(ControlButtonStruct _button) {
        {
            int iter = 0;
            for (; (iter < this.linkTexts.Length); ++iter) {
                int i = iter;
                if (kUtils.StringsEqual(_button.id, this.linkTexts[i].translationId)) {
                    this.DoOpenLink(this.linkTexts[i].links[0]);
                }
            }
        }
    }
    
    /// <summary>
    /// Only _params[0] is used, and it is coerced to a string when it is not one already.
    /// </summary>
    public virtual void OpenLink(object[] _params) {
        object param = _params[0];
        if (!(param is string)) {
            param = Boo.Lang.Runtime.RuntimeServices.Coerce(param, typeof(string));
        }
        string _translationId = ((string)(param));
        {
            int iter = 0;
            for (; (iter < this.linkTexts.Length); ++iter) {
                int i = iter;
                if (kUtils.StringsEqual(_translationId, this.linkTexts[i].translationId)) {
                    this.DoOpenLink(this.linkTexts[i].links[0]);
                }
            }
        }
    }
    
    /// <summary>
    /// WebPage links open only when the url is non-empty and kGlobals.telrilia is false. Any other
    /// link type does nothing.
    /// </summary>
    public virtual void DoOpenLink(LinkStruct _link) {
        LinkType linkType = _link.type;
        if ((linkType == LinkType.Scene3D)) {
            RelatedStruct data = new RelatedStruct();
            data.id = _link.id;
            data.category = _link.category;
            k.windowDialogManager.ShowOpenRelatedDialog(data, _link.startButton);
        }
        else if ((linkType == LinkType.WebPage)) {
            if ((kUtils.StringEmpty(_link.url) == false)) {
                if ((kGlobals.telrilia == false)) {
                    UnityEngine.Application.OpenURL(_link.url);
                }
            }
        }
    }
    
    /// <summary>
    /// Reverse lookup from a link id to its translation id. The scan does not stop at a match, so
    /// if the same id appears under "a" and then "b" the result is "b". No match returns an empty
    /// string.
    /// </summary>
    public virtual string GetLinkIdBySceneId(string _sceneId) {
        string result = string.Empty;
        {
            int iterText = 0;
            for (; (iterText < this.linkTexts.Length); ++iterText) {
                int i = iterText;
                {
                    int iterLink = 0;
                    for (; (iterLink < this.linkTexts[i].links.Length); ++iterLink) {
                        int j = iterLink;
                        if (kUtils.StringsEqual(_sceneId, this.linkTexts[i].links[j].id)) {
                            result = this.linkTexts[i].translationId;
                        }
                    }
                }
            }
        }
        return result;
    }
    
    public virtual bool GetVisible() {
        return kGlobals.linksVisible;
    }
    
    public virtual void Main() {
    }
}
/*
Linkek kezelése. Ha egy menügomb hiperlink, akkor az kLinks-on keresztül fog működni.
*/
