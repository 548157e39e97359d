/*
 * Runs in the editor and copies a target UI object's RectTransform, layout, fitter and Text
 * settings into public fields, then on request logs generated setup script text built from those
 * copies. Update first picks the target (falling back to this component's own GameObject), then
 * calls UpdateReferences to refresh every copy, then handles three one-shot flags that trigger a
 * print method and clear themselves. The string builders read the copied fields, except
 * GetCreateRectTransformData, which reads rectTransform directly, so SetTarget and
 * UpdateReferences must run before any of them. GetInitHierarchyCode retargets the component at
 * each child in turn, so afterwards it stays pointed at the last child visited.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[ExecuteInEditMode]
public class RectTransformInspector : MonoBehaviour
{
	/// <summary>
	/// Object whose settings are mirrored; when null, Update targets this component's own
	/// GameObject.
	/// </summary>
	public GameObject targetGameObject;
	/// <summary>
	/// RectTransform of targetGameObject as set by SetTarget; Update retargets when it is missing
	/// or belongs to a different object.
	/// </summary>
	public RectTransform rectTransform;

	/// <summary>
	/// One-shot triggers meant to be ticked in the inspector: Update runs the matching print method
	/// once and clears the flag in the same frame.
	/// </summary>
	public bool printInitCode;
	public bool printInitHierarchyCode;
	public bool printSetup;

	/// <summary>
	/// Snapshot of rectTransform taken by UpdateReferences on every refresh; GetRectransformSetup
	/// formats these copies, not the live values.
	/// </summary>
	public Vector2 anchoredPosition;
	public Vector3 anchoredPosition3D;
	public Vector2 anchorMin;
	public Vector2 anchorMax;
	public Vector2 offsetMin;
	public Vector2 offsetMax;
	public Vector2 pivot;
	public Rect rect;
	public Vector2 sizeDelta;

	/// <summary>
	/// Cached component references. SetTarget clears them and UpdateReferences looks each one up
	/// only while it is null, so each stays null when the target lacks that component.
	/// </summary>
	public VerticalLayoutGroup verticalLayoutGroup;
	public HorizontalLayoutGroup horizontalLayoutGroup;
	public LayoutElement layoutElement;
	public ContentSizeFitter contentSizeFitter;
	public Text text;

	/// <summary>
	/// Rebuilt as a new RectOffset on each refresh, holding the group's four padding values rather
	/// than referencing the group's own padding object.
	/// </summary>
	public RectOffset verticalLayoutGroupPadding;
	public TextAnchor verticalLayoutGroupChildAlignment;
	public bool verticalLayoutGroupChildForceExpandWidth;
	public bool verticalLayoutGroupChildForceExpandHeight;

	public RectOffset horizontalLayoutGroupPadding;
	public TextAnchor horizontalLayoutGroupChildAlignment;
	public bool horizontalLayoutGroupChildForceExpandWidth;
	public bool horizontalLayoutGroupChildForceExpandHeight;

	public bool layoutElementIgnoreLayout;
	/// <summary>
	/// -1 is the value GetInitCode treats as "not set" and skips, so nothing is emitted for these
	/// until a LayoutElement has been read.
	/// </summary>
	public float layoutElementMinWidth = -1;
	public float layoutElementMinHeight = -1;
	public float layoutElementPreferredWidth = -1;
	public float layoutElementPreferredHeight = -1;
	public float layoutElementFlexibleWidth = -1;
	public float layoutElementFlexibleHeight = -1;

	public ContentSizeFitter.FitMode contentSizeFitterVerticalFit;
	public ContentSizeFitter.FitMode contentSizeFitterHorizontalFit;

	/// <summary>
	/// Starting values before any Text is read; a retarget to an object without Text keeps the old
	/// values, but GetInitCode only prints them while text is non-null.
	/// </summary>
	public int textFontSize = -1;
	public Color textColor = Color.clear;
	public FontStyle textFontStyle;
	public HorizontalWrapMode textHorizontalOverflow;
	public VerticalWrapMode textVerticalOverflow;
	public bool textSupportRichText;
	public TextAnchor textAlignment;
	public float textLineSpacing;
	public bool textResizeTextForBestFit;

	/// <summary>
	/// Four slots because GetWorldCorners writes one Vector3 per corner of the rectangle.
	/// </summary>
	public Vector3[] worldCorners = new Vector3[4];

	public virtual void Start ()
	{
		
	}
	
	/// <summary>
	/// Assumes the object has a RectTransform, since UpdateReferences reads it without a check. The
	/// five component references are cleared because UpdateReferences only looks up a component
	/// while its reference is null; without this the previous target's components would keep being
	/// read.
	/// </summary>
	public virtual void SetTarget (GameObject _targetGameObject)
	{
		targetGameObject = _targetGameObject;
		rectTransform = (RectTransform)_targetGameObject.GetComponent (typeof(RectTransform));
		verticalLayoutGroup = null;
		horizontalLayoutGroup = null;
		layoutElement = null;
		contentSizeFitter = null;
		text = null;
		UpdateReferences ();
	}

	/// <summary>
	/// Copies every RectTransform property, then each optional component's settings. Fields for a
	/// component that is absent are left holding whatever they held before.
	/// </summary>
	public virtual void UpdateReferences ()
	{
		anchoredPosition = rectTransform.anchoredPosition;
		anchoredPosition3D = rectTransform.anchoredPosition3D;
		anchorMax = rectTransform.anchorMax;
		anchorMin = rectTransform.anchorMin;
		offsetMax = rectTransform.offsetMax;
		offsetMin = rectTransform.offsetMin;
		pivot = rectTransform.pivot;
		rect = rectTransform.rect;
		sizeDelta = rectTransform.sizeDelta;

		// Lazy lookup: GetComponent runs only while the reference is empty, so after the first hit
		// the cached component is reused on each frame.
		if (!verticalLayoutGroup)
			verticalLayoutGroup = (VerticalLayoutGroup)targetGameObject.GetComponent (typeof(VerticalLayoutGroup));
		if (verticalLayoutGroup) {
			// For padding (left 8, right 8, top 4, bottom 0), the copy holds the same four
			// numbers, which GetInitCode and GetComponentSetup print in left, right, top, bottom
			// order.
			verticalLayoutGroupPadding = new RectOffset (0, 0, 0, 0);
			verticalLayoutGroupPadding.left = verticalLayoutGroup.padding.left;
			verticalLayoutGroupPadding.right = verticalLayoutGroup.padding.right;
			verticalLayoutGroupPadding.top = verticalLayoutGroup.padding.top;
			verticalLayoutGroupPadding.bottom = verticalLayoutGroup.padding.bottom;
			verticalLayoutGroupChildAlignment = verticalLayoutGroup.childAlignment;
			verticalLayoutGroupChildForceExpandWidth = verticalLayoutGroup.childForceExpandWidth;
			verticalLayoutGroupChildForceExpandHeight = verticalLayoutGroup.childForceExpandHeight;
		}

		if (!horizontalLayoutGroup)
			horizontalLayoutGroup = (HorizontalLayoutGroup)targetGameObject.GetComponent (typeof(HorizontalLayoutGroup));
		if (horizontalLayoutGroup) {
			horizontalLayoutGroupPadding = new RectOffset (0, 0, 0, 0);
			horizontalLayoutGroupPadding.left = horizontalLayoutGroup.padding.left;
			horizontalLayoutGroupPadding.right = horizontalLayoutGroup.padding.right;
			horizontalLayoutGroupPadding.top = horizontalLayoutGroup.padding.top;
			horizontalLayoutGroupPadding.bottom = horizontalLayoutGroup.padding.bottom;
			horizontalLayoutGroupChildAlignment = horizontalLayoutGroup.childAlignment;
			horizontalLayoutGroupChildForceExpandWidth = horizontalLayoutGroup.childForceExpandWidth;
			horizontalLayoutGroupChildForceExpandHeight = horizontalLayoutGroup.childForceExpandHeight;
		}
		
		if (!layoutElement)
			layoutElement = (LayoutElement)targetGameObject.GetComponent (typeof(LayoutElement));
		if (layoutElement) {
			layoutElementIgnoreLayout = layoutElement.ignoreLayout;
			layoutElementMinWidth = layoutElement.minWidth;
			layoutElementMinHeight = layoutElement.minHeight;
			layoutElementPreferredWidth = layoutElement.preferredWidth;
			layoutElementPreferredHeight = layoutElement.preferredHeight;
			layoutElementFlexibleWidth = layoutElement.flexibleWidth;
			layoutElementFlexibleHeight = layoutElement.flexibleHeight;
		}
		
		if (!contentSizeFitter)
			contentSizeFitter = (ContentSizeFitter)targetGameObject.GetComponent (typeof(ContentSizeFitter));
		if (contentSizeFitter) {
			contentSizeFitterVerticalFit = contentSizeFitter.verticalFit;
			contentSizeFitterHorizontalFit = contentSizeFitter.horizontalFit;
		}
		
		if (!text)
			text = (Text)targetGameObject.GetComponent (typeof(Text));
		if(text)
		{
			textFontSize = text.fontSize;
			textColor = text.color;
			textFontStyle = text.fontStyle;
			textHorizontalOverflow = text.horizontalOverflow;
			textVerticalOverflow = text.verticalOverflow;
			textSupportRichText = text.supportRichText;
			textAlignment = text.alignment;
			textLineSpacing = text.lineSpacing;
			textResizeTextForBestFit = text.resizeTextForBestFit;
		}

		// A fresh array each call, so the field never shares storage with an earlier snapshot.
		worldCorners = new Vector3[4];
		rectTransform.GetWorldCorners (worldCorners);
	}

	/// <summary>
	/// With ExecuteInEditMode this also runs in the editor. Retargeting and refreshing come before
	/// the print flags so the logged code reflects the values read in this same frame.
	/// </summary>
	public virtual void Update ()
	{
		// An empty target defaults to this object; a target whose cached RectTransform is gone or
		// belongs to another object is re-read through SetTarget.
		if (!targetGameObject)
			SetTarget (gameObject);
		else if (!rectTransform || rectTransform.gameObject != targetGameObject)
			SetTarget (targetGameObject);
		// Falls back to this component's own RectTransform when none is cached, even if
		// targetGameObject is a different object.
		if (!rectTransform)
			rectTransform = (RectTransform)GetComponent (typeof(RectTransform));
		UpdateReferences ();

		// Each flag is cleared after its print, so one tick produces exactly one log entry.
		if (printSetup) {
			PrintSetup ();
			printSetup = false;
		}

		if (printInitCode) {
			PrintInitCode ();
			printInitCode = false;
		}

		if (printInitHierarchyCode) {
			PrintInitHierarchyCode ();
			printInitHierarchyCode = false;
		}
	}

	/// <summary>
	/// Emits one assignment per copied property, each prefixed with the target's name; rotation and
	/// scale are always written as zero and one rather than read. Example: target "Panel" with
	/// anchoredPosition (10, -20) gives "\tPanel.rectTransform.anchoredPosition = new Vector2(10,
	/// -20);".
	/// </summary>
	public virtual string GetRectransformSetup ()
	{
		string s = string.Empty;

		s += "\t" + targetGameObject.name + ".rectTransform.anchoredPosition = new Vector2(" + anchoredPosition.x + ", " + anchoredPosition.y + ");\n";
		s += "\t" + targetGameObject.name + ".rectTransform.anchoredPosition3D = new Vector3(" + anchoredPosition3D.x + ", " + anchoredPosition3D.y + ", " + anchoredPosition3D.z + ");\n";
		s += "\t" + targetGameObject.name + ".rectTransform.anchorMin = new Vector2(" + anchorMin.x + ", " + anchorMin.y + ");\n";
		s += "\t" + targetGameObject.name + ".rectTransform.anchorMax = new Vector2(" + anchorMax.x + ", " + anchorMax.y + ");\n";
		s += "\t" + targetGameObject.name + ".rectTransform.offsetMin = new Vector2(" + offsetMin.x + ", " + offsetMin.y + ");\n";
		s += "\t" + targetGameObject.name + ".rectTransform.offsetMax = new Vector2(" + offsetMax.x + ", " + offsetMax.y + ");\n";
		s += "\t" + targetGameObject.name + ".rectTransform.pivot = new Vector2(" + pivot.x + ", " + pivot.y + ");\n";
		s += "\t" + targetGameObject.name + ".rectTransform.sizeDelta = new Vector2(" + sizeDelta.x + ", " + sizeDelta.y + ");\n";
		s += "\t" + targetGameObject.name + ".rectTransform.localEulerAngles = Vector3.zero;\n";
		s += "\t" + targetGameObject.name + ".rectTransform.localScale = Vector3.one;\n\t\n";
		return s;
	}

	/// <summary>
	/// Emits one call block per layout component found on the target; ContentSizeFitter and Text
	/// are not covered here. Booleans are lowercased because bool.ToString returns "True" or
	/// "False".
	/// </summary>
	public virtual string GetComponentSetup ()
	{
		string s = string.Empty;
		if (verticalLayoutGroup) {
			s += "\t" + "SetVerticalLayoutGroup(\n";
			s += "\t" + "\t" + "RectOffset(" + verticalLayoutGroupPadding.left + ", " + verticalLayoutGroupPadding.right + ", " + verticalLayoutGroupPadding.top + ", " + verticalLayoutGroupPadding.bottom + "),\t\t\t//padding\n";
			s += "\t" + "\t" + "TextAnchor." + (verticalLayoutGroupChildAlignment) + ",\t\t//alignment\n";
			s += "\t" + "\t" + verticalLayoutGroupChildForceExpandWidth.ToString ().ToLower () + ",\t\t\t\t\t\t\t//childForceExpandWidth\n";
			s += "\t" + "\t" + verticalLayoutGroupChildForceExpandHeight.ToString ().ToLower () + "\t\t\t\t\t\t\t//childForceExpandHeight\n";
			s += "\t" + ");\n\t\n";
		}
		if (horizontalLayoutGroup) {
			s += "\t" + "SetHorizontalLayoutGroup(\n";
			s += "\t" + "\t" + "RectOffset(" + horizontalLayoutGroupPadding.left + ", " + horizontalLayoutGroupPadding.right + ", " + horizontalLayoutGroupPadding.top + ", " + horizontalLayoutGroupPadding.bottom + "),\t\t\t//padding\n";
			s += "\t" + "\t" + "TextAnchor." + (horizontalLayoutGroupChildAlignment) + ",\t\t\t//alignment\n";
			s += "\t" + "\t" + horizontalLayoutGroupChildForceExpandWidth.ToString ().ToLower () + ",\t\t\t\t\t\t\t//childForceExpandWidth\n";
			s += "\t" + "\t" + horizontalLayoutGroupChildForceExpandHeight.ToString ().ToLower () + "\t\t\t\t\t\t\t//childForceExpandHeight\n";
			s += "\t" + ");\n\t\n";
		}

		// The -1 "unset" values are printed as they are here, unlike GetInitCode, which skips
		// them.
		if (layoutElement) {
			s += "\t" + "SetLayoutElement(\n";
			s += "\t" + "\t" + layoutElementMinWidth + ",\t\t\t\t\t\t\t\t//minWidth\n";
			s += "\t" + "\t" + layoutElementMinHeight + ",\t\t\t\t\t\t\t\t//minHeight\n";
			s += "\t" + "\t" + layoutElementPreferredWidth + ", \t\t\t\t\t\t\t//preferredWidth\n";
			s += "\t" + "\t" + layoutElementPreferredHeight + ",\t\t\t\t\t\t\t\t//preferredHeight\n";
			s += "\t" + "\t" + layoutElementFlexibleWidth + ",\t\t\t\t\t\t\t\t//flexibleWidth\n";
			s += "\t" + "\t" + layoutElementFlexibleHeight + "\t\t\t\t\t\t\t\t//flexibleHeight\n";
			s += "\t" + ");\n\t\n";
		}

		return s;
	}

	/// <summary>
	/// Concatenates the three generators into a single log entry. The extra leading tab lands only
	/// on the first line of each piece, since each piece already starts its lines with a tab.
	/// </summary>
	public virtual void PrintSetup ()
	{
		string s = string.Empty;
		s += "\t" + GetRectransformSetup ();
		s += "\t" + GetComponentSetup ();
		s += "\t" + GetInitCode ();
		Debug.Log (s);
	}

	public virtual void PrintInitCode ()
	{
		Debug.Log (GetInitCode ());
	}

	public virtual void PrintInitHierarchyCode ()
	{
		Debug.Log (GetInitHierarchyCode ());
	}

	/// <summary>
	/// Builds three buffers side by side and joins them at the end, so the output lists all
	/// declarations, then all AddHierarchyElement calls, then one creation and init block per
	/// object, in the order GetComponentsInChildren returns them. That list includes this object's
	/// own Transform. Each iteration calls SetTarget, so the fields, and the GetInitCode output
	/// appended per child, describe that child.
	/// </summary>
	public virtual string GetInitHierarchyCode ()
	{
		string s = string.Empty;

		GUIHierarchyElement elScript = null;
		GUIHierarchyImage imageScript = null;
		GUIHierarchyLabel labelScript = null;
		GUIHierarchyButton buttonScript = null;
		GUIHierarchySlider sliderScript = null;

		//class references
		string varInitString = string.Empty;

		//hierarchy
		string initializationString = string.Empty;

		//scripts
		string scriptsString = string.Empty;
	
		// Gets Transforms, so every child of this object is visited whether or not it has a
		// hierarchy script.
		Component[] childTransforms = gameObject.GetComponentsInChildren (typeof(Transform));
		foreach(Transform childTransform in childTransforms) {
			SetTarget (childTransform.gameObject);
			elScript = (GUIHierarchyElement)childTransform.gameObject.GetComponent (typeof(GUIHierarchyElement));
			imageScript = (GUIHierarchyImage)childTransform.gameObject.GetComponent (typeof(GUIHierarchyImage));
			labelScript = (GUIHierarchyLabel)childTransform.gameObject.GetComponent (typeof(GUIHierarchyLabel));
			buttonScript = (GUIHierarchyButton)childTransform.gameObject.GetComponent (typeof(GUIHierarchyButton));
			sliderScript = (GUIHierarchySlider)childTransform.gameObject.GetComponent (typeof(GUIHierarchySlider));
		
			// Opens an if block that tests the generated variable, so the creation call inside it
			// runs only while that variable is still null.
			scriptsString += "\t" + "\n";
			scriptsString += "\t" + "if(" + targetGameObject.name + " == null){\n";

			// Priority order slider, button, label, image, element: the first script found decides
			// the declared type, so an object with several scripts is declared once. An object
			// with none gets an empty if block and still gets an AddHierarchyElement line.
			if (sliderScript != null) {
				varInitString += "\t" + "var " + targetGameObject.name + " : GUIHierarchySlider;\n";
				// Each creation call passes the parent's name as a variable reference, so the
				// parent's own block must come earlier in the generated text. Slider size and step
				// values and the '???' arguments are written as literal text.
				scriptsString += "\t" + "\t" + targetGameObject.name + " = manager.CreateGUIHierarchySlider('" + targetGameObject.name + "', " + targetGameObject.transform.parent.name + ".transform, Vector2(80, 25), 10);\n";
			} else if (buttonScript != null) {
				varInitString += "\t" + "var " + targetGameObject.name + " : GUIHierarchyButton;\n";
				scriptsString += "\t" + "\t" + targetGameObject.name + " = manager.CreateGUIHierarchyButton('" + targetGameObject.name + "', " + targetGameObject.transform.parent.name + ".transform, '???', '???');\n";
			} else if(labelScript != null) {
				varInitString += "\t" + "var " + targetGameObject.name + " : GUIHierarchyLabel;\n";
				scriptsString += "\t" + "\t" + targetGameObject.name + " = manager.CreateGUIHierarchyLabel('" + targetGameObject.name + "', " + targetGameObject.transform.parent.name + ".transform, '???');\n";
			} else if(imageScript != null) {
				varInitString += "\t" + "var " + targetGameObject.name + " : GUIHierarchyImage;\n";
				scriptsString += "\t" + "\t" + targetGameObject.name + " = manager.CreateGUIHierarchyImage('" + targetGameObject.name + "', " + targetGameObject.transform.parent.name + ".transform, '???');\n";
			} else if(elScript != null) {
				varInitString += "\t" + "var " + targetGameObject.name + " : GUIHierarchyElement;\n";
				scriptsString += "\t" + "\t" + targetGameObject.name + " = manager.CreateGUIHierarchyElement('" + targetGameObject.name + "', " + targetGameObject.transform.parent.name + ".transform);\n";
			}
		
			initializationString += "\t" +"AddHierarchyElement(" + targetGameObject.name + ");\n";

			scriptsString += "\t" + "}\n";

			// Appends the child's own init code after the closing brace, outside the null check.
			scriptsString += GetInitCode ();
			scriptsString += "\t" + "\n";
		}

		s += varInitString;
		s += "\t" + "\n";
		s += initializationString;
		s += "\t" + "\n";
		s += scriptsString;
	
		return s;
	}

	/// <summary>
	/// Maps the live anchor layout to one TextAnchor preset for a CreateRectTransformData call,
	/// using rectTransform.name, which is the GameObject's name. Layouts that match no preset
	/// produce an empty string.
	/// </summary>
	public virtual string GetCreateRectTransformData ()
	{
		string s = string.Empty;

		// offsetMax is passed only when either of its components is positive: (-10, 5) gives
		// "Vector2(-10, 5)", while (-10, -5) gives "Vector2.zero".
		string offsetData = "Vector2.zero";
		if (rectTransform.offsetMax.x > 0 || rectTransform.offsetMax.y > 0) {
			offsetData = "Vector2(" + rectTransform.offsetMax.x + ", " + rectTransform.offsetMax.y + ")";
		}
		
		// Exact float comparisons, so the anchors must be exactly 0 or 1 to count as stretched or
		// as sitting on a corner.
		bool isFullHorizontal = rectTransform.anchorMin.x == 0 && rectTransform.anchorMax.x == 1; 
		bool isFullVertical = rectTransform.anchorMin.y == 0 && rectTransform.anchorMax.y == 1;
		bool isCenter = rectTransform.anchorMin.x == rectTransform.anchorMax.x && rectTransform.anchorMin.y == rectTransform.anchorMax.y;

		// Stretched on both axes is written as MiddleCenter.
		if (isFullHorizontal && isFullVertical)
			s += "\t" + rectTransform.name + ".CreateRectTransformData(TextAnchor.MiddleCenter, " + offsetData + ");\n";
		else if (isFullHorizontal) {
			// Horizontal stretch with both y anchors at 0 gives LowerCenter and both at 1 gives
			// UpperCenter; any other y, such as 0.5, emits nothing.
			if (rectTransform.anchorMin.y == 0)
				if (rectTransform.anchorMax.y == 0)
					s += "\t" + rectTransform.name + ".CreateRectTransformData(TextAnchor.LowerCenter, " + offsetData + ");\n";
			if (rectTransform.anchorMin.y == 1)
				if (rectTransform.anchorMax.y == 1)
					s += "\t" + rectTransform.name + ".CreateRectTransformData(TextAnchor.UpperCenter, " + offsetData + ");\n";
		} else if (isFullVertical) {
			// The vertical-stretch case mirrors this on x: both x anchors at 0 give MiddleLeft and
			// both at 1 give MiddleRight.
			if (rectTransform.anchorMin.x == 0)
				if (rectTransform.anchorMax.x == 0)
					s += "\t" + rectTransform.name + ".CreateRectTransformData(TextAnchor.MiddleLeft, " + offsetData + ");\n";
			if (rectTransform.anchorMin.x == 1)
				if (rectTransform.anchorMax.x == 1)
					s += "\t" + rectTransform.name + ".CreateRectTransformData(TextAnchor.MiddleRight, " + offsetData + ");\n";
		} else if (isCenter) {
			// A point anchor (min equal to max) is written only for the four corners; anchors at
			// (0.5, 0.5), for example, produce nothing.
			if (rectTransform.anchorMin.x == 0)
				if (rectTransform.anchorMin.y == 0)
					s += "\t" + rectTransform.name + ".CreateRectTransformData(TextAnchor.LowerLeft, " + offsetData + ");\n";
			if (rectTransform.anchorMin.x == 1)
				if (rectTransform.anchorMin.y == 0)
					s += "\t" + rectTransform.name + ".CreateRectTransformData(TextAnchor.LowerRight, " + offsetData + ");\n";
			if (rectTransform.anchorMin.x == 0)
				if (rectTransform.anchorMin.y == 1)
					s += "\t" + rectTransform.name + ".CreateRectTransformData(TextAnchor.UpperLeft, " + offsetData + ");\n";
			if (rectTransform.anchorMin.x == 1)
				if (rectTransform.anchorMin.y == 1)
					s += "\t" + rectTransform.name + ".CreateRectTransformData(TextAnchor.UpperRight, " + offsetData + ");\n";
		}

		return s;
	}

	/// <summary>
	/// Builds the per-object init script from the preset line plus the copied component settings.
	/// setData is reused as a gate: it is forced true for layout groups, so their settings object
	/// and Set call are always written, but it depends on non-default values for LayoutElement and
	/// ContentSizeFitter.
	/// </summary>
	public virtual string GetInitCode ()
	{
		string s = string.Empty;
		
		s += GetCreateRectTransformData ();
		bool setData = false;
		// Declares a local named text once up front, so the text property lines further down have
		// a variable to assign to.
		if (text)
			s += "\t" + "var text : GUIHierarchyLabel;\n";
		
		// Both group branches write to the same layoutGroupSettings field, and each starts with a
		// new settings object, so on an object with both groups the two blocks stay separate.
		if (verticalLayoutGroup) {
			setData = true;
			if (setData)
				s += "\t" + targetGameObject.name + ".layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();\n";
			// Padding and alignment are written only when they differ from all-zero and UpperLeft,
			// and each one also sets its matching Mirror flag to true.
			if (!RectoffsetNull (verticalLayoutGroupPadding)) {
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.padding = RectOffset(" + verticalLayoutGroupPadding.left + ", " + verticalLayoutGroupPadding.right + ", " + verticalLayoutGroupPadding.top + ", " + verticalLayoutGroupPadding.bottom + ");\n";
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.paddingMirror = true;\n";
			}
			if (verticalLayoutGroupChildAlignment != TextAnchor.UpperLeft) {
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.childAlignment = TextAnchor." + verticalLayoutGroupChildAlignment + ";\n";
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.childAlignmentMirror = true;\n";
			}
			if (verticalLayoutGroupChildForceExpandWidth)
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.childForceExpandWidth = true;\n";
			if (verticalLayoutGroupChildForceExpandHeight)
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.childForceExpandHeight = true;\n";
			if (setData)
				s += "\t" + targetGameObject.name + ".SetVerticalLayoutGroup(" + targetGameObject.name + ".layoutGroupSettings);\n\t\n";
		}
		if (horizontalLayoutGroup) {
			setData = true;
			if (setData)
				s += "\t" + targetGameObject.name + ".layoutGroupSettings = new GUIHierarchyElementLayoutGroupSettings();\n";
			if (!RectoffsetNull (horizontalLayoutGroupPadding)) {
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.padding = RectOffset(" + horizontalLayoutGroupPadding.left + ", " + horizontalLayoutGroupPadding.right + ", " + horizontalLayoutGroupPadding.top + ", " + horizontalLayoutGroupPadding.bottom + ");\n";
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.paddingMirror = true;\n";
			}
			if (horizontalLayoutGroupChildAlignment != TextAnchor.UpperLeft) {
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.childAlignment = TextAnchor." + horizontalLayoutGroupChildAlignment + ";\n";
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.childAlignmentMirror = true;\n";
			}

			if (horizontalLayoutGroupChildForceExpandWidth)
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.childForceExpandWidth = true;\n";
			if (horizontalLayoutGroupChildForceExpandHeight)
				s += "\t" + targetGameObject.name + ".layoutGroupSettings.childForceExpandHeight = true;\n";
			if (setData)
				s += "\t" + targetGameObject.name + ".SetHorizontalLayoutGroup(" + targetGameObject.name + ".layoutGroupSettings);\n\t\n";
		}

		// setData becomes true when any value differs from its -1 sentinel or ignoreLayout is set.
		// Example: only preferredHeight 40 gives a new settings object, one preferredHeight line
		// and the SetLayoutElement call.
		if (layoutElement) {
			setData = false;
			if (layoutElementIgnoreLayout || layoutElementMinWidth != -1 || layoutElementMinHeight != -1 || layoutElementPreferredWidth != -1 || layoutElementPreferredHeight != -1 || layoutElementFlexibleWidth != -1 || layoutElementFlexibleHeight != -1)
				setData = true;
			
			if (setData)
				s += "\t" + targetGameObject.name + ".layoutElementSettings = new GUIHierarchyElementLayoutElementSettings();\n";
			
			if (layoutElementIgnoreLayout)
				s += "\t" + targetGameObject.name + ".layoutElementSettings.ignoreLayout = true;\n";
			if (layoutElementMinWidth != -1)
				s += "\t" + targetGameObject.name + ".layoutElementSettings.minWidth = " + layoutElementMinWidth + ";\n";
			if (layoutElementMinHeight != -1)
				s += "\t" + targetGameObject.name + ".layoutElementSettings.minHeight = " + layoutElementMinHeight + ";\n";
			if (layoutElementPreferredWidth != -1)
				s += "\t" + targetGameObject.name + ".layoutElementSettings.preferredWidth = " + layoutElementPreferredWidth + ";\n";
			if (layoutElementPreferredHeight != -1)
				s += "\t" + targetGameObject.name + ".layoutElementSettings.preferredHeight = " + layoutElementPreferredHeight + ";\n";
			if (layoutElementFlexibleWidth != -1)
				s += "\t" + targetGameObject.name + ".layoutElementSettings.flexibleWidth = " + layoutElementFlexibleWidth + ";\n";
			if (layoutElementFlexibleHeight != -1)
				s += "\t" + targetGameObject.name + ".layoutElementSettings.flexibleHeight = " + layoutElementFlexibleHeight + ";\n";
			
			if (setData)
				s += "\t" + targetGameObject.name + ".SetLayoutElement(" + targetGameObject.name + ".layoutElementSettings);\n\t\n";
		}

		// The AddComponent line appears only when a fit mode is not Unconstrained, but the two
		// fit-mode assignments are written whenever the component exists.
		if (contentSizeFitter) {
			setData = false;
			if (contentSizeFitterVerticalFit != ContentSizeFitter.FitMode.Unconstrained || contentSizeFitterHorizontalFit != ContentSizeFitter.FitMode.Unconstrained)
				setData = true;
			if (setData)
				s += "\t" + targetGameObject.name + ".contentSizeFitter = " + targetGameObject.name + ".gameObject.AddComponent(ContentSizeFitter);\n";
			s += "\t" + targetGameObject.name + ".contentSizeFitter.verticalFit = ContentSizeFitter.FitMode." + contentSizeFitterVerticalFit + ";\n";
			s += "\t" + targetGameObject.name + ".contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode." + contentSizeFitterHorizontalFit + ";\n\t\n";
		}

		if (text) {
			setData = false;
			if (text != null)
				setData = true;

			if (setData) {
				s += "\t" + "text.fontSize = " + textFontSize + ";\n";
				// Color channels are printed as floats, so opaque white becomes "Color( 1 ,1 ,1
				// ,1)".
				s += "\t" + "text.color = Color(" + " " + textColor.r + " ," + textColor.g + " ," + textColor.b + " ," + textColor.a + ");\n";
				s += "\t" + "text.fontStyle = FontStyle." + textFontStyle + ";\n";
				s += "\t" + "text.horizontalOverflow = HorizontalWrapMode." + textHorizontalOverflow + ";\n";
				s += "\t" + "text.verticalOverflow = VerticalWrapMode." + textVerticalOverflow + ";\n";
				s += "\t" + "text.supportRichText = " + textSupportRichText.ToString ().ToLower () + ";\n";
				s += "\t" + "text.alignment = TextAnchor." + textAlignment + ";\n";
				s += "\t" + "text.lineSpacing = " + textLineSpacing + ";\n";
				s += "\t" + "text.resizeTextForBestFit = " + textResizeTextForBestFit.ToString ().ToLower () + ";\n";
			}
		}

		return s;
	}

	/// <summary>
	/// True when all four sides are zero; GetInitCode uses it to skip padding lines, e.g. (0, 0, 0,
	/// 0) returns true and (0, 0, 4, 0) returns false. The argument is dereferenced, so it must not
	/// be null.
	/// </summary>
	public virtual bool RectoffsetNull (RectOffset rectOffset)
	{
		if (rectOffset.left == 0 && rectOffset.right == 0 && rectOffset.top == 0 && rectOffset.bottom == 0)
			return true;
		else
			return false;
	}
}
