/// <summary>
/// The texts of the project's log messages. Callers may add details, e.g. " (url)".
/// </summary>
public static class kLogMessages {
	// Data
	public const string ERR_DATA_LOADERROR_DBINIT = "The dbinit file could not be loaded.";
	/// <summary>
	/// Being const, each text is copied into the calling code when that code is compiled, so a
	/// changed text reaches a caller only once the caller is rebuilt.
	/// </summary>
	public const string ERR_DATA_LOADERROR_LANGUAGE = "A file of the language data could not be loaded.";
	public const string ERR_DATA_FORMATERROR_DBINIT = "The dbinit data is not valid JSON or has a wrong format.";
	/// <summary>
	/// The _LANG variants are for the language's part of the same data, so the message tells
	/// whether a key was missing from the shared data or from the language's part.
	/// </summary>
	public const string ERR_DATA_MISSINGKEY_DBINIT = "A key is missing from the dbinit data.";
	public const string ERR_DATA_MISSINGKEY_DBINIT_LANG = "A key is missing from the language's dbinit data.";
	public const string ERR_DATA_MISSINGKEY_SERVICE = "A key is missing from the service data.";
	public const string ERR_DATA_MISSINGKEY_SERVICE_LANG = "A key is missing from the language's service data.";
	public const string ERR_DATA_MISSINGATTR_DATA_XML = "An attribute is missing from the data.xml data.";
	/// <summary>
	/// Unlike the ERR texts, which are full sentences ending in a period, the two WRN_TEXT texts
	/// have no closing period, so a detail appended by the caller follows straight on.
	/// </summary>
	public const string WRN_TEXT_DATA_MISSINGKEY = "No text data was found for the label";
	public const string WRN_TEXT_DATA_MISSINGATTR = "The data.xml node of the label has no text attribute";

	// Related page
	public const string ERR_RELATED_DOWNLOAD_ERROR = "The related contents could not be downloaded.";

	// 2D labels
	public const string ERR_TEXT2D_TEXT_CREATE_FAILED = "The text object of the 2D label could not be created.";
	public const string ERR_TEXT2D_BACKGROUND_CREATE_FAILED = "The background object of the 2D label could not be created.";
	public const string ERR_TEXT2D_FLAG_CREATE_FAILED = "The flag object of the 2D label could not be created.";
	public const string ERR_TEXT2D_HINT_CREATE_FAILED = "The hint object of the 2D label could not be created.";
	public const string ERR_TEXT2D_SELECTION_CREATE_FAILED = "The selection object of the 2D labels could not be created.";

	// Text game
	public const string WRN_TEXTGAME_NO_GAME_ITEMS = "The text game has no labels to ask about.";

	// Animation and sound players
	public const string ERR_ANIMATION_PLAYER_LENGTH = "The animation player item has no length: no animation was found in it.";
	/// <summary>
	/// The animation and sound texts form matching sets of three: an item with no length, an item
	/// that is missing or empty, and an index out of range.
	/// </summary>
	public const string ERR_ANIMATION_PLAYER_INVALID_ITEM = "The animation player item is missing or has no animation attached.";
	public const string ERR_ANIMATION_PLAYER_INVALID_INDEX = "The animation player item index is out of range.";
	public const string ERR_SOUND_PLAYER_LENGTH = "The sound player item has no length: no sound was found in it.";
	public const string ERR_SOUND_PLAYER_INVALID_ITEM = "The sound player item is missing or has no sound attached.";
	public const string ERR_SOUND_PLAYER_INVALID_INDEX = "The sound player item index is out of range.";
	/// <summary>
	/// Only the sound player has a creation-failure text, for its lead animation.
	/// </summary>
	public const string ERR_SOUND_PLAYER_LEAD_ANIMATION_CREATE_FAILED = "The lead animation of the sound player could not be created.";
}
