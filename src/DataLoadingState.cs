/// <summary>
/// Data loading stages: dbinit, dbinit language part, or an error.
/// </summary>
public enum DataLoadingState {
	Dbinit,
	DbinitLang,
	Error
}
