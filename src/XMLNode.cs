using System.Collections.Generic;

/// <summary>
/// One element of a parsed data.xml: its tag, its attributes (by name, and their names in document
/// order) and its child elements. The attributes indexer throws on a missing name; use HasAttribute.
/// </summary>
[System.Serializable]
public class XMLNode {
	public string tagName = string.Empty;
	public Dictionary<string, string> attributes = new Dictionary<string, string>();
	public string[] attributeNames = new string[0];
	public XMLNode[] children = new XMLNode[0];

	public virtual bool HasAttribute(string name) {
		return attributes.ContainsKey(name);
	}
}
