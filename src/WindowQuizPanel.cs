/*
 * Explanation popup window that adds itself to the window manager's list, draws an arrow box and a
 * text label each GUI pass, and resizes itself to fit the text. Text, position, anchor and
 * visibility are forwarded to an attached GUIHierarchyWindowQuizPanel. Text set before a panel is
 * attached is held in pendingExplanation and handed over by SetGUIHierarchyWindowQuizPanel. The
 * public show and hide flags are acted on and cleared by the next Update. New text is flagged so
 * the next Content pass converts it to right-to-left once when the language needs it.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class WindowQuizPanel : kPanelWindow {
	public bool show = false;
	public bool hide = false;

	protected string explanation = null;
	protected GUIStyle calcLabelStyle = new GUIStyle();
	protected GUIStyle submenuStyleLTR = new GUIStyle();
	protected GUIStyle submenuStyleRTL = new GUIStyle();
	protected GUIStyle submenuStyle = new GUIStyle();
	protected GUIStyle infoStyle = new GUIStyle();

	protected bool arrowOnRight = false;
	protected Rect arrowRect = new Rect(0, 8, 6, 10);
	protected bool explanationUpdate = false;
	protected Vector2 labelSize = new Vector2(0, 0);
	protected string pendingExplanation = string.Empty;

	protected GUIHierarchyWindowQuizPanel guiHierarchyWindowQuizPanel;

	public override void Initialize() {
		base.Initialize();

		// Builds a new array with this window appended to kWindowManager.windows, so each call
		// adds one more entry.
		kWindowManager.windows = (kCustomWindow[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kCustomWindow), kWindowManager.windows, new kCustomWindow[]{this});
	}

	public virtual void SetExplanation(string _explanation, bool isInspectorWindow) {
		explanation = _explanation;
		// The flag makes the next Content pass run the right-to-left conversion once on this new
		// text.
		explanationUpdate = true;

		if (guiHierarchyWindowQuizPanel != null) {
			// Kept for the panel's next Show, which sets the kept text again.
			guiHierarchyWindowQuizPanel.SetExplanation(_explanation);
			if (isInspectorWindow) {
				guiHierarchyWindowQuizPanel.DoSetExplanation(_explanation);
			} else {
				guiHierarchyWindowQuizPanel.SetExplanation(_explanation);
			}
		} else {
			// Held until SetGUIHierarchyWindowQuizPanel attaches a panel and passes it on.
			pendingExplanation = _explanation;
		}
	}

	public virtual bool HasExplanation() {
		// Both null and "" count as no explanation.
		return !string.IsNullOrEmpty(explanation);
	}

	public virtual void SetArrowOnRight(bool _arrowOnRight) {
		arrowOnRight = _arrowOnRight;
	}

	public override void Content(Rect rect, bool isRTL, Event @event) {
		// Styles are fetched again on every Content pass, so the current skin is applied at each
		// draw.
		calcLabelStyle = new GUIStyle("label");
		submenuStyleLTR = kSkinManager.skin.skinLTR.GetStyle("Panel Window Submenu Icon");
		submenuStyleRTL = kSkinManager.skin.skinRTL.GetStyle("Panel Window Submenu Icon");
		infoStyle.padding.left = (int)(8 * kGlobals.skinSize);
		infoStyle.padding.right = (int)(8 * kGlobals.skinSize);
		// Arrow size scales with skinSize; for example, a skinSize of 2 gives y 16, width 12 and
		// height 20.
		arrowRect.y = 8 * kGlobals.skinSize;
		arrowRect.width = 6 * kGlobals.skinSize;
		arrowRect.height = 10 * kGlobals.skinSize;

		if (arrowOnRight) {
			// Puts the arrow's right edge on the window's right edge; a width of 200 with an arrow
			// 6 wide gives x 194.
			arrowRect.x = rect.width - arrowRect.width;
			submenuStyle = submenuStyleLTR;
		} else {
			arrowRect.x = 0;
			submenuStyle = submenuStyleRTL;
		}

		// Make sure the RTL text is converted
		if (explanationUpdate) {
			if (k.data.IsRightToLeft()) {
				// Wraps at the window width minus both paddings, the same width used to measure
				// the height below.
				explanation = kConverter.TextToRTL(explanation, rect.width - infoStyle.padding.left - infoStyle.padding.right, calcLabelStyle);
			}
			explanationUpdate = false;
		}

		GUI.Box(arrowRect, string.Empty, submenuStyle);

		GUILayout.BeginHorizontal(infoStyle);
			labelSize.x = rect.width;
			labelSize.y = calcLabelStyle.CalcHeight(new GUIContent(explanation), rect.width - infoStyle.padding.left - infoStyle.padding.right);
			GUILayout.Label(explanation);
		GUILayout.EndHorizontal();

		// Height is the measured text plus 6 skin units; text 40 high at skinSize 1 gives 46.
		ResizeToContentSize((int)labelSize.x, (int)(labelSize.y + 6 * kGlobals.skinSize));
	}

	// We don't want to clamp the window to screen edges
	protected override void KeepOnScreen() {
	}

	public override void Awake() {
		base.Awake();
        // Both offsets are zeroed after base.Awake, so they replace any value it set.
        horizontalOffset = 0;
		verticalOffset = 0;
	}

	public virtual void Start() {
	}

	public virtual void SetPosition(int newLeft, int newTop, bool _arrowOnRight) {
		// Stored before moving, so the next Content pass draws the arrow on the new side.
		arrowOnRight = _arrowOnRight;

		base.SetPosition(newLeft, newTop);
		if (guiHierarchyWindowQuizPanel) guiHierarchyWindowQuizPanel.SetAnchorPosition(new Vector2(newLeft, newTop));
	}

	public override void OnDisable() {
		base.OnDisable();
		// Hide also hides the attached panel.
		Hide();
	}

	public override void Hide() {
		base.Hide();
		if (guiHierarchyWindowQuizPanel) guiHierarchyWindowQuizPanel.Hide();
	}

	public override void Show() {
		base.Show();
		if (guiHierarchyWindowQuizPanel) guiHierarchyWindowQuizPanel.Show();
	}

	public override void Update() {
		base.Update();
		// Each flag triggers one Show or Hide and is then cleared, so it acts once per setting.
		if (show) {
			Show();
			show = false;
		}

		if (hide) {
			Hide();
			hide = false;
		}
	}

	public virtual void SetAnchorRect(Rect rect) {
		if (guiHierarchyWindowQuizPanel != null) guiHierarchyWindowQuizPanel.SetAnchorRect(rect);
	}

	public virtual void SetPositionByAnchor() {
		if (guiHierarchyWindowQuizPanel != null) guiHierarchyWindowQuizPanel.SetPositionByAnchor();
	}

	public virtual void SetGUIHierarchyWindowQuizPanel(GUIHierarchyWindowQuizPanel _guiHierarchyWindowQuizPanel) {
		guiHierarchyWindowQuizPanel = _guiHierarchyWindowQuizPanel;
		// Only text that is not the empty string is passed on.
		if (pendingExplanation != string.Empty) guiHierarchyWindowQuizPanel.SetExplanation(pendingExplanation);
	}

	public override System.Type GetGUIHierarchyWindowType() {
		return typeof(GUIHierarchyWindowQuizPanel);
	}
}
