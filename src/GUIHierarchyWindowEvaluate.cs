/*
 * Builds and updates a score summary window: a heading, two images flanking a column of total,
 * correct, wrong and percentage rows, a final verdict label, and a restart button.
 * InitializeHierarchy creates the elements through the manager and fills them from the caption
 * fields, the score fields and the texture that may already have been stored. The setter methods
 * (SetScores, SetScorePercent, SetTexture, AddText, SetEvaluationText) store their values first
 * and update a label only if it already exists, so they can be called before or after the window
 * is built. A percentage above 80 gives the verdict label a green bold font; anything else gives
 * it a red bold font. Clicking the restart button raises the custom event
 * "OnEvaluateRestartClicked" through kService.events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[Serializable]
public class GUIHierarchyWindowEvaluate : GUIHierarchyWindow
{
		/// <summary>
		/// Captions for the rows and the button. AddText writes them and InitializeHierarchy reads
		/// them, so a caption set before the build still appears once the labels exist.
		/// </summary>
		public string doneText;
		public string allText;
		public string wrongText;
		public string correctText;
		public string evaluationText;
		public string restartButtonText;
		public GUIHierarchyLabel doneLabel;
		public GUIHierarchyElement imagesWrapper;
		public GUIHierarchyElement imageLeftWrapper;
		public GUIHierarchyElement centerWrapper;
		public GUIHierarchyElement imageRightWrapper;
		public GUIHierarchyElement allWrapper;
		public GUIHierarchyLabel allLabel;
		public GUIHierarchyLabel allScoreLabel;
		public GUIHierarchyElement wrongWrapper;
		public GUIHierarchyLabel wrongLabel;
		public GUIHierarchyLabel wrongScoreLabel;
		public GUIHierarchyElement correctWrapper;
		public GUIHierarchyLabel correctLabel;
		public GUIHierarchyLabel correctScoreLabel;
		public GUIHierarchyElement evaluationWrapper;
		public GUIHierarchyLabel evaluationLabel;
		public GUIHierarchyLabel evaluationScoreLabel;
		public GUIHierarchyElement evaluationFinalWrapper;
		public GUIHierarchyLabel evaluationFinalLabel;
		/// <summary>
		/// Verdict text kept so InitializeHierarchy can apply it; SetEvaluationText overwrites it
		/// only with non-empty text.
		/// </summary>
		public string evaluationFinalLabelText;
		public GUIHierarchyImage imageLeft;
		public GUIHierarchyImage imageRight;
		public GUIHierarchyImage separator;
		public GUIHierarchyButton restartButton;
		/// <summary>
		/// Last texture passed to SetTexture, even when null; InitializeHierarchy applies it again
		/// once both images exist.
		/// </summary>
		protected Texture2D texture;
		/// <summary>
		/// Whole-number percentage shown in the evaluation row; it also picks the verdict font,
		/// where 80 or below is red and 81 or above is green.
		/// </summary>
		protected int percent;
		/// <summary>
		/// Score counts written by SetScores and shown as plain integers; until SetScores runs they
		/// are 0, so the rows read "0".
		/// </summary>
		protected int scoreCorrect;
		protected int scoreWrong;
		protected int currentQuestion;
		protected int maxQuestion;

		/// <summary>
		/// Awake, Start and Update only call the base implementation, as do the layout, sprite and
		/// content-change overrides further down.
		/// </summary>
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
		}

		/// <summary>
		/// True only while initialized is false, so the window is treated as ready to build only
		/// until that flag has been set.
		/// </summary>
		public override bool InitializationRequirementsMet()
		{
				return !initialized;
		}

		/// <summary>
		/// Both conditions must hold. InitializationRequirementsMet is called only when
		/// InitializationAllowed returned true.
		/// </summary>
		public override bool ReadyToInitialize()
		{
				bool _initializationAllowed = InitializationAllowed();

				if(_initializationAllowed)
				{
						_initializationAllowed = InitializationRequirementsMet();
				}

				return _initializationAllowed;
		}

		public override void Initialize()
		{
				base.Initialize();
		}

		public override void InitializeCustomWindow()
		{
				base.InitializeCustomWindow();
		}
				
		public override void InitializeHierarchy()
		{
				// These three settings are assigned before base.InitializeHierarchy runs.
				// contentWrapper, the parent of the top-level elements below, is read only after
				// that call.
				horizontalAlign = HorizontalAlign.Center;
				verticalAlign = VerticalAlign.Center;
				widthReference = GUIHierarchyWindowSizeReference.Window;
				base.InitializeHierarchy();
				// Minimum widths shared by every row: 150 for the caption and 30 for the number,
				// so the captions and numbers line up in columns across the four rows.
				int _labelWidth = 150;
				int _scoreLabelWidth = 30;
				// Labels are always created anew, while wrappers and images are created only when
				// the field is still null, so an assigned wrapper or image is reused.
				doneLabel = manager.CreateGUIHierarchyLabel("doneLabel", contentWrapper.transform, "label");
				doneLabel.fontData.alignment = TextAnchor.MiddleCenter;
				SetText(doneLabel, doneText);

				if(imagesWrapper == null) imagesWrapper = manager.CreateGUIHierarchyElement("imagesWrapper", contentWrapper.transform);
				imagesWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				// RectOffset takes left, right, top, bottom, so the image row gets 10 units above
				// and below and none at the sides.
				imagesWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 10, 10);
				imagesWrapper.layoutGroupSettings.paddingMirror = true;
				imagesWrapper.layoutGroupSettings.childForceExpandWidth = true;
				imagesWrapper.SetHorizontalLayoutGroup(imagesWrapper.layoutGroupSettings);

				if(imageLeftWrapper == null) imageLeftWrapper = manager.CreateGUIHierarchyElement("imageLeftWrapper", imagesWrapper.transform);
				imageLeftWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				imageLeftWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
				imageLeftWrapper.layoutGroupSettings.childAlignmentMirror = true;
				imageLeftWrapper.SetHorizontalLayoutGroup(imageLeftWrapper.layoutGroupSettings);

				if(imageLeft == null) imageLeft = manager.CreateGUIHierarchyImage("imageLeft", imageLeftWrapper.transform, "???");
				imageLeft.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				imageLeft.layoutElementSettings.preferredWidth = 65;
				imageLeft.layoutElementSettings.preferredHeight = 65;
				imageLeft.SetLayoutElement(imageLeft.layoutElementSettings);

				// The center column sits between the two image wrappers in the horizontal row, and
				// the four score rows are added to it below.
				if(centerWrapper == null) centerWrapper = manager.CreateGUIHierarchyElement("centerWrapper", imagesWrapper.transform);
				centerWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				centerWrapper.SetVerticalLayoutGroup(centerWrapper.layoutGroupSettings);

				if(imageRightWrapper == null) imageRightWrapper = manager.CreateGUIHierarchyElement("imageRightWrapper", imagesWrapper.transform);
				imageRightWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				imageRightWrapper.layoutGroupSettings.childAlignment = TextAnchor.MiddleCenter;
				imageRightWrapper.layoutGroupSettings.childAlignmentMirror = true;
				imageRightWrapper.SetHorizontalLayoutGroup(imageRightWrapper.layoutGroupSettings);

				if(imageRight == null) imageRight = manager.CreateGUIHierarchyImage("imageRight", imageRightWrapper.transform, "???");
				imageRight.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				imageRight.layoutElementSettings.preferredWidth = 65;
				imageRight.layoutElementSettings.preferredHeight = 65;
				imageRight.SetLayoutElement(imageRight.layoutElementSettings);
				// Setting the x scale to -1 flips the right image horizontally, so it mirrors the
				// left one while both show the same texture.
				Vector3 _imageRightScale = imageRight.rectTransform.localScale;
				_imageRightScale.x = -1;
				imageRight.rectTransform.localScale = _imageRightScale;
				// Runs after both images exist so a texture stored earlier is applied now; a null
				// texture disables both images.
				SetTexture(texture);
				
				// The rows are created under the center column in this order: total, correct,
				// wrong, evaluation.
				if(allWrapper == null) allWrapper = manager.CreateGUIHierarchyElement("allWrapper", centerWrapper.transform);
				allWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				allWrapper.layoutGroupSettings.padding = new RectOffset(10, 10, 5, 0);
				allWrapper.layoutGroupSettings.paddingMirror = true;
				allWrapper.layoutGroupSettings.childForceExpandWidth = true;
				allWrapper.SetHorizontalLayoutGroup(allWrapper.layoutGroupSettings);

				allLabel = manager.CreateGUIHierarchyLabel("allLabel", allWrapper.transform, "label");
				allLabel.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				allLabel.layoutElementSettings.minWidth = _labelWidth;
				allLabel.SetLayoutElement(allLabel.layoutElementSettings);
				SetText(allLabel, allText);

				allScoreLabel = manager.CreateGUIHierarchyLabel("allScoreLabel", allWrapper.transform, "Label Black");
				allScoreLabel.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				allScoreLabel.layoutElementSettings.minWidth = _scoreLabelWidth;
				allScoreLabel.SetLayoutElement(allScoreLabel.layoutElementSettings);
				// Adding string.Empty turns the integer into text, so a maxQuestion of 10 shows
				// "10". Before SetScores runs it shows "0".
				SetText(allScoreLabel, maxQuestion + string.Empty);

				if(correctWrapper == null) correctWrapper = manager.CreateGUIHierarchyElement("correctWrapper", centerWrapper.transform);
				correctWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				correctWrapper.layoutGroupSettings.padding = new RectOffset(10, 10, 5, 0);
				correctWrapper.layoutGroupSettings.paddingMirror = true;
				correctWrapper.layoutGroupSettings.childForceExpandWidth = true;
				correctWrapper.SetHorizontalLayoutGroup(correctWrapper.layoutGroupSettings);

				correctLabel = manager.CreateGUIHierarchyLabel("correctLabel", correctWrapper.transform, "label");
				correctLabel.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				correctLabel.layoutElementSettings.minWidth = _labelWidth;
				correctLabel.SetLayoutElement(correctLabel.layoutElementSettings);
				SetText(correctLabel, correctText);

				correctScoreLabel = manager.CreateGUIHierarchyLabel("correctScoreLabel", correctWrapper.transform, "Label Green");
				correctScoreLabel.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				correctScoreLabel.layoutElementSettings.minWidth = _scoreLabelWidth;
				correctScoreLabel.SetLayoutElement(correctScoreLabel.layoutElementSettings);
				SetText(correctScoreLabel, scoreCorrect + string.Empty);

				if(wrongWrapper == null) wrongWrapper = manager.CreateGUIHierarchyElement("wrongWrapper", centerWrapper.transform);
				wrongWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				wrongWrapper.layoutGroupSettings.padding = new RectOffset(10, 10, 5, 0);
				wrongWrapper.layoutGroupSettings.paddingMirror = true;
				wrongWrapper.layoutGroupSettings.childForceExpandWidth = true;
				wrongWrapper.SetHorizontalLayoutGroup(wrongWrapper.layoutGroupSettings);

				wrongLabel = manager.CreateGUIHierarchyLabel("wrongLabel", wrongWrapper.transform, "label");
				wrongLabel.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				wrongLabel.layoutElementSettings.minWidth = _labelWidth;
				wrongLabel.SetLayoutElement(wrongLabel.layoutElementSettings);
				SetText(wrongLabel, wrongText);

				wrongScoreLabel = manager.CreateGUIHierarchyLabel("wrongScoreLabel", wrongWrapper.transform, "Label Red");
				wrongScoreLabel.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				wrongScoreLabel.layoutElementSettings.minWidth = _scoreLabelWidth;
				wrongScoreLabel.SetLayoutElement(wrongScoreLabel.layoutElementSettings);
				SetText(wrongScoreLabel, scoreWrong + string.Empty);
				
				if(evaluationWrapper == null) evaluationWrapper = manager.CreateGUIHierarchyElement("evaluationWrapper", centerWrapper.transform);
				evaluationWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				evaluationWrapper.layoutGroupSettings.padding = new RectOffset(10, 10, 5, 0);
				evaluationWrapper.layoutGroupSettings.paddingMirror = true;
				evaluationWrapper.layoutGroupSettings.childForceExpandWidth = true;
				evaluationWrapper.SetHorizontalLayoutGroup(evaluationWrapper.layoutGroupSettings);

				evaluationLabel = manager.CreateGUIHierarchyLabel("evaluationLabel", evaluationWrapper.transform, "label");
				evaluationLabel.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				evaluationLabel.layoutElementSettings.minWidth = _labelWidth;
				evaluationLabel.SetLayoutElement(evaluationLabel.layoutElementSettings);
				SetText(evaluationLabel, evaluationText);

				evaluationScoreLabel = manager.CreateGUIHierarchyLabel("evaluationScoreLabel", evaluationWrapper.transform, "Label Black");
				evaluationScoreLabel.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				evaluationScoreLabel.layoutElementSettings.minWidth = _scoreLabelWidth;
				evaluationScoreLabel.SetLayoutElement(evaluationScoreLabel.layoutElementSettings);
		
				// In right-to-left mode the percent sign goes first: 75 becomes "%75" instead of
				// "75%". SetScorePercent uses the same formatting, so later updates match.
				if(kService.data.IsRightToLeft())
				{
						SetText(evaluationScoreLabel, "%" + percent);
				}else{
						SetText(evaluationScoreLabel, percent + "%");
				}
				
				if(evaluationFinalWrapper == null) evaluationFinalWrapper = manager.CreateGUIHierarchyElement("evaluationFinalWrapper", contentWrapper.transform);
				evaluationFinalWrapper.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				// Padding of 10 above and 20 below sets the verdict apart from the rows above it
				// and the button below it.
				evaluationFinalWrapper.layoutGroupSettings.padding = new RectOffset(0, 0, 10, 20);
				evaluationFinalWrapper.layoutGroupSettings.paddingMirror = true;
				evaluationFinalWrapper.layoutGroupSettings.childForceExpandWidth = true;
				evaluationFinalWrapper.layoutGroupSettings.childForceExpandHeight = true;
				evaluationFinalWrapper.SetHorizontalLayoutGroup(evaluationFinalWrapper.layoutGroupSettings);
				
				evaluationFinalLabel = manager.CreateGUIHierarchyLabel("evaluationFinalLabel", evaluationFinalWrapper.transform, "label");
				SetText(evaluationFinalLabel, evaluationFinalLabelText);
				// The font is chosen only when a label with font data exists. The comparison is
				// strict, so 80 gets "Label Red Bold" and 81 gets "Label Green Bold". The
				// alignment is set afterwards because the font data it belongs to has just been
				// replaced.
				if(evaluationFinalLabel != null && evaluationFinalLabel.fontData != null)
				{
						if(percent > 80)
						{
								evaluationFinalLabel.fontData = manager.guiFontDatabase.GetFontData("Label Green Bold");
						}else{
								evaluationFinalLabel.fontData = manager.guiFontDatabase.GetFontData("Label Red Bold");
						}
						evaluationFinalLabel.fontData.alignment = TextAnchor.MiddleCenter;
				}
				
				// The button's vertical layout stacks its two children top to bottom: first a
				// separator of preferred height 1, then a label of preferred height 30.
				restartButton = manager.CreateGUIHierarchyButton("restartButton", contentWrapper.transform, string.Empty, string.Empty);
				restartButton.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				restartButton.layoutGroupSettings.childAlignment = TextAnchor.UpperCenter;
				restartButton.layoutGroupSettings.childAlignmentMirror = true;
				restartButton.layoutGroupSettings.childForceExpandWidth = true;
				restartButton.SetVerticalLayoutGroup(restartButton.layoutGroupSettings);
				
				separator = manager.CreateGUIHierarchyImage("separator", restartButton.transform, "GUI Quiz State Button Separator");
				separator.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				separator.layoutElementSettings.preferredHeight = 1;
				separator.SetLayoutElement(separator.layoutElementSettings);
				
				restartButton.label = manager.CreateGUIHierarchyLabel("restartButtonLabel", restartButton.transform, "Evaluate Button Restart");
				restartButton.label.layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();
				restartButton.label.layoutGroupSettings.childAlignment = TextAnchor.UpperCenter;
				restartButton.label.layoutGroupSettings.childAlignmentMirror = true;
				restartButton.label.layoutGroupSettings.childForceExpandWidth = true;
				restartButton.label.SetHorizontalLayoutGroup(restartButton.label.layoutGroupSettings);
				restartButton.label.layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();
				restartButton.label.layoutElementSettings.preferredHeight = 30;
				restartButton.label.SetLayoutElement(restartButton.label.layoutElementSettings);
				// Clicks are routed to this window's game object, where OnButtonClick tells the
				// restart button apart from other buttons by reference.
				restartButton.SetClickCallbackObject(gameObject);
				// Attaches the shared button-click clip to the label; clickAnimation is then
				// switched on for the button.
				restartButton.label.AddAnimationStateData(manager.assetDatabase.animationClips.buttonClick, null);
				restartButton.clickAnimation = true;
				SetText(restartButton.label, restartButtonText);

				GUIHierarchyElementRectTransformOrder _order;
				_order = null;
				// Each order holds a caption followed by its score label; each AddArrays call
				// appends one element. The pairs are registered in the order total, evaluation,
				// correct, wrong.
				_order = new GUIHierarchyElementRectTransformOrder();
				_order.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), _order.elements, (new [] { allLabel as GUIHierarchyElement }));
				_order.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), _order.elements, (new [] { allScoreLabel as GUIHierarchyElement }));
				AddRectTransformOrder(_order);
				
				_order = new GUIHierarchyElementRectTransformOrder();
				_order.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), _order.elements, (new [] { evaluationLabel as GUIHierarchyElement }));
				_order.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), _order.elements, (new [] { evaluationScoreLabel as GUIHierarchyElement }));
				AddRectTransformOrder(_order);
				
				_order = new GUIHierarchyElementRectTransformOrder();
				_order.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), _order.elements, (new [] { correctLabel as GUIHierarchyElement }));
				_order.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), _order.elements, (new [] { correctScoreLabel as GUIHierarchyElement }));
				AddRectTransformOrder(_order);
				
				_order = new GUIHierarchyElementRectTransformOrder();
				_order.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), _order.elements, (new [] { wrongLabel as GUIHierarchyElement }));
				_order.elements = (GUIHierarchyElement[])RuntimeServices.AddArrays(typeof(GUIHierarchyElement), _order.elements, (new [] { wrongScoreLabel as GUIHierarchyElement }));
				AddRectTransformOrder(_order);
		}

		/// <summary>
		/// The texture is stored even when it is null. A null texture hides both images.
		/// Each image gets its own sprite built from the same texture.
		/// </summary>
		public virtual void SetTexture(Texture2D _texture)
		{
				// The texture is stored before the null check, so a later InitializeHierarchy
				// reapplies the same texture or hides the images again.
				texture = _texture;
				if(texture != null)
				{
						if(imageLeft != null && imageLeft.image != null)
						{
								imageLeft.image.sprite = manager.CreateSprite(_texture);
								imageLeft.image.enabled = true;
						}
						
						if(imageRight != null && imageRight.image != null)
						{
								imageRight.image.sprite = manager.CreateSprite(_texture);
								imageRight.image.enabled = true;
						}
				}
				else
				{
						if(imageLeft != null && imageLeft.image != null) imageLeft.image.enabled = false;
						if(imageRight != null && imageRight.image != null) imageRight.image.enabled = false;
				}
		}

		/// <summary>
		/// Every call is logged with the object name. An empty string is ignored and the previous
		/// verdict stays. Any other value, null included since null is not equal to string.Empty,
		/// is stored and shown.
		/// </summary>
		public virtual void SetEvaluationText(string text)
		{
				UnityEngine.Debug.Log(gameObject.name + " - SetEvaluationText(" + text + ")");
				if(text != string.Empty)
				{
						evaluationFinalLabelText = text;
						SetText(evaluationFinalLabel, text);
				}
		}

		/// <summary>
		/// Does nothing when the element or its inner label is missing, which lets every setter run
		/// safely before InitializeHierarchy has created the labels.
		/// </summary>
		public virtual void SetText(GUIHierarchyLabel labelElement, string text)
		{
				if(labelElement != null && labelElement.label != null)
				{
						labelElement.label.SetText(text);
				}
		}

		/// <summary>
		/// Stores the value, then reformats the score text and repeats the font choice from
		/// InitializeHierarchy, so the colour follows later updates: 85 shows "85%" in green bold,
		/// and 60 shows "60%" in red bold.
		/// </summary>
		public virtual void SetScorePercent(int _percent)
		{
				percent = _percent;
				if(kService.data.IsRightToLeft())
				{
						SetText(evaluationScoreLabel, "%" + percent);
				}else{
						SetText(evaluationScoreLabel, percent + "%");
				}
				if(evaluationFinalLabel != null && evaluationFinalLabel.fontData != null)
				{
						if(percent > 80)
						{
								evaluationFinalLabel.fontData = manager.guiFontDatabase.GetFontData("Label Green Bold");
						}else{
								evaluationFinalLabel.fontData = manager.guiFontDatabase.GetFontData("Label Red Bold");
						}
						evaluationFinalLabel.fontData.alignment = TextAnchor.MiddleCenter;
				}
		}

		/// <summary>
		/// The percentage is not calculated from these counts; it changes only through
		/// SetScorePercent. currentQuestion is stored here but none of these labels shows it.
		/// </summary>
		public virtual void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion)
		{
				scoreCorrect = _scoreCorrect;
				scoreWrong = _scoreWrong;
				currentQuestion = _currentQuestion;
				maxQuestion = _maxQuestion;
				
				// Only the total, correct and wrong rows are refreshed. Each value is shown as a
				// plain integer string.
				SetText(allScoreLabel, maxQuestion + string.Empty);
				SetText(correctScoreLabel, scoreCorrect + string.Empty);
				SetText(wrongScoreLabel, scoreWrong + string.Empty);
		}

		/// <summary>
		/// Ids are matched exactly and are case-sensitive. An unknown id is ignored. The caption is
		/// stored even if its label does not exist yet, so InitializeHierarchy uses it later.
		/// </summary>
		public virtual void AddText(string id, string text)
		{
				string _id = id;
				
				if(_id == "done")
				{
						doneText = text;
						SetText(doneLabel, text);
				}else if(_id == "all")
				{
						allText = text;
						SetText(allLabel, text);
				}else if(_id == "wrong")
				{
						wrongText = text;
						SetText(wrongLabel, text);
				}else if(_id == "correct")
				{
						correctText = text;
						SetText(correctLabel, text);
				}else if(_id == "evaluation")
				{
						evaluationText = text;
						SetText(evaluationLabel, text);
				}else if(_id == "restartButton")
				{
						restartButtonText = text;
						// The extra check is needed because SetText checks only the label it is
						// given, and reading restartButton.label would fail while restartButton is
						// still null.
						if(restartButton != null && restartButton.label != null) SetText(restartButton.label, text);
				}
		}

		public override void OnButtonClick(object[] @params)
		{
				// Expects at least two parameters: the pointer event data at index 0 and the
				// clicked button at index 1. Each is cast directly when the type matches and
				// passed through Boo's RuntimeServices.Coerce otherwise.
				base.OnButtonClick(@params);
				
				var _eventData = @params[0] is UnityEngine.EventSystems.PointerEventData ? (UnityEngine.EventSystems.PointerEventData)@params[0] : (UnityEngine.EventSystems.PointerEventData)Boo.Lang.Runtime.RuntimeServices.Coerce(@params[0], typeof(UnityEngine.EventSystems.PointerEventData));
				var _button = @params[1] is GUIHierarchyButton ? (GUIHierarchyButton)@params[1] : (GUIHierarchyButton)Boo.Lang.Runtime.RuntimeServices.Coerce(@params[1], typeof(GUIHierarchyButton));

				// Only the restart button is handled here; clicks from any other button are passed
				// to the base method and nothing more.
				if(_button == restartButton)
				{
						// The event is sent with a one-element argument array whose only entry is
						// null.
						kService.events.DoCustomEvent("OnEvaluateRestartClicked", new object[1]);
				}
		}	
		
		public override void UpdateSprite()
		{
				base.UpdateSprite();
		}
		
		/// <summary>
		/// Assigns the manager, then calls the parameterless overload, which leaves the rest of the
		/// setup to the base class.
		/// </summary>
		public override void SetManager(GUIHierarchyManager _manager)
		{
				manager = _manager;
				SetManager();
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
		}

		public override void LateUpdateAutoLayout()
		{
				base.LateUpdateAutoLayout();
		}

		public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType)
		{
				base.ForceUpdateAutoLayout(changeType);
		}
		
		public override void UpdateLayoutOrientation()
		{
				base.UpdateLayoutOrientation();
		}

		public override void StartContentChange()
		{
				base.StartContentChange();
		}

		public override void DoContentChange()
		{
				base.DoContentChange();
		}

		public override void EndContentChange()
		{
				base.EndContentChange();
		}
}
