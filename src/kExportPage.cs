using UnityEngine;

/// <summary>
/// The export page: a page under PAGE_ID_EXPORT with its title.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ExportPage")]
public class kExportPage : kPage {
	public override void Awake() {
		base.Awake();
		id = kConstants.PAGE_ID_EXPORT;
	}

	public override void Initialize() {
		base.Initialize();
		title.SetText(GetPageTitle());
	}
}
