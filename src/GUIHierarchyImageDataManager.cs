/*
 * Keeps a registry of GUIHierarchyImageData components that live as children of this object, and
 * finds them by id. Lookups use a hashtable cache first and then a case-insensitive scan of
 * imageData. In play mode every lookup result is recorded as used. Inspector flags are polled in
 * Update, and each flag is cleared after its action runs once. In edit mode the flags report
 * visual-border mismatches or turn a dropped sprite into an entry. In play mode they build
 * composite per-language icon entries or log entries that were never looked up. New entries are
 * appended by growing the array and receive the current manager, so SetManager should run before
 * entries are created.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class GUIHierarchyImageDataManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Prefix marker used by AddNewSprite: a sprite name containing "(" + id + ") " has that text
    /// removed when the entry id is derived.
    /// </summary>
    public string id;
    /// <summary>
    /// Divisor applied by GetImageSize to the stored pixel size. For example, a width of 128 with a
    /// scale of 2 reports 64. A scale of zero gives infinite or NaN sizes.
    /// </summary>
    public float imageScale;
    /// <summary>
    /// Master list of entries. It may hold null slots, which every loop here skips and InitIdTable
    /// logs by index.
    /// </summary>
    public GUIHierarchyImageData[] imageData;
    /// <summary>
    /// Edit-mode inbox: assigning a sprite here makes the next Update create an entry from it and
    /// reset this field to null.
    /// </summary>
    public UnityEngine.Sprite addNewSprite;
    public bool printVisualBorderInconsistency;
    /// <summary>
    /// Grows in play mode with each distinct GetImageData result, compared by reference.
    /// CollectUnusedImageData reports against this list.
    /// </summary>
    public GUIHierarchyImageData[] usedImageData;
    public bool printUnusedImageData;
    /// <summary>
    /// Requests one composite build on the next play-mode Update, but only while
    /// compositeImageDataCreated is false.
    /// </summary>
    public bool createCompositeImageData;
    /// <summary>
    /// Cache from exact id to entry. InitIdTable rebuilds it, and GetImageData fills it lazily
    /// during play.
    /// </summary>
    private System.Collections.Hashtable idTable;
    /// <summary>
    /// Handed to every entry created here and used by the texture-based AddImageData to build
    /// sprites, so it must be set before that call.
    /// </summary>
    protected GUIHierarchyManager manager;
    protected GUIHierarchyImageData newImageData;
    /// <summary>
    /// Base icon looked up by exact id in CreateCompositeImageData. It is filled only while null,
    /// so the first matching entry wins and stays cached between calls.
    /// </summary>
    private GUIHierarchyImageData iconImageData;
    private GUIHierarchyImageData iconNarratedImageData;
    private GUIHierarchyImageData flagIconImageData;
    private GUIHierarchyImageData flagIconNarratedImageData;
    /// <summary>
    /// Any entry id containing this token marks a per-language flag entry, and the text after the
    /// token is taken as the language id.
    /// </summary>
    private string languageIdStartPosToken;
    private int languageIdStartPos;
    private string languageId;
    /// <summary>
    /// Set after a successful composite build, which keeps Update from building the composites a
    /// second time.
    /// </summary>
    private bool compositeImageDataCreated;
    /// <summary>
    /// Supplies field defaults; serialized inspector values saved on the component replace them
    /// when it loads.
    /// </summary>
    public GUIHierarchyImageDataManager()
    {
        this.imageScale = 1f;
        this.imageData = new GUIHierarchyImageData[] {};
        this.usedImageData = new GUIHierarchyImageData[] {};
        this.languageIdStartPosToken = "Icon flag_";
    }
    public virtual void Awake()
    {
        if (UnityEngine.Application.isPlaying)
        {
            return;
        }
    }
    /// <summary>
    /// First pass finds the two base icons. If both exist, the second pass creates two entries for
    /// every flag entry, pairing the base icon's normal state with the flag's normal state as the
    /// active state. Length is re-read on each iteration, so appended entries are scanned as well,
    /// but their ids hold the token only if the language suffix does.
    /// </summary>
    public virtual void CreateCompositeImageData()
    {
        for (int i = 0; i < this.imageData.Length; i++)
        {
            if (this.imageData[i] != null)
            {
                if (this.iconImageData == null && this.imageData[i].id == "GUI Submenu Icon Default")
                {
                    this.iconImageData = this.imageData[i];
                }
                if (this.iconNarratedImageData == null && this.imageData[i].id == "GUI Submenu Icon Default Narrated")
                {
                    this.iconNarratedImageData = this.imageData[i];
                }
            }
        }
        // Without both base icons, no composites are made and compositeImageDataCreated stays
        // false.
        if (this.iconImageData != null && this.iconNarratedImageData != null)
        {
            for (int i = 0; i < this.imageData.Length; i++)
            {
                if (this.imageData[i] != null)
                {
                    this.languageIdStartPos = this.imageData[i].id.IndexOf(this.languageIdStartPosToken);
                    if (this.languageIdStartPos > -1)
                    {
                        // Trace: the id "X Icon flag_xx" gives languageId "xx", which yields the
                        // entries "GUI Submenu Icon Default xx" and "GUI Submenu Icon Default
                        // Narrated xx".
                        this.languageId = this.imageData[i].id.Substring(this.languageIdStartPos + this.languageIdStartPosToken.Length);
                        // The new entry's ltr.normal comes from the base icon and its ltr.active
                        // from the flag entry's ltr.normal.
                        this.imageData = (GUIHierarchyImageData[])RuntimeServices.AddArrays(typeof(GUIHierarchyImageData), this.imageData, new GUIHierarchyImageData[] { this.CreateImageData(this.iconImageData, this.imageData[i], this.iconImageData.id + " " + this.languageId) });
                        this.imageData = (GUIHierarchyImageData[])RuntimeServices.AddArrays(typeof(GUIHierarchyImageData), this.imageData, new GUIHierarchyImageData[] { this.CreateImageData(this.iconNarratedImageData, this.imageData[i], this.iconNarratedImageData.id + " " + this.languageId) });
                    }
                }
            }
            this.compositeImageDataCreated = true;
            // The table is rebuilt so that the new composite ids are served from the cache;
            // entries appended later are found only by the scan in GetImageData.
            this.InitIdTable();
        }
        else
        {
            // Sets the request flag again. When Update is the caller, it clears this flag right
            // after the call returns.
            this.createCompositeImageData = true;
        }
    }
    /// <summary>
    /// Forwards the struct's enabled and disabled icons to the texture overload.
    /// </summary>
    public virtual GUIHierarchyImageData AddImageData(ControlIconStruct controlIconStruct, string imageDataObjName)
    {
        return this.AddImageData(controlIconStruct.iconEnabled, controlIconStruct.iconDisabled, imageDataObjName);
    }
    public virtual GUIHierarchyImageData AddImageData(ControlButtonStruct controlButtonStruct, string imageDataObjName)
    {
        return this.AddImageData(controlButtonStruct.iconEnabled, controlButtonStruct.iconDisabled, imageDataObjName);
    }
    /// <summary>
    /// The disabled texture becomes the ltr normal state and the enabled texture the ltr active
    /// state, and rtl is left as a freshly initialised struct. The entry is appended to imageData
    /// but not to idTable.
    /// </summary>
    public virtual GUIHierarchyImageData AddImageData(UnityEngine.Texture2D iconEnabled, UnityEngine.Texture2D iconDisabled, string imageDataObjName)
    {
        UnityEngine.GameObject imageDataObject = new UnityEngine.GameObject(imageDataObjName);
        imageDataObject.transform.parent = this.transform;
        GUIHierarchyImageData newData = (GUIHierarchyImageData)imageDataObject.AddComponent(typeof(GUIHierarchyImageData));
        newData.id = imageDataObjName;
        newData.ltr = new GUIHierarchyImageDataStruct();
        newData.ltr.InitStruct();
        newData.ltr.normal = new GUIHierarchyImageSpriteStruct(this.manager.CreateSprite(iconDisabled));
        newData.ltr.active = new GUIHierarchyImageSpriteStruct(this.manager.CreateSprite(iconEnabled));
        newData.rtl = new GUIHierarchyImageDataStruct();
        newData.rtl.InitStruct();
        newData.SetManager(this.manager);
        this.imageData = (GUIHierarchyImageData[])RuntimeServices.AddArrays(typeof(GUIHierarchyImageData), this.imageData, new GUIHierarchyImageData[] { newData });
        return newData;
    }
    /// <summary>
    /// Builds an entry and parents it here, but does not append it to imageData; the caller must do
    /// that, as CreateCompositeImageData does.
    /// </summary>
    public virtual GUIHierarchyImageData CreateImageData(GUIHierarchyImageData imageDataNormal, GUIHierarchyImageData imageDataActive, string imageDataObjName)
    {
        UnityEngine.GameObject imageDataObject = new UnityEngine.GameObject(imageDataObjName);
        imageDataObject.transform.parent = this.transform;
        GUIHierarchyImageData newData = (GUIHierarchyImageData)imageDataObject.AddComponent(typeof(GUIHierarchyImageData));
        newData.id = imageDataObjName;
        newData.ltr = new GUIHierarchyImageDataStruct();
        newData.ltr.InitStruct();
        // Normal comes from the first argument's ltr.normal and active from the second argument's
        // ltr.normal; the second argument's active state is ignored.
        newData.ltr.normal = imageDataNormal.ltr.normal;
        newData.ltr.active = imageDataActive.ltr.normal;
        newData.rtl = new GUIHierarchyImageDataStruct();
        newData.rtl.InitStruct();
        newData.SetManager(this.manager);
        return newData;
    }
    /// <summary>
    /// Entry point of a chain of overloads that runs entry, then rtl and ltr, then the four states,
    /// and fills in missing textures and sizes for each state present.
    /// </summary>
    public virtual void CorrectImageData()
    {
        for (int i = 0; i < this.imageData.Length; i++)
        {
            if (this.imageData[i] != null)
            {
                this.CorrectImageData(this.imageData[i]);
            }
        }
    }
    public virtual void CorrectImageData(GUIHierarchyImageData imageData)
    {
        if (imageData.rtl != null)
        {
            this.CorrectImageData(imageData.rtl, imageData);
        }
        if (imageData.ltr != null)
        {
            this.CorrectImageData(imageData.ltr, imageData);
        }
    }
    public virtual void CorrectImageData(GUIHierarchyImageDataStruct imageData, GUIHierarchyImageData imageDataObject)
    {
        if (imageData.normal != null)
        {
            this.CorrectImageData(imageData.normal, imageDataObject);
        }
        if (imageData.active != null)
        {
            this.CorrectImageData(imageData.active, imageDataObject);
        }
        if (imageData.hoverNormal != null)
        {
            this.CorrectImageData(imageData.hoverNormal, imageDataObject);
        }
        if (imageData.hoverActive != null)
        {
            this.CorrectImageData(imageData.hoverActive, imageDataObject);
        }
    }
    /// <summary>
    /// Trace: a state whose sprite has a 64x32 texture and width 0 and height 0 ends with that
    /// texture and a size of 64x32. A positive width or height is kept as it is, but a set sprite
    /// always replaces the texture.
    /// </summary>
    public virtual void CorrectImageData(GUIHierarchyImageSpriteStruct imageData, GUIHierarchyImageData imageDataObject)
    {
        if (imageData.sprite)
        {
            imageData.texture = imageData.sprite.texture;
        }
        if (imageData.texture)
        {
            if (imageData.width <= 0)
            {
                imageData.width = imageData.texture.width;
            }
            if (imageData.height <= 0)
            {
                imageData.height = imageData.texture.height;
            }
        }
    }
    /// <summary>
    /// Runs only in the editor, where it fills in textures and sizes for all existing entries.
    /// </summary>
    public virtual void Start()
    {
        if (UnityEngine.Application.isPlaying)
        {
            return;
        }
        this.CorrectImageData();
    }
    /// <summary>
    /// Each branch polls inspector flags and clears each one after its action, so a set flag fires
    /// once.
    /// </summary>
    public virtual void Update()
    {
        if (UnityEngine.Application.isPlaying)
        {
            if (!this.compositeImageDataCreated && this.createCompositeImageData)
            {
                this.CreateCompositeImageData();
                this.createCompositeImageData = false;
            }
            if (this.printUnusedImageData)
            {
                this.PrintUnusedImageData();
                this.printUnusedImageData = false;
            }
        }
        else
        {
            if (this.printVisualBorderInconsistency)
            {
                this.PrintVisualBorderInconsistency();
                this.printVisualBorderInconsistency = false;
            }
            if (this.addNewSprite)
            {
                this.AddNewSprite(this.addNewSprite);
                this.addNewSprite = null;
            }
        }
    }
    /// <summary>
    /// Passing an empty id lets the three-argument overload derive the id from the sprite's name.
    /// </summary>
    public virtual GUIHierarchyImageData AddNewSprite(UnityEngine.Sprite sprite)
    {
        return this.AddNewSprite(System.String.Empty, sprite);
    }
    public virtual GUIHierarchyImageData AddNewSprite(string id, UnityEngine.Sprite spriteDisabled)
    {
        return this.AddNewSprite(id, spriteDisabled, null);
    }
    /// <summary>
    /// Trace: with id "Main", the sprite "(Main) Close Disabled" becomes "Close Disabled" and then
    /// "Close". Only the space-prefixed " Disabled" or " Disable" is removed. The enabled sprite
    /// may be null; the two-argument overload leaves the active sprite unset.
    /// </summary>
    public virtual GUIHierarchyImageData AddNewSprite(string _id, UnityEngine.Sprite spriteDisabled, UnityEngine.Sprite spriteEnabled)
    {
        string newId = _id;
        // Only the empty string triggers derivation; a null _id reaches IndexOf and throws.
        if (newId == System.String.Empty)
        {
            newId = spriteDisabled.name;
            if (newId.IndexOf("(" + this.id + ") ") > -1)
            {
                newId = newId.Replace("(" + this.id + ") ", System.String.Empty);
            }
        }
        if (newId.IndexOf("Disabled") > -1)
        {
            newId = newId.Replace(" Disabled", System.String.Empty);
        }
        else if (newId.IndexOf("Disable") > -1)
        {
            newId = newId.Replace(" Disable", System.String.Empty);
        }
        UnityEngine.GameObject imageDataObject = new UnityEngine.GameObject(newId);
        imageDataObject.transform.parent = this.transform;
        GUIHierarchyImageData newData = (GUIHierarchyImageData)imageDataObject.AddComponent(typeof(GUIHierarchyImageData));
        newData.id = newId;
        newData.ltr = new GUIHierarchyImageDataStruct();
        newData.ltr.InitStruct();
        newData.ltr.normal = new GUIHierarchyImageSpriteStruct();
        newData.ltr.normal.sprite = spriteDisabled;
        newData.ltr.active = new GUIHierarchyImageSpriteStruct();
        newData.ltr.active.sprite = spriteEnabled;
        newData.rtl = new GUIHierarchyImageDataStruct();
        newData.rtl.InitStruct();
        newData.SetManager(this.manager);
        // Fills texture and size from the sprites before the entry is appended.
        this.CorrectImageData(newData);
        this.imageData = (GUIHierarchyImageData[])RuntimeServices.AddArrays(typeof(GUIHierarchyImageData), this.imageData, new GUIHierarchyImageData[] { newData });
        return newData;
    }
    /// <summary>
    /// Logs one report for all entries, or "all consistent!" when no mismatch is found. A missing
    /// rtl is created before it is checked, while ltr is checked first, so a null ltr reports
    /// nothing on this run.
    /// </summary>
    public virtual void PrintVisualBorderInconsistency()
    {
        string report = System.String.Empty;
        for (int i = 0; i < this.imageData.Length; i++)
        {
            if (this.imageData[i] != null)
            {
                if (this.imageData[i].rtl == null)
                {
                    this.imageData[i].rtl = new GUIHierarchyImageDataStruct();
                }
                string rtlReport = this.PrintVisualBorderInconsistency(this.imageData[i].rtl);
                string ltrReport = this.PrintVisualBorderInconsistency(this.imageData[i].ltr);
                if (this.imageData[i].ltr == null)
                {
                    this.imageData[i].ltr = new GUIHierarchyImageDataStruct();
                }
                if (rtlReport != System.String.Empty || ltrReport != System.String.Empty)
                {
                    // Report shape: "id:\n", then "\tRTL:\n" or "\tLTR:\n" followed by one line
                    // per mismatching pair.
                    report = report + (this.imageData[i].id + ":\n");
                    if (rtlReport != System.String.Empty)
                    {
                        report = report + ("\tRTL:\n" + rtlReport);
                    }
                    if (ltrReport != System.String.Empty)
                    {
                        report = report + ("\tLTR:\n" + ltrReport);
                    }
                }
            }
        }
        if (report == System.String.Empty)
        {
            report = "all consistent!";
        }
        UnityEngine.Debug.Log(report);
    }
    /// <summary>
    /// Compares the normal state with each of the other three states and writes one line per
    /// mismatch. It also creates any missing state objects, so running a report changes the data.
    /// </summary>
    public virtual string PrintVisualBorderInconsistency(GUIHierarchyImageDataStruct imageDataStruct)
    {
        string report = System.String.Empty;
        if (imageDataStruct != null)
        {
            if (imageDataStruct.normal == null)
            {
                imageDataStruct.normal = new GUIHierarchyImageSpriteStruct();
            }
            if (imageDataStruct.active == null)
            {
                imageDataStruct.active = new GUIHierarchyImageSpriteStruct();
            }
            if (imageDataStruct.hoverNormal == null)
            {
                imageDataStruct.hoverNormal = new GUIHierarchyImageSpriteStruct();
            }
            if (imageDataStruct.hoverActive == null)
            {
                imageDataStruct.hoverActive = new GUIHierarchyImageSpriteStruct();
            }
            if (!this.RectoffsetEquals(imageDataStruct.normal, imageDataStruct.active))
            {
                report = report + (" normal: " + this.RectOffsetToString(imageDataStruct.normal.visualBorder));
                report = report + (" active: " + this.RectOffsetToString(imageDataStruct.active.visualBorder));
                report = report + "\n";
            }
            if (!this.RectoffsetEquals(imageDataStruct.normal, imageDataStruct.hoverNormal))
            {
                report = report + (" normal: " + this.RectOffsetToString(imageDataStruct.normal.visualBorder));
                report = report + (" hoverNormal: " + this.RectOffsetToString(imageDataStruct.hoverNormal.visualBorder));
                report = report + "\n";
            }
            if (!this.RectoffsetEquals(imageDataStruct.normal, imageDataStruct.hoverActive))
            {
                report = report + (" normal: " + this.RectOffsetToString(imageDataStruct.normal.visualBorder));
                report = report + (" hoverActive: " + this.RectOffsetToString(imageDataStruct.hoverActive.visualBorder));
                report = report + "\n";
            }
        }
        return report;
    }
    public virtual string RectOffsetToString(UnityEngine.RectOffset rectOffset)
    {
        return "RectOffset(" + rectOffset.left + ", " + rectOffset.right + ", " + rectOffset.top + ", " + rectOffset.bottom + ")";
    }
    /// <summary>
    /// A pair counts as equal when either side has no sprite, so only states that both carry
    /// sprites are compared, side by side on all four visualBorder values.
    /// </summary>
    public virtual bool RectoffsetEquals(GUIHierarchyImageSpriteStruct spriteStruct1, GUIHierarchyImageSpriteStruct spriteStruct2)
    {
        if (!spriteStruct1.sprite || !spriteStruct2.sprite)
        {
            return true;
        }
        return spriteStruct1.visualBorder.left == spriteStruct2.visualBorder.left && spriteStruct1.visualBorder.right == spriteStruct2.visualBorder.right && spriteStruct1.visualBorder.top == spriteStruct2.visualBorder.top && spriteStruct1.visualBorder.bottom == spriteStruct2.visualBorder.bottom;
    }
    /// <summary>
    /// Entries are keyed by exact id. With duplicate ids the later entry replaces the earlier one,
    /// and null slots are logged instead of added.
    /// </summary>
    public virtual void InitIdTable()
    {
        this.idTable = new System.Collections.Hashtable();
        for (int i = 0; i < this.imageData.Length; i++)
        {
            if (this.imageData[i] != null)
            {
                this.idTable[this.imageData[i].id] = this.imageData[i];
            }
            else
            {
                UnityEngine.Debug.Log("imageData[" + i + "] - MISSING!");
            }
        }
    }
    /// <summary>
    /// Destroys each entry's GameObject at once, which also works in edit mode, and then empties
    /// imageData. usedImageData and idTable keep their contents.
    /// </summary>
    public virtual void Clear()
    {
        for (int i = 0; i < this.imageData.Length; i++)
        {
            if (this.imageData[i] != null)
            {
                UnityEngine.Object.DestroyImmediate(this.imageData[i].gameObject);
            }
        }
        this.imageData = new GUIHierarchyImageData[] {};
    }
    /// <summary>
    /// Creates a bare entry at the local origin; no ltr or rtl structs are created here.
    /// </summary>
    public virtual GUIHierarchyImageData AddImageData(string id)
    {
        UnityEngine.GameObject imageDataObject = new UnityEngine.GameObject(id);
        imageDataObject.transform.parent = this.transform;
        imageDataObject.transform.localPosition = UnityEngine.Vector3.zero;
        GUIHierarchyImageData newData = (GUIHierarchyImageData)imageDataObject.AddComponent(typeof(GUIHierarchyImageData));
        newData.id = id;
        newData.SetManager(this.manager);
        this.imageData = (GUIHierarchyImageData[])RuntimeServices.AddArrays(typeof(GUIHierarchyImageData), this.imageData, new GUIHierarchyImageData[] { newData });
        return newData;
    }
    /// <summary>
    /// Returns null when no entry matches the id.
    /// </summary>
    public virtual UnityEngine.RectOffset GetVisualBorder(string id)
    {
        GUIHierarchyImageData data = this.GetImageData(id);
        if (!data)
        {
            return null;
        }
        return data.GetVisualBorder();
    }
    /// <summary>
    /// Uses the ltr normal state only, and returns the zero vector when the entry, its ltr or that
    /// state is missing.
    /// </summary>
    public virtual UnityEngine.Vector2 GetImageSize(string id)
    {
        GUIHierarchyImageData data = this.GetImageData(id);
        if (!(data && data.ltr != null && data.ltr.normal != null))
        {
            return UnityEngine.Vector2.zero;
        }
        return new UnityEngine.Vector2(data.ltr.normal.width / this.imageScale, data.ltr.normal.height / this.imageScale);
    }
    /// <summary>
    /// Linear reference scan, so each entry is stored once however often it is looked up.
    /// </summary>
    public virtual void AddUsedImageData(GUIHierarchyImageData imageData)
    {
        if (!this.IsImageDataInArray(imageData, this.usedImageData))
        {
            this.usedImageData = (GUIHierarchyImageData[])RuntimeServices.AddArrays(typeof(GUIHierarchyImageData), this.usedImageData, new GUIHierarchyImageData[] { imageData });
        }
    }
    public virtual void PrintUnusedImageData()
    {
        UnityEngine.Debug.Log(this.CollectUnusedImageData());
    }
    /// <summary>
    /// Lists ids of non-null entries never recorded as used, one per line; the result is an empty
    /// string when every entry has been used.
    /// </summary>
    public virtual string CollectUnusedImageData()
    {
        string unused = System.String.Empty;
        for (int i = 0; i < this.imageData.Length; i++)
        {
            if (this.imageData[i] != null && !this.IsImageDataInArray(this.imageData[i], this.usedImageData))
            {
                unused = unused + (this.imageData[i].id + "\n");
            }
        }
        return unused;
    }
    public virtual bool IsImageDataInArray(GUIHierarchyImageData imageData, GUIHierarchyImageData[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == imageData)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// A cache hit needs an exact id match. On a miss, the scan compares ids case-insensitively and
    /// does not stop early, so the last match wins. During play, a match is cached under its own
    /// id, so a query in different letter case misses the cache each time and scans again.
    /// </summary>
    public virtual GUIHierarchyImageData GetImageData(string id)
    {
        GUIHierarchyImageData result = null;
        // Created lazily so that the play-mode fallback can cache matches even when InitIdTable
        // has not run.
        if (this.idTable == null)
        {
            this.idTable = new System.Collections.Hashtable();
        }
        if (this.idTable != null && id != null && id != System.String.Empty && this.idTable.ContainsKey(id))
        {
            result = (GUIHierarchyImageData)this.idTable[id];
        }
        if (result == null)
        {
            for (int i = 0; i < this.imageData.Length; i++)
            {
                // A null id reaches ToLower here and throws as soon as a non-null entry is
                // present.
                if (this.imageData[i] != null && this.imageData[i].id.ToLower() == id.ToLower())
                {
                    if (UnityEngine.Application.isPlaying)
                    {
                        this.idTable[this.imageData[i].id] = this.imageData[i];
                    }
                    result = this.imageData[i];
                }
            }
        }
        // The result is recorded even when it is null.
        if (UnityEngine.Application.isPlaying)
        {
            this.AddUsedImageData(result);
        }
        return result;
    }
    /// <summary>
    /// Stores the manager and pushes it to every existing entry.
    /// </summary>
    public virtual void SetManager(GUIHierarchyManager _manager)
    {
        this.manager = _manager;
        this.SetManager();
    }
    public virtual void SetManager()
    {
        for (int i = 0; i < this.imageData.Length; i++)
        {
            if (this.imageData[i] != null)
            {
                this.imageData[i].SetManager(this.manager);
            }
        }
    }
    public virtual void Main()
    {
    }
}
