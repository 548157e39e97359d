/// <summary>
/// Binds a GUI slider to the slider settings of one popup menu item. The item's sliderMin and
/// sliderMax map between the slider's 0..1 position and the setting's value. UpdateSettings
/// converts the current position into a value, stores it on the item's struct and raises a change
/// event carrying that value. UpdateNormalizedValue does the reverse for placing the slider from
/// the stored setting.
/// </summary>
[System.Serializable]
public class GUIHierarchyPopupMenuItemSlider : GUIHierarchySlider {
	public GUIHierarchyPopupMenuItem popupMenuItem;

	public virtual void SetItem (GUIHierarchyPopupMenuItem _item) {
		popupMenuItem = _item;
	}

	public override void Awake () {
		base.Awake();
		// Right-to-left handling is enabled for this slider after the base Awake.
		useRTLDirection = true;
	}

	public override void Start () {
		base.Start();
	}

	public override void Update () {
		base.Update();
	}

	public override void UpdateSlider (float normalizedValue) {
		var settingStruct = popupMenuItem.popupMenuTextItemData.popupMenuItemStruct;

		SetSliderValue(normalizedValue);
		// The position is set from the normalized input, but sliderValue is taken from the stored
		// setting.
		sliderValue = settingStruct.sliderValue;
	}

	public override void UpdateSettings (float _transformedValue) {
		UpdateTransformedValue();
		var settingStruct = popupMenuItem.popupMenuTextItemData.popupMenuItemStruct;
		// The incoming parameter is not used; the value comes from the slider's current position
		// via UpdateTransformedValue.
		settingStruct.sliderValue = transformedValue;
		sliderValue = transformedValue;
		kService.events.DoPopupMenuItemChange(popupMenuItem.popupMenuTextItemData.popupMenuItemStruct, sliderValue);
	}

	public override void UpdateTransformedValue () {
		if (slider && popupMenuItem) {
			var settingStruct = popupMenuItem.popupMenuTextItemData.popupMenuItemStruct;
			// Linear map from position to value; for example, min 10, max 110 and position 0.3
			// give 40.
			transformedValue = settingStruct.sliderMin + (settingStruct.sliderMax - settingStruct.sliderMin) * GetSliderValue();
		}
	}

	public override void UpdateNormalizedValue () {
		if (slider && popupMenuItem) {
			var settingStruct = popupMenuItem.popupMenuTextItemData.popupMenuItemStruct;
			// Inverse of the map above: min 10, max 110 and a setting of 40 give 0.3; sliderMin
			// and sliderMax must differ for the division to give a finite value.
			normalizedValue = (GetSettingsValue() - settingStruct.sliderMin)/(settingStruct.sliderMax - settingStruct.sliderMin);
		}
	}

	public override float GetSettingsValue () {
		var settingStruct = popupMenuItem.popupMenuTextItemData.popupMenuItemStruct;
		return(settingStruct.sliderValue);
	}

	public override bool InitializationRequirementsMet () {
		// No dependency beyond not yet being initialized.
		return !initialized;
	}

	public override bool ReadyToInitialize () {
		var ready = InitializationAllowed();
		if (ready) ready = InitializationRequirementsMet();
		return ready;
	}

	public override void Initialize () {
		base.Initialize();
	}

	public override void InitializeHierarchy () {
		base.InitializeHierarchy();
	}

	public override void UpdateSprite () {
		base.UpdateSprite();
	}

	public override void SetManager () {
		base.SetManager();
	}

	public override void SetupAutoLayout () {
		base.SetupAutoLayout();
	}

	public override void UpdateAutoLayout () {
		base.UpdateAutoLayout();
	}

	public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType) {
		base.ForceUpdateAutoLayout(changeType);
	}

	public override void UpdateLayoutOrientation () {
		base.UpdateLayoutOrientation();
	}

	public override void OnMove () {
		UnityEngine.Debug.Log("OnMove");
	}
}
