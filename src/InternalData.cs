/*
 * A MonoBehaviour whose constructor gives it an empty InternalFileStruct.
 */
using UnityEngine;

[System.Serializable]



public class InternalData : MonoBehaviour {

	public InternalFileStruct internalFiles;

	public	InternalData () {
		internalFiles = new InternalFileStruct();
	}
}
