/*
 * Scene note component: holds editable text that starts as a placeholder prompt, and shows the
 * "Gizmo Comment" icon at its position in the editor.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Boo;
using SimpleJSON;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Misc/Comment")]
public class kComment : kAsset {
    public string text;

    public kComment() {
        this.text = "Type your comment here...";
    }

    public virtual void OnDrawGizmos() {
        Gizmos.DrawIcon(this.transform.position, "Gizmo Comment");
    }

    public virtual void Main() {

    }
}
