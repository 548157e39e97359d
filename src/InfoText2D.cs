/*
 * Adds an info button beside a kText2D hint. A second GUITexture is built from the hint prefab and
 * copies the hint's position and inset every LateUpdate. It is shown only while the text has an
 * info target and is visible, links are visible, it is active and it is not faded. A click, from
 * the texture or a hierarchy button, only sets a flag. LateUpdate then waits for mouse release
 * plus a quarter second before ClickInfo opens the target's window at this text's XML child index
 * and hides the listed windows.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using Runtime = Boo.Lang.Runtime.RuntimeServices;

[Serializable]
public class InfoText2D : kText2D
{
    public Texture2D infoTexture;

    public GameObject infoTarget;

    public GameObject[] disableTargets;

    protected GUITexture guiInfoComponent;

    /// <summary>
    /// Set once in Start from whether infoTarget was assigned, and not refreshed later; it gates
    /// the info texture's visibility.
    /// </summary>
    protected bool hasInfo;

    /// <summary>
    /// Lazily filled by ClickInfo with the kCustomWindow of each disableTargets entry, in the same
    /// order.
    /// </summary>
    protected kCustomWindow[] disableTargetWindows;

    protected kCustomWindow infoTargetWindow;

    protected bool clickInfo;

    /// <summary>
    /// Zero means not armed; otherwise it is the Time.time after which ClickInfo fires.
    /// </summary>
    protected float clickInfoTimer;

    protected bool secondaryFunctionAdded;

    /// <summary>
    /// Empty arrays rather than null keep the Length checks in ClickInfo valid when nothing is
    /// assigned.
    /// </summary>
    public InfoText2D()
    {
        this.disableTargets = new GameObject[0];
        this.disableTargetWindows = new kCustomWindow[0];
    }

    public override void Start()
    {
        base.Start();
        this.hasInfo = this.infoTarget != null;
        this.CreateGUIInfoComponent();
    }

    public virtual void ClickInfo()
    {
        if (this.infoTarget != null)
        {
            // Receivers of SetContentIndex get xmlChildIndex and a null second argument; having no
            // receiver is not an error.
            this.infoTarget.SendMessage("SetContentIndex", new object[2]
            {
                this.xmlChildIndex,
                null
            }, SendMessageOptions.DontRequireReceiver);
            if (this.infoTargetWindow == null)
                this.infoTargetWindow = (kCustomWindow) this.infoTarget.GetComponent(typeof (kCustomWindow));
            if (this.infoTargetWindow != null)
                this.infoTargetWindow.Show();
        }
        
        int index;

        // The list is built only while the cache is empty, so once filled it is reused; with no
        // disableTargets it stays empty and the hide loop does nothing.
        if (this.disableTargetWindows.Length == 0)
        {
            index = 0;
            
            for (; index < this.disableTargets.Length; ++index)
                this.disableTargetWindows = (kCustomWindow[]) Runtime.AddArrays(typeof (kCustomWindow), (Array) this.disableTargetWindows, (Array) new kCustomWindow[1]
                {
                    (kCustomWindow) this.disableTargets[index].GetComponent(typeof (kCustomWindow))
                });
        }

        index = 0;

        for (; index < this.disableTargetWindows.Length; ++index)
          this.disableTargetWindows[index].Hide();
    }

    public virtual void GUIElementClick(GUIElement guiElement)
    {
        // Only clicks on this text's own info texture count; other elements routed here are
        // ignored.
        if (guiElement.transform == this.guiInfoComponent.transform)
          this.clickInfo = true;
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        
        if (this.guiInfoComponent != null)
        {
            this.guiInfoComponent.transform.localPosition = this.guiHintComponent.transform.localPosition;
            this.guiInfoComponent.pixelInset = this.guiHintComponent.pixelInset;
            GUITexture guiInfoComponent = this.guiInfoComponent;
            bool flag = this.hasInfo;
            
            if (flag)
              flag = this.visible && k.links.GetVisible() && this.guiInfoComponent.gameObject.activeInHierarchy && !this.isFaded;
            
            ((Behaviour) guiInfoComponent).enabled = flag;
        }
        
        if (this.clickInfo)
        {
            // The timer arms only once the left button is up and only if it is not already armed.
            // For example, a release at Time.time 10.0 arms it to 10.25, and ClickInfo runs on the
            // first LateUpdate after 10.25, which then resets both the flag and the timer.
            if (!Input.GetMouseButton(0) && (double) this.clickInfoTimer == 0.0)
                this.clickInfoTimer = Time.time + 0.25f;
            
            if ((double) this.clickInfoTimer > 0.0 && (double) this.clickInfoTimer < (double) Time.time)
            {
                this.ClickInfo();
                this.clickInfo = false;
                this.clickInfoTimer = 0.0f;
            }
        }
        
        // Registers the info texture once as a right-aligned secondary function of the hierarchy
        // text, and only after that text reports it is initialized; until then this check repeats
        // every frame.
        if (this.secondaryFunctionAdded || !((UnityEngine.Object)this.guiHierarchyText2D != (UnityEngine.Object)null) || !((GUIHierarchyElement)this.guiHierarchyText2D).IsInitialized())
            return;
        
        this.guiHierarchyText2D.AddSecondaryFunction(this.infoTexture, this.infoTexture, HorizontalAlign.Right, this.gameObject);
        this.secondaryFunctionAdded = true;
    }

    public override void UpdateTextures()
    {
        base.UpdateTextures();
        
        // Both the texture and the created component are needed; if either is missing, the info
        // texture is left unchanged.
        if (!((UnityEngine.Object)this.infoTexture != (UnityEngine.Object)null) || !((UnityEngine.Object)this.guiInfoComponent != (UnityEngine.Object)null))
            return;
      
        this.guiInfoComponent.texture = (Texture) this.infoTexture;
        this.SetPixelInset(this.guiInfoComponent, this.infoTexture);
    }

    protected virtual void CreateGUIInfoComponent()
    {
        // The info object is an instance of the hint prefab, named after the owner (owner Title
        // gives Info (Title)), on the owner's layer and disabled until the visibility checks
        // enable it.
        GameObject gameObject = (GameObject) Object.Instantiate((Object) (GameObject) Resources.Load(kConstants.TEXT2D_PREFAB_HINT, typeof (GameObject)));
        
        if (!((Object)gameObject != (Object)null))
            return;
        
        gameObject.name = "Info" + " (" + this.gameObject.name + ")";
        gameObject.layer = this.gameObject.layer;
        kService.temporary.Attach(gameObject, (string) this.gameObject.name);
        this.guiInfoComponent = (GUITexture) gameObject.GetComponent(typeof (GUITexture));
        this.guiInfoComponent.enabled = false;
    }

    protected override void UpdateGUIEnabledState()
    {
        base.UpdateGUIEnabledState();
        
        if (!((UnityEngine.Object)this.guiInfoComponent != (UnityEngine.Object)null))
            return;
       
        // Uses the same conditions as LateUpdate, each checked only if the previous one held:
        // visible, hasInfo, links visible, active in hierarchy and not faded.
        GUITexture guiInfoComponent = this.guiInfoComponent;
        bool flag = this.visible;
        
        if (flag)
          flag = this.hasInfo;
        
        if (flag)
          flag = k.links.GetVisible();
        
        if (flag)
          flag = this.guiInfoComponent.gameObject.activeInHierarchy;
        
        if (flag)
          flag = !this.isFaded;
        
        ((Behaviour) guiInfoComponent).enabled = flag;
    }

    protected override void SetActiveComponents(bool _active)
    {
        base.SetActiveComponents(_active);
        
        // Keeps the info object's active state, and below its layer, in step with the owner's
        // other components.
        if ((UnityEngine.Object)this.guiInfoComponent != (UnityEngine.Object)null)
          this.guiInfoComponent.gameObject.SetActive(_active);
    }

    protected override void SetComponentsLayer(int _layer)
    {
        base.SetComponentsLayer(_layer);
        
        if ((UnityEngine.Object)this.guiInfoComponent != (UnityEngine.Object)null)
          ((Component) this.guiInfoComponent).gameObject.layer = _layer;
    }

    public virtual void OnButtonClick(object[] @params)
    {
        Debug.Log((object)(this.gameObject.name + " - OnButtonClick" + string.Empty));
        // The casts expect params[0] to be a PointerEventData and params[1] a GUIHierarchyButton;
        // the click then takes the same deferred clickInfo path as GUIElementClick.
        PointerEventData pointerEventData = (PointerEventData) @params[0];
        GUIHierarchyButton guiHierarchyButton = (GUIHierarchyButton) @params[1];

        this.clickInfo = true;
    }
}
