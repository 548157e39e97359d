/*
 * Serializable record for one country path: its selection state, material, laser follower, path
 * layer, labels and text icons.
 */
using UnityEngine;

[System.Serializable]
public class TriangleCountryPathData
{	
	public string id;
	public TrianglePathPointDataManager pathPointDataManager;
	public bool selected;
	public Material material;
	public FollowObject laser;
	public Renderer pathLayer;
	public kText3D[] texts;
	public Texture2D iconTextEnabled;
	public Texture2D iconTextDisabled;
	
	public TriangleCountryPathData() => texts = new kText3D[0];
	
	/// <summary>
	/// Selection is required; when a point data manager is set, its curve must also be visible.
	/// </summary>
	public virtual bool IsVisible() => (pathPointDataManager != null) ? (selected && pathPointDataManager.GetCurveVisible()) : selected;
	
	public virtual void SetTextsVisibility()
	{
		// Labels are active exactly when the path is selected, and only labels whose state differs
		// are touched.
		for (int i = 0; i < texts.Length; i++)
			if (texts[i].gameObject.activeSelf != selected)
				texts[i].gameObject.SetActive(selected);
	}
}
