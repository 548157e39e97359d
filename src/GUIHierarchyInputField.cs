/*
 * Builds an input field out of hierarchy elements: the element itself lays out a horizontal row
 * holding an inner field element and a clear-button wrapper. The inner element hosts Unity's
 * InputField, whose text and placeholder come from two labels placed in a nested wrapper, and
 * whose target graphic is this element's image. Initialize registers the wrapper and both labels,
 * and a click from the clear button empties the field's text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[Serializable]
public class GUIHierarchyInputField : GUIHierarchyImage{
	public GUIHierarchyElement inputFieldElement;
	public InputField inputField;
	public GUIHierarchyElement inputFieldWrapper;
	public GUIHierarchyLabel inputLabel;
	public GUIHierarchyLabel placeholderLabel;
	public GUIHierarchyElement clearButtonWrapper;
	public GUIHierarchyButton clearButton;
	override public void Awake(){
		base.Awake();
	}
	override public void Start(){
		base.Start();
	}
	override public void Update(){
		base.Update();
	}
	/// <summary>
	/// Ready only while not yet initialized and once a manager with an image data manager exists;
	/// ReadyToInitialize also requires InitializationAllowed to pass first.
	/// </summary>
	override public bool InitializationRequirementsMet(){
		bool returnValue = !initialized;
		if (returnValue)
			returnValue = manager != null;
		if (returnValue)
			returnValue = manager.imageDataManager != null;
		return returnValue;
	}
	override public bool ReadyToInitialize(){
		bool returnValue = InitializationAllowed();
		if (returnValue)
			returnValue = InitializationRequirementsMet();
		return returnValue;
	}
	override public void Initialize(){
		base.Initialize();
		// Image data is fetched by id only when none is set yet and the id is non-empty.
		if (imageData == null && id != string.Empty && manager != null && manager.imageDataManager != null)
			imageData = manager.GetImageData(id);
		AddHierarchyElement(inputFieldWrapper);
		AddHierarchyElement(inputLabel);
		AddHierarchyElement(placeholderLabel);
	}
	override public void InitializeHierarchy(){
		base.InitializeHierarchy();
		CreateRectTransformData(TextAnchor.MiddleCenter, new Vector2(System.Convert.ToSingle(0), System.Convert.ToSingle(0)));
		layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		layoutGroupSettings.padding = new RectOffset(System.Convert.ToInt32(0), System.Convert.ToInt32(0), System.Convert.ToInt32(0), System.Convert.ToInt32(0));
		layoutGroupSettings.paddingMirror = true;
		layoutGroupSettings.childForceExpandWidth = false;
		layoutGroupSettings.childForceExpandHeight = true;
		SetHorizontalLayoutGroup(layoutGroupSettings);
		layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		layoutElementSettings.preferredHeight = System.Convert.ToSingle(30);
		SetLayoutElement(layoutElementSettings);
		// Each child is created only if not already assigned, but its layout settings are rebuilt
		// on every call. This inner element must exist before the wrapper, which is parented to
		// it, and before the InputField component is added to its game object.
		if (inputFieldElement == null)
			inputFieldElement = manager.CreateGUIHierarchyElement("inputFieldElement", this.transform);
		inputFieldElement.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		// RectOffset takes left, right, top and bottom, so this pads 5 on three sides and -5 at
		// the bottom.
		inputFieldElement.layoutGroupSettings.padding = new RectOffset(System.Convert.ToInt32(5), System.Convert.ToInt32(5), System.Convert.ToInt32(5), System.Convert.ToInt32(-5));
		inputFieldElement.layoutGroupSettings.paddingMirror = true;
		inputFieldElement.layoutGroupSettings.childForceExpandWidth = true;
		inputFieldElement.layoutGroupSettings.childForceExpandHeight = true;
		inputFieldElement.SetHorizontalLayoutGroup(inputFieldElement.layoutGroupSettings);
		inputFieldElement.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		inputFieldElement.layoutElementSettings.minHeight = System.Convert.ToSingle(30);
		inputFieldElement.layoutElementSettings.preferredHeight = System.Convert.ToSingle(30);
		inputFieldElement.SetLayoutElement(inputFieldElement.layoutElementSettings);
		if (inputFieldWrapper == null)
			inputFieldWrapper = manager.CreateGUIHierarchyElement("inputFieldWrapper", inputFieldElement.transform);
		// The placeholder is created before the input label, so as the earlier sibling it draws
		// underneath the typed text.
		if (!placeholderLabel)
			placeholderLabel = manager.CreateGUIHierarchyLabel("placeholderLabel", inputFieldWrapper.transform, "InputField");
		placeholderLabel.CreateRectTransformData(TextAnchor.MiddleCenter, new Vector2(System.Convert.ToSingle(0), System.Convert.ToSingle(0)));
		if (!inputLabel)
			inputLabel = manager.CreateGUIHierarchyLabel("inputLabel", inputFieldWrapper.transform, "InputField");
		inputLabel.CreateRectTransformData(TextAnchor.MiddleCenter, new Vector2(System.Convert.ToSingle(0), System.Convert.ToSingle(0)));
		// Both labels must exist already, since their Text components become the field's text
		// component and placeholder; an InputField that is already set keeps its existing wiring.
		if (!inputField){
			inputField = (InputField)inputFieldElement.gameObject.AddComponent(typeof(InputField));
			inputField.targetGraphic = image;
			inputField.textComponent = inputLabel.text;
			inputField.placeholder = placeholderLabel.text;
		}
		if (!clearButtonWrapper)
			clearButtonWrapper = manager.CreateGUIHierarchyElement("clearButtonWrapper", rectTransform);
		clearButtonWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
		clearButtonWrapper.layoutGroupSettings.padding = new RectOffset(System.Convert.ToInt32(0), System.Convert.ToInt32(10), System.Convert.ToInt32(0), System.Convert.ToInt32(0));
		clearButtonWrapper.layoutGroupSettings.paddingMirror = true;
		clearButtonWrapper.SetHorizontalLayoutGroup(clearButtonWrapper.layoutGroupSettings);
		clearButtonWrapper.contentSizeFitter = (ContentSizeFitter)clearButtonWrapper.gameObject.AddComponent(typeof(ContentSizeFitter));
		clearButtonWrapper.contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		clearButtonWrapper.contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		if (!clearButton)
			clearButton = manager.CreateGUIHierarchyButton("clearButton", clearButtonWrapper.transform, "GUI Window Close Button");
		else
			clearButton.SetParent((RectTransform)clearButtonWrapper.transform);
		clearButton.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
		clearButton.layoutElementSettings.minWidth = System.Convert.ToSingle(16);
		clearButton.layoutElementSettings.minHeight = System.Convert.ToSingle(16);
		clearButton.layoutElementSettings.preferredWidth = System.Convert.ToSingle(16);
		clearButton.layoutElementSettings.preferredHeight = System.Convert.ToSingle(16);
		clearButton.SetLayoutElement(clearButton.layoutElementSettings);
		// Registers this game object as the button's click callback target.
		clearButton.SetClickCallbackObject(this.gameObject);
	}
	override public void SetManager(){
		base.SetManager();
	}
	override public void SetupAutoLayout(){
		base.SetupAutoLayout();
	}
	override public void UpdateAutoLayout(){
		base.UpdateAutoLayout();
	}
	override public void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType){
		base.ForceUpdateAutoLayout(changeType);
	}
	override public void UpdateLayoutOrientation(){
		base.UpdateLayoutOrientation();
	}
	/// <summary>
	/// Expects the pointer event at index 0 and the clicked button at index 1; any button other
	/// than clearButton is ignored.
	/// </summary>
	virtual public void OnButtonClick(object[] @params){
		PointerEventData pointerEventData = (PointerEventData)@params[System.Convert.ToInt32(0)];
		GUIHierarchyButton button = (GUIHierarchyButton)@params[System.Convert.ToInt32(1)];
		if (button == clearButton)
			inputField.text = string.Empty;
	}
}
