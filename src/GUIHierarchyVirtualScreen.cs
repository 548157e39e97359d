/*
 * An image element in the GUI hierarchy that forwards Unity pointer and scroll events to its
 * manager. Most lifecycle and layout overrides only call the base class. Initialization proceeds
 * only when the base allows it and the element is not yet initialized. OnPointerDown stores the
 * press time, and OnPointerClick forwards a click only when it comes within one second of that
 * press.
 */
using UnityEngine;
using System;
using LitJson;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

	[System.Serializable]
public class GUIHierarchyVirtualScreen : GUIHierarchyImage , IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IScrollHandler {
	
	    /// <summary>
	    /// Seconds since startup in real time, so Time.timeScale does not change it.
	    /// </summary>
	    protected float downTime;
	    public GUIHierarchyVirtualScreen () {}
	    public override void Awake () { base.Awake(); }
	    public override void Start () { base.Start(); }
	    public override void Update () { base.Update(); }
	    /// <summary>
	    /// Requirements count as met only while the element is not yet initialized.
	    /// </summary>
	    public override bool InitializationRequirementsMet () { return !(initialized); }

	    /// <summary>
	    /// The requirements check is skipped once InitializationAllowed returns false.
	    /// </summary>
	    public override bool ReadyToInitialize () {
	        bool allowed = InitializationAllowed();

	        if(allowed)
	        {
	            allowed = InitializationRequirementsMet();
	        }

			return allowed;
		}

		public override void Initialize () { base.Initialize(); }
		public override void InitializeHierarchy () { base.InitializeHierarchy(); }
	    public override void UpdateSprite () { base.UpdateSprite(); }
		
		/// <summary>
		/// Stores the manager first, because the parameterless overload and the event forwarding
		/// rely on this field.
		/// </summary>
		public override void SetManager (GUIHierarchyManager _manager) {
			manager = _manager;
			SetManager();
		}

		public override void SetManager () { base.SetManager(); }

	    public override void SetupAutoLayout () { base.SetupAutoLayout(); }
	    public override void UpdateAutoLayout () { base.UpdateAutoLayout(); }
	    public override void ForceUpdateAutoLayout (GUIHierarchyLayoutChangeType changeType) { base.ForceUpdateAutoLayout(changeType); }
	    public override void UpdateLayoutOrientation () { base.UpdateLayoutOrientation(); }
	    public virtual void OnPointerDown(PointerEventData eventData) {
			downTime = Time.realtimeSinceStartup;
	        // The press time is stored even with no manager.
	        if (manager != null) manager.RegisterPointerDown(this, eventData);
	    }

	    public virtual void OnScroll(PointerEventData eventData) {
	        if (manager != null) manager.RegisterScroll(this, eventData);
	    }

	    public virtual void OnPointerClick(PointerEventData eventData) {
			// Press at 10.2 s and click at 11.0 s gives 0.8, so it is forwarded. A click at 11.3 s
			// gives 1.1 and is dropped.
			if(manager != null && (Time.realtimeSinceStartup - downTime) < 1)
	        	manager.RegisterPointerClick(this, eventData);
	    }

	    public virtual void OnPointerEnter(PointerEventData eventData) {
	        if (manager != null) manager.RegisterPointerEnter(this, eventData);
	    }

	    public virtual void OnPointerExit(PointerEventData eventData) {
	        if (manager != null) manager.RegisterPointerExit(this, eventData);
	    }
	}
