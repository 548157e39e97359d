/*
 * Shows a page of related items for the current content and language, fetched as JSON from a
 * configured address and cached per language. Showing the page, or a language change picked up by
 * Update, calls UpdateRelated. UpdateRelated either reuses a cached non-empty list for the current
 * language or clears the list and starts the GetRelatedData coroutine. That coroutine downloads
 * with one retry and hands the text to ParseRelatedData to fill the related array. It then caches
 * the result, fires the updated event and may start LoadExternalImages, whose finished textures
 * arrive through OnExternalLoaded. Content draws each item with IMGUI and records rectangles that
 * Update and the click handling reuse on later frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;
using UnityScript.Lang;
using Debug = UnityEngine.Debug;
using Array = System.Array;

/// <summary>
/// The page id is set to PAGE_ID_RELATED in Awake.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/RelatedPage")]
public class kRelatedPage : kPage
{
    /// <summary>
    /// Items currently listed and drawn. This is either the array built by ParseRelatedData or a
    /// cached array taken from relatedLangs. It starts empty and is never null in this code.
    /// </summary>
    private RelatedStruct[] related;

    /// <summary>
    /// Per-language cache, appended after every completed download. UpdateRelated takes the first
    /// entry for the current language id that has items. Entries are never removed, so one language
    /// can appear more than once.
    /// </summary>
    private LanguageRelatedStruct[] relatedLangs;

    /// <summary>
    /// Set only when a download returns without error, and reset by ClearRelated. Show uses it
    /// together with wwwRelatedData to decide whether to start a fetch.
    /// </summary>
    private bool loaded;

    private bool externalImagesLoaded;

    /// <summary>
    /// Set when a fetch ends, whether it failed on configuration, failed on download or succeeded.
    /// It is not set when the controls/related flag is false or missing.
    /// </summary>
    private bool completed;

    /// <summary>
    /// Item under the last left press; a release opens an item only when it is this same item.
    /// </summary>
    private RelatedStruct clickedRelated;

    /// <summary>
    /// Download in flight. It is non-null from the first request until the coroutine finishes or
    /// fails, so Show does not start a second fetch meanwhile.
    /// </summary>
    private DownloadStruct wwwRelatedData;

    /// <summary>
    /// Set by ShowImmediate and consumed by the next DoShow, which picks the base show variant from
    /// it and then clears it.
    /// </summary>
    private bool showImmediate;

    /// <summary>
    /// Sent as the version query parameter of the related request.
    /// </summary>
    private string relatedApiVersion;

    private RelatedStruct[] relatedMedia;

    /// <summary>
    /// Skin textures loaded by LoadTextures. Each is drawn over the lower left of a thumbnail: the
    /// background first, then the icon matching the item's RelatedType. They stay null until
    /// OnSkinChanged runs, and null ones are not drawn.
    /// </summary>
    private Texture2D imageRelatedTypeBackground;

    private Texture2D imageRelatedType3D;

    private Texture2D imageRelatedTypeMicrocurriculum;

    private Texture2D imageRelatedTypeVideo;

    private Texture2D imageRelatedTypeClip;

    private Texture2D imageRelatedTypeImage;

    private Texture2D imageRelatedTypeSound;

    private Texture2D imageRelatedTypeTool;

    /// <summary>
    /// Rebuilt from the skin for every item Content draws. relatedDescriptionStyle also tells
    /// Update that a layout has happened, and descriptions are ellipsized with it.
    /// </summary>
    private GUIStyle pageRelatedStyle;

    private GUIStyle pageContentStyle;

    private GUIStyle relatedTitleStyle;

    private GUIStyle relatedDescriptionStyle;

    /// <summary>
    /// Set by OnLanguageChanged so the list is rebuilt in the next Update rather than inside the
    /// event.
    /// </summary>
    private bool updateRelated;

    /// <summary>
    /// Arrays start empty so the Length checks in Update, Content and the show path work before any
    /// fetch.
    /// </summary>
    public kRelatedPage()
    {
        related = new RelatedStruct[0];
        relatedLangs = new LanguageRelatedStruct[0];
        relatedApiVersion = "2.0";
        relatedMedia = new RelatedStruct[0];
    }

    public override void Awake()
    {
        base.Awake();
        id = kConstants.PAGE_ID_RELATED;
    }

    public override void Update()
    {
        base.Update();
        // relatedDescriptionStyle stays null until Content has drawn at least one item, so
        // descriptions are not ellipsized before any layout exists.
        if (!RuntimeServices.EqualityOperator(relatedDescriptionStyle, null))
            UpdateDescriptions(relatedDescriptionStyle);
        if (updateRelated)
        {
            // Runs at most once per frame however many language changes arrived, because the flag
            // is cleared afterwards.
            UpdateRelated();
            updateRelated = false;
        }
    }

    /// <summary>
    /// Works on the related array in place; with no items it does nothing.
    /// </summary>
    public virtual void UpdateDescriptions(GUIStyle _relatedDescriptionStyle)
    {
        int i = 0;
        int length = related.Length;
        for (; i < length; i++)
        {
            UpdateDescription(_relatedDescriptionStyle, related[i]);
        }
    }

    public virtual void UpdateDescription(GUIStyle _relatedDescriptionStyle, RelatedStruct relatedItem)
    {
        // Recomputes only items whose description area Content has measured (rect not NULLRECT)
        // and whose size changed since the last pass, so text is not re-ellipsized every frame.
        // The cut uses the rect width and height truncated to int; for example 212.7 by 96.0
        // becomes 212 by 96.
        if (relatedItem.descriptionRect != kConstants.NULLRECT && relatedItem.descriptionUpdated)
        {
            relatedItem.description = kUtils.EllipsizeString(relatedItem.rawDescription, (int)(relatedItem.descriptionRect.width), (int)(relatedItem.descriptionRect.height), _relatedDescriptionStyle);
            // Clearing the flag stops repeats until Content measures a different size.
            relatedItem.descriptionUpdated = false;
        }
    }

    public override void Initialize()
    {
        // The list is chosen, or its fetch started, before the base setup runs and before the
        // title is created.
        UpdateRelated();
        base.Initialize();
        // A fresh GUITextData replaces any previous title in the shared page text data each time
        // Initialize runs.
        k.guiTextDataManager.relatedPage.title = new GUITextData();
        title = k.guiTextDataManager.relatedPage.title;
        title.SetText(GetPageTitle());
    }

    public virtual void ClearRelated()
    {
        // Resets the state that GetRelatedData fills; relatedLangs and externalImagesLoaded are
        // kept.
        loaded = false;
        completed = false;
        clickedRelated = null;
        related = new RelatedStruct[0];
    }

    public virtual bool LoadingCompleted()
    {
        // True only after a download succeeded and the fetch ended. A failed download sets
        // completed but not loaded, so this stays false.
        bool result = loaded;
        if (result)
        {
            result = completed;
        }
        return result;
    }

    public virtual void UpdateRelated()
    {
        UpdateRelated(false);
    }

    /// <summary>
    /// Rebuilds the shown list for kData.language.id after resetting the scroll position. The first
    /// cache entry for that language with at least one item becomes related, and its items are
    /// registered again with the page text data. Otherwise the list is cleared and GetRelatedData
    /// is started, passing on _showWindow.
    /// </summary>
    public virtual void UpdateRelated(bool _showWindow)
    {
        kRelatedPage kRelatedPage = this;
        ResetScrollPosition();
        int i = 0;
        int length = relatedLangs.Length;
        for (; i < length; i++)
        {
            // An entry for this language with zero items does not stop the search. If no later
            // entry has items, the code falls through to a new download.
            if (kUtils.StringsEqual(relatedLangs[i].langId, kData.language.id))
            {
                // The cached array itself becomes related, so rects and descriptions set while
                // drawing are kept on that cache entry.
                related = relatedLangs[i].related;
                if (related.Length > 0)
                {
                    int j = 0;
                    int length2 = related.Length;
                    for (; j < length2; j++)
                    {
                        // Items are added to the page text data again each time a cached list is
                        // reused.
                        k.guiTextDataManager.relatedPage.AddRelatedStruct(related[j]);
                    }
                    return;
                }
            }
        }
        ClearRelated();
        // The fetch runs as a coroutine, so related is empty when this returns and fills in later.
        StartCoroutine_Auto(kRelatedPage.GetRelatedData(_showWindow));
    }

    public virtual bool HasRelated()
    {
        return related.Length > 0;
    }

    public override IEnumerator Show()
    {
        Debug.Log(gameObject.name + " - Show" + "" + string.Empty);
        DoShow();
        // Only the first show, or a show after ClearRelated, starts a fetch, and only when none is
        // running. Passing true makes the fetch open the window and load thumbnails when it
        // finishes; a running fetch loads them if the page is then shown.
        if (!loaded && wwwRelatedData == null)
            UpdateRelated(true);
        // The enumerator is empty, so a caller yielding on Show resumes at once; the base show
        // itself runs through DoShow.
        return new object[0].GetEnumerator();
    }

    public override void ShowImmediate()
    {
        // DoShow, reached through Show, reads and clears this flag.
        showImmediate = true;
        StartCoroutine_Auto(Show());
    }

    /// <summary>
    /// Starts the base open, immediate or animated, then starts thumbnail loading when items exist.
    /// GetRelatedData also calls it after a fetch requested with _showWindow.
    /// </summary>
    public virtual void DoShow()
    {
        if (showImmediate)
        {
            base.ShowImmediate();
        }
        else
        {
            StartCoroutine_Auto(base.Show());
        }
        showImmediate = false;
        UpdateExternalImages();
    }

    public virtual void UpdateExternalImages()
    {
        kRelatedPage kRelatedPage = this;
        // Runs only while thumbnails have not yet been loaded once and items exist; an empty list
        // starts nothing.
        if (!externalImagesLoaded && related.Length > 0)
            StartCoroutine_Auto(kRelatedPage.LoadExternalImages());
    }

    /// <summary>
    /// Reads the address from dbinit first and falls back to service. The data source base URL is
    /// put in front when the address has no protocol. For a base B and an address r without a
    /// protocol, the result is Br, with no separator added.
    /// </summary>
    public virtual string GetBaseRelatedUrl()
    {
        string empty = string.Empty;
        string empty2 = string.Empty;
        if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedAddress"))
        {
            empty = kJson.JsonToString(kData.dbinit["settings"]["relatedAddress"]);
        }
        else if (kJson.JsonContainsKey(kData.service, "settings/relatedAddress"))
        {
            empty = kJson.JsonToString(kData.service["settings"]["relatedAddress"]);
        }
        empty2 = k.dataSource.GetBaseUrl();
        if (!kUtils.HasProtocol(empty))
            empty = (empty2 + empty);
        return empty;
    }

    public virtual void ResetRects()
    {
        int i = 0;
        int length = related.Length;
        for (; i < length; i++)
        {
            related[i].ResetRect();
        }
    }

    /// <summary>
    /// Builds the request URL, downloads it with one retry, parses the response into related and
    /// caches the result under the current language. The address comes from dbinit settings, else
    /// from service settings, but the id always comes from dbinit. Any missing key logs an error,
    /// sets completed and ends the coroutine without loading.
    /// </summary>
    private IEnumerator GetRelatedData(bool _showWindow)
    {
        bool hasRelated = default(bool);
        string url = string.Empty;
        if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedAddress"))
        {
            url = kJson.JsonToString(kData.dbinit["settings"]["relatedAddress"]);
            if (kJson.JsonContainsKey(kData.dbinit, "id"))
            {
                // With a bundle postfix, the command is joined with '&' after the postfix; without
                // one, '?' opens the query. The postfix is read twice, once for the test and once
                // to append it.
                if (!kUtils.StringEmpty(k.dataSource.GetBundleUrlPostFix()))
                {
                    url = url + k.dataSource.GetBundleUrlPostFix();
                    url = url + "&acmd=related_json";
                }
                else
                {
                    url = url + "?acmd=related_json";
                }
                url = url + "&azon=" + kJson.JsonToString(kData.dbinit["id"]);
                // The language parameter is the alternate id of the current language, in upper
                // case.
                url = url + "&lang_id=" + LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(kData.language.id));
                url = url + "&version=" + relatedApiVersion;
            }
            else
            {
                Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT, this);
                completed = true;
                yield break;
            }
        }
        else if (kJson.JsonContainsKey(kData.service, "settings/relatedAddress"))
        {
            // Same URL build as the dbinit branch; only the address is read from service settings.
            url = kJson.JsonToString(kData.service["settings"]["relatedAddress"]);
            if (kJson.JsonContainsKey(kData.dbinit, "id"))
            {
                if (!kUtils.StringEmpty(k.dataSource.GetBundleUrlPostFix()))
                {
                    url = url + k.dataSource.GetBundleUrlPostFix();
                    url = url + "&acmd=related_json";
                }
                else
                {
                    url = url + "?acmd=related_json";
                }
                url = url + "&azon=" + kJson.JsonToString(kData.dbinit["id"]);
                url = url + "&lang_id=" + LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(kData.language.id));
                url = url + "&version=" + relatedApiVersion;
            }
            else
            {
                Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT, this);
                completed = true;
                yield break;
            }
        }
        else
        {
            Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE, this);
            completed = true;
            yield break;
        }
        // The controls/related flag decides whether any download happens. dbinit wins over
        // service, and with neither key hasRelated stays false.
        if (kJson.JsonContainsKey(kData.dbinit, "controls/related"))
        {
            hasRelated = kJson.JsonToBoolean(kData.dbinit["controls"]["related"]);
        }
        else if (kJson.JsonContainsKey(kData.service, "controls/related"))
        {
            hasRelated = kJson.JsonToBoolean(kData.service["controls"]["related"]);
        }

        // With the flag false nothing else runs. completed stays false and wwwRelatedData stays
        // null, so the next Show starts this coroutine again.
        if (hasRelated)
        {
            // The base URL is put in front only when the configured address has no protocol. On
            // failure the second try puts a fixed host in front of the configured address
            // instead, but only when the address has no protocol. An absolute address is therefore
            // simply fetched twice.
            string relatedUrl = url;
            if (!kUtils.HasProtocol(url))
                relatedUrl = k.dataSource.GetBaseUrl() + relatedUrl;
            wwwRelatedData = k.downloadManager.CreateDownload(relatedUrl);
            yield return StartCoroutine(wwwRelatedData.WaitForDownload());
            // A null error means success, and only then is loaded set.
            if (wwwRelatedData.error == null)
            {
                loaded = true;
            }
            else
            {
                if (!kUtils.HasProtocol(url))
                    relatedUrl = "http://www.related-content.example" + url;
                wwwRelatedData = k.downloadManager.CreateDownload(relatedUrl);
                yield return StartCoroutine(wwwRelatedData.WaitForDownload());
                if (wwwRelatedData.error == null)
                {
                    loaded = true;
                }
                else
                {
                    Debug.LogError(kLogMessages.ERR_RELATED_DOWNLOAD_ERROR, this);
                    completed = true;
                    // Clearing the download lets a later Show start a new fetch, since loaded also
                    // stays false.
                    wwwRelatedData = null;
                    yield break;
                }
            }
            // An empty body leaves related empty, yet the fetch is still marked completed and an
            // empty entry is cached.
            if (loaded && !kUtils.StringEmpty(wwwRelatedData.text))
                ParseRelatedData(wwwRelatedData.text);
            completed = true;
            // The updated event fires with whether any items were found.
            k.events.DoRelatedUpdated(HasRelated());
            wwwRelatedData = null;
            // The cache entry holds new RelatedStruct objects built from each item rather than the
            // drawn array itself.
            LanguageRelatedStruct tempRelatedLang = new LanguageRelatedStruct();
            tempRelatedLang.related = new RelatedStruct[0];
            int i = 0;
            int length = related.Length;
            for (; i < length; i++)
            {
                tempRelatedLang.related = (RelatedStruct[])(RuntimeServices.AddArrays(typeof(RelatedStruct), tempRelatedLang.related, new RelatedStruct[] { new RelatedStruct(related[i]) }));
            }
            tempRelatedLang.langId = kData.language.id;
            // Each completed fetch appends an entry, even when one for this language already
            // exists.
            relatedLangs = (LanguageRelatedStruct[])(RuntimeServices.AddArrays(typeof(LanguageRelatedStruct), relatedLangs, new LanguageRelatedStruct[] { tempRelatedLang }));
            // With _showWindow, the page is opened now and thumbnails are loaded. Without it,
            // thumbnails are loaded only if the page is not closed.
            if (_showWindow)
                DoShow();
            if (_showWindow || pageState != PageState.Closed)
                StartCoroutine_Auto(LoadExternalImages());
        }
    }

    /// <summary>
    /// Fills related from the response in display order and registers each item with the page text
    /// data. Titles and descriptions go through GetAlternateLanguageText. Any exception ends
    /// parsing without a message, keeping the items appended before it.
    /// </summary>
    private void ParseRelatedData(string _relatedText)
    {
        try
        {
            KeyValuePair<string, JsonData> keyValuePair = default(KeyValuePair<string, JsonData>);
            JsonData jsonData = null;
            RelatedStruct relatedStruct = null;
            JsonData jsonData2 = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(_relatedText));
            // When none of the seven category keys is present, the response is a flat map. Each
            // entry becomes a Scene item, in enumeration order, with no weight filter.
            if (!kJson.JsonContainsKey(jsonData2, "TOOL") && !kJson.JsonContainsKey(jsonData2, "3D") && !kJson.JsonContainsKey(jsonData2, "VIDEO") && !kJson.JsonContainsKey(jsonData2, "CLIP") && !kJson.JsonContainsKey(jsonData2, "IMAGE") && !kJson.JsonContainsKey(jsonData2, "SOUND") && !kJson.JsonContainsKey(jsonData2, "MICROCURRICULUM"))
            {
                IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(jsonData2);
                while (enumerator.MoveNext())
                {
                    keyValuePair = (KeyValuePair<string, JsonData>)enumerator.Current;
                    jsonData = keyValuePair.Value;
                    UnityRuntimeServices.Update(enumerator, keyValuePair);
                    relatedStruct = new RelatedStruct();
                    // The entry key and value are passed along with the type fixed by this branch;
                    // the type decides the icon and what a click does.
                    relatedStruct.JsonToObject(keyValuePair.Key, keyValuePair.Value, RelatedType.Scene);
                    UnityRuntimeServices.Update(enumerator, keyValuePair);
                    relatedStruct.title = k.languageData.GetAlternateLanguageText(relatedStruct.title);
                    relatedStruct.rawDescription = k.languageData.GetAlternateLanguageText(relatedStruct.rawDescription);
                    k.guiTextDataManager.relatedPage.AddRelatedStruct(relatedStruct);
                    related = (RelatedStruct[])(RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedStruct }));
                }
            }
            else
            {
                IEnumerator enumerator;
                // Tool items come first, in enumeration order, whatever their weight.
                if (kJson.JsonContainsKey(jsonData2, "TOOL"))
                {
                    enumerator = UnityRuntimeServices.GetEnumerator(jsonData2["TOOL"]);
                    while (enumerator.MoveNext())
                    {
                        keyValuePair = (KeyValuePair<string, JsonData>)enumerator.Current;
                        jsonData = keyValuePair.Value;
                        UnityRuntimeServices.Update(enumerator, keyValuePair);
                        relatedStruct = new RelatedStruct();
                        relatedStruct.JsonToObject(keyValuePair.Key, keyValuePair.Value, RelatedType.Tool);
                        UnityRuntimeServices.Update(enumerator, keyValuePair);
                        relatedStruct.title = k.languageData.GetAlternateLanguageText(relatedStruct.title);
                        relatedStruct.rawDescription = k.languageData.GetAlternateLanguageText(relatedStruct.rawDescription);
                        k.guiTextDataManager.relatedPage.AddRelatedStruct(relatedStruct);
                        related = (RelatedStruct[])(RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedStruct }));
                    }
                }
                // Weights are visited from 5 down to 1. In each pass the categories are read in
                // the order 3D, microcurriculum, video, clip, sound, image, so higher weights come
                // first. For example, a video of weight 5 is listed before a 3D item of weight 3.
                // Items whose weight is outside 1 to 5 are never added. Each category is parsed
                // again in all five passes.
                int weight = 5;
                while (weight > 0)
                {
                    if (kJson.JsonContainsKey(jsonData2, "3D"))
                    {
                        IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(jsonData2["3D"]);
                        while (enumerator2.MoveNext())
                        {
                            keyValuePair = (KeyValuePair<string, JsonData>)enumerator2.Current;
                            jsonData = keyValuePair.Value;
                            UnityRuntimeServices.Update(enumerator2, keyValuePair);
                            relatedStruct = new RelatedStruct();
                            relatedStruct.JsonToObject(keyValuePair.Key, keyValuePair.Value, RelatedType.Scene);
                            UnityRuntimeServices.Update(enumerator2, keyValuePair);
                            relatedStruct.title = k.languageData.GetAlternateLanguageText(relatedStruct.title);
                            relatedStruct.rawDescription = k.languageData.GetAlternateLanguageText(relatedStruct.rawDescription);
                            // Only items of the current pass weight are kept. The others are built
                            // and dropped, and are added again in their own pass.
                            if (relatedStruct.GetWeight() == weight)
                            {
                                k.guiTextDataManager.relatedPage.AddRelatedStruct(relatedStruct);
                                related = (RelatedStruct[])(RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedStruct }));
                            }
                        }
                    }
                    if (kJson.JsonContainsKey(jsonData2, "MICROCURRICULUM"))
                    {
                        IEnumerator enumerator3 = UnityRuntimeServices.GetEnumerator(jsonData2["MICROCURRICULUM"]);
                        while (enumerator3.MoveNext())
                        {
                            keyValuePair = (KeyValuePair<string, JsonData>)enumerator3.Current;
                            jsonData = keyValuePair.Value;
                            UnityRuntimeServices.Update(enumerator3, keyValuePair);
                            relatedStruct = new RelatedStruct();
                            relatedStruct.JsonToObject(keyValuePair.Key, keyValuePair.Value, RelatedType.Microcurriculum);
                            UnityRuntimeServices.Update(enumerator3, keyValuePair);
                            relatedStruct.title = k.languageData.GetAlternateLanguageText(relatedStruct.title);
                            relatedStruct.rawDescription = k.languageData.GetAlternateLanguageText(relatedStruct.rawDescription);
                            if (relatedStruct.GetWeight() == weight)
                            {
                                k.guiTextDataManager.relatedPage.AddRelatedStruct(relatedStruct);
                                related = (RelatedStruct[])(RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedStruct }));
                            }
                        }
                    }
                    if (kJson.JsonContainsKey(jsonData2, "VIDEO"))
                    {
                        IEnumerator enumerator4 = UnityRuntimeServices.GetEnumerator(jsonData2["VIDEO"]);
                        while (enumerator4.MoveNext())
                        {
                            keyValuePair = (KeyValuePair<string, JsonData>)enumerator4.Current;
                            jsonData = keyValuePair.Value;
                            UnityRuntimeServices.Update(enumerator4, keyValuePair);
                            relatedStruct = new RelatedStruct();
                            relatedStruct.JsonToObject(keyValuePair.Key, keyValuePair.Value, RelatedType.Video);
                            UnityRuntimeServices.Update(enumerator4, keyValuePair);
                            relatedStruct.title = k.languageData.GetAlternateLanguageText(relatedStruct.title);
                            relatedStruct.rawDescription = k.languageData.GetAlternateLanguageText(relatedStruct.rawDescription);
                            if (relatedStruct.GetWeight() == weight)
                            {
                                k.guiTextDataManager.relatedPage.AddRelatedStruct(relatedStruct);
                                related = (RelatedStruct[])(RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedStruct }));
                            }
                        }
                    }
                    if (kJson.JsonContainsKey(jsonData2, "CLIP"))
                    {
                        IEnumerator enumerator5 = UnityRuntimeServices.GetEnumerator(jsonData2["CLIP"]);
                        while (enumerator5.MoveNext())
                        {
                            keyValuePair = (KeyValuePair<string, JsonData>)enumerator5.Current;
                            jsonData = keyValuePair.Value;
                            UnityRuntimeServices.Update(enumerator5, keyValuePair);
                            relatedStruct = new RelatedStruct();
                            relatedStruct.JsonToObject(keyValuePair.Key, keyValuePair.Value, RelatedType.Clip);
                            UnityRuntimeServices.Update(enumerator5, keyValuePair);
                            relatedStruct.title = k.languageData.GetAlternateLanguageText(relatedStruct.title);
                            relatedStruct.rawDescription = k.languageData.GetAlternateLanguageText(relatedStruct.rawDescription);
                            if (relatedStruct.GetWeight() == weight)
                            {
                                k.guiTextDataManager.relatedPage.AddRelatedStruct(relatedStruct);
                                related = (RelatedStruct[])(RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedStruct }));
                            }
                        }
                    }
                    if (kJson.JsonContainsKey(jsonData2, "SOUND"))
                    {
                        IEnumerator enumerator6 = UnityRuntimeServices.GetEnumerator(jsonData2["SOUND"]);
                        while (enumerator6.MoveNext())
                        {
                            keyValuePair = (KeyValuePair<string, JsonData>)enumerator6.Current;
                            jsonData = keyValuePair.Value;
                            UnityRuntimeServices.Update(enumerator6, keyValuePair);
                            relatedStruct = new RelatedStruct();
                            relatedStruct.JsonToObject(keyValuePair.Key, keyValuePair.Value, RelatedType.Sound);
                            UnityRuntimeServices.Update(enumerator6, keyValuePair);
                            relatedStruct.title = k.languageData.GetAlternateLanguageText(relatedStruct.title);
                            relatedStruct.rawDescription = k.languageData.GetAlternateLanguageText(relatedStruct.rawDescription);
                            if (relatedStruct.GetWeight() == weight)
                            {
                                k.guiTextDataManager.relatedPage.AddRelatedStruct(relatedStruct);
                                related = (RelatedStruct[])(RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedStruct }));
                            }
                        }
                    }
                    if (kJson.JsonContainsKey(jsonData2, "IMAGE"))
                    {
                        IEnumerator enumerator7 = UnityRuntimeServices.GetEnumerator(jsonData2["IMAGE"]);
                        while (enumerator7.MoveNext())
                        {
                            keyValuePair = (KeyValuePair<string, JsonData>)enumerator7.Current;
                            jsonData = keyValuePair.Value;
                            UnityRuntimeServices.Update(enumerator7, keyValuePair);
                            relatedStruct = new RelatedStruct();
                            relatedStruct.JsonToObject(keyValuePair.Key, keyValuePair.Value, RelatedType.Image);
                            UnityRuntimeServices.Update(enumerator7, keyValuePair);
                            relatedStruct.title = k.languageData.GetAlternateLanguageText(relatedStruct.title);
                            relatedStruct.rawDescription = k.languageData.GetAlternateLanguageText(relatedStruct.rawDescription);
                            if (relatedStruct.GetWeight() == weight)
                            {
                                k.guiTextDataManager.relatedPage.AddRelatedStruct(relatedStruct);
                                related = (RelatedStruct[])(RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedStruct }));
                            }
                        }
                    }

                    --weight;
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Requests each item's thumbnail one at a time, using the image URL as both source and load
    /// id. It waits until that download is done before the next one, and a missing load skips the
    /// wait. The textures reach the items through OnExternalLoaded, not here.
    /// </summary>
    private IEnumerator LoadExternalImages()
    {
        Debug.Log(gameObject.name + " - LoadExternalImages" + "" + string.Empty);
        // The image address key is only checked for presence here; the URLs come from each item.
        if (kJson.JsonContainsKey(kData.service, "settings/relatedImgAddress") || kJson.JsonContainsKey(kData.dbinit, "settings/relatedImgAddress"))
        {
            if (related.Length > 0)
            {
                for (int i = 0; i < related.Length; i++)
                {
                    RelatedStruct relStr = related[i];
                    k.external.LoadTexture(relStr.imageUrl, relStr.imageUrl);
                    ExternalFileStruct tempExFileStr = k.external.GetLoadById(relStr.imageUrl);
                    while (tempExFileStr != null && !tempExFileStr.GetDownload().isDone)
                    {
                        yield return null;
                    }
                }
                // Set only after every item was requested. With no items, or without the address
                // key, it stays false, so a later show tries again.
                externalImagesLoaded = true;
            }
        }
        else
        {
            Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE, this);
        }
    }

    /// <summary>
    /// Icons for each related type and the overlay background, looked up by name in the current
    /// skin; called from OnSkinChanged.
    /// </summary>
    private void LoadTextures()
    {
        imageRelatedType3D = k.skinManager.LoadTextureFromSkin("GUI Related Type 3D");
        imageRelatedTypeTool = k.skinManager.LoadTextureFromSkin("GUI Related Type Tool");
        imageRelatedTypeClip = k.skinManager.LoadTextureFromSkin("GUI Related Type Clip");
        imageRelatedTypeImage = k.skinManager.LoadTextureFromSkin("GUI Related Type Image");
        imageRelatedTypeSound = k.skinManager.LoadTextureFromSkin("GUI Related Type Sound");
        imageRelatedTypeVideo = k.skinManager.LoadTextureFromSkin("GUI Related Type Video");
        imageRelatedTypeMicrocurriculum = k.skinManager.LoadTextureFromSkin("GUI Related Type Microcurriculum");
        imageRelatedTypeBackground = k.skinManager.LoadTextureFromSkin("GUI Related Type Background");
    }

    /// <summary>
    /// Draws nothing until the page is initialized and a download has loaded and completed. Each
    /// item is a horizontal row holding a thumbnail and a text column, with the column first in
    /// right-to-left layouts. Content also measures the description area for Update and records
    /// each row's rect once for hit testing. A left press and release on the same row opens that
    /// item.
    /// </summary>
    protected override void Content(bool isRTL, global::UnityEngine.Event @event)
    {
        base.Content(isRTL, @event);
        if (initialized && loaded && completed)
        {
            GUIStyle style = GUI.skin.GetStyle("Related Image");
            for (int i = 0; i < related.Length; i++)
            {
                RelatedStruct relstr = related[i];
                Rect tempRect = default(Rect);
                Texture2D texture2D = null;
                // A type without a case keeps texture2D null and shows no icon.
                switch (relstr.type)
                {
                    case RelatedType.Scene:
                        texture2D = imageRelatedType3D;
                        break;
                    case RelatedType.Tool:
                        texture2D = imageRelatedTypeTool;
                        break;
                    case RelatedType.Microcurriculum:
                        texture2D = imageRelatedTypeMicrocurriculum;
                        break;
                    case RelatedType.Video:
                        texture2D = imageRelatedTypeVideo;
                        break;
                    case RelatedType.Clip:
                        texture2D = imageRelatedTypeClip;
                        break;
                    case RelatedType.Image:
                        texture2D = imageRelatedTypeImage;
                        break;
                    case RelatedType.Sound:
                        texture2D = imageRelatedTypeSound;
                        break;
                }
                // The styles are copied from the skin for every item on every call, so a skin
                // change is picked up at once.
                pageRelatedStyle = new GUIStyle(GUI.skin.GetStyle("Page Light"));
                pageContentStyle = new GUIStyle(GUI.skin.GetStyle("Page Light Content"));
                relatedTitleStyle = new GUIStyle(GUI.skin.GetStyle("Related Label"));
                relatedDescriptionStyle = new GUIStyle(GUI.skin.GetStyle("Related Label Description"));
                GUILayout.BeginHorizontal(string.Empty, GUI.skin.GetStyle("Related"));
                if (isRTL)
                {
                    GUILayout.BeginVertical(string.Empty, GUI.skin.GetStyle("Related Title"));
                    GUILayout.Label(relstr.title, relatedTitleStyle);
                    // Only Repaint events carry real layout rects, so measuring is limited to
                    // them.
                    if (@event.type == EventType.Repaint)
                    {
                        tempRect = GUILayoutUtility.GetLastRect();
                        // The description area is as wide as the title label, and its height is
                        // the thumbnail style's fixed height minus the title height; for example,
                        // 120 minus a 24-pixel title leaves 96.
                        tempRect.height = style.fixedHeight - tempRect.height;
                        // A new size is flagged so Update re-ellipsizes the description in a later
                        // frame.
                        if ((double)(relstr.descriptionRect.width) != (double)(tempRect.width) || (double)(relstr.descriptionRect.height) != (double)(tempRect.height))
                        {
                            relstr.descriptionRect = tempRect;
                            relstr.descriptionUpdated = true;
                        }
                    }
                    GUILayout.Label(relstr.description, relatedDescriptionStyle);
                    GUILayout.FlexibleSpace();
                    // A separator follows every item but the last, which gets one only when
                    // contentScrollRect is taller than contentEntireRect. With three items, rows 0
                    // and 1 always get one.
                    if ((!(contentScrollRect.height <= contentEntireRect.height) && i == related.Length - 1) || i < related.Length - 1)
                        GUILayout.Box(string.Empty, GUI.skin.GetStyle("Related Separator"));
                    GUILayout.EndVertical();
                    if (relstr.image)
                    {
                        GUILayout.Box(string.Empty, style);
                        tempRect = GUILayoutUtility.GetLastRect();
                        // The thumbnail fills the box inside its padding. The background and type
                        // icon keep their own size and sit at the bottom left of the padded area.
                        // For a box at y 10 with height 120, bottom padding 5 and a 32-pixel icon,
                        // the icon starts at y 93.
                        GUI.DrawTexture(new Rect((float)(tempRect.x + style.padding.left), (float)(tempRect.y + style.padding.top), (float)(tempRect.width - style.padding.left - style.padding.right), (float)(tempRect.height - style.padding.top - style.padding.bottom)), relstr.image);
                        if (imageRelatedTypeBackground != null)
                            GUI.DrawTexture(new Rect((float)(tempRect.x + style.padding.left), (float)(tempRect.y + tempRect.height - style.padding.bottom - imageRelatedTypeBackground.height), (float)(imageRelatedTypeBackground.width), (float)(imageRelatedTypeBackground.height)), imageRelatedTypeBackground);
                        if (texture2D != null)
                            GUI.DrawTexture(new Rect((float)(tempRect.x + style.padding.left), (float)(tempRect.y + tempRect.height - style.padding.bottom - texture2D.height), (float)(texture2D.width), (float)(texture2D.height)), texture2D);
                    }
                }
                else
                {
                    // Left-to-right layouts draw the same thumbnail block before the text column.
                    if (relstr.image)
                    {
                        GUILayout.Box(string.Empty, style);
                        tempRect = GUILayoutUtility.GetLastRect();
                        GUI.DrawTexture(new Rect((float)(tempRect.x + style.padding.left), (float)(tempRect.y + style.padding.top), (float)(tempRect.width - style.padding.left - style.padding.right), (float)(tempRect.height - style.padding.top - style.padding.bottom)), relstr.image);
                        if (imageRelatedTypeBackground != null)
                            GUI.DrawTexture(new Rect((float)(tempRect.x + style.padding.left), (float)(tempRect.y + tempRect.height - style.padding.bottom - imageRelatedTypeBackground.height), (float)(imageRelatedTypeBackground.width), (float)(imageRelatedTypeBackground.height)), imageRelatedTypeBackground);
                        if (texture2D != null)
                            GUI.DrawTexture(new Rect((float)(tempRect.x + style.padding.left), (float)(tempRect.y + tempRect.height - style.padding.bottom - texture2D.height), (float)(texture2D.width), (float)(texture2D.height)), texture2D);
                    }
                    GUILayout.BeginVertical(string.Empty, GUI.skin.GetStyle("Related Title"));
                    GUILayout.Label(relstr.title, relatedTitleStyle);
                    if (@event.type == EventType.Repaint)
                    {
                        tempRect = GUILayoutUtility.GetLastRect();
                        tempRect.height = style.fixedHeight - tempRect.height;
                        if ((double)(relstr.descriptionRect.width) != (double)(tempRect.width) || (double)(relstr.descriptionRect.height) != (double)(tempRect.height))
                        {
                            relstr.descriptionRect = tempRect;
                            relstr.descriptionUpdated = true;
                        }
                    }
                    GUILayout.Label(relstr.description, relatedDescriptionStyle);
                    GUILayout.FlexibleSpace();
                    if ((!(contentScrollRect.height <= contentEntireRect.height) && i == related.Length - 1) || i < related.Length - 1)
                        GUILayout.Box(string.Empty, GUI.skin.GetStyle("Related Separator"));
                    GUILayout.EndVertical();
                }
                GUILayout.EndHorizontal();
                // Clicks count only on rows already measured, while the list is not scrolling and
                // the page is fully opened; otherwise any press in progress is dropped.
                if (relstr.rect != kConstants.NULLRECT && !isScrolling && pageState == PageState.Opened)
                {
                    // A press is recorded only after the scene has started.
                    if (@event.type == EventType.MouseDown && @event.button == 0 && relstr.rect.Contains(@event.mousePosition) && kGlobals.sceneStarted)
                    {
                        clickedRelated = relstr;
                    }
                    else if (@event.type == EventType.MouseUp && @event.button == 0 && RuntimeServices.EqualityOperator(clickedRelated, relstr) && relstr.rect.Contains(@event.mousePosition))
                    {
                        // Scene items open through the access manager's related request when its
                        // API is in use and telrilia mode is off, and through the execute-related
                        // event otherwise. Other types send a lexicon open for the item id and
                        // language in telrilia mode. Outside that mode they open the base URL
                        // joined to the item url with a slash.
                        if (RuntimeServices.EqualityOperator(relstr.type, RelatedType.Scene))
                            if (!kGlobals.telrilia && k.galvoDexSceneAccessManager.GetUsingGalvodexApi())
                            {
                                object[] tempArray = new object[0];
                                tempArray = (object[])(RuntimeServices.AddArrays(typeof(object), tempArray, new object[] { relstr }));
                                StartCoroutine_Auto(k.galvoDexSceneAccessManager.RequestOpenRelated(tempArray));
                            }
                            else
                            {
                                k.events.DoExecuteRelated(relstr);
                            }
                        else if (kGlobals.telrilia)
                        {
                            k.telriLiaJsonInspector.AddLexiconItemOpenFunction(relstr.id, kData.language.id);
                            k.service.SendMsgToTelriLia();
                        }
                        else
                        {
                            Application.OpenURL(k.dataSource.GetBaseUrl() + "/" + relstr.url);
                        }
                        // Cleared after each release so one press opens an item only once.
                        clickedRelated = null;
                    }
                }
                else
                {
                    clickedRelated = null;
                }
                // The row rect is stored only while it equals NULLRECT. It is taken from the
                // horizontal group just closed, on a Repaint after a GUI update.
                if (guiUpdated && relstr.rect == kConstants.NULLRECT && @event.type == EventType.Repaint)
                    relstr.rect = GUILayoutUtility.GetLastRect();
            }
        }
    }

    public override void OnDisable()
    {
        // Dropping the pressed item keeps a release that comes after the page is enabled again
        // from opening it.
        clickedRelated = null;
        base.OnDisable();
    }

    public override void OnLanguageChanged(object[] _params)
    {
        base.OnLanguageChanged(_params);
        // Only flags the rebuild; Update calls UpdateRelated on its next frame.
        updateRelated = true;
    }

    public override void OnSkinChanged(object[] _params)
    {
        kRelatedPage kRelatedPage = this;
        base.OnSkinChanged(_params);
        // Row rects depend on the skin, so they are reset, and the type icons are reloaded from
        // the new skin.
        ResetRects();
        kRelatedPage.LoadTextures();
    }

    /// <summary>
    /// Handles a finished external load: _params[0] is the load id, coerced to string, _params[2]
    /// the file type and _params[3] the load record. For textures, every item whose image URL
    /// equals the id gets the texture, both in related and in the page text data projects. Other
    /// file types are ignored.
    /// </summary>
    public virtual void OnExternalLoaded(object[] _params)
    {
        object obj = _params[0];
        if (!(obj is string))
            obj = RuntimeServices.Coerce(obj, typeof(string));
        string text = (string)obj;
        FileType fileType = (FileType)_params[2];
        ExternalFileStruct externalFileStruct = _params[3] as ExternalFileStruct;
        if (fileType == FileType.Texture)
        {
            for (int i = 0; i < related.Length; i++)
            {
                if (text == related[i].imageUrl)
                    related[i].image = externalFileStruct.texture;
            }
            // The uGUI cards hold the items first added to the page data, not the cached copies in related.
            for (int i = 0; i < k.guiTextDataManager.relatedPage.projects.Length; i++)
            {
                if (text == k.guiTextDataManager.relatedPage.projects[i].relatedStruct.imageUrl)
                    k.guiTextDataManager.relatedPage.projects[i].relatedStruct.image = externalFileStruct.texture;
            }
        }
    }

    public virtual void Main()
    {
    }

}
