using UnityEngine;

[System.Serializable]
public class EventGUIMenuItemSubmenuSettingsData{

	/// @cond
	// Add to ignore
        public	bool enabled;
        public	int index;
        public	bool expanded;
        
	[HideInInspector] public	int depth;

	/// <summary>
	/// SetExpanded raises this one-shot flag and IsExpandedSet clears it. Writing expanded directly
	/// does not raise it.
	/// </summary>
	private	bool expandedIsSet;
	
	/**
	 * Sets the submenu as expanded or collapsed.
	 * @memberof EventGUIMenuItemSubmenuSettingsData
	 * @param {boolean} _expanded	true sets the submenu expanded, false sets it collapsed.
	 */
	public virtual void SetExpanded(bool _expanded){
		expandedIsSet	=	true;
		expanded		=	_expanded;
	}
	
	/**
	 * Reports once whether the expanded state was set since the last call.
	 * @memberof EventGUIMenuItemSubmenuSettingsData
	 * @return {boolean}	True if SetExpanded was called since the last check, otherwise false.
	 */
	public virtual bool IsExpandedSet(){
		if(expandedIsSet){
			expandedIsSet	=	false;
			return true;
		}else{
			return false;
		}
	}
	/// @endcond
}
