/// <summary>
/// Holds one link definition read from JSON: a target id, a link type, a category, a startButton
/// value and a url. Each field keeps its empty or Scene3D default until JsonToObject overwrites it.
/// </summary>
[System.Serializable()]
public class LinkStruct {
    
    public string id = string.Empty;
    
    public LinkType type = LinkType.Scene3D;
    
    public string category = string.Empty;
    
    public string startButton = string.Empty;
    
    public string url = string.Empty;
    
    /// <summary>
    /// Only keys present in the JSON overwrite fields, so missing keys keep their defaults and null
    /// input changes nothing. If any read throws, an error is logged and the fields set before the
    /// failure are kept.
    /// </summary>
    public virtual void JsonToObject(LitJson.JsonData jsonData) {
        if ((jsonData != null)) {
            try {
                if (kJson.JsonContainsKey(jsonData, "id")) {
                    id = kJson.JsonToString(jsonData["id"]);
                }
                if (kJson.JsonContainsKey(jsonData, "type")) {
                    type = this.LinkTypeToEnum(kJson.JsonToString(jsonData["type"]));
                }
                if (kJson.JsonContainsKey(jsonData, "category")) {
                    category = kJson.JsonToString(jsonData["category"]);
                }
                if (kJson.JsonContainsKey(jsonData, "startButton")) {
                    startButton = kJson.JsonToString(jsonData["startButton"]);
                }
                if (kJson.JsonContainsKey(jsonData, "url")) {
                    url = kJson.JsonToString(jsonData["url"]);
                }
            }
            catch (System.Exception ) {
                UnityEngine.Debug.LogError("A linkek betöltése nem sikerült.");
            }
        }
    }
    
    /// <summary>
    /// Names are matched exactly and case-sensitively. Empty or unknown names, such as "webpage",
    /// fall back to Scene3D.
    /// </summary>
    public virtual LinkType LinkTypeToEnum(string typeName) {
        LinkType result = LinkType.Scene3D;
        if ((kUtils.StringEmpty(typeName) == false)) {
            string name = typeName;
            if ((name == "Scene3D")) {
                result = LinkType.Scene3D;
            }
            else {
                if ((name == "WebPage")) {
                    result = LinkType.WebPage;
                }
            }
        }
        return result;
    }
}
