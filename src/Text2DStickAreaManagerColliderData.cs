using UnityEngine;

/// <summary>
/// Keeps one box collider under the manager's collider parent for each screen region that
/// Text2DStickAreaManagerRectData expands the window rects into. A region rect (pixels, top-left
/// origin) becomes a box centred at (x + width / 2, y + height / 2, 0) in the parent's mirrored
/// space, where the stuck labels' rays are cast; a region without size has its collider switched off.
/// </summary>
[System.Serializable]
public class Text2DStickAreaManagerColliderData {
	private Text2DStickAreaManager text2DStickAreaManager;
	private BoxCollider[] colliders = new BoxCollider[0];

	public virtual void SetText2DStickAreaManager(Text2DStickAreaManager _text2DStickAreaManager) {
		text2DStickAreaManager = _text2DStickAreaManager;
	}

	public virtual void Update() {
		if (text2DStickAreaManager == null || text2DStickAreaManager.colliderParent == null) return;
		Text2DStickAreaManagerRectData rectData = text2DStickAreaManager.rectData;
		Rect[] rects = new Rect[] {
			rectData.leftTopRect, rectData.leftBottomRect, rectData.rightTopRect, rectData.rightBottomRect,
			rectData.leftRect, rectData.rightRect, rectData.topRect, rectData.bottomRect
		};
		Transform parent = text2DStickAreaManager.colliderParent;
		if (colliders.Length != rects.Length) {
			colliders = new BoxCollider[rects.Length];
			for (int i = 0; i < rects.Length; i++) {
				GameObject colliderObject = new GameObject("text2DStickAreaCollider" + i);
				colliderObject.transform.SetParent(parent, false);
				colliders[i] = (BoxCollider)colliderObject.AddComponent(typeof(BoxCollider));
			}
		}
		for (int i = 0; i < rects.Length; i++) {
			GameObject colliderObject = colliders[i].gameObject;
			// The rays test only the parent's layer.
			colliderObject.layer = parent.gameObject.layer;
			bool hasArea = rects[i].width > 0 && rects[i].height > 0;
			if (colliderObject.activeSelf != hasArea) colliderObject.SetActive(hasArea);
			if (hasArea) {
				colliderObject.transform.localPosition = new Vector3(rects[i].x + rects[i].width * 0.5f, rects[i].y + rects[i].height * 0.5f, 0);
				colliders[i].size = new Vector3(rects[i].width, rects[i].height, 1);
			}
		}
	}
}
