/*
 * Displays a GUITextData through a Unity Text component and keeps a layout size record in step
 * with it. Each Update runs one-shot requests for layout or size recalculation, applies the text
 * whenever the label data reports Updated or RTLDone, and advances any running text transition.
 * UpdateText copies font settings from fontData and then calls UpdateLabelLayoutElement, which
 * handles right-to-left conversion, computes widths, and adds LayoutElement and ContentSizeFitter
 * components for wrapped text. A transition replaces the shown text character by character over
 * about one second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GUIHierarchyLabel : GUIHierarchyGraphic{
	public GUITextData label;
	public Text text;
	public GUIFontDatabaseItem fontData;
	public GUIHierarchyLabelLayoutElement labelLayoutElement;
	public bool updateLabelLayoutElement;
	public GUIHierarchyElement textUpdateCallbackElement;
	protected float fixWidth;
	protected float maxWidth;
	protected float pendingLabelLayoutElementMaxWidth;
	protected bool usingCustomFontData;
	public int transitionStringCount;
	public String[] transitionStrings;
	public String firstText;
	public String lastText;
	public String newText;
	[Range(0, 1)]
	public float transitionProgress;
	public bool transitionInProgress;
	public int transitionStringIndex;
	private bool needRTLUpdate;
	private bool allowLayoutUpdate;
	public GUIHierarchyLabel(){
		label = new GUITextData();
		labelLayoutElement = new GUIHierarchyLabelLayoutElement();
		transitionStringCount = System.Convert.ToInt32(10);
		transitionStrings = new String[System.Convert.ToInt32(0)];
	}
	override public void Awake(){
		base.Awake();
	}
	override public void Start(){
		base.Start();
	}
	override public void Update(){
		base.Update();
		// Both flags are cleared after one run, so setting either requests a single recalculation
		// on the next frame.
		if (updateLabelLayoutElement){
			UpdateLabelLayoutElement();
			updateLabelLayoutElement = System.Convert.ToBoolean(0);
		}
		if (labelLayoutElement.calculateSize){
			CalculateSize();
			labelLayoutElement.calculateSize = System.Convert.ToBoolean(0);
		}
		// UpdateText ends by resetting the label state, so each Updated or RTLDone state is acted
		// on once.
		if (label != null)
			if (label.state == GUITextDataState.Updated || label.state == GUITextDataState.RTLDone)
				UpdateText();
		UpdateTextTransition();
	}
	/// <summary>
	/// The pending value reaches labelLayoutElement.maxWidth only at the next
	/// UpdateLabelLayoutElement, while CalculateSize reads maxWidth at once.
	/// </summary>
	virtual public void SetMaxWidth(float _maxWidth){
		pendingLabelLayoutElementMaxWidth = _maxWidth;
		maxWidth = _maxWidth;
	}
	virtual public void SetFixWidth(float _fixWidth){
		fixWidth = _fixWidth;
	}
	/// <summary>
	/// Measures the text off-screen with a TextGenerator, limited to maxWidth horizontally and
	/// unbounded vertically; the font size is scaled by the skin size and rounded, so 14 × 1.5
	/// gives 21. The preferred width is capped at maxWidth, so with maxWidth 200 a 260-pixel line
	/// is recorded as 200, while the height is not capped.
	/// </summary>
	virtual public void CalculateSize(){
		var textGenerationSettings = default(TextGenerationSettings);
		textGenerationSettings.generationExtents = new Vector2(maxWidth, Mathf.Infinity);
		textGenerationSettings.pivot = new Vector2(System.Convert.ToSingle(0), System.Convert.ToSingle(0));
		textGenerationSettings.font = fontData.font;
		textGenerationSettings.fontSize = System.Convert.ToInt32(fontData.fontSize * manager.skinSize);
		textGenerationSettings.generateOutOfBounds = System.Convert.ToBoolean(1);
		textGenerationSettings.color = fontData.color;
		textGenerationSettings.fontStyle = fontData.fontStyle;
		textGenerationSettings.horizontalOverflow = fontData.horizontalOverflow;
		textGenerationSettings.verticalOverflow = fontData.verticalOverflow;
		textGenerationSettings.richText = fontData.supportRichText;
		textGenerationSettings.textAnchor = fontData.alignment;
		textGenerationSettings.lineSpacing = fontData.lineSpacing;
		if (labelLayoutElement.textGenerator == null)
			labelLayoutElement.textGenerator = new TextGenerator();
		labelLayoutElement.textGenerator.Populate(label.GetText(), textGenerationSettings);
		labelLayoutElement.preferredWidth = Mathf.Min(labelLayoutElement.textGenerator.GetPreferredWidth(label.GetText(), textGenerationSettings), maxWidth);
		labelLayoutElement.preferredHeight = labelLayoutElement.textGenerator.GetPreferredHeight(label.GetText(), textGenerationSettings);
	}
	override public bool InitializationRequirementsMet(){
		bool returnValue = !initialized;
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
	}
	override public void InitializeHierarchy(){
		base.InitializeHierarchy();
	}
	/// <summary>
	/// Unless custom font data is in use, the font entry is reloaded from the manager's font
	/// database by its id before the text is reapplied.
	/// </summary>
	virtual public void UpdateFontData(){
		if ((fontData != null) && (System.Convert.ToString(fontData.id) != null)){
			if (!usingCustomFontData)
				fontData = manager.guiFontDatabase.GetFontData(fontData.id);
			UpdateText();
		}
	}
	virtual public void UseCustomFontData(){
		usingCustomFontData = System.Convert.ToBoolean(1);
	}
	override public void UpdateSprite(){
		base.UpdateSprite();
	}
	override public void SetManager(){
		base.SetManager();
	}
	override public void SetupAutoLayout(){
		base.SetupAutoLayout();
	}
	override public void UpdateAutoLayout(){
		base.UpdateAutoLayout();
		UpdateText();
	}
	/// <summary>
	/// Chooses the shown string from progress × string count rounded to nearest: with 3 strings,
	/// progress 0 shows entry 0 and 0.5 to about 0.83 shows entry 2, while values that round to 3
	/// show nothing new. Progress grows by frame time, so a transition lasts about one second, then
	/// progress resets to 0 and the flag clears.
	/// </summary>
	virtual public void UpdateTextTransition(){
		if (transitionInProgress){
			transitionProgress = Mathf.Min(transitionProgress, System.Convert.ToSingle(1));
			transitionStringIndex = System.Convert.ToInt32(transitionProgress * (transitionStrings).Length);
			if (transitionStringIndex < (transitionStrings).Length)
				text.text = transitionStrings[transitionStringIndex];
			if (transitionProgress < System.Convert.ToSingle(1))
				transitionProgress += Time.deltaTime;
			else {
				transitionProgress = 0;
				transitionInProgress = System.Convert.ToBoolean(0);
			}
		}
	}
	/// <summary>
	/// Runs only when something is already shown and it differs from the label text. The shorter of
	/// old and new text is padded with spaces, then entry i takes the first i+1 characters of the
	/// new text and the rest of the old one, so "ab" to "xyz" gives "xb ", "xy ", "xyz".
	/// </summary>
	virtual public void CreateTransitionStrings(){
		int i = 0;
		if (text.text.Length > System.Convert.ToInt32(0) && text.text != label.text){
			if (testMode)
				UnityEngine.Debug.Log(((gameObject.name + System.Convert.ToString(" ")) + text.text + System.Convert.ToString(" -> ")) + label.text);
			transitionInProgress = System.Convert.ToBoolean(1);
			firstText = text.text;
			lastText = label.text;
			while ((firstText).Length < (lastText).Length)
				firstText = firstText + System.Convert.ToString(" ");
			while ((firstText).Length > (lastText).Length)
				lastText = lastText + System.Convert.ToString(" ");
			transitionStrings = new String[System.Convert.ToInt32(0)];
			if ((firstText).Length == (lastText).Length){
				i = System.Convert.ToInt32(0);
				while (i < (lastText).Length){
					newText = lastText.Substring(System.Convert.ToInt32(0), i + System.Convert.ToInt32(1));
					newText = newText + firstText.Substring(i + System.Convert.ToInt32(1), (firstText).Length - i - System.Convert.ToInt32(1));
					System.Array.Resize(ref transitionStrings, (transitionStrings).Length + System.Convert.ToInt32(1));
					transitionStrings[(transitionStrings).Length - System.Convert.ToInt32(1)] = newText;
					i++;
				}
			}
		}
	}
	/// <summary>
	/// Applies the label text and font settings only when text, manager, fontData and label are all
	/// set. Only the red, green and blue channels are copied, so the Text component keeps its own
	/// alpha; alignment is mirrored when the manager is in right-to-left mode.
	/// </summary>
	virtual public void UpdateText(){
		if (text != null && manager != null && fontData != null && label != null){
			text.text = label.text;
			if (fontData.font != null)
				text.font = fontData.font;
			text.fontSize = System.Convert.ToInt32(fontData.fontSize * manager.skinSize);
			Color textColor = text.color;
			textColor.r = fontData.color.r;
			textColor.g = fontData.color.g;
			textColor.b = fontData.color.b;
			text.color = textColor;
			text.fontStyle = fontData.fontStyle;
			text.horizontalOverflow = fontData.horizontalOverflow;
			text.verticalOverflow = fontData.verticalOverflow;
			text.supportRichText = fontData.supportRichText;
			if (manager.isRTL)
				text.alignment = MirrorTextAnchor(fontData.alignment);
			else
				text.alignment = fontData.alignment;
			text.lineSpacing = fontData.lineSpacing;
			text.resizeTextForBestFit = fontData.resizeTextForBestFit;
			UpdateLabelLayoutElement();
		}
		label.ResetState();
	}
	override public void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType){
		base.ForceUpdateAutoLayout(changeType);
	}
	override public void UpdateLayoutOrientation(){
		base.UpdateLayoutOrientation();
	}
	virtual public void UpdateLabelLayoutElement(){
		labelLayoutElement.maxWidth = pendingLabelLayoutElementMaxWidth;
		needRTLUpdate = System.Convert.ToBoolean(0);
		allowLayoutUpdate = System.Convert.ToBoolean(0);
		// In right-to-left mode layout waits for conversion: Updated non-empty text is converted
		// first, and RTLDone text is laid out directly, while other states and empty Updated text
		// skip the layout step.
		if (kService.data.IsRightToLeft()){
			if (label.state == GUITextDataState.Updated && label.GetRawText() != string.Empty)
				needRTLUpdate = System.Convert.ToBoolean(1);
			if (label.state == GUITextDataState.RTLDone)
				allowLayoutUpdate = System.Convert.ToBoolean(1);
		}
		else
			allowLayoutUpdate = System.Convert.ToBoolean(1);
		if (needRTLUpdate){
			// A positive max width converts with that width and the font's GUIStyle, zero converts
			// without a width, and a negative width only logs.
			if (labelLayoutElement.maxWidth > System.Convert.ToInt32(0)){
				k.converter.TextToRTL(label, labelLayoutElement.maxWidth, fontData.GetGUIStyle());
				text.text = label.GetText();
				allowLayoutUpdate = System.Convert.ToBoolean(1);
			}
			else
				if (labelLayoutElement.maxWidth == System.Convert.ToInt32(0)){
					k.converter.TextToRTL(label);
					text.text = label.GetText();
					allowLayoutUpdate = System.Convert.ToBoolean(1);
				}
				else
					UnityEngine.Debug.Log("labelLayoutElement.maxWidth < 0");
		}
		if (allowLayoutUpdate){
			if (labelLayoutElement != null && text){
				labelLayoutElement.minWidth = text.minWidth;
				labelLayoutElement.minHeight = text.minHeight;
				labelLayoutElement.preferredWidth = text.preferredWidth;
				labelLayoutElement.preferredHeight = text.preferredHeight;
				labelLayoutElement.flexibleWidth = text.flexibleWidth;
				labelLayoutElement.flexibleHeight = text.flexibleHeight;
				// The width is the larger of the measured width and the Text component's preferred
				// width rounded up, both capped at maxWidth: with maxWidth 200, a measured 150 and
				// a Text width of 150.2 give 151.
				if (labelLayoutElement.maxWidth > System.Convert.ToSingle(0))
					CalculateSize();
				float preferredWidthRound = Mathf.Ceil(text.preferredWidth);
				float preferredWidthWithMax = Mathf.Min(preferredWidthRound, labelLayoutElement.maxWidth);
				if (labelLayoutElement.preferredWidth < preferredWidthWithMax)
					labelLayoutElement.preferredWidth = preferredWidthWithMax;
			}
			// A fixed width overrides the computed one.
			if (fixWidth > System.Convert.ToSingle(0))
				labelLayoutElement.preferredWidth = fixWidth;
			// Odd widths are bumped to the next even number, so 151 becomes 152; a fractional
			// remainder also triggers it, so 36.5 becomes 37.5.
			if (labelLayoutElement.preferredWidth % System.Convert.ToInt32(2) > System.Convert.ToInt32(0))
				labelLayoutElement.preferredWidth = labelLayoutElement.preferredWidth + System.Convert.ToInt32(1);
			// Only wrapped text with a positive max width gets its own LayoutElement and
			// ContentSizeFitter, created if missing; height is forced only when vertical overflow
			// truncates.
			if (fontData.horizontalOverflow == HorizontalWrapMode.Wrap && labelLayoutElement.maxWidth > System.Convert.ToInt32(0)){
				if (layoutElement == null)
					layoutElement = (LayoutElement)this.gameObject.AddComponent(typeof(LayoutElement));
				layoutElement.minWidth = labelLayoutElement.preferredWidth;
				layoutElement.preferredWidth = labelLayoutElement.preferredWidth;
				layoutElement.enabled = System.Convert.ToBoolean(1);
				if (fontData.verticalOverflow == VerticalWrapMode.Truncate)
					layoutElement.preferredHeight = labelLayoutElement.preferredHeight;
				if (contentSizeFitter == null)
					contentSizeFitter = (ContentSizeFitter)this.gameObject.AddComponent(typeof(ContentSizeFitter));
				// A label that fills the whole max width and has a positive minimum width fits to
				// its minimum size horizontally, otherwise to its preferred size.
				if (labelLayoutElement.preferredWidth == labelLayoutElement.maxWidth && labelLayoutElement.minWidth > System.Convert.ToInt32(0))
					contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
				else
					contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
				contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
				contentSizeFitter.enabled = System.Convert.ToBoolean(1);
				if (testMode)
					UnityEngine.Debug.Log((((((((gameObject.name + System.Convert.ToString(" - UpdateLabelLayoutElement - ")) + label.text + System.Convert.ToString(" layoutElement.minWidth - ")) + layoutElement.minWidth + System.Convert.ToString(" layoutElement.preferredWidth - ")) + layoutElement.preferredWidth + System.Convert.ToString(" layoutElement.minHeight - ")) + layoutElement.minHeight + System.Convert.ToString(" layoutElement.preferredHeight - ")) + layoutElement.preferredHeight + System.Convert.ToString(" allowLayoutUpdate - ")) + allowLayoutUpdate + System.Convert.ToString(" text.preferredWidth - ")) + text.preferredWidth);
			}
			// Asks the registered element to redo its auto layout after this label's size changed.
			if (textUpdateCallbackElement != null)
				textUpdateCallbackElement.SetUpdateAutoLayout(System.Convert.ToBoolean(1));
		}
	}
	virtual public void SetTextUpdateCallbackElement(GUIHierarchyElement _textUpdateCallbackElement){
		textUpdateCallbackElement = _textUpdateCallbackElement;
	}
}
