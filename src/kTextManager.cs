/*
 * Tracks every 2D text, 3D text and leader line in the scene and drives them as a group: it fills
 * their strings from JSON or XML language data, applies a text mode, switches them on or off by
 * camera culling masks and hides them for screenshots. LateUpdate turns mouse presses into single
 * or double clicks. It hit-tests 2D texts through the camera's GUILayer and 3D texts by raycasting
 * box colliders, then acts on the region hit. It also recomputes each active line's base offset
 * every frame from camera and screen geometry. Awake gathers the registries, Initialize applies
 * mode, texts, fonts and textures once, and the On* handlers reapply them.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;
using Debug = UnityEngine.Debug;

[Serializable]
[AddComponentMenu(@"Teltatix Assets NG/Service/System/TextManager")]
public class kTextManager : kAsset {

	[HideInInspector]
	public TextResourcesStruct text2DResources = new TextResourcesStruct();

	[HideInInspector]
	public TextResourcesStruct text3DResources = new TextResourcesStruct();

	[HideInInspector]
	public kText2D[] text2Ds = new kText2D[0];

	[HideInInspector]
	public kText3D[] text3Ds = new kText3D[0];

	[HideInInspector]
	public kLine[] lines = new kLine[0];

	[HideInInspector]
	public Color screenshotLineColor = new Color(0, 0, 0, 1);

	[HideInInspector]
	public Color screenshotTextColor = new Color(0, 0, 0, 1);

	/// <summary>
	/// Seconds, counted from the first press, within which a second press forms a double click.
	/// Once this passes with no second press, the pending press fires as a single click.
	/// </summary>
	public float clickDelay = 0.3f;

	/// <summary>
	/// Pixel radius the pointer may drift from the first press before a pending click is dropped.
	/// Awake and the screen events overwrite it through SetClickDistance, so an inspector value
	/// does not survive.
	/// </summary>
	public float clickDistance = 10f;

	/// <summary>
	/// Renderers switched on and off together with the texts by ActivateObjects and
	/// DeactivateObjects.
	/// </summary>
	public Renderer[] objectsAsText = new Renderer[0];

	/// <summary>
	/// A direct change to this field is picked up by LateUpdate, which compares it with
	/// lastTextMode and calls SetTextMode.
	/// </summary>
	public TextMode textMode = TextMode.Common;

	/// <summary>
	/// When true, LateUpdate recomputes line base offsets every frame.
	/// </summary>
	public bool dynamicLineOffset = true;

	/// <summary>
	/// Pixel insets subtracted from a 2D text's half size in CalculateLineOffset when the text has
	/// a background. This moves the edge the line is measured to.
	/// </summary>
	public RectOffset backgroundRectOffset = null;

	/// <summary>
	/// Same role for 3D texts with 2D behaviour and a background. Awake sets it to negative insets,
	/// which enlarge the edge distance because the inset is subtracted.
	/// </summary>
	private RectOffset backgroundRectOffset3D = null;

	/// <summary>
	/// Lines left out of activeLines, so their offsets are never recomputed here.
	/// </summary>
	public kLine[] excludedLines = new kLine[0];

	public float fadeSpeed = 5f;

	/// <summary>
	/// When true, one press is waiting to become a single click. The flag below means a second
	/// press arrived and a double click is pending; the press logic never leaves both true.
	/// </summary>
	private bool clicked = false;

	private bool doubleClicked = false;

	/// <summary>
	/// Time and mouse position of the first press. A second press does not update them, so both the
	/// delay and the drift for a double click are measured from the first press.
	/// </summary>
	private float clickTime = 0;

	private Vector2 clickPosition = Vector2.zero;

	private Vector2 touchBeganPosition = Vector2.zero;

	private Vector2 touchEndedPosition = Vector2.zero;

	private TextMode lastTextMode = TextMode.Common;

	private kText2D selectedText2D = null;

	private kText3D selectedText3D = null;

	private GUITexture guiSelectionComponent = null;

	private kLine[] activeLines = new kLine[0];

	private bool globalTextState = false;

	private bool hasScreenshotColors = false;

	private kText2D[] text2DOrderForOverlapFade;

	/// <summary>
	/// Set on the first Ctrl+C key-down that OnGUI sees and cleared by any other GUI event, so one
	/// key-down copies once.
	/// </summary>
	private bool textCopiedToClipboard = false;

	/// <summary>
	/// Cleared at the end of every LateUpdate. The first GetText2DPositionCamera call in a frame
	/// then resyncs the hidden camera, and later calls in the same frame reuse it.
	/// </summary>
	private bool text2DPositionCameraUpdated = false;

	private Camera text2DPositionCamera = null;

	private kCameraControl currentCamera = null;

	private Text2DStickAreaManager text2DStickAreaManager = null;

	/// <summary>
	/// Scratch values for CalculateLineOffset, overwritten for each line; no value carries from one
	/// line to the next.
	/// </summary>
	private float worldDistance = 0;

	private float lineAngle = 0;

	private float virtualDistance = 0;

	private float virtualOffset = 0;

	private float pixelDistanceToEdge = 0;

	private float distanceToEdgeScale = 0;

	private float angleCam = 0;

	private float angleLine = 0;

	private float angleText = 0;

	private float angleUnknown = 0;

	private float textDistance = 0;

	private float centerPointDistance = 0;

	private Vector3 centerPointDirection = new Vector3();

	private Vector3 centerPoint = new Vector3();

	private Vector3 intersectionPoint = new Vector3();

	private Vector3 tempVector = new Vector3();

	/// <summary>
	/// Texts that the last UpdateTextTransitions found entering or leaving view. While either list
	/// of a kind is non-empty, DeactivateText2Ds and DeactivateText3Ds switch off only the leaving
	/// texts of that kind.
	/// </summary>
	private kText2D[] text2DstoActivate = new kText2D[0];

	private kText2D[] text2DstoDeactivate = new kText2D[0];

	private kText3D[] text3DstoActivate = new kText3D[0];

	private kText3D[] text3DstoDeactivate = new kText3D[0];

	/// <summary>
	/// Per-text scratch flags for UpdateTextTransitions, reset for every text.
	/// </summary>
	private bool seenByFromCamera = false;

	private bool seenByToCamera = false;

	private bool addTextToActivate = false;

	private bool addTextToDeactivate = false;

	public virtual void Awake() {
		backgroundRectOffset3D = new RectOffset(-6, -6, -2, -2);
		lastTextMode = textMode;
		// The registries start as the instances found here. Later ones appear only through the
		// Add*Reference methods.
		text2Ds = (kText2D[])FindObjectsOfType(typeof(kText2D));
		text3Ds = (kText3D[])FindObjectsOfType(typeof(kText3D));
		lines = (kLine[])FindObjectsOfType(typeof(kLine));
		// Replaces the inspector clickDistance with a value based on screen height.
		SetClickDistance();
		CreateText2DPositionCamera();
		// Reuses a Text2DStickAreaManager on this object or adds one, so one is available
		// afterwards.
		text2DStickAreaManager = (Text2DStickAreaManager)gameObject.GetComponent(typeof(Text2DStickAreaManager));
		if(text2DStickAreaManager == null)
			text2DStickAreaManager = (Text2DStickAreaManager)gameObject.AddComponent(typeof(Text2DStickAreaManager));
	}

	/// <summary>
	/// Copies the current camera's field of view and culling mask onto the hidden camera. It also
	/// copies the camera's reported GetCurrentPosition and GetCurrentRotation, not its transform.
	/// </summary>
	public virtual void UpdateText2DPositionCamera() {
		currentCamera = k.cameraManager.GetCurrentCamera();
		text2DPositionCamera.fieldOfView = currentCamera.GetComponent<Camera>().fieldOfView;
		text2DPositionCamera.cullingMask = currentCamera.GetComponent<Camera>().cullingMask;
		text2DPositionCamera.transform.position = currentCamera.GetCurrentPosition();
		text2DPositionCamera.transform.rotation = currentCamera.GetCurrentRotation();
		text2DPositionCameraUpdated = true;
	}

	/// <summary>
	/// The camera component is disabled so it does not render on its own. Its object is handed to
	/// k.temporary.Attach.
	/// </summary>
	public virtual void CreateText2DPositionCamera() {
		text2DPositionCamera = (Camera)(new GameObject(@"text2DPositionCamera").AddComponent(typeof(Camera)));
		text2DPositionCamera.enabled = false;
		k.temporary.Attach(text2DPositionCamera.gameObject);
	}

	/// <summary>
	/// Lazily resyncs the hidden camera at most once per frame; see text2DPositionCameraUpdated.
	/// </summary>
	public virtual Camera GetText2DPositionCamera() {
		if(!text2DPositionCameraUpdated)
			UpdateText2DPositionCamera();
		return text2DPositionCamera;
	}

	public virtual void Start() {
		CreateGUISelectionComponent();
	}

	public virtual void FixedUpdate() {

	}

	/// <summary>
	/// Handles Ctrl+C while a 2D or 3D text is selected or a hint exists. An enabled hint component
	/// wins. Otherwise the selected 2D text is copied, then the selected 3D text, but only when the
	/// current page is not the export page and, on the info page, no info text is selected.
	/// </summary>
	public virtual void OnGUI() {
		if(selectedText2D != null || selectedText3D != null || ((kHint)k.textHint).GetHint() != null) {
			Event ev = Event.current;
			if(ev != null &&
			   ev.type == EventType.KeyDown &&
			   ev.control &&
			   ev.keyCode == KeyCode.C) {
				if(!textCopiedToClipboard) {
					textCopiedToClipboard = true;
					if(k.textHint.enabled) {
						kUtils.CopyTextToClipboard(((kHint)k.textHint).GetHint().textNowrap);
					}
					else {
						if(((k.pageManager.GetCurrentPage() != k.infoPage) ||
						    (k.pageManager.GetCurrentPage() == k.infoPage && k.infoPage.GetSelectedText() == string.Empty)) &&
						   (k.pageManager.GetCurrentPage() != k.exportPage) && selectedText2D != null) {
							// Right-to-left data copies the raw text instead of the displayed one,
							// and line breaks become spaces so the clipboard gets one line.
							kUtils.CopyTextToClipboard((!k.data.IsRightToLeft() ? selectedText2D.GetText() : selectedText2D.GetRawText()).Replace("\n", " "));
						}
						else if(((k.pageManager.GetCurrentPage() != k.infoPage) ||
						         (k.pageManager.GetCurrentPage() == k.infoPage && k.infoPage.GetSelectedText() == string.Empty)) &&
						        (k.pageManager.GetCurrentPage() != k.exportPage) && selectedText3D != null) {
							kUtils.CopyTextToClipboard((!k.data.IsRightToLeft() ? selectedText3D.GetTextMesh().text : selectedText3D.GetRawText()).Replace("\n", " "));
						}
					}
				}
			}
			else {
				textCopiedToClipboard = false;
			}
		}
	}

	public virtual void Update() {

	}

	public virtual void LateUpdate() {
		// Applies a textMode change made directly to the field. SetTextMode may reject Game and
		// revert the field.
		if(lastTextMode != textMode) {
			SetTextMode(textMode);
		}
		float distanceToClick = 0;
		bool doClick = false;
		bool doDoubleClick = false;
		// New presses are registered only when kService.input.IsMouseFree, given these exclusions,
		// reports true. The timing and drift checks below run every frame regardless.
		if(kService.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.Text2D, FreeExclude.Text3D, FreeExclude.ZoomBar, FreeExclude.ContrastBar })) {
			if(Input.GetButtonDown("Fire1")) {
				// A press while one is pending turns it into a pending double click. Otherwise it
				// starts a new pending click and records where and when.
				if(clicked) {
					clicked = false;
					doubleClicked = true;
				}
				else {
					clicked = true;
					doubleClicked = false;
					clickPosition = Input.mousePosition;
					clickTime = Time.time;
				}
			}
			else {
				// A frame without a new press marks a pending click or double click.
				if(clicked) doClick = true;
				if(doubleClicked) doDoubleClick = true;
			}
		}
		// Example with clickDelay 0.3 and a first press at t = 1.0. A second press at 1.2 fires
		// DoDoubleClick that frame. With no second press, DoClick fires in the first frame where
		// Time.time is above 1.3. Clicks are dispatched at the current mouse position.
		bool hasDelayPassed = (Time.time - clickTime) > clickDelay;
		if(clicked || doubleClicked) {
			distanceToClick = Vector2.Distance((Vector2)Input.mousePosition, clickPosition);
			// Drift of clickDistance or more cancels whatever is pending, with no click event.
			if(!(distanceToClick < clickDistance)) {
				clicked = false;
				doubleClicked = false;
			}
			else if((doubleClicked && distanceToClick < clickDistance) && !hasDelayPassed) {
				clicked = false;
				doubleClicked = false;
				DoDoubleClick(Input.mousePosition);
			}
			else if(distanceToClick < clickDistance) {
				if(hasDelayPassed) {
					clicked = false;
					doubleClicked = false;
					DoClick(Input.mousePosition);
				}
			}
		}
		if(dynamicLineOffset) {
			UpdateLineOffsets();
		}
		// Forces the hidden position camera to resync on its first use next frame.
		text2DPositionCameraUpdated = false;
	}

	/// <summary>
	/// Builds the order from all kText2D objects found in the scene, not from the text2Ds registry.
	/// For each pair i &lt; j it swaps them when i is invisible, or when i is nearer the camera and
	/// j is visible, provided i's text alpha is not greater than j's. This pairwise pass tends to
	/// move visible, farther and more opaque texts to the front, but it is not a strict sort.
	/// Distances are recomputed for every comparison.
	/// </summary>
	public virtual void UpdateOrderForOverlapFade() {
		text2DOrderForOverlapFade = (kText2D[])FindObjectsOfType<kText2D>();
		for(int i = 0; i < text2DOrderForOverlapFade.Length - 1; i++) {
			for(int j = i + 1; j < text2DOrderForOverlapFade.Length; j++) {
				if((GetText2DDistanceFromCamera(text2DOrderForOverlapFade[i]) < GetText2DDistanceFromCamera(text2DOrderForOverlapFade[j]) &&
				    text2DOrderForOverlapFade[j].visible) ||
				   !text2DOrderForOverlapFade[i].visible) {
					if(!(text2DOrderForOverlapFade[i].textColor.a > text2DOrderForOverlapFade[j].textColor.a)) {
						kText2D tempText2D = text2DOrderForOverlapFade[i];
						text2DOrderForOverlapFade[i] = text2DOrderForOverlapFade[j];
						text2DOrderForOverlapFade[j] = tempText2D;
					}
				}
			}
		}
	}

	/// <summary>
	/// Stuck texts are measured from their stuck position instead of their transform. The call also
	/// refreshes the shared currentCamera field.
	/// </summary>
	public virtual float GetText2DDistanceFromCamera(kText2D t) {
		Vector3 position = t.transform.position;
		if(t.IsStuck()) position = t.GetStuckPosition();
		currentCamera = k.cameraManager.GetCurrentCamera();
		return Vector3.Distance(position, currentCamera.transform.position);
	}

	/// <summary>
	/// Rebuilds the list from scratch. It keeps lines whose own object is active and that are not
	/// in excludedLines.
	/// </summary>
	public virtual void UpdateActiveLines() {
		activeLines = new kLine[0];
		for(int i = 0; i < lines.Length; i++) {
			if(lines[i].gameObject.activeSelf &&
			   !IsLineInArray(lines[i], excludedLines)) {
				activeLines = (kLine[])RuntimeServices.AddArrays(typeof(kLine), activeLines, new kLine[] { lines[i] });
			}
		}
	}

	/// <summary>
	/// Linear search by reference; an empty array gives false.
	/// </summary>
	public virtual bool IsLineInArray(kLine line, kLine[] array) {
		for(int i = 0; i < array.Length; i++) {
			if(line == array[i])
				return true;
		}
		return false;
	}

	/// <summary>
	/// activeLines is rebuilt only when kGlobals.texts flips in either direction, so the first
	/// frame after texts come back on starts from a fresh list. Offsets are computed only while
	/// texts are on.
	/// </summary>
	public virtual void UpdateLineOffsets() {
		if(globalTextState != kGlobals.texts) {
			UpdateActiveLines();
			globalTextState = kGlobals.texts;
		}
		if(kGlobals.texts) {
			for(int i = 0; i < activeLines.Length; i++) {
				CalculateLineOffset(activeLines[i]);
			}
		}
	}

	/// <summary>
	/// Stores in line.base.offset the negated world distance from the base object along the line to
	/// a point that should appear at the edge of the text's on-screen rectangle. It takes the
	/// text's pixel half-size and finds what fraction of the line's on-screen length lies inside
	/// that rectangle. It scales that fraction to world units off the view ray, then solves a
	/// camera–base triangle with the law of sines. Lines whose base has no 2D text or 2D-behaving
	/// 3D text keep their old offset.
	/// </summary>
	private void CalculateLineOffset(kLine line) {
		if(line) {
			if(line.gameObject.activeSelf) {
				kCameraControl camControl = k.cameraManager.GetCurrentCamera();
				if(line.@base.@object) {
					kText2D t2D = (kText2D)line.@base.@object.GetComponent(typeof(kText2D));
					kText3D t3D = (kText3D)line.@base.@object.GetComponent(typeof(kText3D));
					TextMesh tm = (TextMesh)line.@base.@object.GetComponent(typeof(TextMesh));
					// Only 2D texts and 3D texts with 2D behaviour have a screen rectangle to
					// measure against.
					if(t2D || (t3D && t3D.Has2DBehavior())) {
						Rect textRectPixels = new Rect(0, 0, 0, 0);
						GUITexture guiT = null;
						if(t2D) {
							// Under OnGUI rendering, the background GUITexture's pixelInset is
							// used as the rectangle. Otherwise the screen rect is re-centred so x
							// and y become minus half the width and height.
							if(k.service.UsingOnGUI()) {
								guiT = t2D.GetGUIBackgroundComponent();
								if(guiT)
									textRectPixels = guiT.pixelInset;
							}
							else {
								textRectPixels = t2D.GetScreenRect();
								textRectPixels.x = textRectPixels.width * -0.5f;
								textRectPixels.y = textRectPixels.height * -0.5f;
							}
						}
						// For a 3D text, projects two opposite corners of its box collider, scaled
						// by the transform, to the screen. The absolute difference gives the pixel
						// width and height, centred the same way. This overrides a 2D rect when
						// both components exist.
						if(t3D && t3D.Has2DBehavior() && tm && tm.GetComponent<BoxCollider>()) {
							tempVector = (camControl.GetComponent<Camera>().WorldToScreenPoint(t3D.transform.position + t3D.transform.TransformVector(tm.GetComponent<BoxCollider>().size * 0.5f)) -
							              camControl.GetComponent<Camera>().WorldToScreenPoint(t3D.transform.position + t3D.transform.TransformVector(-tm.GetComponent<BoxCollider>().size * 0.5f)));
							tempVector = new Vector3(Mathf.Abs(tempVector.x), Mathf.Abs(tempVector.y), Mathf.Abs(tempVector.z));
							textRectPixels = new Rect((tempVector.x * -0.5f), (tempVector.y * -0.5f), tempVector.x, tempVector.y);
						}
						if(textRectPixels != null) {
							// The peak is the line's own position and the base is the text's.
							// virtualDistance is worldDistance × sin(angle at the peak between
							// camera and base), the base's distance from the line through peak and
							// camera. For a 2-unit line at 30° that is 1 unit.
							Vector3 peakPosition = line.transform.position;
							Vector3 basePosition = line.@base.@object.transform.position;
							worldDistance = Vector3.Distance(peakPosition, basePosition);
							lineAngle = Vector3.Angle(camControl.transform.position - peakPosition, basePosition - peakPosition);
							virtualDistance = worldDistance * Mathf.Sin(lineAngle * Mathf.PI / 180);
							Vector3 peakScreenPoint = camControl.GetComponent<Camera>().WorldToScreenPoint(peakPosition);
							Vector3 baseScreenPoint = camControl.GetComponent<Camera>().WorldToScreenPoint(basePosition);
							float delta;
							float slope;
							float edge;
							float pixelToEdge;
							// Inset choice: 2D texts with a background use backgroundRectOffset,
							// 2D-behaving 3D texts with a background use backgroundRectOffset3D,
							// and all others use none.
							RectOffset rectOffset = ((t2D && t2D.background) ? backgroundRectOffset : new RectOffset(0, 0, 0, 0));
							if(t3D && t3D.Has2DBehavior() && t3D.background)
								rectOffset = backgroundRectOffset3D;
							// Along-line pixel distance from the text centre to its left or right
							// edge. The edge is half the width minus the inset on the side facing
							// the peak, scaled by the line's dy/dx. Example: a 200×40 rect with
							// the base at (400,300) and the peak at (500,400) gives edge 100, rise
							// 100 and distance 141.4. A screen-vertical line makes delta zero,
							// giving an infinite distance that the Min below discards.
							delta = Mathf.Abs(baseScreenPoint.x - peakScreenPoint.x);
							slope = Mathf.Abs(baseScreenPoint.y - peakScreenPoint.y);
							if(!(peakScreenPoint.x <= baseScreenPoint.x))
								edge = Mathf.Abs(textRectPixels.x) - rectOffset.right;
							else
								edge = Mathf.Abs(textRectPixels.x) - rectOffset.left;
							pixelToEdge = ((edge / delta) * slope);
							pixelDistanceToEdge = Mathf.Sqrt(edge * edge + pixelToEdge * pixelToEdge);
							// Same for the top or bottom edge. In the example, edge 20 over the
							// 1:1 slope gives 28.3, the smaller value, so the line leaves the
							// rectangle through its top after 28.3 px.
							delta = Mathf.Abs(baseScreenPoint.y - peakScreenPoint.y);
							slope = Mathf.Abs(baseScreenPoint.x - peakScreenPoint.x);
							if(!(peakScreenPoint.y <= baseScreenPoint.y))
								edge = Mathf.Abs(textRectPixels.y) - rectOffset.top;
							else
								edge = Mathf.Abs(textRectPixels.y) - rectOffset.bottom;
							pixelToEdge = ((edge / delta) * slope);
							pixelDistanceToEdge = Mathf.Min(pixelDistanceToEdge, Mathf.Sqrt(edge * edge + pixelToEdge * pixelToEdge));
							// Fraction of the on-screen line inside the rectangle, 28.3 / 141.4 =
							// 0.2 in the example. It is applied to virtualDistance to get a
							// world-space inset.
							distanceToEdgeScale = pixelDistanceToEdge / Vector2.Distance((Vector2)peakScreenPoint, (Vector2)baseScreenPoint);
							virtualOffset = virtualDistance * distanceToEdgeScale;
							angleLine = Vector3.Angle(camControl.transform.position - peakPosition, basePosition - peakPosition);
							angleText = Vector3.Angle(camControl.transform.position - basePosition, peakPosition - basePosition);
							// centerPoint lies on the line through peak and camera, at
							// sqrt(worldDistance² − virtualDistance²) from the peak. It is placed
							// toward the camera when angleLine is smaller than angleText and away
							// from it otherwise.
							centerPointDistance = Mathf.Sqrt((Mathf.Pow(worldDistance, 2) - Mathf.Pow(virtualDistance, 2)));
							if(!(angleLine >= angleText))
								centerPointDirection = (camControl.transform.position - peakPosition).normalized;
							else
								centerPointDirection = (peakPosition - camControl.transform.position).normalized;
							centerPoint = peakPosition + centerPointDirection * centerPointDistance;
							// intersectionPoint is the base moved toward centerPoint by
							// virtualOffset.
							intersectionPoint = basePosition + (centerPoint - basePosition).normalized * virtualOffset;
							// Uses the triangle camera, base and X, with X on the line's axis: the
							// angle at the base is angleText, the angle at the camera is angleCam,
							// and the third angle is 180 minus both. The law of sines gives |base
							// X| = textDistance × sin(angleCam) / sin(angleUnknown). Example:
							// textDistance 10, angleCam 2° and angleText 80° give 10 × 0.0349 /
							// 0.990 ≈ 0.35, stored as −0.35.
							angleCam = Vector3.Angle(intersectionPoint - camControl.transform.position, basePosition - camControl.transform.position);
							angleUnknown = 180 - angleCam - angleText;
							textDistance = Vector3.Distance(basePosition, camControl.transform.position);
							line.@base.offset = Mathf.Sin(angleCam * Mathf.PI / 180) * (textDistance / Mathf.Sin(angleUnknown * Mathf.PI / 180)) * -1f;
							// Positive results are clamped to zero, so the stored offset is never
							// positive.
							if(!(line.@base.offset <= 0))
								line.@base.offset = 0;
						}
					}
				}
			}
			else {
				// An inactive line triggers a rebuild so it drops out of activeLines.
				UpdateActiveLines();
			}
		}
	}

	/// <summary>
	/// Runs its body once, guarded by initialized, after base.Initialize. Modes are applied before
	/// texts are loaded, then fonts and textures follow. When OnGUI rendering is off, each 2D
	/// text's GUIText parent object is switched off.
	/// </summary>
	public override void Initialize() {
		base.Initialize();
		if(!initialized) {
			SetTextModeText2D(textMode);
			SetTextModeText3D(textMode);
			lastTextMode = textMode;
			UpdateTexts();
			UpdateFonts();
			UpdateTextures();
			if(!k.service.UsingOnGUI()) {
				for(int i = 0; i < text2Ds.Length; i++) {
					if(text2Ds[i] != null && text2Ds[i].GetGUITextComponent() != null) {
						text2Ds[i].GetGUITextComponent().transform.parent.gameObject.SetActive(false);
					}
				}
			}
			initialized = true;
		}
	}

	/// <summary>
	/// Appends only when the text is not already present; the array is copied on every add.
	/// </summary>
	public virtual void AddText2DReference(kText2D text2D) {
		if(!RuntimeServices.op_Member(text2D, text2Ds))
			text2Ds = (kText2D[])RuntimeServices.AddArrays(typeof(kText2D), text2Ds, new kText2D[] { text2D });
	}

	/// <summary>
	/// Builds a new array without every entry equal to text2D, so duplicates go too. A text that is
	/// not present leaves the contents unchanged.
	/// </summary>
	public virtual void RemoveText2DReference(kText2D text2D) {
		kText2D[] temp = new kText2D[0];
		for(int i = 0; i < text2Ds.Length; i++) {
			if(text2D != text2Ds[i])
				temp = (kText2D[])RuntimeServices.AddArrays(typeof(kText2D), temp, new kText2D[] { text2Ds[i] });
		}
		text2Ds = temp;
	}

	public virtual void AddText3DReference(kText3D text3D) {
		if(!RuntimeServices.op_Member(text3D, text3Ds))
			text3Ds = (kText3D[])RuntimeServices.AddArrays(typeof(kText3D), text3Ds, new kText3D[] { text3D });
	}

	public virtual void RemoveText3DReference(kText3D text3D) {
		kText3D[] temp = new kText3D[0];
		for(int i = 0; i < text3Ds.Length; i++) {
			if(text3D != text3Ds[i])
				temp = (kText3D[])RuntimeServices.AddArrays(typeof(kText3D), temp, new kText3D[] { text3Ds[i] });
		}
		text3Ds = temp;
	}

	public virtual void AddLineReference(kLine line) {
		if(!RuntimeServices.op_Member(line, lines))
			lines = (kLine[])RuntimeServices.AddArrays(typeof(kLine), lines, new kLine[] { line });
	}

	public virtual void RemoveLineReference(kLine line) {
		kLine[] temp = new kLine[0];
		for(int i = 0; i < lines.Length; i++) {
			if(line != lines[i])
				temp = (kLine[])RuntimeServices.AddArrays(typeof(kLine), temp, new kLine[] { lines[i] });
		}
		lines = temp;
	}

	/// <summary>
	/// Reads texts[group][id]. Any exception from the lookup or from JsonToObject is caught and
	/// logged with the path, and an empty TextData is returned. A null jsonData returns an empty
	/// TextData with no warning.
	/// </summary>
	public virtual TextData GetTextData(JsonData jsonData, string dataGroupId, string dataId) {
		TextData data = new TextData();
		if(jsonData != null) {
			try {
				data.JsonToObject(jsonData["texts"][dataGroupId][dataId]);
			}
			catch(Exception) {
				Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + @" (" + dataGroupId + @"/" + dataId + @")", this);
			}
		}
		return data;
	}

	/// <summary>
	/// Same as above, but the entry is picked by position in the group.
	/// </summary>
	public virtual TextData GetTextData(JsonData jsonData, string dataGroupId, int dataIndex) {
		TextData data = new TextData();
		if(jsonData != null) {
			try {
				data.JsonToObject(jsonData["texts"][dataGroupId][dataIndex]);
			}
			catch(Exception) {
				Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + @" (" + dataGroupId + @"/" + dataIndex + @")", this);
			}
		}
		return data;
	}

	/// <summary>
	/// Same as above, with no group: reads texts[id].
	/// </summary>
	public virtual TextData GetTextData(JsonData jsonData, string dataId) {
		TextData data = new TextData();
		if(jsonData != null) {
			try {
				data.JsonToObject(jsonData["texts"][dataId]);
			}
			catch(Exception) {
				Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + @" (" + dataId + @")", this);
			}
		}
		return data;
	}

	/// <summary>
	/// Same as above, with no group: reads texts[index].
	/// </summary>
	public virtual TextData GetTextData(JsonData jsonData, int dataIndex) {
		TextData data = new TextData();
		if(jsonData != null) {
			try {
				data.JsonToObject(jsonData["texts"][dataIndex]);
			}
			catch(Exception) {
				Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + @" (" + dataIndex + @")", this);
			}
		}
		return data;
	}

	/// <summary>
	/// Picks the lookup by which ids are set. A group with an id reads texts[group][id], and a
	/// group without an id reads texts[group][index]. With no group it reads texts[id], or
	/// texts[index] when the id is empty too. Example: group "", id "" and index 3 read texts[3].
	/// </summary>
	public virtual TextData GetTextData(JsonData jsonData, string dataGroupId, string dataId, int dataIndex) {
		TextData data = null;
		if(!kUtils.StringEmpty(dataGroupId)) {
			if(!kUtils.StringEmpty(dataId))
				data = GetTextData(jsonData, dataGroupId, dataId);
			else
				data = GetTextData(jsonData, dataGroupId, dataIndex);
		}
		else {
			if(!kUtils.StringEmpty(dataId))
				data = GetTextData(jsonData, dataId);
			else
				data = GetTextData(jsonData, dataIndex);
		}
		if(data == null)
			data = new TextData();
		return data;
	}

	/// <summary>
	/// Reads the childIndex-th child of the parentIndex-th child of the root. Out-of-range indexes
	/// end in the catch, giving an empty TextData and a warning.
	/// </summary>
	public virtual TextData GetTextData(XMLNode xmlNode, int parentIndex, int childIndex) {
		TextData data = new TextData();
		if(xmlNode != null) {
			try {
				data.XMLToObject(xmlNode.children[parentIndex].children[childIndex]);
			}
			catch(Exception) {
				Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGATTR + @" (" + parentIndex + @", " + childIndex + @")", this);
			}
		}
		return data;
	}

	/// <summary>
	/// Bounds-checks both indexes in the primary language XML and returns the child's
	/// translation_id attribute. It returns an empty string when the XML, either node or the
	/// attribute is missing.
	/// </summary>
	public virtual string GetTranslationId(int parentIndex, int childIndex) {
		string translationId = string.Empty;
		if(kData.language.dataXML != null) {
			XMLNode xmlNode = kData.language.dataXML;
			if(xmlNode != null && xmlNode.children.Length > parentIndex) {
				XMLNode parentNode = xmlNode.children[parentIndex];
				if(parentNode != null && parentNode.children.Length > childIndex) {
					XMLNode childNode = parentNode.children[childIndex];
					if(childNode.HasAttribute(@"translation_id"))
						translationId = childNode.attributes[@"translation_id"];
				}
			}
		}
		return translationId;
	}

	/// <summary>
	/// Returns false only for a grey with equal red, green and blue all below 0.51; every other
	/// colour counts as coloured. Examples: (0.5, 0.5, 0.5) gives false, while (0.6, 0.6, 0.6) and
	/// (0.2, 0.3, 0.2) give true.
	/// </summary>
	public virtual bool IsBackgroundColored(Color bgColor) {
		bool isColored = bgColor.r < 0.51f;
		if(isColored) {
			isColored = bgColor.g < 0.51f;
		}
		if(isColored) {
			isColored = bgColor.b < 0.51f;
		}
		if(isColored) {
			isColored = bgColor.r == bgColor.g;
		}
		if(isColored) {
			isColored = bgColor.r == bgColor.b;
		}
		if(isColored) {
			isColored = bgColor.b == bgColor.g;
		}
		return !isColored;
	}

	public virtual void ClearTexts() {
		ClearText2DTexts();
		ClearText3DTexts();
	}

	public virtual void UpdateTexts() {
		UpdateText2DTexts();
		UpdateText3DTexts();
	}

	public virtual GUITexture GetGUISelectionComponent() {
		return guiSelectionComponent;
	}

	/// <summary>
	/// Texts get the size truncated to an int, so 1.9 becomes 1. The control and the change event
	/// receive the float unchanged.
	/// </summary>
	public virtual void SetRelativeFontSize(float relativeFontSize) {
		foreach(kText2D t2D in text2Ds) t2D.SetRelativeFontSize((int)relativeFontSize);
		foreach(kText3D t3D in text3Ds) t3D.SetRelativeFontSize((int)relativeFontSize);
		k.control.SetFontSize(relativeFontSize, SenderType.Value);
		k.events.DoRelativeFontSizeChanged(relativeFontSize);
	}

	/// <summary>
	/// Game is refused when the text game cannot play; the field is then reset to lastTextMode so
	/// LateUpdate does not retry. Otherwise, if the previous mode was Game, the game is stopped.
	/// Modes are then applied and texts reloaded, and the game is started when entering Game. With
	/// resetTextGame false the stop and start are skipped. The control and listeners are notified
	/// last.
	/// </summary>
	public virtual void SetTextMode(TextMode _textMode, bool resetTextGame) {
		if(_textMode == TextMode.Game && !k.textGame.CanPlay())
			textMode = lastTextMode;
		else {
			if(lastTextMode == TextMode.Game) {
				if(resetTextGame)
					k.textGame.Stop(false);
			}
			SetTextModeText2D(_textMode);
			SetTextModeText3D(_textMode);
			textMode = _textMode;
			lastTextMode = _textMode;
			UpdateTexts();
			if(_textMode == TextMode.Game && k.textGame.CanPlay()) {
				if(resetTextGame)
					k.textGame.Play();
			}
			k.control.SetTextMode(_textMode, SenderType.Value);
			k.events.DoTextModeChanged(_textMode);
		}
	}

	public virtual void SetTextMode(TextMode _textMode) {
		SetTextMode(_textMode, true);
	}

	/// <summary>
	/// Returns the first active 2D text that owns the element as its text, background, selection,
	/// flag, hint or link component. It returns null for a null element or no match.
	/// </summary>
	public virtual kText2D GetText2DByGUIElement(GUIElement guiElement) {
		kText2D t2D = null;
		if(guiElement) {
			foreach(kText2D text2D in text2Ds) {
				if(text2D.gameObject.activeInHierarchy) {
					if(guiElement == text2D.GetGUITextComponent() ||
					   guiElement == text2D.GetGUIBackgroundComponent() ||
					   guiElement == text2D.GetGUISelectionComponent() ||
					   guiElement == text2D.GetGUIFlagComponent() ||
					   guiElement == text2D.GetGUIHintComponent() ||
					   guiElement == text2D.GetGUILinkComponent()) {
						t2D = text2D;
						break;
					}
				}
			}
		}
		return t2D;
	}

	/// <summary>
	/// First match by translation id, inactive texts included; null if none matches.
	/// </summary>
	public virtual kText2D GetText2DByTranslationId(string _translationId) {
		kText2D t2D = null;
		foreach(kText2D text2D in text2Ds) {
			if(kUtils.StringsEqual(text2D.GetTranslationId(), _translationId)) {
				t2D = text2D;
				break;
			}
		}
		return t2D;
	}

	/// <summary>
	/// First matching 3D text by translation id; null if none matches.
	/// </summary>
	public virtual kText3D GetText3DByTranslationId(string _translationId) {
		kText3D t3D = null;
		foreach(kText3D text3D in text3Ds) {
			if(kUtils.StringsEqual(text3D.GetTranslationId(), _translationId)) {
				t3D = text3D;
				break;
			}
		}
		return t3D;
	}

	/// <summary>
	/// Among active texts only, matches the text's own collider or the collider of its flag, hint
	/// or link object.
	/// </summary>
	public virtual kText3D GetText3DByCollider(Collider _collider) {
		kText3D t3D = null;
		if(_collider) {
			foreach(kText3D text3D in text3Ds) {
				if(text3D.gameObject.activeInHierarchy) {
					GameObject flagObject = text3D.GetFlagObject();
					GameObject hintObject = text3D.GetHintObject();
					GameObject linkObject = text3D.GetLinkObject();
					if(
						_collider == text3D.GetComponent<Collider>() ||
						(
							(flagObject && (_collider == flagObject.GetComponent<Collider>())) ||
							(hintObject && (_collider == hintObject.GetComponent<Collider>())) ||
							(linkObject && (_collider == linkObject.GetComponent<Collider>()))
						)
					) {
						t3D = text3D;
						break;
					}
				}
			}
		}
		return t3D;
	}

	/// <summary>
	/// Tests the runtime type name for the substring, so any component whose type name contains
	/// Text2D matches.
	/// </summary>
	public virtual bool IsText2D(Component component) {
		return (component != null && component.GetType().ToString().IndexOf(@"Text2D") > -1);
	}

	public virtual bool IsText3D(Component component) {
		return (component != null && component.GetType().ToString().IndexOf(@"Text3D") > -1);
	}

	public virtual void ClearSelected() {
		ClearSelectedText2D();
		ClearSelectedText3D();
	}

	/// <summary>
	/// Compares the trimmed, lower-cased string with the mode constants. Any other string maps to
	/// Common, so this never returns Game.
	/// </summary>
	public virtual TextMode TextModeStringToEnum(string modeString) {
		TextMode mode = TextMode.Common;
		string str = modeString.Trim().ToLower();
		if(str == kConstants.TEXTMODE_EXTRAVISIBLE)
			mode = TextMode.ExtraVisible;
		else
			if(str == kConstants.TEXTMODE_EXTRAHIDDEN)
				mode = TextMode.ExtraHidden;
			else
				mode = TextMode.Common;
		return mode;
	}

	/// <summary>
	/// Game and any other unlisted mode map to the common string.
	/// </summary>
	public virtual string TextModeEnumToString(TextMode modeEnum) {
		string modeString = kConstants.TEXTMODE_COMMON;
		switch(modeEnum) {
		case TextMode.ExtraVisible:
			modeString = kConstants.TEXTMODE_EXTRAVISIBLE;
			break;
        case TextMode.ExtraHidden:
			modeString = kConstants.TEXTMODE_EXTRAHIDDEN;
			break;
        default:
			modeString = kConstants.TEXTMODE_COMMON;
			break;
		}
		return modeString;
	}

	public virtual void DeactivateTexts() {
		DeactivateTexts(false);
	}

	public virtual void DeactivateTexts(bool setImmediately) {
		DeactivateText2Ds(setImmediately);
		DeactivateText3Ds(setImmediately);
	}

	public virtual void DeactivateText2Ds() {
		DeactivateText2Ds(false);
	}

	/// <summary>
	/// Once UpdateTextTransitions has found texts entering or leaving, only texts listed as leaving
	/// are switched off. With both lists empty, every 2D text is switched off.
	/// </summary>
	public virtual void DeactivateText2Ds(bool setImmediately) {
		if(text2DstoActivate.Length > 0 || text2DstoDeactivate.Length > 0) {
			for(int i = 0; i < text2Ds.Length; i++) {
				if(IsText2DInArray(text2Ds[i], text2DstoDeactivate))
					text2Ds[i].SetActive(false, setImmediately);
			}
		}
		else {
			for(int i = 0; i < text2Ds.Length; i++)
				text2Ds[i].SetActive(false, setImmediately);
		}
	}

	/// <summary>
	/// Splits texts by the from- and to-camera culling masks. A text on a layer only the old camera
	/// sees goes to the deactivate list, and one only the new camera sees goes to the activate
	/// list. Texts seen by both or neither go in neither list. The lists persist until the next
	/// call and change how the Deactivate methods behave.
	/// </summary>
	public virtual void UpdateTextTransitions(kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod changeMethod, FlyingStruct flyingStruct, FadingStruct fadingStruct) {
		text2DstoActivate = new kText2D[0];
		text2DstoDeactivate = new kText2D[0];
		foreach(kText2D t2D in text2Ds) {
			addTextToDeactivate = false;
			addTextToActivate = false;
			seenByFromCamera = false;
			seenByToCamera = false;
			if(kUtils.IsLayerInLayerMask(t2D.gameObject.layer, fromCamera.GetComponent<Camera>().cullingMask))
				seenByFromCamera = true;
			if(kUtils.IsLayerInLayerMask(t2D.gameObject.layer, toCamera.GetComponent<Camera>().cullingMask))
				seenByToCamera = true;
			if(seenByFromCamera && !seenByToCamera)
				addTextToDeactivate = true;
			if(!seenByFromCamera && seenByToCamera)
				addTextToActivate = true;
			if(addTextToActivate)
				text2DstoActivate = (kText2D[])RuntimeServices.AddArrays(typeof(kText2D), text2DstoActivate, new kText2D[] { t2D });
			if(addTextToDeactivate)
				text2DstoDeactivate = (kText2D[])RuntimeServices.AddArrays(typeof(kText2D), text2DstoDeactivate, new kText2D[] { t2D });
		}
		text3DstoActivate = new kText3D[0];
		text3DstoDeactivate = new kText3D[0];
		foreach(kText3D t3D in text3Ds) {
			addTextToDeactivate = false;
			addTextToActivate = false;
			seenByFromCamera = false;
			seenByToCamera = false;
			if(kUtils.IsLayerInLayerMask(t3D.gameObject.layer, fromCamera.GetComponent<Camera>().cullingMask))
				seenByFromCamera = true;
			if(kUtils.IsLayerInLayerMask(t3D.gameObject.layer, toCamera.GetComponent<Camera>().cullingMask))
				seenByToCamera = true;
			if(seenByFromCamera && !seenByToCamera)
				addTextToDeactivate = true;
			if(!seenByFromCamera && seenByToCamera)
				addTextToActivate = true;
			if(addTextToActivate)
				text3DstoActivate = (kText3D[])RuntimeServices.AddArrays(typeof(kText3D), text3DstoActivate, new kText3D[] { t3D });
			if(addTextToDeactivate)
				text3DstoDeactivate = (kText3D[])RuntimeServices.AddArrays(typeof(kText3D), text3DstoDeactivate, new kText3D[] { t3D });
		}
	}

	public virtual void DeactivateText3Ds() {
		DeactivateText3Ds(false);
	}

	public virtual void DeactivateText3Ds(bool setImmediately) {
		if(text3DstoActivate.Length > 0 || text3DstoDeactivate.Length > 0) {
			for(int i = 0; i < text3Ds.Length; i++) {
				if(IsText3DInArray(text3Ds[i], text3DstoDeactivate))
					text3Ds[i].SetActive(false, setImmediately);
			}
		}
		else {
			for(int i = 0; i < text3Ds.Length; i++)
				text3Ds[i].SetActive(false, setImmediately);
		}
	}

	public virtual void DeactivateLines() {
		foreach(kLine line in lines) line.SetActive(false);
		UpdateActiveLines();
	}

	public virtual void DeactivateObjects() {
		for(int i = 0; i < objectsAsText.Length; i++) {
			if(objectsAsText[i])
				objectsAsText[i].enabled = false;
		}
	}

	public virtual void ActivateTexts() {
		ActivateText2Ds();
		ActivateText3Ds();
	}

	public virtual void ActivateTexts(kCameraControl cam) {
		ActivateTexts(cam, false);
	}

	public virtual void ActivateTexts(kCameraControl cam, bool setImmediately) {
		ActivateText2Ds(cam, setImmediately);
		ActivateText3Ds(cam, setImmediately);
	}

	/// <summary>
	/// During a LayerMaskChange transition the switch happens immediately.
	/// </summary>
	public virtual void ActivateText2Ds(kCameraControl cam) {
		bool setImmediately = false;
		TransitionStruct transition = k.cameraManager.GetCurrentTransition();
		if(transition != null && (transition.transitionType == TransitionType.LayerMaskChange))
			setImmediately = true;
		ActivateText2Ds(cam, setImmediately);
	}

	/// <summary>
	/// Switches on texts whose layer is in the mask and switches off all others. During a
	/// LayerMaskChange transition the transition's mask replaces the camera's. If the camera has no
	/// enabled GUILayer, every active 2D text is switched off.
	/// </summary>
	public virtual void ActivateText2Ds(kCameraControl cam, bool setImmediately) {
		int layerMask = cam.GetComponent<Camera>().cullingMask;
		TransitionStruct transition = k.cameraManager.GetCurrentTransition();
		bool use2DGUI = false;
		GUILayer guiLayer = (GUILayer)(cam.GetComponent(typeof(GUILayer)));
		if(guiLayer != null && guiLayer.enabled)
			use2DGUI = true;
		if(transition != null && (transition.transitionType == TransitionType.LayerMaskChange))
			layerMask = transition.layerMask;
		foreach(kText2D t2D in text2Ds) {
			if(cam && kUtils.IsLayerInLayerMask(t2D.gameObject.layer, layerMask) &&
			   use2DGUI != false) {
				if(!t2D.gameObject.activeInHierarchy)
					t2D.SetActive(true, setImmediately);
			}
			else if(t2D.gameObject.activeInHierarchy)
				t2D.SetActive(false, setImmediately);
		}
	}

	public virtual void ActivateText2Ds() {
		currentCamera = k.cameraManager.GetCurrentCamera();
		if(currentCamera)
			ActivateText2Ds(currentCamera);
	}

	/// <summary>
	/// Only switches on matching texts; 3D texts outside the mask are left as they are.
	/// </summary>
	public virtual void ActivateText3Ds(kCameraControl cam) {
		foreach(kText3D t3D in text3Ds) {
			if(cam && kUtils.IsLayerInLayerMask(t3D.gameObject.layer, cam.GetComponent<Camera>().cullingMask) &&
			   !t3D.gameObject.activeInHierarchy)
				t3D.SetActive(true);
		}
	}

	public virtual void ActivateText3Ds(kCameraControl cam, bool setImmediately) {
		foreach(kText3D t3D in text3Ds) {
			if(cam && kUtils.IsLayerInLayerMask(t3D.gameObject.layer, cam.GetComponent<Camera>().cullingMask) &&
			   !t3D.gameObject.activeInHierarchy)
				t3D.SetActive(true, setImmediately);
		}
	}

	public virtual void ActivateText3Ds() {
		currentCamera = k.cameraManager.GetCurrentCamera();
		if(currentCamera)
			ActivateText3Ds(currentCamera);
	}

	/// <summary>
	/// Only switches lines on, then rebuilds activeLines.
	/// </summary>
	public virtual void ActivateLines(kCameraControl cam) {
		foreach(kLine line in lines) {
			if(cam && kUtils.IsLayerInLayerMask(line.gameObject.layer, cam.GetComponent<Camera>().cullingMask) &&
			   !line.gameObject.activeInHierarchy)
				line.SetActive(true);
		}
		UpdateActiveLines();
	}

	public virtual void ActivateLines() {
		currentCamera = k.cameraManager.GetCurrentCamera();
		if(currentCamera)
			ActivateLines(currentCamera);
	}

	/// <summary>
	/// Enables renderers on layers the camera sees and never disables any.
	/// </summary>
	public virtual void ActivateObjects(kCameraControl cam) {
		for(int i = 0; i < objectsAsText.Length; i++) {
			if(objectsAsText[i] &&
			   cam && kUtils.IsLayerInLayerMask(objectsAsText[i].gameObject.layer, cam.GetComponent<Camera>().cullingMask) &&
			   !objectsAsText[i].enabled)
				objectsAsText[i].enabled = true;
		}
	}

	public virtual void ActivateObjects() {
		currentCamera = kService.cameraManager.GetCurrentCamera();
		if(currentCamera)
			ActivateObjects(currentCamera);
	}

	/// <summary>
	/// Prepares texts for an image capture, once until SetOriginalColors runs. Screenshot, Hint and
	/// Info change nothing here. Quiz stores and hides every 2D text, line and 3D text. Text hides
	/// all 2D and 3D texts. For a 2D text that is not fixed, above the alpha threshold and inside
	/// the 0..1 viewport, it hides only the lines based on that text; otherwise it hides all the
	/// text's lines. Listeners get OnScreenshotModeEnabled with the type.
	/// </summary>
	public virtual void SetScreenshotColors(ImageDropType type) {
		if(!hasScreenshotColors) {
			hasScreenshotColors = true;
			switch(type) {
			case ImageDropType.Screenshot:
			case ImageDropType.Hint:
			case ImageDropType.Info:
				break;
			case ImageDropType.Text:
				foreach(kText2D t2D in text2Ds) {
					t2D.StoreVisible();
					t2D.visible = false;
					// The GUIText position is checked as a viewport coordinate; x or y outside
					// 0..1 counts as off-screen.
					Vector3 viewPoint = t2D.GetGUITextComponent().transform.position;
					if(!t2D.@fixed) {
						if(!(t2D.GetGUITextComponent().material.color.a <= kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD) &&
						   !(viewPoint.x < 0 || viewPoint.x > 1f || viewPoint.y < 0 || viewPoint.y > 1f)) {
							foreach(kLine line in t2D.lines) {
								if(line &&
								   line.@base.@object == t2D.gameObject) {
									line.StoreVisible();
									line.visible = false;
								}
							}
							continue;
						}
					}
					foreach(kLine line in t2D.lines) {
						if(line) {
							line.StoreVisible();
							line.visible = false;
						}
					}
				}
				foreach(kText3D t3D in text3Ds) {
					t3D.StoreVisible();
					t3D.visible = false;
				}
				break;
			case ImageDropType.Quiz:
				foreach(kText2D t2D in text2Ds) {
					t2D.StoreVisible();
					t2D.visible = false;
				}
				foreach(kLine line in lines) {
					line.StoreVisible();
					line.visible = false;
				}
				foreach(kText3D t3D in text3Ds) {
					t3D.StoreVisible();
					t3D.visible = false;
				}
				break;
			}
			k.events.DoCustomEvent(@"OnScreenshotModeEnabled", new object[] { type, null });
		}
	}

	/// <summary>
	/// Undoes SetScreenshotColors for the same type. Screenshot, Hint and Info restore each 2D
	/// text's original colour and background, and each line's colours from its peak and base
	/// colours. Text and Quiz restore stored visibility using the same selection rules, evaluated
	/// again now. OnScreenshotModeDisabled is raised and the once-guard cleared in every case.
	/// </summary>
	public virtual void SetOriginalColors(ImageDropType type) {
		switch(type) {
		case ImageDropType.Screenshot:
		case ImageDropType.Hint:
		case ImageDropType.Info:
			foreach(kText2D t2D in text2Ds) {
				t2D.textColor = t2D.GetOriginalTextColor();
				t2D.background = t2D.GetOriginalBackground();
			}
			foreach(kLine line in lines) {
				LineRenderer lr = null;
				lr = (LineRenderer)line.GetComponent(typeof(LineRenderer));
				lr.SetColors(line.peak.color, line.@base.color);
				line.SetSymbolsColor(line.peak.color, line.@base.color);
			}
			break;
		case ImageDropType.Text:
			foreach(kText2D t2D in text2Ds) {
				t2D.visible = t2D.GetStoredVisible();
				Vector3 viewPoint = t2D.GetGUITextComponent().transform.position;
				if(!t2D.@fixed) {
					if(!(t2D.GetGUITextComponent().material.color.a <= kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD) &&
					   !(viewPoint.x < 0 || viewPoint.x > 1f || viewPoint.y < 0 || viewPoint.y > 1f)) {
						foreach(kLine line in t2D.lines) {
							if(line &&
							   line.@base.@object == t2D.gameObject)
								line.visible = line.GetStoredVisible();
						}
						continue;
					}
				}
				foreach(kLine line in t2D.lines) {
					if(line)
						line.visible = line.GetStoredVisible();
				}
			}
			foreach(kText3D t3D in text3Ds) {
				t3D.visible = t3D.GetStoredVisible();
			}
			break;
		case ImageDropType.Quiz:
			foreach(kText2D t2D in text2Ds) {
				t2D.visible = t2D.GetStoredVisible();
			}
			foreach(kLine line in lines) {
				line.visible = line.GetStoredVisible();
			}
			foreach(kText3D t3D in text3Ds) {
				t3D.visible = t3D.GetStoredVisible();
			}
			break;
		}
		k.events.DoCustomEvent(@"OnScreenshotModeDisabled", new object[1]);
		hasScreenshotColors = false;
	}

	public virtual void RemoveTextReference(kText2D textToRemove) {
		RemoveTextReference(new kText2D[] { textToRemove });
	}

	/// <summary>
	/// Keeps the entries not in textsToRemove; the registry array is rebuilt.
	/// </summary>
	public virtual void RemoveTextReference(kText2D[] textsToRemove) {
		kText2D[] temp = new kText2D[0];
		kText2D text2D = null;
		foreach(kText2D t2D in text2Ds) {
			text2D = t2D;
			if(!IsText2DInArray(text2D, textsToRemove))
				temp = (kText2D[])RuntimeServices.AddArrays(typeof(kText2D), temp, new kText2D[] { text2D });
		}
		text2Ds = temp;
	}

	public virtual bool IsText2DInArray(kText2D text, kText2D[] array) {
		kText2D text2D = null;
		foreach(kText2D t2D in array) {
			text2D = t2D;
			if(text2D == text)
				return true;
		}
		return false;
	}

	public virtual void RemoveTextReference(kText3D textToRemove) {
		RemoveTextReference(new kText3D[] { textToRemove });
	}

	/// <summary>
	/// Same filtering for the 3D registry.
	/// </summary>
	public virtual void RemoveTextReference(kText3D[] textsToRemove) {
		kText3D[] temp = new kText3D[0];
		kText3D text3D = null;
		foreach(kText3D t3D in text3Ds) {
			text3D = t3D;
			if(!IsText3DInArray(text3D, textsToRemove))
				temp = (kText3D[])RuntimeServices.AddArrays(typeof(kText3D), temp, new kText3D[] { text3D });
		}
		text3Ds = temp;
	}

	public virtual bool IsText3DInArray(kText3D text, kText3D[] array) {
		kText3D text3D = null;
		foreach(kText3D t3D in array) {
			text3D = t3D;
			if(text3D == text)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true as soon as two texts, counted across both kinds, are in view on the current
	/// camera's layers, or an in-mask 2D text has a hint. 2D texts count when not fixed and their
	/// GUIText lies inside the 0..1 viewport. 3D texts count when their projected viewport x and y
	/// are inside 0..1. With no camera it returns false.
	/// </summary>
	public virtual bool HasExerciseForTexts() {
		int numberOfTexts = 0;
		currentCamera = k.cameraManager.GetCurrentCamera();
		if(currentCamera) {
			Vector3 textPos = new Vector3(0, 0, 0);
			int layerMask = currentCamera.GetComponent<Camera>().cullingMask;
			for(int i = 0; i < text2Ds.Length; i++) {
				if(text2Ds[i] && text2Ds[i].GetGUITextComponent()) {
					textPos = text2Ds[i].GetGUITextComponent().transform.position;
					bool hasHint = false;
					if((layerMask & 1 << text2Ds[i].gameObject.layer) != 0) {
						if(!text2Ds[i].@fixed && !(textPos.x < 0 || textPos.x > 1f || textPos.y < 0 || textPos.y > 1f))
							numberOfTexts++;
						hasHint = !kUtils.StringEmpty(text2Ds[i].GetHint());
					}
					if(numberOfTexts > 1 || hasHint)
						return true;
				}
			}
			for(int i = 0; i < text3Ds.Length; i++) {
				if(text3Ds[i]) {
					textPos = currentCamera.GetComponent<Camera>().WorldToViewportPoint(text3Ds[i].transform.position);
					if((layerMask & 1 << text3Ds[i].gameObject.layer) != 0 &&
					   !(textPos.x < 0 || textPos.x > 1f || textPos.y < 0 || textPos.y > 1f))
						numberOfTexts++;
					if(numberOfTexts > 1)
						return true;
				}
			}
		}
		return false;
	}

	public virtual kText2D[] GetText2DOrderForOverlapFade() {
		return text2DOrderForOverlapFade;
	}

	/// <summary>
	/// Instantiates the selection prefab from Resources, names it after this object and hands it to
	/// kService.temporary. Its GUITexture is kept disabled and the object inactive. An error is
	/// logged if the object or its GUITexture is missing.
	/// </summary>
	private void CreateGUISelectionComponent() {
		GameObject selectionObject = (GameObject)Instantiate(Resources.Load(kConstants.TEXT2D_PREFAB_SELECTION, typeof(GameObject)));
		if(selectionObject) {
			selectionObject.name = kConstants.TEXT2D_OBJECT_SELECTION + @" (" + gameObject.name + @")";
			kService.temporary.Attach(selectionObject);
			guiSelectionComponent = (GUITexture)selectionObject.GetComponent(typeof(GUITexture));
			guiSelectionComponent.texture = text2DResources.backgroundSelectedNormal;
			guiSelectionComponent.enabled = false;
			selectionObject.SetActive(false);
		}
		if(!selectionObject || !guiSelectionComponent) {
			Debug.LogError(kLogMessages.ERR_TEXT2D_SELECTION_CREATE_FAILED, this);
		}
	}

	/// <summary>
	/// Hit-tests the current camera's GUILayer and maps the element to its owning 2D text. The
	/// region is Flag, Hint or Link when that component was hit, and Text otherwise. A miss returns
	/// a struct with a null text2D.
	/// </summary>
	private TextClickStruct HitTestText2D(Vector3 position) {
		TextClickStruct text2DClicked = new TextClickStruct();
		currentCamera = k.cameraManager.GetCurrentCamera();
		if(currentCamera) {
			GUILayer guiLayer = (GUILayer)currentCamera.GetComponent(typeof(GUILayer));
			if(guiLayer) {
				GUIElement hit = guiLayer.HitTest(position);
				if(hit) {
					text2DClicked.text2D = GetText2DByGUIElement(hit);
					if(text2DClicked.text2D != null) {
						if(hit == text2DClicked.text2D.GetGUIFlagComponent())
							text2DClicked.region = TextRegion.Flag;
						else if(hit == text2DClicked.text2D.GetGUIHintComponent())
							text2DClicked.region = TextRegion.Hint;
						else if(hit == text2DClicked.text2D.GetGUILinkComponent())
							text2DClicked.region = TextRegion.Link;
						else
							text2DClicked.region = TextRegion.Text;
					}
				}
			}
		}
		return text2DClicked;
	}

	public virtual bool IsMouseOverText3D() {
		TextClickStruct text3DClicked = null;
		text3DClicked = RaycastText3D(Input.mousePosition);
		return (text3DClicked != null && text3DClicked.text3D != null);
	}

	/// <summary>
	/// Walks text3Ds in array order and returns the first hit, not the nearest. Within one text,
	/// the flag, hint and link colliders are tried before the text's own. A miss returns a struct
	/// with a null text3D.
	/// </summary>
	private TextClickStruct RaycastText3D(Vector3 position) {
		TextClickStruct text3DClicked = new TextClickStruct();
		currentCamera = k.cameraManager.GetCurrentCamera();
		if(currentCamera != null) {
			Ray ray = currentCamera.GetComponent<Camera>().ScreenPointToRay(position);
			RaycastHit hit = new RaycastHit();
			bool hitFound = false;
			foreach(kText3D text3D in text3Ds) {
				if(text3D.gameObject.activeInHierarchy) {
					GameObject flagObject = text3D.GetFlagObject();
					if(!hitFound && flagObject && flagObject.GetComponent<Collider>() && ((BoxCollider)flagObject.GetComponent<Collider>()).Raycast(ray, out hit, Mathf.Infinity)) {
						text3DClicked.text3D = GetText3DByCollider(flagObject.GetComponent<Collider>());
						text3DClicked.region = TextRegion.Flag;
						hitFound = true;
						break;
					}
					GameObject hintObject = text3D.GetHintObject();
					if(!hitFound && hintObject && hintObject.GetComponent<Collider>() && ((BoxCollider)hintObject.GetComponent<Collider>()).Raycast(ray, out hit, Mathf.Infinity)) {
						text3DClicked.text3D = GetText3DByCollider(hintObject.GetComponent<Collider>());
						text3DClicked.region = TextRegion.Hint;
						hitFound = true;
						break;
					}
					GameObject linkObject = text3D.GetLinkObject();
					if(!hitFound && linkObject && linkObject.GetComponent<Collider>() && ((BoxCollider)linkObject.GetComponent<Collider>()).Raycast(ray, out hit, Mathf.Infinity)) {
						text3DClicked.text3D = GetText3DByCollider(linkObject.GetComponent<Collider>());
						text3DClicked.region = TextRegion.Link;
						hitFound = true;
						break;
					}
					if(!hitFound && text3D.GetComponent<Collider>() && ((BoxCollider)text3D.GetComponent<Collider>()).Raycast(ray, out hit, Mathf.Infinity)) {
						text3DClicked.text3D = text3D;
						text3DClicked.region = TextRegion.Text;
						hitFound = true;
						break;
					}
				}
			}
		}
		return text3DClicked;
	}

	/// <summary>
	/// 2D texts take the click only under OnGUI rendering. Otherwise, or on a 2D miss, the 3D
	/// raycast decides.
	/// </summary>
	public virtual void DoClick(Vector3 position) {
		TextClickStruct text2DClicked = null;
		text2DClicked = HitTestText2D(position);
		if(k.service.UsingOnGUI() && text2DClicked.text2D) {
			DoText2DClick(text2DClicked);
		}
		else {
			TextClickStruct text3DClicked = null;
			text3DClicked = RaycastText3D(position);
			if(text3DClicked.text3D) {
				DoText3DClick(text3DClicked);
			}
		}
	}

	/// <summary>
	/// Unlike DoClick, a 2D hit is honoured whatever the rendering mode; 3D is tried only on a 2D
	/// miss.
	/// </summary>
	private void DoDoubleClick(Vector3 position) {
		TextClickStruct text2DClicked = null;
		text2DClicked = HitTestText2D(position);
		if(text2DClicked.text2D) {
			DoText2DDoubleClick(text2DClicked);
		}
		else {
			TextClickStruct text3DClicked = null;
			text3DClicked = RaycastText3D(position);
			if(text3DClicked.text3D) {
				DoText3DDoubleClick(text3DClicked);
			}
		}
	}

	/// <summary>
	/// Acts on the region hit, then raises the click event. Text toggles the selection. Flag swaps
	/// between primary and secondary language and reloads text and hint from that language's data.
	/// Hint shows the text's hint through its custom hint or the shared one. Link opens the link
	/// keyed by the translation id.
	/// </summary>
	public virtual void DoText2DClick(TextClickStruct clicked) {
		if(clicked.text2D) {
			kText2D text2D = clicked.text2D;
			switch(clicked.region) {
			case TextRegion.Text:
				if(text2D.excludedFrom != TextModeExclusion.AllModes)
					SetSelectedText2D(text2D);
				break;
			case TextRegion.Flag:
				TextLanguageMode languageMode = text2D.GetLanguageMode();
				TextData data = null;
				// The mode is switched first, and data is read from the language now shown:
				// leaving Primary reads the secondary language's data.
				if(languageMode == TextLanguageMode.Primary) {
					text2D.SetLanguageMode(TextLanguageMode.Secondary);
					switch(text2D.dataType) {
					case DataType.Json:
						data = GetTextData(kData.secondaryLanguage.dbinit,
						                   text2D.jsonDataGroupId,
						                   text2D.jsonDataId,
						                   text2D.jsonDataIndex);
						break;
                    case DataType.XML:
						data = GetTextData(kData.secondaryLanguage.dataXML,
						                   text2D.xmlParentIndex,
						                   text2D.xmlChildIndex);
						break;
					}
				}
				else if(languageMode == TextLanguageMode.Secondary) {
					text2D.SetLanguageMode(TextLanguageMode.Primary);
					switch(text2D.dataType) {
					case DataType.Json:
						data = GetTextData(kData.language.dbinit,
						                   text2D.jsonDataGroupId,
						                   text2D.jsonDataId,
						                   text2D.jsonDataIndex);
						break;
                    case DataType.XML:
						data = GetTextData(kData.language.dataXML,
						                   text2D.xmlParentIndex,
						                   text2D.xmlChildIndex);
						break;
					}
				}
				text2D.SetText(data.text);
				text2D.SetHint(data.hint);
				break;
			case TextRegion.Hint:
				if(!kUtils.StringEmpty(text2D.GetHint())) {
					HintStruct hint = new HintStruct();
					hint.parent = text2D;
					hint.rawText = text2D.GetHint();
					hint.uptime = text2D.hintUptime;
					hint.maxWidth = text2D.hintMaxWidth;
					hint.languageMode = text2D.GetLanguageMode();
					if(text2D.customHint)
						text2D.customHint.Show(hint);
					else
						((kHint)k.textHint).Show(hint);
				}
				break;
			case TextRegion.Link:
				k.links.OpenLink(text2D.GetTranslationId());
				break;
			}
			k.events.DoText2DClick(text2D, clicked.region);
		}
	}

	/// <summary>
	/// Mirrors DoText2DClick for 3D texts, reading the hint from the text's hint field.
	/// </summary>
	public virtual void DoText3DClick(TextClickStruct clicked) {
		if(clicked.text3D) {
			kText3D text3D = clicked.text3D;
			switch(clicked.region) {
			case TextRegion.Text:
				if(text3D.excludedFrom != TextModeExclusion.AllModes)
					SetSelectedText3D(text3D);
				break;
			case TextRegion.Flag:
				TextLanguageMode languageMode = text3D.GetLanguageMode();
				TextData data = null;
				if(languageMode == TextLanguageMode.Primary) {
					text3D.SetLanguageMode(TextLanguageMode.Secondary);
					switch(text3D.dataType) {
					case DataType.Json:
						data = GetTextData(kData.secondaryLanguage.dbinit,
						                   text3D.jsonDataGroupId,
						                   text3D.jsonDataId,
						                   text3D.jsonDataIndex);
						break;
                    case DataType.XML:
						data = GetTextData(kData.secondaryLanguage.dataXML,
						                   text3D.xmlParentIndex,
						                   text3D.xmlChildIndex);
						break;
					}
				}
				else if(languageMode == TextLanguageMode.Secondary) {
					text3D.SetLanguageMode(TextLanguageMode.Primary);
					switch(text3D.dataType) {
					case DataType.Json:
						data = GetTextData(kData.language.dbinit,
						                   text3D.jsonDataGroupId,
						                   text3D.jsonDataId,
						                   text3D.jsonDataIndex);
						break;
                    case DataType.XML:
						data = GetTextData(kData.language.dataXML,
						                   text3D.xmlParentIndex,
						                   text3D.xmlChildIndex);
						break;
					}
				}
				text3D.SetText(data.text);
				text3D.SetHint(data.hint);
				break;
			case TextRegion.Hint:
				if(!kUtils.StringEmpty(text3D.hint)) {
					HintStruct hint = new HintStruct();
					hint.parent = text3D;
					hint.rawText = text3D.hint;
					hint.maxWidth = text3D.hintMaxWidth;
					hint.uptime = text3D.hintUptime;
					hint.languageMode = text3D.GetLanguageMode();
					if(text3D.customHint)
						text3D.customHint.Show(hint);
					else
						((kHint)k.textHint).Show(hint);
				}
				break;
			case TextRegion.Link:
				k.links.OpenLink(text3D.GetTranslationId());
				break;
			}
			k.events.DoText3DClick(text3D, clicked.region);
		}
	}

	/// <summary>
	/// A double click on the text region acts only in ExtraVisible and ExtraHidden modes. A visible
	/// text is hidden. A hidden one is revealed and selected, unless already selected, because
	/// selecting the current selection would clear it. The double-click event fires for every
	/// region.
	/// </summary>
	public virtual void DoText2DDoubleClick(TextClickStruct clicked) {
		if(clicked.text2D) {
			switch(clicked.region) {
			case TextRegion.Text:
				if(clicked.text2D.excludedFrom != TextModeExclusion.AllModes) {
					TextHiddenState hiddenState = clicked.text2D.GetHiddenState();
					if(textMode == TextMode.ExtraVisible || textMode == TextMode.ExtraHidden) {
						if(hiddenState == TextHiddenState.Visible)
							clicked.text2D.SetHiddenState(TextHiddenState.Hidden);
						else {
							clicked.text2D.SetHiddenState(TextHiddenState.Visible);
							if(clicked.text2D != selectedText2D)
								SetSelectedText2D(clicked.text2D);
						}
					}
				}
				break;
			}
			kService.events.DoText2DDoubleClick(clicked.text2D, clicked.region);
		}
	}

	/// <summary>
	/// Same rules as the 2D version; after a hidden-state change it also calls UpdateCollider.
	/// </summary>
	private void DoText3DDoubleClick(TextClickStruct clicked) {
		if(clicked.text3D) {
			switch(clicked.region) {
			case TextRegion.Text:
				if(clicked.text3D.excludedFrom != TextModeExclusion.AllModes) {
					TextHiddenState hiddenState = clicked.text3D.GetHiddenState();
					if(textMode == TextMode.ExtraVisible || textMode == TextMode.ExtraHidden) {
						if(hiddenState == TextHiddenState.Visible)
							clicked.text3D.SetHiddenState(TextHiddenState.Hidden);
						else {
							clicked.text3D.SetHiddenState(TextHiddenState.Visible);
							if(clicked.text3D != selectedText3D)
								SetSelectedText3D(clicked.text3D);
						}
						clicked.text3D.UpdateCollider();
					}
				}
				break;
			}
			k.events.DoText3DDoubleClick(clicked.text3D, clicked.region);
		}
	}

	/// <summary>
	/// Only texts loaded from data files are blanked; others keep their own strings.
	/// </summary>
	private void ClearText2DTexts() {
		foreach(kText2D t2D in text2Ds) {
			if(t2D.loadFromDataFile) {
				t2D.SetText(string.Empty);
				t2D.SetHint(string.Empty);
			}
		}
	}

	private void ClearText3DTexts() {
		foreach(kText3D t3D in text3Ds) {
			if(t3D.loadFromDataFile) {
				t3D.SetText(string.Empty);
				t3D.SetHint(string.Empty);
			}
		}
	}

	private void SkinSizeMultiplyText3D() {
		foreach(kText3D t3D in text3Ds)
			t3D.SkinSizeMultiply();
	}

	private void SkinSizeMultiplyText2D() {
		foreach(kText2D t2D in text2Ds)
			t2D.SkinSizeMultiply();
	}

	/// <summary>
	/// Reloads each data-backed text from the primary language. XML texts also get their
	/// translation id, and links are rechecked afterwards.
	/// </summary>
	private void UpdateText2DTexts() {
		TextData data;
		DataType dataType;
		foreach(kText2D t2D in text2Ds) {
			if(t2D.loadFromDataFile) {
				data = null;
				dataType = t2D.dataType;
				if(dataType == DataType.Json)
					data = GetTextData(kData.language.dbinit,
					                   t2D.jsonDataGroupId,
					                   t2D.jsonDataId,
					                   t2D.jsonDataIndex);
				else if(dataType == DataType.XML)
					data = GetTextData(kData.language.dataXML,
					                   t2D.xmlParentIndex,
					                   t2D.xmlChildIndex);
				t2D.SetText(data.text);
				t2D.SetHint(data.hint);
				if(dataType == DataType.XML) t2D.SetTranslationId(GetTranslationId(t2D.xmlParentIndex, t2D.xmlChildIndex));
				t2D.CheckLinks();
			}
		}
	}

	/// <summary>
	/// Same reload for 3D texts.
	/// </summary>
	private void UpdateText3DTexts() {
		TextData data;
		DataType dataType;
		foreach(kText3D t3D in text3Ds) {
			if(t3D.loadFromDataFile) {
				data = null;
				dataType = t3D.dataType;
				if(dataType == DataType.Json)
					data = GetTextData(kData.language.dbinit,
					                   t3D.jsonDataGroupId,
					                   t3D.jsonDataId,
					                   t3D.jsonDataIndex);
				if(dataType == DataType.XML)
					data = GetTextData(kData.language.dataXML,
					                   t3D.xmlParentIndex,
					                   t3D.xmlChildIndex);
				t3D.SetText(data.text);
				t3D.SetHint(data.hint);
				if(dataType == DataType.XML) t3D.SetTranslationId(GetTranslationId(t3D.xmlParentIndex, t3D.xmlChildIndex));
				t3D.CheckLinks();
			}
		}
	}

	/// <summary>
	/// Clears the selection first; texts excluded from all modes keep their current mode.
	/// </summary>
	private void SetTextModeText2D(TextMode _textMode) {
		ClearSelected();
		foreach (kText2D t2D in text2Ds)
		{
			if(t2D.excludedFrom != TextModeExclusion.AllModes)
				t2D.SetMode(_textMode);
		}
	}

	private void SetTextModeText3D(TextMode _textMode) {
		ClearSelected();
		foreach(kText3D t3D in text3Ds)
		{
			if(t3D.excludedFrom != TextModeExclusion.AllModes)
				t3D.SetMode(_textMode);
        }
	}

	/// <summary>
	/// Selecting the currently selected text clears it, so clicks toggle. Both 2D and 3D selections
	/// are cleared, so at most one text is selected overall. Example: clicking A selects A,
	/// clicking A again leaves none, and clicking B then selects B.
	/// </summary>
	private void SetSelectedText2D(kText2D text2D) {
		kText2D lastSelected = selectedText2D;
		ClearSelected();
		if(text2D && text2D != lastSelected) {
			if(text2D.excludedFrom != TextModeExclusion.AllModes) {
				text2D.SetSelectedState(TextSelectedState.Normal);
				selectedText2D = text2D;
			}
		}
	}

	private void SetSelectedText3D(kText3D text3D) {
		kText3D lastSelected = selectedText3D;
		ClearSelected();
		if(text3D && text3D != lastSelected) {
			if(text3D.excludedFrom != TextModeExclusion.AllModes) {
				text3D.SetSelectedState(TextSelectedState.Normal);
				selectedText3D = text3D;
			}
		}
	}

	public virtual kText2D GetSelectedText2D() {
		return selectedText2D;
	}

	public virtual kText3D GetSelectedText3D() {
		return selectedText3D;
	}

	private void ClearSelectedText2D() {
		if(selectedText2D) {
			selectedText2D.SetSelectedState(TextSelectedState.None);
			selectedText2D = null;
		}
	}

	private void ClearSelectedText3D() {
		if(selectedText3D) {
			selectedText3D.SetSelectedState(TextSelectedState.None);
			selectedText3D = null;
		}
	}

	/// <summary>
	/// Returns every text to the primary language, undoing flag toggles.
	/// </summary>
	private void ResetLanguageMode() {
		foreach(kText2D t2D in text2Ds) {
			t2D.SetLanguageMode(TextLanguageMode.Primary);
		}
		foreach(kText3D t3D in text3Ds) {
			t3D.SetLanguageMode(TextLanguageMode.Primary);
		}
	}

	/// <summary>
	/// Shared resources are reloaded before each text updates its textures.
	/// </summary>
	private void UpdateTextures() {
		text2DResources.Load2DTextures();
		text3DResources.Load3DTextures();
		foreach(kText2D text2D in text2Ds)
			text2D.UpdateTextures();
		foreach(kText3D text3D in text3Ds)
			text3D.UpdateTextures();
	}

	private void UpdateFonts() {
		foreach(kText2D text2D in text2Ds)
			text2D.UpdateFont();
		foreach(kText3D text3D in text3Ds)
			text3D.UpdateFont();
	}

	/// <summary>
	/// Scales 10 px per 610 px of screen height with a floor of 10. A 1080 px screen gives about
	/// 17.7; a 480 px screen gives 7.9, raised to 10.
	/// </summary>
	private void SetClickDistance() {
		clickDistance = (10 * (((float)(Screen.height)) / 610f));
		if(!(clickDistance >= 10))
			clickDistance = 10;
	}

	/// <summary>
	/// Coroutine. A running text game is stopped, then modes, textures and texts are reapplied, and
	/// after one second the game restarts.
	/// </summary>
	public virtual System.Collections.IEnumerator OnLanguageChanged(object[] @params) {
		if(textMode == TextMode.Game)
			k.textGame.Stop(true);
		SetTextModeText2D(textMode);
		SetTextModeText3D(textMode);
		UpdateTextures();
		UpdateTexts();
		if(textMode == TextMode.Game) {
			yield return new WaitForSeconds(1f);
			k.textGame.Play();
		}
	}

	/// <summary>
	/// Resets all texts to the primary language; texts are reloaded only in Common mode.
	/// </summary>
	public virtual void OnSecondaryLanguageChanged(object[] @params) {
		ResetLanguageMode();
		if(textMode == TextMode.Common)
			UpdateTexts();
	}

	/// <summary>
	/// Before initialization only the skin size multipliers run. After it, fonts, textures and the
	/// mode are reapplied without restarting the text game.
	/// </summary>
	public virtual void OnSkinChanged(object[] @params) {
		if(initialized) {
			UpdateFonts();
			UpdateTextures();
			SetTextMode(textMode, false);
		}
		SkinSizeMultiplyText2D();
		SkinSizeMultiplyText3D();
	}

	/// <summary>
	/// Expects the previous camera in params[0] and the new one in params[1], coercing each if
	/// needed. When they differ, data-backed texts on layers the previous camera saw are reloaded
	/// from primary language data. It iterates k.textManager's registries rather than this
	/// instance's.
	/// </summary>
	public virtual void OnCameraChanged(object[] @params) {
		currentCamera = k.cameraManager.GetCurrentCamera();
		object p1 = @params[0];
		if(!(p1 is kCameraControl))
			p1 = Boo.Lang.Runtime.RuntimeServices.Coerce(p1, typeof(kCameraControl));
		kCameraControl lastCamera = (kCameraControl)p1;
		object p2 = @params[1];
		if(!(p2 is kCameraControl))
			p2 = Boo.Lang.Runtime.RuntimeServices.Coerce(p2, typeof(kCameraControl));
		kCameraControl curCamera = (kCameraControl)p2;
		TextData data = null;
		if(lastCamera != curCamera) {
			foreach(kText2D t2D in k.textManager.text2Ds) {
				if(lastCamera && kUtils.IsLayerInLayerMask(t2D.gameObject.layer, lastCamera.GetComponent<Camera>().cullingMask) &&
				   t2D.loadFromDataFile) {
					data = new TextData();
					DataType dataType = t2D.dataType;
					if(dataType == DataType.Json)
						data = GetTextData(kData.language.dbinit,
						                   t2D.jsonDataGroupId,
						                   t2D.jsonDataId,
						                   t2D.jsonDataIndex);
					else if(dataType == DataType.XML)
						data = GetTextData(kData.language.dataXML,
						                   t2D.xmlParentIndex,
						                   t2D.xmlChildIndex);
					t2D.SetText(data.text);
					t2D.SetHint(data.hint);
				}
			}
			foreach(kText3D t3D in k.textManager.text3Ds) {
				if(lastCamera && kUtils.IsLayerInLayerMask(t3D.gameObject.layer, lastCamera.GetComponent<Camera>().cullingMask) &&
				   t3D.loadFromDataFile) {
					data = new TextData();
					DataType dataType = t3D.dataType;
					if(dataType == DataType.Json)
						data = GetTextData(kData.language.dbinit,
						                   t3D.jsonDataGroupId,
						                   t3D.jsonDataId,
						                   t3D.jsonDataIndex);
					else if(dataType == DataType.XML)
						data = GetTextData(kData.language.dataXML,
						                   t3D.xmlParentIndex,
						                   t3D.xmlChildIndex);
					t3D.SetText(data.text);
					t3D.SetHint(data.hint);
				}
			}
		}
	}

	/// <summary>
	/// Keeps clickDistance tied to the current screen height.
	/// </summary>
	public virtual void OnScreenResize(object[] @params) {
		SetClickDistance();
	}

	/// <summary>
	/// Orientation changes swap screen height, so the click radius is recomputed.
	/// </summary>
	public virtual void OnScreenOrientationChanged(object[] @params) {
		SetClickDistance();
	}

	/// <summary>
	/// Reloads shared and per-text textures.
	/// </summary>
	public virtual void OnReady() {
		UpdateTextures();
	}

	public virtual void Main() {

	}
}
