/// <summary>
/// kPageManager initializes one page a frame, in this order.
/// </summary>
public enum PageManagerInitializeStage {
	HelpPage,
	InfoPage,
	RelatedPage,
	SettingsPage,
	ExportPage,
	WaitForOnGUI,
	End,
}
