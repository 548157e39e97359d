/*
 * Minimal kAsset component with a serialized int field, a two-argument method that always returns
 * 0, and an empty Main.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Boo;
using SimpleJSON;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Misc/Default")]
public class kDefault : kAsset {
    public int foo;

    public kDefault() {
    }

    public virtual int Foo(int arg1, int arg2) {
        return 0;
    }

    public virtual void Main() {

    }
}
