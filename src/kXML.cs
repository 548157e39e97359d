using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Parses a data.xml text into an XMLNode tree. Only elements and their attributes are kept;
/// text, comments and processing instructions are dropped.
/// </summary>
[System.Serializable]
public class kXML : MonoBehaviour {
	/// <summary>
	/// Returns the document's root element; malformed XML throws an XmlException.
	/// </summary>
	public static XMLNode Parse(string content) {
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.IgnoreComments = true;
		settings.IgnoreWhitespace = true;
		settings.IgnoreProcessingInstructions = true;

		XmlDocument document = new XmlDocument();
		// A byte order mark left at the start of a downloaded text is not XML.
		using (XmlReader reader = XmlReader.Create(new StringReader(content.TrimStart('\uFEFF')), settings)) {
			document.Load(reader);
		}

		return ToNode(document.DocumentElement);
	}

	private static XMLNode ToNode(XmlElement element) {
		XMLNode node = new XMLNode();
		node.tagName = element.Name;

		node.attributeNames = new string[element.Attributes.Count];
		for (int i = 0; i < element.Attributes.Count; i++) {
			XmlAttribute attribute = element.Attributes[i];
			node.attributeNames[i] = attribute.Name;
			node.attributes[attribute.Name] = attribute.Value;
		}

		System.Collections.Generic.List<XMLNode> children = new System.Collections.Generic.List<XMLNode>();
		foreach (System.Xml.XmlNode child in element.ChildNodes) {
			if (child is XmlElement) children.Add(ToNode((XmlElement)child));
		}
		node.children = children.ToArray();

		return node;
	}
}
