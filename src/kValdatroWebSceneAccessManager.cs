// Stand-in for the host app's ValdatroWeb scene access: no host here, so its API is never in use.
using System.Collections;

public class kValdatroWebSceneAccessManager : kAsset {
	public virtual bool GetUsingMozawebApi() {
		return false;
	}

	/// <summary>
	/// Asks the host to open the related scene in @params[0]; without a host only the log hears it.
	/// </summary>
	public virtual IEnumerator RequestOpenRelated(object[] @params) {
		UnityEngine.Debug.Log("ValdatroWeb host: open related " + (@params.Length > 0 ? @params[0] : null));
		yield break;
	}
}
