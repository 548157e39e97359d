/// <summary>
/// Groups the six pending downloads for one language (dbinit, XML, service data and three flag
/// images) with a load stage that starts at None.
/// </summary>
[System.Serializable]



public class PendingLanguageDataLoad {

	public string name;
	public string langId = "";
	public PendingLanguageDataLoadStage stage = PendingLanguageDataLoadStage.None;
	public PendingLanguageData dbinitData;
	public PendingLanguageData xmlData;
	public PendingLanguageData serviceData;
	public PendingLanguageData flagLargeData;
	public PendingLanguageData flagSmallData;
	public PendingLanguageData flagIconData;

	public PendingLanguageDataLoad (string _langId) {
		// The id is trimmed and lower-cased, so " EN " becomes "en", and name starts as the same
		// value. A null id throws here.
		langId = _langId.Trim().ToLower();
		name = langId;

		stage = PendingLanguageDataLoadStage.None;

		dbinitData = new PendingLanguageData();
		xmlData = new PendingLanguageData();
		serviceData = new PendingLanguageData();
		flagLargeData = new PendingLanguageData();
		flagSmallData = new PendingLanguageData();
		flagIconData = new PendingLanguageData();
	}

}
