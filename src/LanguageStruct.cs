using LitJson;

/// <summary>
/// One language of the project: its id and caption from the dbinit language list, and its loaded
/// data (dbinit, service JSON, data.xml and flag images).
/// </summary>
[System.Serializable]
public class LanguageStruct {
	public string id = string.Empty;
	public string caption = string.Empty;
	public int order;
	public bool visible = true;
	public JsonData dbinit;
	public JsonData service;
	public XMLNode dataXML;
	public LanguageFlagsStruct flags = new LanguageFlagsStruct();
}
