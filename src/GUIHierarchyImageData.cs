/// <summary>
/// Holds the sprite variants for one image id, one set for left-to-right and one for right-to-left
/// layouts, each with normal, active, hover-normal and hover-active states. Sprites arrive through
/// AddSprite, and Start then calls CloneReferences so empty states borrow from filled ones and
/// empty right-to-left states borrow from left-to-right. Lookups use the right-to-left set when the
/// manager reports isRTL and fall back to left-to-right, and sizes and borders are divided by the
/// image data manager's imageScale. GUIHierarchyImageSpriteStruct carries one sprite with its
/// texture, pixel size and border.
/// </summary>
[System.Serializable]
public class GUIHierarchyImageData : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Lookup key; Start falls back to the GameObject name when it is empty.
	/// </summary>
	public string id;
	public GUIHierarchyImageDataStruct ltr;
	public GUIHierarchyImageDataStruct rtl;
	/// <summary>
	/// Gains one line per AddSprite call, skipped null sprites included.
	/// </summary>
	public string debugString;
	
	/// <summary>
	/// Set through SetManager; without it lookups use only ltr and sizes come back as 0.
	/// </summary>
	protected GUIHierarchyManager manager;

	public GUIHierarchyImageData() {
		ltr = new GUIHierarchyImageDataStruct();
		rtl = new GUIHierarchyImageDataStruct();
		debugString = string.Empty;
	}
	
	public virtual void Awake() {}

	public virtual void Start() {
		if (id == string.Empty) id = gameObject.name;
		CloneReferences();
	}

	public virtual void Update() {}

	public virtual void CloneReferences() {
		// Order matters: each set first fills its own empty states from its normal, then rtl fills
		// what is still empty from ltr, which is already complete; e.g. ltr with only a normal
		// sprite N and an empty rtl ends with N in all eight states.
		if ((rtl != null && ltr != null )) {
			rtl.CloneReferences();
			ltr.CloneReferences();
			rtl.CloneReferences(ltr);
		}
	}
	
	/// <summary>
	/// Applies the border to every state in both sets that holds this sprite.
	/// </summary>
	public virtual void SetVisualBorder(UnityEngine.Sprite sprite, UnityEngine.RectOffset visualBorder) {
		rtl.SetVisualBorder(sprite, visualBorder);
		ltr.SetVisualBorder(sprite, visualBorder);
	}
	
	public virtual void AddSprite(UnityEngine.Sprite sprite, bool rtlState, bool activeState, bool hoverState) {
		// A missing sprite is recorded as null here and then skipped.
		debugString = (debugString + ((((((((((sprite ? sprite.name : "null") + " rtlState:") + rtlState) + " activeState:") + activeState) + " hoverState:") + hoverState) + "\n"))));
		if (sprite) {
			if (rtlState) rtl.AddSprite(sprite, activeState, hoverState);
			else ltr.AddSprite(sprite, activeState, hoverState);
		}
	}
	
	public virtual GUIHierarchyImageSpriteStruct GetSpriteStruct() {
		return GetSpriteStruct(false, false);
	}
	
	public virtual GUIHierarchyImageSpriteStruct GetSpriteStruct(bool activeState) {
		return GetSpriteStruct(activeState, false);
	}

	public virtual UnityEngine.RectOffset GetVisualBorder() {
		UnityEngine.RectOffset clonedOffset = null;
		// rtl is consulted only under isRTL, and a null border from it falls back to ltr.
		if ((manager && manager.isRTL)) clonedOffset = rtl.GetVisualBorder();
		UnityEngine.RectOffset result = null;
		// The border is cloned so the scaling below never changes the stored offset.
		if (clonedOffset != null) result = CloneRectOffset(clonedOffset);
		else result = CloneRectOffset(ltr.GetVisualBorder());
		if ((manager && manager.imageDataManager && result != null )) {
			// Integer truncation applies, e.g. left 15 with imageScale 2 gives 7.
			result.left = ((int)(result.left / manager.imageDataManager.imageScale));
			result.right = ((int)(result.right / manager.imageDataManager.imageScale));
			result.top = ((int)(result.top / manager.imageDataManager.imageScale));
			result.bottom = ((int)(result.bottom / manager.imageDataManager.imageScale));
		}
		return result;
	}
	
	public virtual UnityEngine.RectOffset CloneRectOffset(UnityEngine.RectOffset _rectOffset) {
		// A null input yields an all-zero offset instead of null.
		UnityEngine.RectOffset result = new UnityEngine.RectOffset(0, 0, 0, 0);
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(_rectOffset, null)) {
			result.left = _rectOffset.left;
			result.right = _rectOffset.right;
			result.top = _rectOffset.top;
			result.bottom = _rectOffset.bottom;
		}
		return result;
	}
	
	public virtual GUIHierarchyImageSpriteStruct GetSpriteStruct(bool activeState, bool hoverState) {
		GUIHierarchyImageSpriteStruct result = null;
		// The fallback to ltr happens per lookup, so an RTL layout can show ltr sprites for states
		// rtl lacks.
		if ((manager && manager.isRTL)) result = rtl.GetSpriteStruct(activeState, hoverState);
		return ((result != null) ? result : ltr.GetSpriteStruct(activeState, hoverState));
	}
	
	public virtual void SetManager(GUIHierarchyManager _manager) {
		manager = _manager;
	}
	
	public virtual float GetWidth() {
		// Size always comes from the ltr normal state whatever the layout, e.g. width 200 with
		// imageScale 2 gives 100; a missing state or manager gives 0 and a log line.
		GUIHierarchyImageSpriteStruct spriteStruct = ltr.GetSpriteStruct(false, false);
		float result;
		if (( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(spriteStruct, null) && manager != null && manager.imageDataManager != null )) result = (((((float)spriteStruct.width) + ((float)0))) / manager.imageDataManager.imageScale);
		else {
			UnityEngine.Debug.Log(gameObject.name + " - GetWidth() 0.0");
			result = ((float)0);
		}
		return result;
	}
	
	public virtual float GetHeight() {
		GUIHierarchyImageSpriteStruct spriteStruct = ltr.GetSpriteStruct(false, false);
		float result;
		if (( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(spriteStruct, null) && manager != null && manager.imageDataManager != null )) result = (((((float)spriteStruct.height) + ((float)0))) / manager.imageDataManager.imageScale);
		else {
			UnityEngine.Debug.Log(gameObject.name + " - GetHeight() 0.0");
			result = ((float)0);
		}
		return result;
	}
}
[System.Serializable]
public class GUIHierarchyImageSpriteStruct {
	public UnityEngine.Sprite sprite;
	public UnityEngine.Texture2D texture;
	public int width;
	public int height;
	public UnityEngine.RectOffset visualBorder;
	
	public GUIHierarchyImageSpriteStruct() {}

	/// <summary>
	/// The RectOffset is a reference type, so the copy shares the same border object as the source.
	/// </summary>
	public GUIHierarchyImageSpriteStruct(GUIHierarchyImageSpriteStruct imageSpriteStruct) {
		sprite = imageSpriteStruct.sprite;
		texture = imageSpriteStruct.texture;
		width = imageSpriteStruct.width;
		height = imageSpriteStruct.height;
		visualBorder = imageSpriteStruct.visualBorder;
	}
	
	/// <summary>
	/// A null sprite leaves every field at its default; otherwise size is taken from the whole
	/// texture and the border starts at zero.
	/// </summary>
	public GUIHierarchyImageSpriteStruct(UnityEngine.Sprite _sprite) {
		if (_sprite != null) {
			sprite = _sprite;
			texture = sprite.texture;
			if (width <= 0) width = texture.width;
			if (height <= 0) height = texture.height;
			visualBorder = new UnityEngine.RectOffset(0, 0, 0, 0);
		}
	}

	public virtual UnityEngine.RectOffset GetVisualBorder() {
		return visualBorder;
	}
}
[System.Serializable]
public class GUIHierarchyImageDataStruct {
	public GUIHierarchyImageSpriteStruct normal;
	public GUIHierarchyImageSpriteStruct active;
	public GUIHierarchyImageSpriteStruct hoverNormal;
	public GUIHierarchyImageSpriteStruct hoverActive;
	
	/// <summary>
	/// Set to true by both constructors; in CloneReferences it chooses copying values over sharing
	/// the source struct.
	/// </summary>
	private bool CLONE_SINGLE_VARIABLES;
	private bool fieldsInitialized;

	public GUIHierarchyImageDataStruct() {
		if (fieldsInitialized) return;
		CLONE_SINGLE_VARIABLES = true;
		fieldsInitialized = true;
	}

	public GUIHierarchyImageDataStruct(GUIHierarchyImageDataStruct imageDataStruct) {
		if (fieldsInitialized) {}
		else {
			CLONE_SINGLE_VARIABLES = true;
			fieldsInitialized = true;
		}
		normal = new GUIHierarchyImageSpriteStruct(imageDataStruct.normal);
		active = new GUIHierarchyImageSpriteStruct(imageDataStruct.active);
		hoverNormal = new GUIHierarchyImageSpriteStruct(imageDataStruct.hoverNormal);
		hoverActive = new GUIHierarchyImageSpriteStruct(imageDataStruct.hoverActive);
	}
	
	public virtual void InitStruct() {
		normal = new GUIHierarchyImageSpriteStruct();
		normal.visualBorder = new UnityEngine.RectOffset(0, 0, 0, 0);
		active = new GUIHierarchyImageSpriteStruct();
		active.visualBorder = new UnityEngine.RectOffset(0, 0, 0, 0);
		hoverNormal = new GUIHierarchyImageSpriteStruct();
		hoverNormal.visualBorder = new UnityEngine.RectOffset(0, 0, 0, 0);
		hoverActive = new GUIHierarchyImageSpriteStruct();
		hoverActive.visualBorder = new UnityEngine.RectOffset(0, 0, 0, 0);
	}

	public virtual void CloneReferences() {
		// Fills empty active and hover states from normal; hoverActive copies active after active
		// is filled. Each else pairs with the inner if on the flag.
		if ((normal != null && (bool)normal.sprite )) {
			if (( active == null || !(bool)active.sprite )) if (CLONE_SINGLE_VARIABLES) active = CloneVariables(active, normal);
			else active = normal;
			if (( hoverNormal == null || !(bool)hoverNormal.sprite )) if (CLONE_SINGLE_VARIABLES) hoverNormal = CloneVariables(hoverNormal, normal);
			else hoverNormal = normal;
			if (( hoverActive == null || !(bool)hoverActive.sprite )) if (CLONE_SINGLE_VARIABLES) hoverActive = CloneVariables(hoverActive, active);
			else hoverActive = active;
		}
	}

	public virtual void CloneReferences(GUIHierarchyImageDataStruct dataStruct) {
		// Only states without a sprite are filled from dataStruct; filled ones are kept.
		if (( normal == null || !(bool)normal.sprite )) if (CLONE_SINGLE_VARIABLES) normal = CloneVariables(normal, dataStruct.normal);
		else normal = dataStruct.normal;
		if (( active == null || !(bool)active.sprite )) if (CLONE_SINGLE_VARIABLES) active = CloneVariables(active, dataStruct.active);
		else active = dataStruct.active;
		if (( hoverNormal == null || !(bool)hoverNormal.sprite )) if (CLONE_SINGLE_VARIABLES) hoverNormal = CloneVariables(hoverNormal, dataStruct.hoverNormal);
		else hoverNormal = dataStruct.hoverNormal;
		if (( hoverActive == null || !(bool)hoverActive.sprite )) if (CLONE_SINGLE_VARIABLES) hoverActive = CloneVariables(hoverActive, dataStruct.hoverActive);
		else hoverActive = dataStruct.hoverActive;
	}
	
	/// <summary>
	/// Writes into the existing target and returns it, giving both structs a zero border when
	/// missing, so border values are copied rather than shared.
	/// </summary>
	public virtual GUIHierarchyImageSpriteStruct CloneVariables(GUIHierarchyImageSpriteStruct to, GUIHierarchyImageSpriteStruct from) {
		to.sprite = from.sprite;
		to.texture = from.texture;
		to.width = from.width;
		to.height = from.height;
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(to.visualBorder, null)) to.visualBorder = new UnityEngine.RectOffset(0, 0, 0, 0);
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(from.visualBorder, null)) from.visualBorder = new UnityEngine.RectOffset(0, 0, 0, 0);
		to.visualBorder.left = from.visualBorder.left;
		to.visualBorder.right = from.visualBorder.right;
		to.visualBorder.top = from.visualBorder.top;
		to.visualBorder.bottom = from.visualBorder.bottom;
		return to;
	}

	public virtual UnityEngine.RectOffset GetVisualBorder() {
		// Border priority is normal, hoverNormal, active, then hoverActive.
		return ((normal != null) ? normal.GetVisualBorder() : ((hoverNormal != null) ? hoverNormal.GetVisualBorder() : ((active != null) ? active.GetVisualBorder() : ((hoverActive != null) ? hoverActive.GetVisualBorder() : null))));
	}
	
	public virtual GUIHierarchyImageSpriteStruct GetSpriteStruct(bool activeState, bool hoverState) {
		// Fallback chain: hover plus active with no hoverActive skips hoverNormal, because that
		// needs active false, and tries active then normal; hover alone falls back straight to
		// normal.
		return ((((hoverState && activeState == true) && hoverActive != null )) ? hoverActive : ((((hoverState && !activeState) && hoverNormal != null )) ? hoverNormal : ((((activeState && active != null )) ? active : ((normal != null) ? normal : null)))));
	}
	
	public virtual void AddSprite(UnityEngine.Sprite sprite, bool activeState, bool hoverState) {
		// Each call replaces the struct in the matching slot.
		if ((hoverState && activeState == true )) hoverActive = new GUIHierarchyImageSpriteStruct(sprite);
		else {
			if ((hoverState && !activeState)) hoverNormal = new GUIHierarchyImageSpriteStruct(sprite);
			else {
				if (activeState) active = new GUIHierarchyImageSpriteStruct(sprite);
				else normal = new GUIHierarchyImageSpriteStruct(sprite);
			}
		}
	}

	public virtual void SetVisualBorder(UnityEngine.Sprite sprite, UnityEngine.RectOffset visualBorder) {
		// Matches by sprite reference and assigns the same border object to each matching state.
		if ((( normal != null && (bool)normal.sprite )) && normal.sprite == sprite) normal.visualBorder = visualBorder;
		if ((( active != null && (bool)active.sprite )) && active.sprite == sprite) active.visualBorder = visualBorder;
		if ((( hoverNormal != null && (bool)hoverNormal.sprite )) && hoverNormal.sprite == sprite) hoverNormal.visualBorder = visualBorder;
		if ((( hoverActive != null && (bool)hoverActive.sprite )) && hoverActive.sprite == sprite) hoverActive.visualBorder = visualBorder;
	}
}
