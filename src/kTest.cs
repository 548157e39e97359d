/*
 * Empty kAsset component with only a constructor and an empty Main.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Boo;
using SimpleJSON;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Misc/Test")]
public class kTest : kAsset {

    public kTest() {
    }

    public virtual void Main() {

    }
}
