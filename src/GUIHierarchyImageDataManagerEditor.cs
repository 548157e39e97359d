/*
 * Edit-mode helper that polls inspector flags on a GUIHierarchyImageDataManager outside play mode
 * and clears each flag after it runs once. updateReferences resets the result fields and hands the
 * sprite struct of each state of every entry to UpdateAssetPath. printMissingSprites appends to
 * missingSprites the texture name of each state that has a texture but no sprite.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class GUIHierarchyImageDataManagerEditor : UnityEngine.MonoBehaviour
{
    public string referenceId;
    public bool updateReferences;
    /// <summary>
    /// Target whose imageData both actions walk. Both actions do nothing when this is unset.
    /// </summary>
    public GUIHierarchyImageDataManager guiHierarchyImageDataManager;
    public string DEBUG;
    public int originalIndex;
    public bool pingOriginal;
    public UnityEngine.Sprite[] inconsistentSprites;
    /// <summary>
    /// Names of textures whose state has no sprite. Only UpdateReferences clears it, so printing
    /// twice without an update appends the same names again.
    /// </summary>
    public string[] missingSprites;
    public bool printMissingSprites;
    protected string originalAssetPath;
    protected string updatedAssetPath;
    protected UnityEngine.Sprite oldSprite;
    protected UnityEngine.Sprite newSprite;
    protected UnityEngine.Sprite createdSprite;
    public GUIHierarchyImageDataManagerEditor()
    {
        this.referenceId = "Default200";
        this.DEBUG = System.String.Empty;
        this.inconsistentSprites = new UnityEngine.Sprite[] {};
        this.missingSprites = new string[] {};
    }
    public virtual void Awake()
    {
        if (UnityEngine.Application.isPlaying)
        {
            return;
        }
    }
    public virtual void Start()
    {
        if (UnityEngine.Application.isPlaying)
        {
            return;
        }
    }
    /// <summary>
    /// Resets missingSprites, inconsistentSprites and DEBUG before walking the entries.
    /// </summary>
    public virtual void UpdateReferences()
    {
        this.missingSprites = new string[] {};
        this.inconsistentSprites = new UnityEngine.Sprite[] {};
        this.DEBUG = System.String.Empty;
        if ((bool)this.guiHierarchyImageDataManager)
        {
            int i = default(int);
            i = 0;
            for (; i < this.guiHierarchyImageDataManager.imageData.Length; i++)
            {
                this.UpdateReferences(this.guiHierarchyImageDataManager.imageData[i]);
            }
        }
    }
    /// <summary>
    /// Null entries are ignored. The method reads all eight states, ltr first and then rtl, and
    /// expects both structs to be set, because a null one throws when its states are read.
    /// </summary>
    public virtual void UpdateReferences(GUIHierarchyImageData imageData)
    {
        if (imageData != null)
        {
            this.UpdateAssetPath(imageData.ltr.normal);
            this.UpdateAssetPath(imageData.ltr.active);
            this.UpdateAssetPath(imageData.ltr.hoverNormal);
            this.UpdateAssetPath(imageData.ltr.hoverActive);
            this.UpdateAssetPath(imageData.rtl.normal);
            this.UpdateAssetPath(imageData.rtl.active);
            this.UpdateAssetPath(imageData.rtl.hoverNormal);
            this.UpdateAssetPath(imageData.rtl.hoverActive);
        }
    }
    public virtual void PingOriginal()
    {
    }
    public virtual void UpdateAssetPath(GUIHierarchyImageSpriteStruct imageSpriteStruct)
    {
    }
    /// <summary>
    /// Skips null slots and visits rtl states before ltr states, so names are appended in that
    /// order for each entry.
    /// </summary>
    public virtual void PrintMissingSprites()
    {
        if ((UnityEngine.Object)this.guiHierarchyImageDataManager != (UnityEngine.Object)null)
        {
            int i = default(int);
            i = 0;
            for (; i < this.guiHierarchyImageDataManager.imageData.Length; i++)
            {
                if (this.guiHierarchyImageDataManager.imageData[i] == null)
                {
                    continue;
                }
                this.PrintMissingSprites(this.guiHierarchyImageDataManager.imageData[i].rtl.normal);
                this.PrintMissingSprites(this.guiHierarchyImageDataManager.imageData[i].rtl.active);
                this.PrintMissingSprites(this.guiHierarchyImageDataManager.imageData[i].rtl.hoverNormal);
                this.PrintMissingSprites(this.guiHierarchyImageDataManager.imageData[i].rtl.hoverActive);
                this.PrintMissingSprites(this.guiHierarchyImageDataManager.imageData[i].ltr.normal);
                this.PrintMissingSprites(this.guiHierarchyImageDataManager.imageData[i].ltr.active);
                this.PrintMissingSprites(this.guiHierarchyImageDataManager.imageData[i].ltr.hoverNormal);
                this.PrintMissingSprites(this.guiHierarchyImageDataManager.imageData[i].ltr.hoverActive);
            }
        }
    }
    /// <summary>
    /// A variant that has its texture but not its sprite is added to missingSprites by the texture's
    /// name.
    /// </summary>
    public virtual void PrintMissingSprites(GUIHierarchyImageSpriteStruct imageSpriteStruct)
    {
        if ((bool)imageSpriteStruct.texture && !(bool)imageSpriteStruct.sprite)
        {
            this.missingSprites = (string[])RuntimeServices.AddArrays(typeof(string), this.missingSprites, new string[] { imageSpriteStruct.texture.name });
        }
    }
    /// <summary>
    /// Does nothing in play mode; in the editor each set flag runs its action once and is then
    /// cleared.
    /// </summary>
    public virtual void Update()
    {
        if (UnityEngine.Application.isPlaying)
        {
            return;
        }
        if (this.updateReferences)
        {
            this.UpdateReferences();
            this.updateReferences = false;
        }
        if (this.pingOriginal)
        {
            this.PingOriginal();
            this.pingOriginal = false;
        }
        if (this.printMissingSprites)
        {
            this.PrintMissingSprites();
            this.printMissingSprites = false;
        }
    }
    public virtual void Main()
    {
    }
}
