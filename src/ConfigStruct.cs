using System.Collections.Generic;

/// <summary>
/// The loaded configuration files of the project, one text for each ConfigType.
/// </summary>
[System.Serializable]
public class ConfigStruct {
	private Dictionary<ConfigType, string> configs = new Dictionary<ConfigType, string>();

	/// <summary>
	/// A config loaded again replaces the earlier text.
	/// </summary>
	public virtual void AddConfig(ConfigType type, string text) {
		configs[type] = text;
	}
}
