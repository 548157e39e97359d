/*
 * Loads the project's dbinit JSON, overlays additive JSON fragments onto it, optionally combines
 * it with a configuration passed in as a string, and publishes the result as kData.dbinit.
 * Initialize starts the LoadDbinit coroutine. That coroutine first parses the passed string, then
 * reads the project file, either by download or from an internal TextAsset. It then runs
 * MergeAdditiveDbInit and calls EndInitialization. EndInitialization picks the final document,
 * through MergeDbinit when a passed configuration exists, and may create a Button template event
 * action for the start button. It then sets the language and the loading state. The
 * startButtonChanged flag is the state that passes from the additive merge to EndInitialization.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript;
using System.Diagnostics;
using LitJson;
using RTLService;
using NVorbis;
using NVorbis.Contracts;

[System.Serializable]
public class DbInitData : kAsset
{
    public virtual void Start()
    {
    }

    /// <summary>
    /// Additive sources are collected in field order: files first, then ready JsonData objects,
    /// then strings. A later source therefore overwrites a key set by an earlier one.
    /// </summary>
    public TextAsset[] additiveDbInitFiles = new TextAsset[0];
    public JsonData[] additiveDbInitJsons = new JsonData[0];
    public string[] additiveDbInitStrings = new string[0];
    public DbInitDataEditorStruct editor = new DbInitDataEditorStruct();
    /// <summary>
    /// Must be set through SetPassedDbinitString before Initialize. The coroutine reads it before
    /// its first yield, which means during Initialize itself.
    /// </summary>
    private string passedDbinitString = string.Empty;
    /// <summary>
    /// Project dbinit after additive merging; both calls to EndInitialization below happen only
    /// after it parsed successfully.
    /// </summary>
    private JsonData dbinit = null;
    /// <summary>
    /// Null when no string was passed or it failed to parse; EndInitialization then uses dbinit
    /// alone.
    /// </summary>
    private JsonData passedDbinit = null;
    private JsonData[] allAdditiveDbInit = null;
    /// <summary>
    /// Read by EndInitialization. In Internal mode that runs inside Initialize, so
    /// SetLoaderFadeOutDelay must be called before Initialize to take effect.
    /// </summary>
    private float loaderFadeOutDelay = 0.0f;
    /// <summary>
    /// Set only when an additive source supplies a different, valid startButton. EndInitialization
    /// acts on it only when there is no passed configuration.
    /// </summary>
    private bool startButtonChanged = false;

    public override void Initialize()
    {
        base.Initialize();
        StartCoroutine(LoadDbinit());
    }

    public virtual void Update()
    {
    }

    public virtual void SetPassedDbinitString(string jsonString)
    {
        passedDbinitString = jsonString;
    }

    private IEnumerator LoadDbinit()
    {
        k.dataSource.SetLoadingState(DataLoadingState.Dbinit);
        IList langList = null;
        IList allowedLangList = null;
        // A passed string that fails to parse reports the error, but execution still goes on to
        // load the project file below.
        if (!kUtils.StringEmpty(passedDbinitString))
        {
            passedDbinit = GetDbinit(passedDbinitString);
            if (passedDbinit != null)
            {
                // A passed configuration without "settings/languages" leaves langList null.
                langList = kJson.JsonContainsKey(passedDbinit, "settings/languages") && passedDbinit["settings"]["languages"].IsArray ? passedDbinit["settings"]["languages"] as IList : null;
                // The as-cast returns the JSON array itself, so Add writes LANGUAGE_SR_LA into the
                // parsed passed document.
                if (langList != null && langList.Contains(kConstants.LANGUAGE_SR))
                {
                    langList.Add(kConstants.LANGUAGE_SR_LA);
                }

                // Same LANGUAGE_SR rule for the allowed languages array; without that key
                // allowedLangList stays null.
                if (kJson.JsonContainsKey(passedDbinit, "settings/allowedLanguages") && passedDbinit["settings"]["allowedLanguages"].IsArray)
                {
                    allowedLangList = passedDbinit["settings"]["allowedLanguages"] as IList;
                    if (allowedLangList.Contains(kConstants.LANGUAGE_SR))
                    {
                        allowedLangList.Add(kConstants.LANGUAGE_SR_LA);
                    }
                }
            }
            else
            {
                k.dataSource.SetLoadingState(DataLoadingState.Error);
                k.events.DoDataLoadError(string.Empty);
                UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_DBINIT, this);
            }
        }

        // An accessMode other than External or Internal does nothing further, and
        // EndInitialization is not called.
        var mode = k.dataSource.accessMode;
        if (mode == DataAccessMode.External)
        {
            string url = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(kConstants.FILENAME_DBINIT));
            DownloadStruct www = k.downloadManager.CreateDownload(url);
            // The coroutine resumes here only after the nested WaitForDownload coroutine has
            // finished.
            yield return StartCoroutine(www.WaitForDownload());
            if (string.IsNullOrEmpty(www.error))
            {
                dbinit = GetDbinit(www.text);
                if (dbinit != null)
                {
                    // Additive fragments are applied before the languages are read. An additive
                    // settings.languages array therefore replaces the project's and is the one
                    // that receives LANGUAGE_SR_LA.
                    dbinit = MergeAdditiveDbInit(dbinit);
                    // A project file without "settings/languages" is reported by EndInitialization.
                    langList = kJson.JsonContainsKey(dbinit, "settings/languages") && dbinit["settings"]["languages"].IsArray ? dbinit["settings"]["languages"] as IList : null;
                    if (langList != null && langList.Contains(kConstants.LANGUAGE_SR))
                    {
                        langList.Add(kConstants.LANGUAGE_SR_LA);
                    }

                    if (kJson.JsonContainsKey(dbinit, "settings/allowedLanguages") && dbinit["settings"]["allowedLanguages"].IsArray)
                    {
                        allowedLangList = dbinit["settings"]["allowedLanguages"] as IList;
                        if (allowedLangList.Contains(kConstants.LANGUAGE_SR))
                        {
                            allowedLangList.Add(kConstants.LANGUAGE_SR_LA);
                        }
                    }
                    else if (kJson.JsonContainsKey(kData.service, "settings/allowedLanguages") && kData.service["settings"]["allowedLanguages"].IsArray)
                    {
                        allowedLangList = kData.service["settings"]["allowedLanguages"] as IList;
                        if (allowedLangList.Contains(kConstants.LANGUAGE_SR))
                        {
                            allowedLangList.Add(kConstants.LANGUAGE_SR_LA);
                        }
                    }

                    // The scene id is changed only when the project file has an id key.
                    if (kJson.JsonContainsKey(dbinit, "id"))
                    {
                        k.data.SetSceneId(kJson.JsonToString(dbinit["id"]));
                    }

                    EndInitialization();
                }
                else
                {
                    k.dataSource.SetLoadingState(DataLoadingState.Error);
                    k.events.DoDataLoadError(url);
                    UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_DBINIT + " (" + url + ")", this);
                }
            }
            else
            {
                k.dataSource.SetLoadingState(DataLoadingState.Error);
                k.events.DoDataLoadError(url, www.error);
                UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_LOADERROR_DBINIT + " (" + url + ")", this);
            }
        }
        else if (mode == DataAccessMode.Internal)
        {
            // Internal mode reads the file from a TextAsset and never yields, so the whole load,
            // EndInitialization included, completes inside Initialize.
            if (k.dataSource.internalFiles.dbinit != null)
            {
                dbinit = GetDbinit(k.dataSource.internalFiles.dbinit.text);
                if (dbinit != null)
                {
                    dbinit = MergeAdditiveDbInit(dbinit);
                    // A project file without "settings/languages" is reported by EndInitialization.
                    langList = kJson.JsonContainsKey(dbinit, "settings/languages") && dbinit["settings"]["languages"].IsArray ? dbinit["settings"]["languages"] as IList : null;
                    if (langList != null && langList.Contains(kConstants.LANGUAGE_SR))
                    {
                        langList.Add(kConstants.LANGUAGE_SR_LA);
                    }

                    if (kJson.JsonContainsKey(dbinit, "settings/allowedLanguages") && dbinit["settings"]["allowedLanguages"].IsArray)
                    {
                        allowedLangList = dbinit["settings"]["allowedLanguages"] as IList;
                        if (allowedLangList.Contains(kConstants.LANGUAGE_SR))
                        {
                            allowedLangList.Add(kConstants.LANGUAGE_SR_LA);
                        }
                    }
                    else if (kJson.JsonContainsKey(kData.service, "settings/allowedLanguages") && kData.service["settings"]["allowedLanguages"].IsArray)
                    {
                        allowedLangList = kData.service["settings"]["allowedLanguages"] as IList;
                        if (allowedLangList.Contains(kConstants.LANGUAGE_SR))
                        {
                            allowedLangList.Add(kConstants.LANGUAGE_SR_LA);
                        }
                    }

                    if (kJson.JsonContainsKey(dbinit, "id"))
                    {
                        k.data.SetSceneId(kJson.JsonToString(dbinit["id"]));
                    }

                    EndInitialization();
                }
                else
                {
                    k.dataSource.SetLoadingState(DataLoadingState.Error);
                    k.events.DoDataLoadError(string.Empty);
                    UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_FORMATERROR_DBINIT, this);
                }
            }
            else
            {
                k.dataSource.SetLoadingState(DataLoadingState.Error);
                k.events.DoDataLoadError(string.Empty);
                UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_LOADERROR_DBINIT, this);
            }
        }
    }

    protected virtual JsonData MergeAdditiveDbInit(JsonData dbinit)
    {
        // Reset on every call, so fragments collected by an earlier call are not applied again.
        allAdditiveDbInit = new JsonData[0];
        JsonData data = null;
        foreach (var file in additiveDbInitFiles)
        {
            // Unity's object truth test skips unassigned TextAsset slots.
            if (file)
            {
                // A fragment that fails to parse is logged with its exception and skipped; the
                // remaining fragments still merge.
                try
                {
                    data = (JsonData)LitJson.JsonMapper.ToObject<JsonData>(file.text);
                    if (data != null)
                    {
                        // AddArrays returns a new array one element longer with order kept. With
                        // three valid files the array grows from 0 to 1, 2, then 3 elements.
                        allAdditiveDbInit = (JsonData[])RuntimeServices.AddArrays(typeof(JsonData), (Array)allAdditiveDbInit, (Array)new JsonData[] { data });
                    }
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log("Érvénytelen Json formátum. MergeAdditiveDbInit");
                    UnityEngine.Debug.Log(ex);
                }
            }
        }

        // Ready JsonData objects are appended without parsing; null slots are skipped.
        foreach (var file in additiveDbInitJsons)
        {
            if (file != null)
            {
                allAdditiveDbInit = (JsonData[])RuntimeServices.AddArrays(typeof(JsonData), (Array)allAdditiveDbInit, (Array)new JsonData[] { file });
            }
        }

        // Null or empty strings are skipped; the rest are parsed like the files.
        foreach (var file in additiveDbInitStrings)
        {
            if (!string.IsNullOrEmpty(file))
            {
                try
                {
                    data = (JsonData)LitJson.JsonMapper.ToObject<JsonData>(file);
                    if (data != null)
                    {
                        allAdditiveDbInit = (JsonData[])RuntimeServices.AddArrays(typeof(JsonData), (Array)allAdditiveDbInit, (Array)new JsonData[] { data });
                    }
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log("Érvénytelen Json formátum. MergeAdditiveDbInit");
                    UnityEngine.Debug.Log(e);
                }
            }
        }

        int i = 0;
        // The project document is expected to already hold settings and controls objects; additive
        // keys are written straight into them.
        var jsonContols = dbinit["controls"];
        var jsonSettings = dbinit["settings"];
        for (i = 0; i < allAdditiveDbInit.Length; i++)
        {
            // Each top-level key replaces the whole value in the project document, with no deeper
            // merge. For example, an additive settings {"languages":["en"]} swaps out the entire
            // languages array.
            if (kJson.JsonContainsKey(allAdditiveDbInit[i], "settings"))
            {
                foreach (KeyValuePair<string, JsonData> kvp in allAdditiveDbInit[i]["settings"])
                {
                    MergeAdditiveJsonDataWithConditions(dbinit, jsonSettings, kvp);
                }
            }

            if (kJson.JsonContainsKey(allAdditiveDbInit[i], "controls"))
            {
                foreach (KeyValuePair<string, JsonData> kvp in allAdditiveDbInit[i]["controls"])
                {
                    MergeAdditiveJsonDataWithConditions(dbinit, jsonContols, kvp);
                }
            }
        }

        return dbinit;
    }

    /// <summary>
    /// A startButton key goes through the checks below; every other key is copied unconditionally.
    /// The checks read settings/startButton and controlButtons of the project document even when
    /// the key comes from controls.
    /// </summary>
    private void MergeAdditiveJsonDataWithConditions(JsonData dbinit, JsonData intoJson, KeyValuePair<string, JsonData> fromKvp)
    {
        if (fromKvp.Key == "startButton")
        {
            if (fromKvp.Value.IsString)
            {
                string newStartButton = kJson.JsonToString(fromKvp.Value);
                // Example: the project start button is btnA and controlButtons/btnB exists. An
                // additive btnB is accepted and flags the change, while btnA is ignored as
                // unchanged. A name without a controlButtons entry, or a non-string value, is
                // dropped.
                if (newStartButton != string.Empty && kJson.JsonContainsKey(dbinit, "controlButtons/" + newStartButton))
                {
                    if (!kJson.JsonContainsKey(dbinit, "settings/startButton") || kJson.JsonToString(kJson.JsonGetData(dbinit, "settings/startButton")) != newStartButton)
                    {
                        startButtonChanged = true;
                        MergeAdditiveJsonData(intoJson, fromKvp);
                    }
                }
            }
        }
        else
        {
            MergeAdditiveJsonData(intoJson, fromKvp);
        }
    }

    private void MergeAdditiveJsonData(JsonData intoJson, KeyValuePair<string, JsonData> fromKvp)
    {
        // Ensures the key exists on an object before the assignment, which then replaces any
        // existing value.
        AddJsonDictionaryKey(intoJson, fromKvp.Key);
        intoJson[fromKvp.Key] = fromKvp.Value;
    }

    protected virtual void AddJsonDictionaryKey(JsonData json, string key)
    {
        // Non-object JSON is left untouched, and an existing key keeps its value here.
        if (json.GetJsonType() == JsonType.Object)
        {
            if (!((IDictionary)json).Contains(key))
            {
                ((IDictionary)json).Add(key, null);
            }
        }
    }

    /// <summary>
    /// Returns the passed configuration, not the project file, with only settings/startButton taken
    /// from the project. Example: project btnA and passed btnB create a Button action for btnB,
    /// then the passed document's startButton becomes btnA. If either document lacks
    /// settings/startButton, passedDbinit comes back without these changes and no action is
    /// created.
    /// </summary>
    protected virtual JsonData MergeDbinit(JsonData dbinit)
    {
        TemplateEventActionData eventAction = null;
        string startButton = null;
        if (kJson.JsonContainsKey(dbinit, "settings/startButton"))
        {
            startButton = kJson.JsonToString(kJson.JsonGetData(dbinit, "settings/startButton"));
            if (kJson.JsonContainsKey(passedDbinit, "settings/startButton"))
            {
                string passedStartButton = kJson.JsonToString(kJson.JsonGetData(passedDbinit, "settings/startButton"));


                // An empty passed start button creates no action but is still overwritten with the
                // project's value.
                if (!kUtils.StringEmpty(passedStartButton))
                {
                    if (startButton != passedStartButton)
                    {
                        eventAction = new TemplateEventActionData(TemplateEventActionType.Button, passedStartButton);
                        k.events.DoCreateTemplateEventAction(null, eventAction);
                    }
                }

                passedDbinit = kJson.JsonSetData(passedDbinit, "settings/startButton", startButton);
            }
        }

        return passedDbinit;
    }

    protected override void EndInitialization()
    {
        TemplateEventActionData eventAction = null;
        // With a passed configuration, startButtonChanged is not consulted; MergeDbinit handles
        // the start button instead.
        if (dbinit != null && passedDbinit != null)
        {
            kData.dbinit = MergeDbinit(dbinit);
        }
        else
        {
            kData.dbinit = dbinit;
            if (startButtonChanged)
            {
                if (kJson.JsonContainsKey(dbinit, "settings/startButton"))
                {
                    string startButton = kJson.JsonToString(kJson.JsonGetData(dbinit, "settings/startButton"));
                    if (!kUtils.StringEmpty(startButton) && kJson.JsonContainsKey(dbinit, "controlButtons/" + startButton))
                    {
                        eventAction = new TemplateEventActionData(TemplateEventActionType.Button, startButton);
                        k.events.DoCreateTemplateEventAction(null, eventAction);
                    }
                }
            }
        }

        // Runs after kData.dbinit is assigned, on whichever document was chosen above.
        kService.data.SetupDefaultLanguage();
        k.control.SetLanguage(kData.defaultLanguage);
        StartCoroutine(k.service.FadeOutLoaderCamera(loaderFadeOutDelay));
        // A missing settings/languages in the chosen document ends in the Error state, yet the
        // loader fade and base.EndInitialization still run.
        if (kJson.JsonContainsKey(kData.dbinit, "settings/languages"))
        {
            k.dataSource.SetLoadingState(DataLoadingState.DbinitLang);
        }
        else
        {
            UnityEngine.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT, this);
            k.dataSource.SetLoadingState(DataLoadingState.Error);
        }

        base.EndInitialization();
    }

    public virtual void SetLoaderFadeOutDelay(float _delay)
    {
        loaderFadeOutDelay = _delay;
    }

    /// <summary>
    /// Cleans the string with kJson.CleanJsonDataString before parsing. Any parse exception is
    /// swallowed and yields null, which the callers report as a format error.
    /// </summary>
    public virtual JsonData GetDbinit(string dataString)
    {
        if (!kUtils.StringEmpty(dataString))
        {
            try
            {
                JsonData json = (JsonData)LitJson.JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dataString));
                return json;
            }
            catch (Exception)
            {
            }
        }

        return null;
    }
}
