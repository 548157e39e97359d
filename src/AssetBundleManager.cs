using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Registry of bundle containers keyed by id plus type; loading itself is delegated to the render
/// player by message.
/// </summary>
public class AssetBundleManager : MonoBehaviour {

	// -----------------------------------
	// Private variables.
	// -----------------------------------
	private AssetBundleContainer[] containers = new AssetBundleContainer[0];
	private GameObject renderPlayer;

	[Tooltip ("Csak informatív jeleggel az aktuális jelenet base url-je!")] private string currentProjectBaseUrl;


	// -------------------------------
	// Awake.
	// -------------------------------
	void Awake(){
		this.renderPlayer = GameObject.Find("/" + kConstants.RENDERPLAYER_UNIQUE_NAME);
	}


	// -------------------------------
	// Download.
	// -------------------------------
	public IEnumerator Download(string id, AssetBundleType type, bool ignoreCaching, bool createInstance, bool unloadAfterInstantiate){
		yield return StartCoroutine(Download(new AssetBundleContainer(id, type, ignoreCaching, createInstance, unloadAfterInstantiate)));
	}
	/// <summary>
	/// The container passed in may be swapped for an already registered one with the same id and
	/// type, so the wait polls the registered instance every 0.1 s until isDone.
	/// </summary>
	public IEnumerator Download(AssetBundleContainer container){
		container = AddContainer(container);

		// Requires Awake to have found the render player; if no object with that name exists this
		// throws.
		this.renderPlayer.SendMessage (kConstants.RENDERPLAYER_NEW_ASSETBUNDLE_LOAD_REQUEST, container);
		while(container!= null && !container.isDone) yield return new WaitForSeconds(0.1f);
	}


	// --------------------------------
	// GetContainer.
	// --------------------------------
	public AssetBundleContainer GetContainer(string id, AssetBundleType type){
		for(int i = 0; i < containers.Length; i++) {
			// Matching needs both id and type; the same id may be registered once per type.
			if(containers[i].id == id && containers[i].type == type) return containers[i];
		}
		return null;
	}


	// --------------------------------
	// GetContainers.
	// --------------------------------
	public AssetBundleContainer[] GetContainers(){
		// Returns the live array, so callers see later replacements only if they fetch it again.
		return containers;
	}


	// --------------------------------
	// AddContainer.
	// --------------------------------
	public AssetBundleContainer AddContainer(AssetBundleContainer container, bool replaceIfFound = false){
		// At most one container per id and type is kept; a duplicate returns the existing entry
		// unless replaceIfFound is set.
		for(int i = 0; i < containers.Length; i++) {
			//Ha megtaláltuk, akkor leállunk, mivel a legújabb container lesz visszaadva.
			if(containers[i].id == container.id && containers[i].type == container.type){
				if(replaceIfFound) containers[i] = container;
				else Debug.Log("Már létezik konténer a megadott id: " + container.id + " type: " + container.type + " mellett, azt használjuk!");
				return containers[i];
			}
		}
		// Grows the array by copying, one allocation per add.
		containers = (AssetBundleContainer[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(AssetBundleContainer), containers, new AssetBundleContainer[]{ container });
		return container;
	}


	// --------------------------------
	// SetCurrentProjectBaseUrl.
	// --------------------------------
	public void SetCurrentProjectBaseUrl(string currentProjectBaseUrl){
		this.currentProjectBaseUrl = currentProjectBaseUrl;
	}


	// --------------------------------
	// RemoveContainer.
	// --------------------------------
	public void RemoveContainer(string id, bool unloadAllLoadedObjects){
		// Removes every container with this id regardless of type, except those flagged
		// keepContainer.
		AssetBundleContainer[] newContainers = new AssetBundleContainer[0];
		for(int i = 0; i < containers.Length; i++) {
			//Ha nem keressük a konténert, vagy meg van jelölve, hogy nem engedett törölni.
			if(containers[i].id != id || containers[i].keepContainer) newContainers = (AssetBundleContainer[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(AssetBundleContainer), newContainers, new AssetBundleContainer[]{ containers[i] });
			//Ha megtaláltuk és csak akkor hajtjuk végre, ha a konténer betöltése kész volt és létre is jött a memóriában.
			else if(containers[i].isDone && !containers[i].loadFailed && containers[i].assetBundle) containers[i].assetBundle.Unload(unloadAllLoadedObjects);
		}
		// Removed containers whose load never finished are dropped without unloading.
		containers = newContainers;
	}


	// -------------------------------
	// CreateInstance (IEnumerator).
	// -------------------------------
	public IEnumerator CreateInstance(AssetBundleContainer container, string customAssetName = null){
		//Ha van AssetBundle, végzett a betöltése, akar létrehozni GameObject Instance-t, nem keletkezett hiba.
		if(container.assetBundle && container.isDone && container.createInstance && !container.loadFailed){

			//Lekérjük a request-et (nem hasign az AssetBundleManifest-el).
			AssetBundleRequest request = container.assetBundle.LoadAsync(customAssetName != null ? customAssetName : container.bundleId, typeof(GameObject));
			// The asset name defaults to bundleId when no custom name is given.
			if(request != null){

				//Várunk, amíg az asset betöltődik.
				yield return request;

				//Ha sikeresen betöltődött az asset, létrehozunk egy példányt belőle.
				try{ container.bundleInstance = (GameObject)Instantiate(request.asset); }				
				catch(System.Exception){ container.loadFailed = true; }

				//Ha szükséges kiköltjük az AssetBundle-t és ezzel a paranccsal együtt elvileg az összes nem arra vonatkozó, nem példányosított betöltött kódot / gameObject-et, material-t is kiürítjük. 
				//A SetActive(false) csak behibázik, a Destroy(gameObject) nem működne, mivel ott még létezik az AssetBundle-t reprezentáló objektum a memóriában.
				//NAGYON FONTOS: Csak akkor szabad unload(true)-val kiüríteni a memóriából az asset bundle-t, ha biztosak vagyunk benne, hogy bundleInstance be van töltve és nem csak az asset bundle.
				//Hogyha nem példányuk be, akkor a prefab elveszik, majd ezzel együtt annak a hierarchiája is.
				if(container.unloadAfterInstantiate) container.assetBundle.Unload(false);
			}
			else Debug.Log("HIBA: Nem létező erőforrást próbál meg betölteni az AssetBundleből:\n" + container.bundleUrl);
		}
	}
}
