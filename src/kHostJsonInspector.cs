// Stand-in for the host apps' message builders: it gathers the functions that the next message asks the host to run.
using System.Collections.Generic;
using LitJson;

public class kHostJsonInspector : kAsset {
	protected List<JsonData> functions = new List<JsonData>();

	public virtual void AddLexiconItemOpenFunction(string id, string languageId) {
		JsonData function = new JsonData();
		function["function"] = "openLexiconItem";
		function["id"] = id;
		function["lang"] = languageId;
		functions.Add(function);
	}

	/// <summary>
	/// The gathered functions as a JSON array; the list starts again empty.
	/// </summary>
	public virtual string TakeMessage() {
		JsonData list = new JsonData();
		list.SetJsonType(JsonType.Array);
		foreach (JsonData function in functions) list.Add(function);
		functions.Clear();
		return list.ToJson();
	}
}
