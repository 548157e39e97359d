/// <summary>
/// Turns raw Unity mouse buttons into click-level events once per frame in LateUpdate. Every
/// on-screen press raises a clicked-anywhere event, and per-button timers and distance checks
/// decide when a press becomes a double, long or right click; each is reported through
/// kService.events with the press position. The shared fields lastPosition, the click flags and
/// their timestamps carry a gesture across frames, and firing any gesture clears all the flags.
/// Double clicks fire only while IsMouseFree and IsTouchFree both report nothing covering the
/// pointer. Those checks query GUI managers, the joystick, the bars, text and GUILayer hits, or the
/// flags of an InputInterface when one is set.
/// </summary>
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Service/System/Input")]
[System.Serializable()]
public class kInput : kAsset {
    
    /// <summary>
    /// Longest gap in seconds between two left presses for the second to count as a double click.
    /// It is measured from the first press.
    /// </summary>
    private float doubleClickDelay = 0.35f;
    
    /// <summary>
    /// Cursor travel in pixels from lastPosition at which a pending single or double click is
    /// abandoned.
    /// </summary>
    private float doubleClickDistance = 20f;
    
    /// <summary>
    /// Seconds Fire1 must stay held, within longClickDistance, before a long click fires.
    /// </summary>
    private float longClickDelay = 1f;
    
    /// <summary>
    /// Recomputed at the start of every LateUpdate from originalLongClickDistance, so this initial
    /// value is replaced on the first frame.
    /// </summary>
    private float longClickDistance = 5f;
    
    /// <summary>
    /// Base tolerance in pixels for a screen whose width and height average 795. LateUpdate scales
    /// it from here.
    /// </summary>
    private float originalLongClickDistance = 5f;
    
    /// <summary>
    /// A right click fires on the first frame whose time is more than this many seconds after the
    /// press.
    /// </summary>
    private float rightClickDelay = 0.003f;
    
    /// <summary>
    /// Cursor movement of one pixel or more before the right click fires cancels it.
    /// </summary>
    private float rightClickDistance = 1f;
    
    /// <summary>
    /// Set through SetGUIDragging. While it is true, both GUI checks report the pointer as over
    /// GUI.
    /// </summary>
    private bool isGUIDragging;
    
    /// <summary>
    /// True while any of the three mouse buttons is held. It is used in the same frame to detect
    /// pointer movement.
    /// </summary>
    private bool isTouched;
    
    private bool isMoving;
    
    /// <summary>
    /// Limits DoPointerMoved to once per held press. It is cleared whenever no button is held.
    /// </summary>
    private bool hasMoved;
    
    /// <summary>
    /// Armed by a left press that is not over the joystick. It is cleared on release, on movement
    /// past the tolerance, or when any gesture fires.
    /// </summary>
    private bool longClicked;
    
    private float longClickTime;
    
    /// <summary>
    /// Means a first left press is waiting for a possible second one. A plain press raises no event
    /// here beyond clicked-anywhere.
    /// </summary>
    private bool leftClicked;
    
    /// <summary>
    /// Set by the second press. The double-click event itself fires further down, once the pointer
    /// is free.
    /// </summary>
    private bool doubleClicked;
    
    private float doubleClickTime;
    
    private bool rightClicked;
    
    private float rightClickTime;
    
    /// <summary>
    /// Press position shared by all three buttons. Every Fire press except a second left press
    /// overwrites it, and each fired gesture resets it to zero.
    /// </summary>
    private UnityEngine.Vector2 lastPosition = UnityEngine.Vector2.zero;
    
    private UnityEngine.Vector2 touchBeganPosition = UnityEngine.Vector2.zero;
    
    private UnityEngine.Vector2 touchEndedPosition = UnityEngine.Vector2.zero;
    
    /// <summary>
    /// When set, most of the over-GUI, over-text and over-control queries return its flags instead
    /// of querying the scene.
    /// </summary>
    private InputInterface inputInterface;
    
    private kGUIBase[] customGUIElements = new kGUIBase[0];
    
    public virtual void Awake() {
    }
    
    /// <summary>
    /// Each frame runs in a fixed order: presses raise clicked-anywhere and arm gestures, movement
    /// raises pointer-moved, and then double, long and right clicks are resolved.
    /// </summary>
    public virtual void LateUpdate() {
        float dist = 0f;
        // Scales the tolerance by the mean of width and height divided by 795. On 1920x1080 the
        // factor is (1920+1080)*0.5/795 ≈ 1.89, giving about 9.4 pixels; on 1024x566 the factor is
        // 1 and the tolerance stays 5.
        longClickDistance = (originalLongClickDistance * ((((((float)((UnityEngine.Screen.width + UnityEngine.Screen.height)))) + ((float)(0f))) * 0.5f) / 795f));
        if ((UnityEngine.Input.GetButtonDown("Fire1") 
                    && this.IsMouseOnScreen())) {
            kService.events.DoClickedAnywhere(new ClickPosition((UnityEngine.Vector2)UnityEngine.Input.mousePosition), ClickedButton.Left);
            // A second press counts as a double only while a first press is pending and within
            // doubleClickDelay of it. The pointer must be on screen and not over GUI or 2D or 3D
            // text; the joystick, GUI elements, the bars and the menu button do not block it.
            // Example: presses at 10.00 and 10.30 differ by 0.30 ≤ 0.35, so they make a double,
            // while a press at 10.40 instead restarts as a new first press.
            if ((this.leftClicked 
                        && ((UnityEngine.Time.time - this.doubleClickTime) <= this.doubleClickDelay) 
                        && this.IsMouseFree(new FreeExclude[] {
                                FreeExclude.GUIElement,
                                FreeExclude.Joystick,
                                FreeExclude.ContrastBar,
                                FreeExclude.ZoomBar,
                                FreeExclude.MenuButton}))) {
                this.leftClicked = false;
                this.longClicked = false;
                this.doubleClicked = true;
            }
            else {
                // A new first press records where and when it happened, which restarts both the
                // long and the double timers.
                this.lastPosition = UnityEngine.Input.mousePosition;
                this.leftClicked = true;
                // A press over the virtual joystick does not arm a long click.
                if ((kService.virtualJoystick.IsMouseOverJoystick() == false)) {
                    this.longClicked = true;
                }
                this.doubleClicked = false;
                this.longClickTime = UnityEngine.Time.time;
                this.doubleClickTime = UnityEngine.Time.time;
            }
        }
        // A right press shares lastPosition with the left button, so it also moves the point that
        // a pending left click measures distance from.
        if ((UnityEngine.Input.GetButtonDown("Fire2") 
                    && this.IsMouseOnScreen())) {
            this.lastPosition = UnityEngine.Input.mousePosition;
            kService.events.DoClickedAnywhere(new ClickPosition(this.lastPosition), ClickedButton.Right);
            this.rightClicked = true;
            this.rightClickTime = UnityEngine.Time.time;
        }
        // A middle press only reports clicked-anywhere, with no on-screen check, but it still
        // overwrites lastPosition.
        if (UnityEngine.Input.GetButtonDown("Fire3")) {
            this.lastPosition = UnityEngine.Input.mousePosition;
            kService.events.DoClickedAnywhere(new ClickPosition(this.lastPosition), ClickedButton.Middle);
        }
        // Releasing all buttons also clears hasMoved, which allows one pointer-moved event for the
        // next press.
        if (((UnityEngine.Input.GetButton("Fire1") 
                    || (UnityEngine.Input.GetButton("Fire2") 
                    || UnityEngine.Input.GetButton("Fire3"))))) {
            this.isTouched = true;
        }
        else {
            this.isTouched = false;
            this.hasMoved = false;
        }
        if (this.hasMoved == false) {
            // Fires once per held press when the cursor leaves lastPosition. Scroll-wheel input
            // also fires it, and because hasMoved is cleared each frame while no button is held,
            // scrolling without a button raises it on every frame the wheel turns.
            if (((this.isTouched 
                        && (this.lastPosition != (UnityEngine.Vector2)UnityEngine.Input.mousePosition)) 
                        || (UnityEngine.Input.GetAxis("Mouse ScrollWheel") != 0))) {
                kService.events.DoPointerMoved();
                this.hasMoved = true;
            }
        }
        // Double-click resolution only runs while nothing covers the pointer for both mouse and
        // touch. Otherwise the flags wait, and the timing checks below can expire them.
        if ((this.IsMouseFree() 
                    && this.IsTouchFree())) {
            if ((this.leftClicked || this.doubleClicked)) {
                dist = UnityEngine.Vector2.Distance(UnityEngine.Input.mousePosition, this.lastPosition);
                // Moving 20 pixels or more from the first press abandons the single, double and
                // long click together.
                if ((dist >= this.doubleClickDistance)) {
                    this.leftClicked = false;
                    this.doubleClicked = false;
                    this.longClicked = false;
                }
                else {
                    // doubleClickTime still holds the first press time, so an armed double fires
                    // in the same frame if the pointer is free. The event reports the first press
                    // position.
                    if (((this.doubleClicked && (dist < this.doubleClickDistance)) 
                                && ((UnityEngine.Time.time - this.doubleClickTime) <= this.doubleClickDelay))) {
                        this.leftClicked = false;
                        this.rightClicked = false;
                        this.longClicked = false;
                        this.doubleClicked = false;
                        UnityEngine.Debug.Log("Input.ResetInputAxes();");
                        kService.events.DoDoubleClicked(new ClickPosition(this.lastPosition));
                        this.lastPosition = UnityEngine.Vector2.zero;
                    }
                    else {
                        // The second press came too late to count, so only the double-click state
                        // is dropped. leftClicked stays set until a later press restarts the
                        // timing.
                        if (((dist < this.doubleClickDistance) 
                                    && ((UnityEngine.Time.time - this.doubleClickTime) > this.doubleClickDelay))) {
                            this.doubleClicked = false;
                        }
                    }
                }
            }
        }
        // The long click ignores the freedom checks, and releasing Fire1 cancels it through the
        // else branch. Example on a 1024x566 screen with a tolerance of 5: holding for 1.2 s with
        // 4 pixels of drift fires, while 6 pixels of drift cancels.
        if ((this.longClicked && UnityEngine.Input.GetButton("Fire1"))) {
            dist = UnityEngine.Vector2.Distance(UnityEngine.Input.mousePosition, this.lastPosition);
            if ((dist >= this.longClickDistance)) {
                this.longClicked = false;
            }
            else {
                if (((dist < this.longClickDistance) 
                            && ((UnityEngine.Time.time - this.longClickTime) > this.longClickDelay))) {
                    this.leftClicked = false;
                    this.rightClicked = false;
                    this.longClicked = false;
                    this.doubleClicked = false;
                    UnityEngine.Debug.Log("Input.ResetInputAxes();");
                    kService.events.DoLongClicked(new ClickPosition(this.lastPosition));
                    this.lastPosition = UnityEngine.Vector2.zero;
                }
            }
        }
        else {
            this.longClicked = false;
        }
        // The right click also ignores the freedom checks. At 60 fps the next frame comes about
        // 0.017 s later, which is above 0.003, so an unmoved right press fires one frame after it
        // is pressed.
        if (this.rightClicked) {
            dist = UnityEngine.Vector2.Distance(UnityEngine.Input.mousePosition, this.lastPosition);
            if ((dist >= this.rightClickDistance)) {
                this.rightClicked = false;
            }
            else {
                if (((dist < this.rightClickDistance) 
                            && ((UnityEngine.Time.time - this.rightClickTime) > this.rightClickDelay))) {
                    this.leftClicked = false;
                    this.rightClicked = false;
                    this.longClicked = false;
                    this.doubleClicked = false;
                    UnityEngine.Debug.Log("Input.ResetInputAxes();");
                    kService.events.DoRightClicked(new ClickPosition(this.lastPosition));
                    this.lastPosition = UnityEngine.Vector2.zero;
                }
            }
        }
        else {
            this.rightClicked = false;
        }
    }
    
    /// <summary>
    /// Checks each covering layer in a fixed order and returns false at the first hit. A null
    /// exclude checks every layer, and each listed FreeExclude value skips its check. With nothing
    /// covering, the result is kGlobals.sceneStarted, so this returns false until that flag is set.
    /// </summary>
    public virtual bool IsMouseFree(FreeExclude[] exclude) {
        if (((exclude == null) 
                    || !Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.Screen, exclude))) {
            if ((this.IsMouseOnScreen() == false)) {
                return false;
            }
        }
        if (((exclude == null) 
                    || !Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.GUI, exclude))) {
            if (this.IsMouseOverGUI()) {
                return false;
            }
        }
        if (((exclude == null) 
                    || !Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.Text2D, exclude))) {
            if (this.IsMouseOverText2D()) {
                return false;
            }
        }
        if (((exclude == null) 
                    || !Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.Text3D, exclude))) {
            if (this.IsMouseOverText3D()) {
                return false;
            }
        }
        if (((exclude == null) 
                    || !Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.Joystick, exclude))) {
            if (this.IsMouseOverJoystick()) {
                return false;
            }
        }
        if (((exclude == null) 
                    || !Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.GUIElement, exclude))) {
            if (this.IsMouseOverGUIElement()) {
                return false;
            }
        }
        if (((exclude == null) 
                    || !Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.ContrastBar, exclude))) {
            if (this.IsMouseOverContrastBar()) {
                return false;
            }
        }
        if (((exclude == null) 
                    || !Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.ZoomBar, exclude))) {
            if (this.IsMouseOverZoomBar()) {
                return false;
            }
        }
        if (((exclude == null) 
                    || !Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.MenuButton, exclude))) {
            if (this.IsMouseOverMenuButton()) {
                return false;
            }
        }
        return kGlobals.sceneStarted;
    }
    
    /// <summary>
    /// Passing null sends the queries that consult inputInterface back to their scene-based checks.
    /// </summary>
    public virtual void SetInputInterface(InputInterface _inputInterface) {
        inputInterface = _inputInterface;
    }
    
    /// <summary>
    /// Without an interface, hit-tests the current camera's GUILayer at the mouse. Only a hit that
    /// maps to a visible kText2D whose object is active in the hierarchy counts. No camera, no
    /// layer or no hit gives false.
    /// </summary>
    public virtual bool IsMouseOverText2D() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.mouseOverText2D;
        }
        bool result = false;
        kCameraControl camera = kService.cameraManager.GetCurrentCamera();
        if ((camera != null)) {
            UnityEngine.GUILayer guiLayer = ((UnityEngine.GUILayer)(camera.GetComponent(typeof(UnityEngine.GUILayer))));
            if ((guiLayer != null)) {
                UnityEngine.GUIElement hit = guiLayer.HitTest(UnityEngine.Input.mousePosition);
                if ((hit != null)) {
                    kText2D text = kService.textManager.GetText2DByGUIElement(hit);
                    result = (((text != null) 
                                && (text.visible && text.gameObject.activeInHierarchy)));
                }
            }
        }
        return result;
    }
    
    /// <summary>
    /// Stops at the first source that reports true. An active GUI drag counts even after the
    /// pointer has left every GUI.
    /// </summary>
    public virtual bool IsMouseOverGUI() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.mouseOverGUI;
        }
        bool result = k.guiManager.IsMouseOverAnyGUI();
        if ((result == false)) {
            result = k.windowManager.IsMouseOverAnyWindow();
        }
        if ((result == false)) {
            result = k.pageManager.IsMouseOverAnyPage();
        }
        if ((result == false)) {
            result = this.isGUIDragging;
        }
        return result;
    }
    
    public virtual bool IsMouseOverJoystick() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.mouseOverJoystick;
        }
        return kService.virtualJoystick.IsMouseOverJoystick();
    }
    
    public virtual bool IsMouseOverContrastBar() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.mouseOverContrastBar;
        }
        return kService.contrast.IsMouseOverBar();
    }
    
    public virtual bool IsMouseOverZoomBar() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.mouseOverZoomBar;
        }
        return kService.zoom.IsMouseOverBar();
    }
    
    public virtual bool IsMouseOverMenuButton() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.mouseOverMenuButton;
        }
        return kService.menuButton.IsMouseOverButton();
    }
    
    /// <summary>
    /// Passes null, so every layer is checked, including the on-screen test.
    /// </summary>
    public virtual bool IsMouseFree() {
        return this.IsMouseFree(null);
    }
    
    /// <summary>
    /// Uses the same layers and order as IsMouseFree but with touch queries and without the
    /// on-screen test, and it also ends with kGlobals.sceneStarted. The parameterless overload
    /// passes an empty array, so every check runs.
    /// </summary>
    public virtual bool IsTouchFree(FreeExclude[] exclude) {
        if (!Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.GUI, exclude)) {
            if (this.IsTouchOverGUI()) {
                return false;
            }
        }
        if (!Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.Text2D, exclude)) {
            if (this.IsTouchOverText2D()) {
                return false;
            }
        }
        if (!Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.Text3D, exclude)) {
            if (this.IsTouchOverText3D()) {
                return false;
            }
        }
        if (!Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.Joystick, exclude)) {
            if (this.IsTouchOverJoystick()) {
                return false;
            }
        }
        if (!Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.GUIElement, exclude)) {
            if (this.IsTouchOverGUIElement()) {
                return false;
            }
        }
        if (!Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.ContrastBar, exclude)) {
            if (this.IsTouchOverContrastBar()) {
                return false;
            }
        }
        if (!Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.ZoomBar, exclude)) {
            if (this.IsTouchOverZoomBar()) {
                return false;
            }
        }
        if (!Boo.Lang.Runtime.RuntimeServices.op_Member(FreeExclude.MenuButton, exclude)) {
            if (this.IsTouchOverMenuButton()) {
                return false;
            }
        }
        return kGlobals.sceneStarted;
    }
    
    public virtual bool IsTouchFree() {
        return this.IsTouchFree(new FreeExclude[0]);
    }
    
    /// <summary>
    /// Edges are inclusive. On a 1920-wide screen, x = 1920 is on screen and x = 1920.5 is not; any
    /// negative coordinate is off screen.
    /// </summary>
    public virtual bool IsMouseOnScreen() {
        bool result = true;
        if ((UnityEngine.Input.mousePosition.x < 0)) {
            return false;
        }
        if ((UnityEngine.Input.mousePosition.y < 0)) {
            return false;
        }
        if ((UnityEngine.Input.mousePosition.x > UnityEngine.Screen.width)) {
            return false;
        }
        if ((UnityEngine.Input.mousePosition.y > UnityEngine.Screen.height)) {
            return false;
        }
        return result;
    }
    
    /// <summary>
    /// Counts any GUILayer hit, visible or not, and does not consult inputInterface.
    /// </summary>
    public virtual bool IsMouseOverGUIElement() {
        bool result = false;
        kCameraControl camera = kService.cameraManager.GetCurrentCamera();
        if ((camera != null)) {
            UnityEngine.GUILayer guiLayer = ((UnityEngine.GUILayer)(camera.GetComponent(typeof(UnityEngine.GUILayer))));
            if ((guiLayer != null)) {
                result = (guiLayer.HitTest(UnityEngine.Input.mousePosition) != null);
            }
        }
        return result;
    }
    
    /// <summary>
    /// Only the touch at index touchCount - 1 is hit-tested. With two fingers down, that is the
    /// touch at index 1.
    /// </summary>
    public virtual bool IsTouchOverGUIElement() {
        bool result = false;
        if ((UnityEngine.Input.touchCount > 0)) {
            kCameraControl camera = kService.cameraManager.GetCurrentCamera();
            if ((camera != null)) {
                UnityEngine.GUILayer guiLayer = ((UnityEngine.GUILayer)(camera.GetComponent(typeof(UnityEngine.GUILayer))));
                if ((guiLayer != null)) {
                    result = (guiLayer.HitTest(UnityEngine.Input.GetTouch((UnityEngine.Input.touchCount - 1)).position) != null);
                }
            }
        }
        return result;
    }
    
    /// <summary>
    /// Touch counterpart of IsMouseOverText2D. It tests the touch at index touchCount - 1 and gives
    /// false when there are no touches.
    /// </summary>
    public virtual bool IsTouchOverText2D() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.touchOverText2D;
        }
        bool result = false;
        if ((UnityEngine.Input.touchCount > 0)) {
            kCameraControl camera = kService.cameraManager.GetCurrentCamera();
            if ((camera != null)) {
                UnityEngine.GUILayer guiLayer = ((UnityEngine.GUILayer)(camera.GetComponent(typeof(UnityEngine.GUILayer))));
                if ((guiLayer != null)) {
                    UnityEngine.GUIElement hit = guiLayer.HitTest(UnityEngine.Input.GetTouch((UnityEngine.Input.touchCount - 1)).position);
                    if ((hit != null)) {
                        kText2D text = kService.textManager.GetText2DByGUIElement(hit);
                        result = (((text != null) 
                                    && (text.visible && text.gameObject.activeInHierarchy)));
                    }
                }
            }
        }
        return result;
    }
    
    /// <summary>
    /// Unlike IsMouseOverText2D, this returns the mapped text even when it is hidden or inactive,
    /// and it never consults inputInterface. It returns null when nothing is hit.
    /// </summary>
    public virtual kText2D GetText2DUnderMouse() {
        kText2D result = null;
        kCameraControl camera = k.cameraManager.GetCurrentCamera();
        if ((camera != null)) {
            UnityEngine.GUILayer guiLayer = ((UnityEngine.GUILayer)(camera.GetComponent(typeof(UnityEngine.GUILayer))));
            if ((guiLayer != null)) {
                UnityEngine.GUIElement hit = guiLayer.HitTest(UnityEngine.Input.mousePosition);
                if ((hit != null)) {
                    result = k.textManager.GetText2DByGUIElement(hit);
                }
            }
        }
        return result;
    }
    
    /// <summary>
    /// Same lookup as GetText2DUnderMouse at the touch with index touchCount - 1. It returns null
    /// when there are no touches.
    /// </summary>
    public virtual kText2D GetText2DUnderTouch() {
        kText2D result = null;
        if ((UnityEngine.Input.touchCount > 0)) {
            kCameraControl camera = k.cameraManager.GetCurrentCamera();
            if ((camera != null)) {
                UnityEngine.GUILayer guiLayer = ((UnityEngine.GUILayer)(camera.GetComponent(typeof(UnityEngine.GUILayer))));
                if ((guiLayer != null)) {
                    UnityEngine.GUIElement hit = guiLayer.HitTest(UnityEngine.Input.GetTouch((UnityEngine.Input.touchCount - 1)).position);
                    if ((hit != null)) {
                        result = k.textManager.GetText2DByGUIElement(hit);
                    }
                }
            }
        }
        return result;
    }
    
    /// <summary>
    /// Casts an unlimited-length ray through the mouse, using the camera's culling mask as the
    /// layer mask, so only layers that camera renders can be hit. Only the nearest collider is
    /// examined, so text behind another collider is not found.
    /// </summary>
    public virtual bool IsMouseOverText3D() {
        bool result = false;
        kCameraControl camera = kService.cameraManager.GetCurrentCamera();
        if ((camera != null)) {
            UnityEngine.Ray ray = camera.GetComponent<UnityEngine.Camera>().ScreenPointToRay(UnityEngine.Input.mousePosition);
            UnityEngine.RaycastHit info = new UnityEngine.RaycastHit();
            if (UnityEngine.Physics.Raycast(ray, out info, UnityEngine.Mathf.Infinity, camera.GetComponent<UnityEngine.Camera>().cullingMask)) {
                kText3D text = kService.textManager.GetText3DByCollider(info.collider);
                result = (((text != null) 
                            && (text.visible && text.gameObject.activeInHierarchy)));
            }
        }
        return result;
    }
    
    /// <summary>
    /// Same raycast as IsMouseOverText3D from the touch at index touchCount - 1. It gives false
    /// when there are no touches.
    /// </summary>
    public virtual bool IsTouchOverText3D() {
        bool result = false;
        if ((UnityEngine.Input.touchCount > 0)) {
            kCameraControl camera = kService.cameraManager.GetCurrentCamera();
            if ((camera != null)) {
                UnityEngine.Ray ray = camera.GetComponent<UnityEngine.Camera>().ScreenPointToRay(UnityEngine.Input.GetTouch((UnityEngine.Input.touchCount - 1)).position);
                UnityEngine.RaycastHit info = new UnityEngine.RaycastHit();
                if (UnityEngine.Physics.Raycast(ray, out info, UnityEngine.Mathf.Infinity, camera.GetComponent<UnityEngine.Camera>().cullingMask)) {
                    kText3D text = kService.textManager.GetText3DByCollider(info.collider);
                    result = (((text != null) 
                                && (text.visible && text.gameObject.activeInHierarchy)));
                }
            }
        }
        return result;
    }
    
    public virtual bool IsTouchOverGUI() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.touchOverGUI;
        }
        bool result = k.guiManager.IsTouchOverAnyGUI();
        if ((result == false)) {
            result = k.windowManager.IsTouchOverAnyWindow();
        }
        if ((result == false)) {
            result = k.pageManager.IsTouchOverAnyPage();
        }
        if ((result == false)) {
            result = this.isGUIDragging;
        }
        return result;
    }
    
    public virtual bool IsTouchOverJoystick() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.touchOverJoystick;
        }
        return kService.virtualJoystick.IsTouchOverJoystick();
    }
    
    public virtual bool IsTouchOverContrastBar() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.touchOverContrastBar;
        }
        return kService.contrast.IsTouchOverBar();
    }
    
    public virtual bool IsTouchOverZoomBar() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.touchOverZoomBar;
        }
        return kService.zoom.IsTouchOverBar();
    }
    
    public virtual bool IsTouchOverMenuButton() {
        if ((this.inputInterface != null)) {
            return this.inputInterface.touchOverMenuButton;
        }
        return kService.menuButton.IsTouchOverButton();
    }
    
    public virtual void SetGUIDragging(bool dragging) {
        isGUIDragging = dragging;
    }
    
    /// <summary>
    /// Null is ignored. Each call builds a new array one element longer, and the same element can
    /// be added more than once.
    /// </summary>
    public virtual void AddCustomGUIElement(kGUIBase _customGUIElement) {
        if ((_customGUIElement != null)) {
            this.customGUIElements = ((kGUIBase[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kGUIBase), this.customGUIElements, new kGUIBase[] {
                        _customGUIElement})));
        }
    }
    
    public virtual void Main() {
    }
}
