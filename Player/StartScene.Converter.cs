using UnityEngine;

// The start scene's census window: an info window that shows data.xml's tenth child (<census>) as the
// XML data converter reshapes it.
public static partial class StartScene {
	static void AddConverter() {
		// The window object holds the converters beside the window, as the scene holds them: the number
		// converter groups the census numbers (nolang_nepesseg) in the language's data.xml before the data
		// converter reshapes the sheet (cim as the title, town, country, year and population as header and
		// text pairs, the population filled into its template with the postfix) and hands it to the window
		// (SetRootNode), whose only data child it is. The number is a nolang_ attribute of the row, so the
		// grouping leaves the sheet's "nepesseg" header alone. It starts hidden; its inspector check box
		// (typed set) opens it.
		var censusObject = new GameObject("CensusWindow");
		censusObject.AddComponent<XMLNumberConverter>().articulatedAttributeNames = new[] { "nolang_nepesseg" };
		var converter = censusObject.AddComponent<XMLDataConverter>();
		converter.xmlChildIndex = 9;
		converter.target = censusObject;
		converter.attributeNamePairs = new[] { "gyarmat", "orszag", "ev", "nepesseg" };
		converter.textAttributeCombinations = new[] { "[nolang_nepesseg] [nepesseg_postfix]" };
		censusObject.AddComponent<ImageLoader>();
		var census = censusObject.AddComponent<WindowInfo>();
		census.xmlChildIndex = 0;
		census.enabled = false;
	}
}
