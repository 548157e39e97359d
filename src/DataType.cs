/// <summary>
/// Data formats a source can have: JSON or XML.
/// </summary>
public enum DataType {
	Json,
	XML
}
