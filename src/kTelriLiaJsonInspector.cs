// Stand-in for the host app's TelriLia message builder: it gathers the functions that the next message asks the host to run.
using LitJson;

public class kTelriLiaJsonInspector : kHostJsonInspector {
	public virtual void AddImageDropFunction(string imageBase64, string title) {
		JsonData function = new JsonData();
		function["function"] = "imageDrop";
		function["image"] = imageBase64;
		function["title"] = title;
		functions.Add(function);
	}
}
