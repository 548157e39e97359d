/*
 * Represents one page of content inside a GUIHierarchyWindow, shown by handing its
 * windowContentIndex and optional title to that window. Setting the inspector flag
 * setContentActive makes the next Update call SetContentActive, and the flag then clears itself.
 * The content can be moved under a visible parentElement or a hiddenParentElement, and it
 * initializes only once, anchored at middle center.
 */
using UnityEngine;
using System;
using Debug = UnityEngine.Debug;

/*
* event callbacks
* 
* SetContentActive()
* 
*/

[Serializable]
public class GUIHierarchyWindowContent : GUIHierarchyGraphic {
//variables

	public GUITextData title;
	public bool setContentActive;
	public int windowContentIndex;
	public GUIHierarchyElement parentElement;
	public GUIHierarchyElement hiddenParentElement;
	public GUIHierarchyWindow guiHierarchyWindow;


//functions

	public override void Awake(){
		base.Awake();
		
	}
	
	public override void Start(){
		base.Start();
	}
	
	public override void Update(){
		base.Update();
		// Works as a one-shot trigger: the flag is cleared after the call, so the window is
		// switched once rather than on every frame.
		if(setContentActive){
			SetContentActive();
			setContentActive = false;
		}
	}
	
	
	public virtual void SetDefaultParent(){
		if(parentElement != null){
			SetParent(parentElement.rectTransform);
			// Layout is refreshed only when the visual parent differs from the default parent.
			if(visualParent != null && visualParent != defaultParent)
				UpdateAutoLayout();
		}
		else Debug.Log("parentElement == null");
	}
	
	public virtual void SetHiddenParent(){
		if(hiddenParentElement != null)
			SetParent(hiddenParentElement.rectTransform);
		else Debug.Log("hiddenParentElement == null");
	}
	
	public virtual void SetContentActive(){
		if(guiHierarchyWindow != null){
			guiHierarchyWindow.SetWindowContentIndex(windowContentIndex);
			// The window keeps its current title unless this content has non-empty text or raw
			// text, so content without a title doesn't blank it.
			if(title != null && (title.GetText() != string.Empty || title.GetRawText() != string.Empty))
				guiHierarchyWindow.SetTitle(title);
		}
		else Debug.Log(gameObject.name + " - SetContentActive() - guiHierarchyWindow == null");
	}
	
	public virtual void SetTitleText(GUITextData _titleLabel){
		title = _titleLabel;
	}
	
	public virtual void SetTitleText(string _title, string _rawtitle){
		// Creates the title on demand, so text can be set before any GUITextData was assigned.
		if(title == null)
			title = new GUITextData();
		title.SetText(_title, _rawtitle);
	}
	
	public override bool InitializationRequirementsMet(){
		// True only before initialization, so ReadyToInitialize returns true only when
		// initialization is allowed and hasn't happened yet.
		return !initialized;
	}
	
	public override bool ReadyToInitialize(){
		bool result = InitializationAllowed();
		if(result)
			result = InitializationRequirementsMet();
		return result;
	}
	
	public override void Initialize(){
		base.Initialize();
	}
	
	public override void InitializeHierarchy(){
		base.InitializeHierarchy();
		CreateRectTransformData(TextAnchor.MiddleCenter, Vector2.zero);
	}

	public override void UpdateSprite(){
		base.UpdateSprite();
	}

	public override void SetManager(){
		base.SetManager();
	}
	
	public override void SetupAutoLayout(){
		base.SetupAutoLayout();
	}

	public override void UpdateAutoLayout(){
		base.UpdateAutoLayout();
	}
	
	public override void ForceUpdateAutoLayout(GUIHierarchyLayoutChangeType changeType){
		base.ForceUpdateAutoLayout(changeType);
	}
	
	public override void UpdateLayoutOrientation(){
		base.UpdateLayoutOrientation();
	}
}
