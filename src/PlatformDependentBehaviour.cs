/*
 * Enables, disables or destroys chosen behaviours and game objects when the app runs on one of the
 * listed platforms, with the on or off result gated by the current quality level. DoBehaving runs
 * on Awake and again on every Update, so with enable or disable it keeps resetting the targets
 * each frame. qualityFilter is read by the same index as platforms, so the two arrays must line up
 * entry for entry.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class PlatformDependentBehaviour : MonoBehaviour
{
	public RuntimePlatform[] platforms = new RuntimePlatform[0];
	public GameObject[] affectedGameObjects = new GameObject[1];
	public Behaviour[] affectedBehaviours = new Behaviour[1];
	public PlatformDependentBehaviourEffect effect = PlatformDependentBehaviourEffect.disable;
	/// <summary>
	/// Indexed in step with platforms, so it must be at least as long as that array.
	/// </summary>
	public PlatformDependentBehaviourQuality[] qualityFilter;
	public bool isThisGameObjectAffected = true;
	
	public virtual void Awake ()
	{
		DoBehaving();
	}
	
	public virtual void Update ()
	{
		DoBehaving();
	}
	
	public virtual void DoBehaving ()
	{
		// Every matching platform entry is applied in turn, each with its own quality filter.
		for(int platformIndex = 0; platformIndex < platforms.Length; platformIndex++) {
			if(Application.platform == platforms[platformIndex]) {
				
				//Behaviours
				for(int i = 0; i < affectedBehaviours.Length; i++) {
					if(affectedBehaviours[i]) {
						var ef = effect;
						// With enable, a target is on exactly when the quality matches; disable
						// inverts this; destroy ignores the quality filter.
						if(ef == PlatformDependentBehaviourEffect.enable) {
							(affectedBehaviours as Behaviour[])[i].enabled = IsQualityMatch(qualityFilter[platformIndex]);
						} else if(ef == PlatformDependentBehaviourEffect.disable) {
							(affectedBehaviours as Behaviour[])[i].enabled = !IsQualityMatch(qualityFilter[platformIndex]);
						} else if(ef == PlatformDependentBehaviourEffect.destroy) {
							DestroyImmediate((affectedBehaviours as Behaviour[])[i]);
						}
					}
				}
				
				//Game Objects
				var gameObjects = affectedGameObjects;
				// The local list is reassigned to a combined array that includes this object,
				// leaving the affectedGameObjects field as it was.
				if(isThisGameObjectAffected)
					gameObjects = RuntimeServices.AddArrays(typeof(GameObject), gameObjects as System.Array, new GameObject[]{gameObject}) as GameObject[];
				
				for(int i = 0; i < gameObjects.Length; i++) {
					if(gameObjects[i]) {
						var ef = effect;
						if(ef == PlatformDependentBehaviourEffect.enable) {
							(gameObjects as GameObject[])[i].SetActive(IsQualityMatch(qualityFilter[platformIndex]));
						} else if(ef == PlatformDependentBehaviourEffect.disable) {
							(gameObjects as GameObject[])[i].SetActive(!IsQualityMatch(qualityFilter[platformIndex]));
						} else if(ef == PlatformDependentBehaviourEffect.destroy) {
							DestroyImmediate((gameObjects as GameObject[])[i]);
						}
					}
				}
			}
		} //for
	} //function
	
	/// <summary>
	/// Maps each filter to quality level indices: high is 5, medium is 3 and low is 1, while the
	/// two-level filters accept either of theirs; any other filter value always matches. For
	/// example, mediumAndLow at level 3 fails the test for 1 and then passes the test for 3.
	/// </summary>
	public virtual bool IsQualityMatch (PlatformDependentBehaviourQuality q)
	{
		var b = true;
		var quality = q;
		if(quality == PlatformDependentBehaviourQuality.mediumAndHigh) {
			b = QualitySettings.GetQualityLevel() == 5;
			if(!b) {
				b = QualitySettings.GetQualityLevel() == 3;
			}
		} else if(quality == PlatformDependentBehaviourQuality.mediumAndLow) {
			b = QualitySettings.GetQualityLevel() == 1;
			if(!b) {
				b = QualitySettings.GetQualityLevel() == 3;
			}
		} else if(quality == PlatformDependentBehaviourQuality.medium) {
			b = QualitySettings.GetQualityLevel() == 3;
		} else if(quality == PlatformDependentBehaviourQuality.high) {
			b = QualitySettings.GetQualityLevel() == 5;
		} else if(quality == PlatformDependentBehaviourQuality.low) {
			b = QualitySettings.GetQualityLevel() == 1;
		}
		return b;
	}
	
	public virtual void Main ()
	{
	}
}
