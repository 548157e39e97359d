using UnityEngine;

/// <summary>
/// Where the project's data comes from: External reads files from the data folder (a local folder
/// or a web address), Internal reads the files bundled in internalFiles. It also keeps the loading
/// state of the start-up data.
/// </summary>
public class kDataSource : kAsset {
	public DataAccessMode accessMode = DataAccessMode.External;
	/// <summary>
	/// The root of the data: a folder (relative to the working folder) or an address with a
	/// protocol. Related projects lie beside the project in it.
	/// </summary>
	public string dataFolder = "External Data";
	/// <summary>
	/// The project's folder inside the data folder; empty when the data folder is the project.
	/// </summary>
	public string projectFolder = string.Empty;
	/// <summary>
	/// The query that bundle addresses carry (starting with '?'); empty for none.
	/// </summary>
	public string bundleUrlPostFix = string.Empty;
	public InternalFileStruct internalFiles = new InternalFileStruct();
	/// <summary>
	/// The bundled images of each language: internalLanguageIds[i] owns internalLanguageFiles[i].
	/// </summary>
	public string[] internalLanguageIds = new string[0];
	public InternalFileLanguageStruct[] internalLanguageFiles = new InternalFileLanguageStruct[0];
	public DataLoadingState loadingState = DataLoadingState.Dbinit;

	/// <summary>
	/// The data folder as an address, without a closing slash.
	/// </summary>
	public virtual string GetBaseUrl() {
		string url = dataFolder.TrimEnd('/');
		if (kUtils.HasProtocol(url)) return url;
		return "file://" + System.IO.Path.GetFullPath(url).Replace('\\', '/').TrimEnd('/');
	}

	public virtual string GetProjectRelativePath(string path) {
		return kUtils.StringEmpty(projectFolder) ? path : projectFolder.TrimEnd('/') + "/" + path;
	}

	public virtual string GetFileUrl(string relativePath) {
		return GetBaseUrl() + "/" + relativePath;
	}

	public virtual string GetBundleUrlPostFix() {
		return bundleUrlPostFix;
	}

	/// <summary>
	/// The scene was loaded as a bundle by the render player.
	/// </summary>
	public virtual bool IsBundleScene() {
		return k.service.HasRenderPlayer();
	}

	public virtual InternalFileLanguageStruct GetInternalLanguageFiles(string languageId) {
		for (int i = 0; i < internalLanguageIds.Length && i < internalLanguageFiles.Length; i++) {
			if (kUtils.StringsEqual(internalLanguageIds[i], languageId)) return internalLanguageFiles[i];
		}
		return null;
	}

	public virtual void SetLoadingState(DataLoadingState state) {
		loadingState = state;
		if (state == DataLoadingState.Error) kGlobals.sceneStartedWithErrors = true;
	}
}
