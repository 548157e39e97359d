/// <summary>
/// Drives one UI Image or RawImage on a hierarchy element from shared image data, swapping the
/// sprite by active and hover state and enabling the graphic only when it has something to show and
/// is visible. Awake makes sure the chosen component exists. Initialize waits until the manager and
/// its image data manager are present, looks the data up by id and applies visibility as alpha.
/// Update reacts when visibility crosses zero and to the one-shot updateImageData flag. Every state
/// change goes through DoUpdateSprite, which recomputes whether there is content and then lets
/// UpdateImageEnabled pick the sprite and set the component's enabled flag.
/// </summary>
[System.Serializable]
public class GUIHierarchyImage : GUIHierarchyGraphic {
    /// <summary>
    /// Key for fetching image data from the manager when imageData is unset; SetImageData
    /// overwrites it with the data's own id.
    /// </summary>
    public string id;
    public UnityEngine.UI.Image image;
    public UnityEngine.UI.RawImage rawImage;
    public GUIHierarchyImageData imageData;
    /// <summary>
    /// Read only in Awake to decide which of the two components to look up or add; the other one is
    /// left alone there.
    /// </summary>
    public bool useRawImage;
    /// <summary>
    /// One-shot request: Update calls UpdateImageData on the next frame and then clears the flag.
    /// </summary>
    public bool updateImageData;
    
    /// <summary>
    /// Together with hoverState this picks the sprite variant; the setters refresh only when the
    /// value really changes.
    /// </summary>
    protected bool activeState;
    protected bool hoverState;
    protected GUIHierarchyImageSpriteStruct spriteStruct;
    /// <summary>
    /// When true the graphic stays enabled at zero alpha and counts as having content in
    /// DoUpdateSprite.
    /// </summary>
    protected bool emptyImage;
    /// <summary>
    /// True when there is something to show: image data, an empty image, or a sprite or texture
    /// already on the component.
    /// </summary>
    protected bool deafultImageEnabled;
    /// <summary>
    /// Mirrors whether visibility is above zero; Update changes it only when that crossing happens.
    /// </summary>
    protected bool visibilityImageEnabled;
    protected bool imageEnabled;
    
    public GUIHierarchyImage() {
        id = string.Empty;
    }
    
    public override void Awake() {
        base.Awake();
        // An existing component on the GameObject is reused before a new one is added.
        if (useRawImage == true) {
            if (rawImage == null) {
                rawImage = (UnityEngine.UI.RawImage)gameObject.GetComponent(typeof(UnityEngine.UI.RawImage));
                if (rawImage == null) rawImage = (UnityEngine.UI.RawImage)gameObject.AddComponent(typeof(UnityEngine.UI.RawImage));
            }
        }
        else {
            if (image == null) {
                image = (UnityEngine.UI.Image)gameObject.GetComponent(typeof(UnityEngine.UI.Image));
                if (image == null) image = (UnityEngine.UI.Image)gameObject.AddComponent(typeof(UnityEngine.UI.Image));
            }
        }
    }
    
    public override void Start() {
        base.Start();
    }
    
    public override void Update() {
        base.Update();
        // Comparing with the cached flag makes UpdateImageEnabled run only on the frame visibility
        // crosses zero; for example 0.5 falling to 0 disables once, and staying at 0 does nothing
        // more.
        if ((visibility == 0 && visibilityImageEnabled == true)) {
            visibilityImageEnabled = false;
            UpdateImageEnabled();
        }
        if ((visibility > 0 && visibilityImageEnabled == false)) {
            visibilityImageEnabled = true;
            UpdateImageEnabled();
        }
        if (updateImageData == true) {
            UpdateImageData();
            updateImageData = false;
        }
    }
    
    public override bool InitializationRequirementsMet() {
        // Fails once initialized so setup is not repeated, and requires manager.imageDataManager
        // because Initialize fetches data through the manager.
        var result = !initialized;
        if (result) {
            result = (manager != null);
        }
        if (result) {
            result = (manager.imageDataManager != null);
        }
        return result;
    }
    
    public override bool ReadyToInitialize() {
        var result = InitializationAllowed();
        if (result) {
            result = InitializationRequirementsMet();
        }
        return result;
    }
    
    public override void Initialize() {
        base.Initialize();
        // The lookup runs only when no data is assigned and id is not empty, so data set
        // beforehand takes precedence.
        if (( (imageData == null && id != string.Empty) && (manager != null && manager.imageDataManager != null) )) imageData = manager.GetImageData(id);
        // Alpha follows visibility, so 0.5 gives half transparency; empty images are skipped
        // because SetEmptyImage keeps them at zero alpha.
        if (emptyImage == false) {
            if (image != null) {
                var imageColor = image.color;
                imageColor.a = visibility;
                image.color = imageColor;
            }
            if (rawImage != null) {
                var rawImageColor = rawImage.color;
                rawImageColor.a = visibility;
                rawImage.color = rawImageColor;
            }
        }
        // Runs after the lookup so the enabled state reflects the fetched data.
        DoUpdateSprite();
    }
    
    public override void InitializeHierarchy() {
        base.InitializeHierarchy();
    }
    
    public virtual void UpdateSprite(bool _activeState, bool _hoverState) {
        SetActiveState(_activeState);
        SetHoverState(_hoverState);
        UpdateSprite();
    }
    
    /// <summary>
    /// Builds the path from the root down with a trailing slash, e.g. Button under Panel under
    /// Canvas gives "Canvas/Panel/Button/"; used only in log lines.
    /// </summary>
    public virtual string GetObjectPath(UnityEngine.Transform parent) {
        string path = string.Empty;
        for(; parent != null; parent = parent.parent) path = (((UnityEngine.Object)parent).name + "/") + path;
        return path;
    }
    
    public virtual void UpdateImageData() {
        // Refetches by the current data's id so a replaced entry in the manager is picked up;
        // without the manager only a log line names the missing part, the old data is kept, and
        // the sprite refresh still runs.
        if ((manager != null && manager.imageDataManager != null)) {
            if (imageData != null) imageData = manager.GetImageData(imageData.id);
            else imageData = manager.GetImageData(id);
        }
        else {
            if (manager == null) {
                UnityEngine.Debug.Log((GetObjectPath(transform) + " - manager == null") + string.Empty);
            }
            else {
                if (manager.imageDataManager == null) UnityEngine.Debug.Log((GetObjectPath(transform) + " - manager.imageDataManager == null") + string.Empty);
            }
        }
        DoUpdateSprite();
    }
    
    public override void UpdateSprite() {
        base.UpdateSprite();
        DoUpdateSprite();
    }
    
    public virtual void DoUpdateSprite() {
        // An element with no data, no empty flag and no sprite stays hidden even while visible.
        if ((imageData != null || emptyImage == true || HasSprite() == true )) deafultImageEnabled = true;
        else deafultImageEnabled = false;
        UpdateImageEnabled();
    }
    
    public virtual void UpdateImageEnabled() {
        // Both flags are needed: visible without content, or content at visibility 0, both leave
        // the graphic disabled.
        imageEnabled = (deafultImageEnabled && visibilityImageEnabled);
        if (image != null) {
            if (imageData != null) {
                // Without imageData the sprite already on the Image is kept.
                spriteStruct = imageData.GetSpriteStruct(activeState, hoverState);
                if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(spriteStruct, null)) image.sprite = spriteStruct.sprite;
            }
            image.enabled = imageEnabled;
        }
        else {
            // The RawImage is used only when there is no Image, and its texture is changed only by
            // SetRawImage.
            if (rawImage != null) rawImage.enabled = imageEnabled;
        }
    }
    
    public virtual bool HasSprite() {
        // Image takes precedence; with neither component the result is false.
        return ((image != null) ? image.sprite != null : ((rawImage != null) ? rawImage.texture != null : false));
    }
    
    public virtual void SetRawImage(UnityEngine.Texture texture) {
        // The first call swaps an Image for a RawImage: the Image leaves the graphic list and is
        // destroyed at once before the RawImage is added and registered.
        if (rawImage == null) {
            if (image != null) {
                RemoveGraphic(image);
                UnityEngine.Object.DestroyImmediate(image);
            }
            rawImage = (UnityEngine.UI.RawImage)gameObject.AddComponent(typeof(UnityEngine.UI.RawImage));
            AddGraphic(rawImage);
        }
        if (rawImage != null) {
            rawImage.texture = texture;
            var rawImageColor = rawImage.color;
            rawImageColor.a = visibility;
            rawImage.color = rawImageColor;
        }
        DoUpdateSprite();
    }
    
    public override void SetManager() {
        base.SetManager();
    }
    
    public virtual bool GetHoverState() {
        return hoverState;
    }
    
    public virtual void SetHoverState(bool _hoverState) {
        // Refreshes only on change, so UpdateSprite(bool, bool) may refresh up to three times.
        if (hoverState != _hoverState) {
            hoverState = _hoverState;
            DoUpdateSprite();
        }
    }
    
    public virtual bool GetActiveState() {
        return activeState;
    }
    
    public virtual void SetActiveState(bool _activeState) {
        if (testMode) UnityEngine.Debug.Log((((((UnityEngine.Object)gameObject).name + " - SetActiveState") + " ") + _activeState));
        if (activeState != _activeState) {
            activeState = _activeState;
            DoUpdateSprite();
        }
    }
    
    public virtual GUIHierarchyImageData GetImageData() {
        return imageData;
    }
    
    public virtual void SetImageData(GUIHierarchyImageData _imageData) {
        // A null argument keeps the current data and id but still refreshes.
        if (_imageData != null) {
            if (testMode) UnityEngine.Debug.Log((((((UnityEngine.Object)gameObject).name + " - SetImageData") + " ") + _imageData.id));
            id = _imageData.id;
            imageData = _imageData;
        }
        else {
            if (testMode) UnityEngine.Debug.Log((((UnityEngine.Object)gameObject).name + " - SetImageData") + " NULL");
        }
        DoUpdateSprite();
    }
    
    public virtual bool IsEmptyImage() {
        return emptyImage;
    }
    
    /// <summary>
    /// Empty keeps the component enabled at zero alpha and detaches it through RemoveGraphic;
    /// clearing the flag reattaches it and restores alpha from visibility but leaves
    /// deafultImageEnabled as it was until the next DoUpdateSprite.
    /// </summary>
    public virtual void SetEmptyImage(bool _emptyImage) {
        emptyImage = _emptyImage;
        if (emptyImage == true) {
            if (image != null) {
                var imageColor = image.color;
                imageColor.a = 0;
                image.color = imageColor;
                image.enabled = true;
                RemoveGraphic(image);
            }
            else {
                if (rawImage != null) {
                    var rawImageColor = rawImage.color;
                    rawImageColor.a = 0;
                    rawImage.color = rawImageColor;
                    rawImage.enabled = true;
                    RemoveGraphic(rawImage);
                }
            }
            deafultImageEnabled = true;
        }
        else {
            if (image != null) {
                AddGraphic(image);
                var imageColor = image.color;
                imageColor.a = visibility;
                image.color = imageColor;
            }
            else {
                if (rawImage != null) {
                    AddGraphic(rawImage);
                    var rawImageColor = rawImage.color;
                    rawImageColor.a = visibility;
                    rawImage.color = rawImageColor;
                }
            }
        }
    }
    
    public override void SetupAutoLayout() {
        base.SetupAutoLayout();
    }
    
    public override void UpdateAutoLayout() {
        base.UpdateAutoLayout();
        // Layout changes are followed by a sprite refresh.
        DoUpdateSprite();
    }
    
    public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType) {
        base.ForceUpdateAutoLayout(changeType);
    }
    
    public override void UpdateLayoutOrientation() {
        base.UpdateLayoutOrientation();
    }
}
