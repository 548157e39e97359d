/*
 * Once the language XML data is available, walks every node of it and rewrites the values of the
 * listed attributes, splitting their characters into groups of three counted from the right. The
 * numbersArticulated flag limits this to one pass. OnLanguageChanged clears the flag, so the next
 * Update processes the newly loaded data.
 */
using UnityEngine;

[System.Serializable]
public class XMLNumberConverter : MonoBehaviour 
{
	public string[] articulatedAttributeNames = new string[0]; // Articulate the numbers in these attributes
	protected bool numbersArticulated = false; // Have numbers been articulated

	/// <summary>
	/// Runs once per component, and again after a language change.
	/// </summary>
	public virtual void Update () 
	{
		if (typeof(k) != null && k.data && kData.language != null && kData.language.dataXML != null && !numbersArticulated)
		{
			ArticulateNumbers(kData.language.dataXML);
			numbersArticulated = true;
		}
	}

	public virtual string ArticulateNumber(string number)
	{
		int i;
		// Spaces are removed first, so a value that is already grouped is regrouped and not split
		// twice; "12 345" becomes "12345".
		string[] numbers = number.Split(" "[0]);
		number = string.Empty;
		
		for (i = 0; i < numbers.Length; i++)
			number += numbers[i];
		
		
		string outNumber;
		
		if (number.IndexOf(" ") == -1)
		{
			string str = "";
			int passed = 0;
			// Walks from the last character and adds a space after every third one counted from
			// the right; "1234567" gives "1 234 567".
			for (i = number.Length - 1; i >= 0; i--)
			{
				if (passed == 3)
				{
					str = number[i] + " " + str;
					passed = 0;
				} else str = number[i] + str;
				passed++;
			}
			
			outNumber = str;
		}
		else outNumber = number;

		return outNumber;
	}

	public virtual void ArticulateNumbers(XMLNode node)
	{
		int i;
		// Articulate numbers in this node
		foreach(string s in node.attributeNames)
		{
			if (IsStringInArray(s, articulatedAttributeNames))
			{
				// The new value replaces the old one in the node's attributes.
				node.attributes[s] = ArticulateNumber(node.attributes[s]);
			}
		}

		for(i = 0; i < node.children.Length; i++)
		{
			ArticulateNumbers(node.children[i]);
		}
	}

	public virtual void OnLanguageChanged(object[] @params)
	{
		// Makes the next Update process the data again.
		numbersArticulated = false;
	}

	public virtual bool IsStringInArray(string s, string[] array)
	{
		foreach(string _s in array)
		{
			if (_s == s)
				return true;
		}
		
		return false;
	}

}
