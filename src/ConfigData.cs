using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the narration-phase config during asset initialization, from the server or from bundled
/// files depending on access mode.
/// </summary>
public class ConfigData : kAsset {
	
	public virtual void Start () {
	}


	public override void Initialize () {
		base.Initialize ();
		StartCoroutine(LoadConfig());
	}
	
	
	public virtual void Update () {
	}


	IEnumerator LoadConfig() {
		DataAccessMode mode = k.dataSource.accessMode;

		if(mode == DataAccessMode.External){

			string url = k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(kConstants.DIRECTORY_EXTERNAL_CONFIG + "/" + kConstants.FILENAME_CONFIG_NARRATION_PHASE_MANAGER));
			DownloadStruct www = k.downloadManager.CreateDownload(url);
			// A failed download is not treated as fatal; the config is just not added.
			yield return StartCoroutine(www.WaitForDownload()); //Ha nincs ilyen konfigurációs fájl a szerveren, akkor nem csinálunk semmit.
			if (string.IsNullOrEmpty(www.error)) kData.config.AddConfig(ConfigType.NarrationPhaseManager, www.text);

			//Státusz frissítése a kAssets kezelő rendszerben és a van még további config fajta lekérése-e?
			EndInitialization();

		}else if(mode == DataAccessMode.Internal){

			// Internal mode reads the same file name from the bundled resources.
			TextAsset configTextAsset = k.dataSource.internalFiles.GetConfig(kConstants.FILENAME_CONFIG_NARRATION_PHASE_MANAGER);
			if(configTextAsset && !string.IsNullOrEmpty(configTextAsset.text)) kData.config.AddConfig(ConfigType.NarrationPhaseManager, configTextAsset.text);

			//Státusz frissítése a kAssets kezelő rendszerben és a van még további config fajta lekérése-e?
			EndInitialization();
		}
	}
}
