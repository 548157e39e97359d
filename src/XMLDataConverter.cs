using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rebuilds createdRootNode as root &gt; "createdXML" &gt; "content" &gt; one "item" per pair
/// attribute. It works from one data node and hands the result to target whenever an index changes
/// or create is set.
/// </summary>
[System.Serializable]
public class XMLDataConverter : MonoBehaviour 
{
	public int contentIndex; // The child index of the pair objects
	public int xmlChildIndex; // The index of the child XMLNodes
	public GameObject target; // The GameObject containing the XMLHierarchyData
	public string imagePathAttributeName = "nolang_image"; // The name of the attribute that contains the path to the images... it can be different in Text that has been Articulated
	protected XMLNode rootNode; // The root, original XMLNode
	protected XMLNode dataNode; // The child, original XMLNode
	protected int lastContentIndex;
	protected int lastXmlChildIndex;
	protected string NOLANG_PREFIX = "nolang_";
	public bool create = false;
	public XMLNode createdRootNode;
	public Dictionary<string, string> attributeDictionary =  new Dictionary<string, string>();
	public string[] attributeNameSwitchFrom = new string[]{"cim"}; // Attribute names that need to be changed...
	public string[] attributeNameSwitchTo = new string[]{"title"}; // ... to these named
	public string[] attributeNamePairs = new string[]{"gyarmat", "orszag", "ev"}; // This attributes will be combined
	public string[] textAttributeCombinations = new string[]{"[nepesseg] [nepesseg_postfix]"}; // This combination will become the text attribute value

	public virtual void Update () 
	{
		int i;


		// Fetched only while null, so clearing it in OnLanguageChanged makes the next frame pick
		// up the new language XML.
		if (rootNode == null && typeof(k) != null && k.data && kData.language != null && kData.language.dataXML != null)
			rootNode = kData.language.dataXML; // Getting the original XML


		// Making sure the XML node exist
		if (rootNode != null && xmlChildIndex < rootNode.children.Length)// Xml child index has been changed
		{
			dataNode = rootNode.children[xmlChildIndex];
			if (lastContentIndex != contentIndex)
			{
				create = true;
				lastContentIndex = contentIndex;
			}

			if (lastXmlChildIndex != xmlChildIndex)
			{
				create = true;
				lastXmlChildIndex = xmlChildIndex;
			}

			// create is cleared only after SetTargetRootNode, so each change causes a single
			// rebuild.
			if (dataNode != null && create)
			{
				// Prepare the root XMLNode
				createdRootNode = new XMLNode();

				// Prepare the child XMLNode
				XMLNode rootChildNode = new XMLNode();
				rootChildNode.tagName = "createdXML";

				// Prepare the attribute dictionary for NoLang variable referencing
				attributeDictionary = new Dictionary<string, string> ();
				// Keys are exactly the data node's attribute names. A repeated name would make Add
				// throw.
				foreach(string s in dataNode.attributeNames)
					attributeDictionary.Add (s, dataNode.attributes[s]); // Global attributes

				// An out-of-range contentIndex still sends a tree, just with an empty
				// "createdXML".
				if (dataNode.children.Length > contentIndex && contentIndex > -1) // Content Index has been changed
				{
					// Prepare the content node
					XMLNode content = dataNode.children[contentIndex];
					if (content != null)
					{
						// Prepare the following child XMLNode
						XMLNode newChildNode = new XMLNode();
						newChildNode.tagName = "content";

						// Add the initial attributes (like style)
						for(i = 0; i < dataNode.attributeNames.Length; i++)
						{
							string s = dataNode.attributeNames[i];
							// attributeNameSwitchTo is read at the same index, so it needs at
							// least as many entries as attributeNameSwitchFrom.
							int _i = GetItemIndex(dataNode.attributeNames[i], attributeNameSwitchFrom);
							if (_i > -1)
								s = attributeNameSwitchTo[_i];

							// Paired attributes are left out here because each becomes its own
							// "item" below. The test uses the renamed name.
							if (!IsStringInArray(s, attributeNamePairs))
							{
								newChildNode.attributes.Add (s, dataNode.attributes[dataNode.attributeNames[i]]);
								newChildNode.attributeNames = KTools.AddStringElement(s, newChildNode.attributeNames);
							}
						}

						foreach(string s in attributeNamePairs)
						{
							// Prepare a child node for each header-text pair
							XMLNode childNode = new XMLNode();
							childNode.tagName = "item";

							i = GetItemIndex(s, content.attributeNames);
							if (i > -1)// If attribute exists for element
							{
								// Creating the header attribute
								string name = s;
								// Tries the name as is, then with "nolang_", then stripped of it.
								// For example "ev" falls back to "nolang_ev", and "nolang_ev" to
								// "ev".
								if (!attributeDictionary.ContainsKey(name))
									name = NOLANG_PREFIX + s;
								if (!attributeDictionary.ContainsKey(name))
									name = s.Replace(NOLANG_PREFIX, string.Empty);

								// With no match in the data node the item gets no header.
								string attributeName = "header";
								if (attributeDictionary.ContainsKey(name))
								{
									childNode.attributes.Add (attributeName, attributeDictionary[name]);
									childNode.attributeNames = KTools.AddStringElement(attributeName, childNode.attributeNames);
								}

								// Creating the text attribute
								name = s;
								if (!content.attributes.ContainsKey(name))
									name = NOLANG_PREFIX + s;
								if (!content.attributes.ContainsKey(name))
									name = s.Replace(NOLANG_PREFIX, string.Empty);

								
								// The image path goes out under "nolang_image" so it is not
								// treated as display text.
								if (name == imagePathAttributeName)
									attributeName = "nolang_image";
								else
									attributeName = "text";
								if (content.attributes.ContainsKey(name))
								{
									string text = content.attributes[name];
									for (i = 0; i < textAttributeCombinations.Length; i++) // For every combination of values
									{
										// Only the first template naming this attribute is used.
										// With content nepesseg "1 200" and data node
										// nepesseg_postfix "x", "[nepesseg] [nepesseg_postfix]"
										// becomes "1 200 x".
										if (textAttributeCombinations[i].Contains("[" + name + "]"))
										{
											text = textAttributeCombinations[i].Replace("[" + name + "]", content.attributes[name]);

											// Replace arguments with local variables
											string s0 = null;
											// Data node values fill placeholders first, so a name
											// present in both nodes takes the data node value.
											foreach(string _s0 in attributeDictionary.Keys)
											{
												s0 = _s0;
												if (text.Contains("[" + s0 + "]"))
												{
													text = text.Replace("[" + s0 + "]", dataNode.attributes[s0]);
												}
											}

											// Replace arguments with global variables
											foreach(string _s0 in content.attributeNames)
											{
												s0 = _s0;
												if (text.Contains("[" + s0 + "]"))
												{
													text = text.Replace("[" + s0 + "]", content.attributes[s0]);
												}
											}

											break;
										}
									}

									childNode.attributes.Add (attributeName, text);
									childNode.attributeNames = KTools.AddStringElement(attributeName, childNode.attributeNames);
								}

								// Add the element to the content node
								newChildNode.children = KTools.AddXMLNodeElement(childNode, newChildNode.children);
							}

						} // End of every value pair

						// The following child node will be added to the parent node of the new root node
						rootChildNode.children = KTools.AddXMLNodeElement(newChildNode, rootChildNode.children);
					}
				}

				// The main root node will have a simple root child, where we will attach the rest of the generated nodes
				createdRootNode.children = KTools.AddXMLNodeElement(rootChildNode, createdRootNode.children);

				SetTargetRootNode();
				create = false;
			}

		}
	}

	/// <summary>
	/// Returns the first index whose entry matches with or without the "nolang_" prefix, or -1.
	/// </summary>
	public virtual int GetItemIndex(string s, string[] array)
	{
		int i;

		for(i = 0; i < array.Length; i++)
		{
			if ( array[i] == s || NOLANG_PREFIX + array[i] == s || array[i].Replace(NOLANG_PREFIX, string.Empty) == s)
			{
				return i;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// Exact match only, unlike GetItemIndex.
	/// </summary>
	public virtual bool IsStringInArray(string s, string[] array)
	{
		foreach(string _s in array)
		{
			if (_s == s)
				return true;
		}
		
		return false;
	}

	public virtual void SetTargetRootNode()
	{
		// DontRequireReceiver keeps this silent when target has no SetRootNode.
		if (target)
			target.SendMessage("SetRootNode", new XMLNode[]{createdRootNode}, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Forces a full rebuild from the newly loaded XML even if neither index changed.
	/// </summary>
	public virtual void OnLanguageChanged(object[] @params)
	{
		rootNode = null;
		createdRootNode = null;
		create = true;
	}

}
