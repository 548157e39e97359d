/*
 * Per-frame driver that, outside VR headset mode, refreshes the collider and rect data it owns and
 * draws debug outlines of screen rects in the world. Start gives both data objects their shared
 * context: the collider parent transform goes to the rect data and this manager goes to the
 * collider data. Update then pulls the current window rects into rectData.blockingRects, expands
 * them into region rects, runs the text raycasts and draws the debug lines, in that order, since
 * each step reads what the step before wrote.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Boo;
using SimpleJSON;

[System.Serializable]
public class Text2DStickAreaManager : MonoBehaviour {
    public Text2DStickAreaManagerRectData rectData;
    public Text2DStickAreaManagerColliderData colliderData;
    public Transform colliderParent;
    private float currentTargetDistance;
    private kCameraControl currentCamera;
    private Vector3 screenPoint1;
    private Vector3 screenPoint2;
    private Vector3 screenPoint3;
    private Vector3 screenPoint4;
    private Vector3 worldPoint1;
    private Vector3 worldPoint2;
    private Vector3 worldPoint3;
    private Vector3 worldPoint4;

    public Text2DStickAreaManager() {
        this.rectData = new Text2DStickAreaManagerRectData();
        this.colliderData = new Text2DStickAreaManagerColliderData();
    }

    /// <summary>
    /// If no collider parent was assigned, one is made far below the scene at y -10000 with x and y
    /// mirrored by scale (-1,-1,1). The rect data negates x and y when it maps points back out of
    /// this space.
    /// </summary>
    public virtual void Start() {
        if (!kGlobals.vrHeadsetMode) {
            if (this.colliderParent == null) {
                this.colliderParent = new GameObject("text2DStickAreaManagerColliderParent").transform;
                this.colliderParent.transform.localPosition = new Vector3(0, -10000, 0);
                this.colliderParent.transform.localEulerAngles = Vector3.zero;
                this.colliderParent.transform.localScale = new Vector3(-1, -1, 1);
                k.temporary.Attach(this.colliderParent);
            }
            this.rectData.SetColliderParent(this.colliderParent);
            this.colliderData.SetText2DStickAreaManager(this);
        }
    }

    public virtual void UpdateWindowRects() {
        this.rectData.blockingRects = k.windowManager.GetWindowRects();
    }

    public virtual void Update() {
        int i;
        if (!kGlobals.vrHeadsetMode) {
            this.colliderData.Update();
            this.UpdateWindowRects();
            this.rectData.UpdateRects();
            this.rectData.UpdateRaycast();
            this.rectData.UpdateDebugLines();
            i = 0;
            // Blocking rects are outlined in yellow and the four corner region rects in red; the
            // side, top and bottom rects are not drawn.
            while (i < this.rectData.blockingRects.Length) {
                this.DrawVirtualScreenRect(this.rectData.blockingRects[i], Color.yellow);
                i++;
            }
            this.DrawVirtualScreenRect(this.rectData.leftTopRect, Color.red);
            this.DrawVirtualScreenRect(this.rectData.leftBottomRect, Color.red);
            this.DrawVirtualScreenRect(this.rectData.rightTopRect, Color.red);
            this.DrawVirtualScreenRect(this.rectData.rightBottomRect, Color.red);
        }
    }

    /// <summary>
    /// The rect is in top-left-origin screen pixels, so each y is flipped with Screen.height before
    /// projection; for example, with a height of 1080, y 100 and height 50 give screen y 980 and
    /// 930. Corners are placed at the camera-to-target distance, so the outline lies at the
    /// target's depth. Nothing is drawn without a current camera and target.
    /// </summary>
    public virtual void DrawVirtualScreenRect(Rect rect, Color color) {
        this.currentCamera = k.cameraManager.GetCurrentCamera();
        if (this.currentCamera != null && this.currentCamera.target != null) {
            this.currentTargetDistance = Vector3.Distance(this.currentCamera.transform.position, this.currentCamera.target.position);
            this.screenPoint1 = new Vector3(rect.x, Screen.height - rect.y, this.currentTargetDistance);
            this.screenPoint2 = new Vector3((rect.x + rect.width), Screen.height - rect.y, this.currentTargetDistance);
            this.screenPoint3 = new Vector3((rect.x + rect.width), Screen.height - (rect.y + rect.height), this.currentTargetDistance);
            this.screenPoint4 = new Vector3(rect.x, Screen.height - (rect.y + rect.height), this.currentTargetDistance);
            this.worldPoint1 = this.currentCamera.GetComponent<Camera>().ScreenToWorldPoint(this.screenPoint1);
            this.worldPoint2 = this.currentCamera.GetComponent<Camera>().ScreenToWorldPoint(this.screenPoint2);
            this.worldPoint3 = this.currentCamera.GetComponent<Camera>().ScreenToWorldPoint(this.screenPoint3);
            this.worldPoint4 = this.currentCamera.GetComponent<Camera>().ScreenToWorldPoint(this.screenPoint4);
            Debug.DrawLine(this.worldPoint1, this.worldPoint2, color);
            Debug.DrawLine(this.worldPoint2, this.worldPoint3, color);
            Debug.DrawLine(this.worldPoint3, this.worldPoint4, color);
            Debug.DrawLine(this.worldPoint4, this.worldPoint1, color);
        }
    }

    /// <summary>
    /// Converts edge coordinates to position and size; for example, left 10 and right 110 give x 10
    /// and width 100.
    /// </summary>
    public virtual void DrawVirtualScreenRect(VirtualScreenRect virtualScreenRect, Color color) {
        Rect rect;
        rect = new Rect(0, 0, 0, 0);
        rect.x = 0 + (virtualScreenRect.left);
        rect.width = (virtualScreenRect.right - virtualScreenRect.left);
        rect.y = 0 + (virtualScreenRect.top);
        rect.height = (virtualScreenRect.bottom - virtualScreenRect.top);
        this.DrawVirtualScreenRect(rect, color);
    }
}
