/*
 * Drives a Unity UI Slider and keeps it in step with a settings value supplied by subclasses
 * through GetSettingsValue, UpdateTransformedValue and UpdateNormalizedValue, which are no-ops
 * here. InitializeHierarchy finds or adds the Slider, builds or reuses the background, fill and
 * handle children, lays them out and sets sliderInitialized. Only after that does Update reconcile
 * sliderValue, transformedValue and the settings value each frame, pushing in one direction or the
 * other. Left-to-right and right-to-left layouts are handled by mirroring the stored slider value
 * whenever the manager's isRTL flag changes. Listeners registered through
 * SetSliderChangeCallbackObject are sent OnSliderChange messages.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;
using Debug = UnityEngine.Debug;

[System.Serializable]
public class GUIHierarchySlider : GUIHierarchyGraphic
{
	
	/// <summary>
	/// When true and the manager is right-to-left, the value shown is mirrored as 1 minus the
	/// logical value.
	/// </summary>
	public bool useRTLDirection;
	
	public GUIHierarchyImage fill;
	public GUIHierarchyElement fillArea;
	
	public GUIHierarchyImage background;
	public GUIHierarchyElement sliderPadding;
	
	public GUIHierarchyImage handle;
	public GUIHierarchyElement handleSlideArea;
	public GUIHierarchyElement handleSlideAreaWrapper;
	
	public Slider slider;
	public Vector2 size = new Vector2(85, 16);
	public float handleWidth = 10;
	
	public float sliderValue = 0.5f;
	public float transformedValue;
	public float normalizedValue;
	
	public string sliderId = "GUI Tool Bar Slider";
	
	public string sliderThumbId = "GUI Tool Bar Slider Thumb";
	
	public bool updateSliderValues = true;
	
	/// <summary>
	/// The isRTL state last seen by GetSliderValue, used to detect a direction switch.
	/// </summary>
	protected bool wasRTL;
	
	/// <summary>
	/// Receivers of OnSliderChange; the array grows by one per registration and keeps duplicates.
	/// </summary>
	protected UnityEngine.GameObject[] sliderChangeCallbackObjects = new UnityEngine.GameObject[0];
	
	/// <summary>
	/// Set at the end of InitializeHierarchy; Update does not reconcile values before that.
	/// </summary>
	protected bool sliderInitialized;
	
	protected LayoutElement handleSlideAreaLayoutElement;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();
		
		// The subclass hooks refresh transformedValue and normalizedValue first, so the
		// comparisons below use this frame's numbers.
		if(updateSliderValues)
		{
			UpdateTransformedValue();
			UpdateNormalizedValue();
			
			if(sliderInitialized)
			{
				// If sliderValue matches the slider but not the settings, the settings changed
				// elsewhere and the slider is moved to match.
				if(sliderValue == transformedValue && sliderValue != GetSettingsValue())
				{
					UpdateSlider(normalizedValue);
				}
				else
				if(sliderValue != transformedValue && sliderValue == GetSettingsValue())
				{
					UpdateSettings(transformedValue);				
				}
				else
				if(sliderValue == transformedValue && sliderValue == GetSettingsValue())
				{
					return;
				}
				else
				if(sliderValue != transformedValue && sliderValue != GetSettingsValue())
				{	
					// When none of the three agree, the slider is reapplied from its own current
					// normalized value rather than the cached one.
					UpdateSlider(slider.normalizedValue);
				}
			}
		}
	}
	
	public virtual void UpdateSlider()
	{
		UpdateNormalizedValue();
		UpdateSlider(normalizedValue);
	}
	
	/// <summary>
	/// Hook for subclasses to move the slider; the base does nothing.
	/// </summary>
	public virtual void UpdateSlider(float normalizedValue)
	{
	}
	
	/// <summary>
	/// Logs the three values and notifies listeners; subclasses that override it are expected to
	/// store transformedValue.
	/// </summary>
	public virtual void UpdateSettings(float transformedValue)
	{
		Debug.Log(gameObject.name + " - UpdateSettings" + " sliderValue - " + sliderValue + " transformedValue - " + transformedValue + " GetSettingsValue() - " + GetSettingsValue());
		
		OnSliderChange();	
	}
	
	public virtual void OnSliderChange()
	{
		if(sliderChangeCallbackObjects.Length > 0)
		{
			for(int a = 0; a < sliderChangeCallbackObjects.Length; a++)
			{
				// Each receiver gets a two-element array holding this slider and null; receivers
				// without the method are skipped silently.
				sliderChangeCallbackObjects[a].SendMessage("OnSliderChange", new GUIHierarchySlider[]{this, null}, SendMessageOptions.DontRequireReceiver);				
			}
		}
	}
	
	public virtual void SetSliderChangeCallbackObject(UnityEngine.GameObject _sliderChangeCallbackObject)
	{
		// Copies the old array into a new one with the object appended, so each call costs a full
		// copy.
		sliderChangeCallbackObjects = (UnityEngine.GameObject[]) RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), sliderChangeCallbackObjects, new UnityEngine.GameObject[]{_sliderChangeCallbackObject});
	}
	
	public virtual void UpdateTransformedValue()
	{
		return;
	}
	
	public virtual void UpdateNormalizedValue()
	{
		return;
	}
	
	public virtual float GetSettingsValue()
	{
		return 0;
	}
	
	/// <summary>
	/// True only while this element has not been initialized yet.
	/// </summary>
	public override bool InitializationRequirementsMet()
	{	
		bool result = false;
		
		result = !initialized;
		
		return result;
	}
	
	/// <summary>
	/// Checks permission first and the requirements only if permission is given.
	/// </summary>
	public override bool ReadyToInitialize()
	{
		bool result = false;
		
		result = InitializationAllowed();
		if(result)
		{
			result = InitializationRequirementsMet();
		}	
		
		return result;
	}
	
	public override void Initialize()
	{
		base.Initialize();
		
		// Registers every part with the base so it is managed with this element; members still
		// null at this point are passed as they are.
		AddHierarchyElement(sliderPadding);
		AddHierarchyElement(background);
		AddHierarchyElement(fillArea);
		AddHierarchyElement(fill);
		AddHierarchyElement(handleSlideAreaWrapper);
		AddHierarchyElement(handleSlideArea);
		AddHierarchyElement(handle);
		
		AddHierarchyGraphic(background);
		AddHierarchyGraphic(fill);
		AddHierarchyGraphic(handle);
		
		// Snapshot the direction so GetSliderValue can detect a later switch.
		wasRTL = manager.isRTL;
		
		UpdateSlider();
	}
	
	/// <summary>
	/// Writes the visual slider value, mirroring in right-to-left mode; for example 0.3 is stored
	/// as 0.7.
	/// </summary>
	public virtual void SetSliderValue(float _sliderValue)
	{
		if(useRTLDirection && manager.isRTL)
		{
			slider.value = 1 - _sliderValue;
		}
		else
		{
			slider.value = _sliderValue;	
		}
	}
	
	/// <summary>
	/// On a direction switch the stored value is flipped once, so the handle jumps to the mirrored
	/// spot while the logical value stays the same. For example, a stored 0.3 becomes 0.7 after
	/// switching to RTL, and 1 minus 0.7 returns 0.3 again.
	/// </summary>
	public virtual float GetSliderValue()
	{
		if(manager.isRTL != wasRTL)
		{
			if(useRTLDirection)
			{
				slider.value = 1 - slider.value;
			}
			wasRTL = manager.isRTL;
		}
		
		return (!useRTLDirection || !manager.isRTL) ? slider.value : 1 - slider.value;
	}
		
	public override void InitializeHierarchy()
	{
		base.InitializeHierarchy();
		
		// Prefer an existing Slider on this object and add one only when none is found.
		if(!slider)
		{
			slider = (Slider) this.gameObject.GetComponent(typeof(Slider));
			if(!slider)
			{
				slider = (Slider) this.gameObject.AddComponent(typeof(Slider));
			}
		}
		
		// Apply the serialized starting value, with RTL mirroring, before the visuals exist.
		SetSliderValue(sliderValue);
		
		if(!background)
		{
			background = manager.CreateGUIHierarchyImage("background", this.transform, sliderId);
		}
		background.CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
		
		if(!fillArea)
		{
			fillArea = manager.CreateGUIHierarchyElement("fillArea", this.transform);
		}
		// fillArea stretches over the slider inset by 5 units on each side, so its width is the
		// parent width minus 10.
		fillArea.rectTransform.anchoredPosition = new Vector2(0,0);
		fillArea.rectTransform.anchoredPosition3D = new Vector3(0,0,0);
		fillArea.rectTransform.anchorMin = new Vector2(0,0);
		fillArea.rectTransform.anchorMax = new Vector2(1,1);
		fillArea.rectTransform.offsetMin = new Vector2(5,0);
		fillArea.rectTransform.offsetMax = new Vector2(-5,0);
		fillArea.rectTransform.pivot = new Vector2(0.5f,0.5f);
		fillArea.rectTransform.sizeDelta = new Vector2(-10,0);
		fillArea.rectTransform.localEulerAngles = Vector3.zero;
		fillArea.rectTransform.localScale = Vector3.one;
		
		if(!fill)
		{
			fill = manager.CreateGUIHierarchyImage("fill", fillArea.transform, sliderId);
		}
		fill.rectTransform.anchoredPosition = new Vector2(0,0);
		fill.rectTransform.anchoredPosition3D = new Vector3(0,0,0);
		fill.rectTransform.anchorMin = new Vector2(0,0);
		fill.rectTransform.anchorMax = new Vector2(1,1);
		// fill reaches 5 units past each edge of fillArea, cancelling its inset, so at full value
		// it spans the whole slider width.
		fill.rectTransform.offsetMin = new Vector2(-5,0);
		fill.rectTransform.offsetMax = new Vector2(5,0);
		fill.rectTransform.pivot = new Vector2(0.5f,0.5f);
		fill.rectTransform.sizeDelta = new Vector2(10,0);
		fill.rectTransform.localEulerAngles = Vector3.zero;
		fill.rectTransform.localScale = Vector3.one;
		
		if(!handleSlideAreaWrapper)
		{
			handleSlideAreaWrapper = manager.CreateGUIHierarchyElement("handleSlideAreaWrapper", this.transform);
		}
		// The wrapper stretches over the whole slider and is the horizontal layout parent for the
		// handle's track.
		handleSlideAreaWrapper.rectTransform.anchoredPosition = new Vector2(0,0);
		handleSlideAreaWrapper.rectTransform.anchoredPosition3D = new Vector3(0,0,0);
		handleSlideAreaWrapper.rectTransform.anchorMin = new Vector2(0,0);
		handleSlideAreaWrapper.rectTransform.anchorMax = new Vector2(1,1);
		handleSlideAreaWrapper.rectTransform.pivot = new Vector2(0.5f,0.5f);
		handleSlideAreaWrapper.rectTransform.sizeDelta = new Vector2(0,0);
		handleSlideAreaWrapper.rectTransform.localEulerAngles = Vector3.zero;
		handleSlideAreaWrapper.rectTransform.localScale = Vector3.one;
		
		if(!handleSlideArea)
		{
			handleSlideArea = manager.CreateGUIHierarchyElement("handleSlideArea", handleSlideAreaWrapper.transform);
		}
		// The track flexes to fill the wrapper in both directions.
		handleSlideArea.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		handleSlideArea.layoutElementSettings.flexibleWidth = 1;
		handleSlideArea.layoutElementSettings.flexibleHeight = 1;
		handleSlideArea.SetLayoutElement(handleSlideArea.layoutElementSettings);
		
		if(!handle)
		{
			handle = manager.CreateGUIHierarchyImage("handle", handleSlideArea.transform, sliderThumbId);
		}
		// The handle is anchored middle-left and sized from its sprite width, and it keeps at
		// least the sprite's size through its layout element and the MinSize fitter.
		handle.SetDynamicRectTransform(true);
		handle.rectTransformData = new GUIHierarchyElementRectTransformData(TextAnchor.MiddleLeft, TextAnchor.MiddleCenter, new Vector2(handle.imageData.GetWidth(), 0));
		handle.SetRectTransform();
		handle.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		handle.layoutElementSettings.minWidth = handle.imageData.GetWidth();
		handle.layoutElementSettings.minHeight = handle.imageData.GetHeight();
		handle.SetLayoutElement(handle.layoutElementSettings);
		handle.contentSizeFitter = (ContentSizeFitter) handle.gameObject.AddComponent(typeof(ContentSizeFitter));
		handle.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
		handle.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
		
		// Hand the built rects to the Slider so it positions the fill and the handle from its
		// value.
		slider.fillRect = fill.rectTransform;
		slider.handleRect = handle.rectTransform;
		
		handleSlideAreaWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		handleSlideAreaWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
		handleSlideAreaWrapper.layoutGroupSettings.childAlignmentMirror = true;
		// Half the handle width is padded on each side, so the handle centre stays inside the bar;
		// a handle 10 wide gives 5 on each side.
		handleSlideAreaWrapper.layoutGroupSettings.padding = new RectOffset((int) (handle.layoutElementSettings.minWidth * 0.5f), (int) (handle.layoutElementSettings.minWidth * 0.5f), 0, 0);
		handleSlideAreaWrapper.layoutGroupSettings.paddingMirror = true;
		handleSlideAreaWrapper.layoutGroupSettings.childForceExpandWidth = true;
		handleSlideAreaWrapper.layoutGroupSettings.childForceExpandHeight = true;
		handleSlideAreaWrapper.SetHorizontalLayoutGroup(handleSlideAreaWrapper.layoutGroupSettings);
		
		layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		// A positive size.x fixes the preferred width, and zero or less makes the width flexible.
		if(size.x > 0)
		{
			layoutElementSettings.preferredWidth = size.x;
		}
		else
		{
			layoutElementSettings.flexibleWidth = 1;
		}
		
		// A positive size.y only selects a fixed height; the height itself comes from the slider
		// sprite's image data, not from size.y.
		if(size.y > 0)
		{
			layoutElementSettings.preferredHeight = manager.GetImageData("GUI Tool Bar Slider").GetHeight();
		}
		else
		{
			layoutElementSettings.flexibleHeight = 1;
		}		
		SetLayoutElement(layoutElementSettings);
		
		// Enables the per-frame reconciliation in Update.
		sliderInitialized = true;
	}
	
	/// <summary>
	/// Created lazily: a new element is placed in this slider's current parent and the slider is
	/// reparented into it. This element's own layoutGroupSettings field is replaced to give 4 units
	/// of padding left and right.
	/// </summary>
	public virtual GUIHierarchyElement GetSliderPaddingElement()
	{
		if(!sliderPadding)
		{
			sliderPadding = manager.CreateGUIHierarchyElement("sliderPadding", this.transform.parent);
			SetParent((RectTransform) sliderPadding.transform);
			
			layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
			layoutGroupSettings.padding = new RectOffset(4, 4, 0, 0);
			layoutGroupSettings.paddingMirror = true;
			layoutGroupSettings.childForceExpandWidth = true;
			sliderPadding.SetHorizontalLayoutGroup(layoutGroupSettings);
		}
		return sliderPadding;
	}
	
	public override void UpdateSprite()
	{
		base.UpdateSprite();
	}
	
	public override void SetManager()
	{
		base.SetManager();
	}
	
	public override void SetupAutoLayout()
	{
		base.SetupAutoLayout();
	}

	public override void UpdateAutoLayout()
	{
		base.UpdateAutoLayout();
		
		if(handleSlideAreaWrapper != null && handleSlideAreaWrapper.layoutGroupSettings != null)
		{
			// Recomputes the padding and minimum size from the handle's current image data, so a
			// sprite change after initialization is picked up.
			handleSlideAreaWrapper.layoutGroupSettings.padding = new RectOffset((int) (handle.imageData.GetWidth() * 0.5f), (int) (handle.imageData.GetWidth() * 0.5f), 0, 0);
			handleSlideAreaWrapper.SetHorizontalLayoutGroup(handleSlideAreaWrapper.layoutGroupSettings);
		}
		
		if(handle != null && handle.layoutElementSettings != null)
		{			
			handle.layoutElementSettings.minWidth = handle.imageData.GetWidth();
			handle.layoutElementSettings.minHeight = handle.imageData.GetHeight();
			handle.SetLayoutElement(handle.layoutElementSettings);
		}
		
		if(handleSlideArea != null)
		{
			if(handleSlideAreaLayoutElement == null)
			{
				// Cached after the first successful lookup.
				handleSlideAreaLayoutElement = (LayoutElement) handleSlideArea.GetComponent(typeof(LayoutElement));
			}
			
			if(handleSlideAreaLayoutElement != null)
			{
				// Disabling and re-enabling the LayoutElement makes Unity mark the layout dirty,
				// so the track is rebuilt with the new sizes.
				handleSlideAreaLayoutElement.enabled = false;
				handleSlideAreaLayoutElement.enabled = true;
			}
		}
	}
	
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
	{
		base.ForceUpdateAutoLayout(changeType);
	}
	
	public override void UpdateLayoutOrientation()
	{
		base.UpdateLayoutOrientation();
	}
	
	public virtual void OnMove()
    {
    	Debug.Log("OnMove");
    }
}
