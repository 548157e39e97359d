/*
 * Turns mouse drags into freehand strokes lying on a horizontal plane and draws the toolbar that
 * controls them. Update turns a held mouse button into smoothed keypoints, and DrawSection grows
 * the current stroke's mesh one quad per new keypoint, adding round dots at the start, at sharp
 * turns and at the pen tip. Each new stroke and each delete-all becomes an undo entry that only
 * hides or shows objects, and DoUndo and DoRedo move a position through that list. Turning draw
 * mode on freezes the current camera, and turning it off discards every stroke and the undo
 * history. OnGUI lays out the toolbar and its colour and line-width sub-panels, and
 * IsDrawingOutsideToolbarRect must test the same rectangles so that clicks on them don't start
 * strokes.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Debug = UnityEngine.Debug;
using Array = System.Array;

/// <summary>
/// Strokes are children of this object's transform, and both strokes and dots are placed on layer
/// 31. strokes and strokeMeshes are parallel lists: the last element of each is the stroke being
/// drawn, and DrawSection relies on that.
/// </summary>
[Serializable]
public class kDrawTool : kGUIBase
{
    private Vector2 keypointDistance;
    private Camera drawingCamera;
    /// <summary>
    /// Defaults to black, but Start replaces it with colors[0] when the palette has at least one
    /// entry.
    /// </summary>
    private Color brushColor = Color.black;
    /// <summary>
    /// Half-width steps from the line-width panel: index n gives (n + 1) * 0.5, so the default of 1
    /// matches index 1. It also scales dots and sets the ribbon width in DrawSection.
    /// </summary>
    private float brushSize = 1f;
    /// <summary>
    /// Holds the keypoints of the stroke being drawn. It is replaced with a new instance each time
    /// a stroke starts.
    /// </summary>
    private DrawToolLineRendererStruct line;
    private Vector3 mousePos;
    /// <summary>
    /// Grows by 0.03 for each new stroke, so each later stroke and its dots sit slightly higher on
    /// Y and draw over earlier ones.
    /// </summary>
    private float depthOffset;
    /// <summary>
    /// Once the current stroke mesh has more vertices than this, DrawSection ends the stroke.
    /// </summary>
    private int maxLineVertexCount = 20000;
    private GameObject[] strokes = new GameObject[0];
    private GameObject[] dots = new GameObject[0];
    private GameObject penTipDot;
    private Mesh[] strokeMeshes = new Mesh[0];
    private bool activeDrawMode;
    private bool drawingNow;
    /// <summary>
    /// Ring buffer of the latest raw positions, averaged by GetSmoothMousePos. Up to
    /// maxMousePosStackSize (4) entries, with mousePosStackPointer marking the next slot to
    /// overwrite once it is full.
    /// </summary>
    private Vector3[] mousePosStack;
    private int mousePosStackPointer;
    private int maxMousePosStackSize = 4;
    private Vector3 p1;
    private Vector3 p2;
    /// <summary>
    /// Direction of the previous section, compared with the new one to choose between joining the
    /// two sections and starting a separate quad.
    /// </summary>
    private Vector3 oldLineDirection;
    private float lineAngle;
    /// <summary>
    /// Turn angle, in degrees, above which sections are not joined and a dot covers the corner.
    /// </summary>
    private float lineBreakLimit = 30f;
    /// <summary>
    /// Fraction of brushSize that the smoothed pointer must move past the last keypoint before a
    /// new keypoint is added. With brushSize 1 that is 0.25 world units.
    /// </summary>
    public float brushSpacing = 0.25f;
    public Transform dotPrefab;
    [HideInInspector]
    public Transform sectionPrefab;
    [HideInInspector]
    public GameObject planePrefab;
    public Color[] colors;
    /// <summary>
    /// The palette grid is 3 rows by 5 columns, so at most 15 colours are shown. Cells with no
    /// colour are left empty.
    /// </summary>
    private int colorsRowNumber = 3;
    private int colorsColumnNumber = 5;
    /// <summary>
    /// Width labels used only to build texture names in UpdateIconsAndStyles. Their order matches
    /// the width index, so index 0 is "15" and index 4 is "100".
    /// </summary>
    private string[] lineWidthSizes = new string[]
    {
            "15",
            "25",
            "50",
            "75",
            "100"
    };
    /// <summary>
    /// The four width texture lists are refilled by UpdateIconsAndStyles. Their indices match
    /// lineWidthSizes only when every texture is found, because missing ones are skipped rather
    /// than stored as null.
    /// </summary>
    private Texture2D[] lineWidthTextures = new Texture2D[0];
    private Texture2D[] lineWidthTexturesActive = new Texture2D[0];
    private Texture2D[] lineWidthPanelTextures = new Texture2D[0];
    private Texture2D[] lineWidthPanelTexturesActive = new Texture2D[0];
    private Texture2D pencilTextureEnabled;
    private Texture2D pencilTextureDisabled;
    private Texture2D colorTexture;
    private Texture2D paletteColorTexture;
    private Texture2D undoTextureEnabled;
    private Texture2D undoTextureDisabled;
    private Texture2D redoTextureEnabled;
    private Texture2D redoTextureDisabled;
    private Texture2D closeTextureEnabled;
    private Texture2D closeTextureDisabled;
    private Texture2D deleteTextureEnabled;
    private Texture2D deleteTextureDisabled;
    private Texture2D screenshotTextureEnabled;
    private Texture2D screenshotTextureDisabled;
    private Texture2D selectionTexture;
    private Texture2D separatorTexture;
    [Range(0f, 1f)]
    private float currentAlpha;
    private bool visible;
    /// <summary>
    /// Only the initial value. OnGUI recomputes the position every frame and takes the size from
    /// the last Repaint layout.
    /// </summary>
    private Rect toolBarRect = new Rect((float)300, (float)300, (float)275, (float)44);
    private Rect colorPanelRect = new Rect((float)0, (float)0, (float)188, (float)107);
    private Rect lineWidthPanelRect = new Rect((float)0, (float)0, (float)144, (float)44);
    private Rect colorIconRect;
    private Rect lineWidthIconRect;
    /// <summary>
    /// Which sub-panel, if any, is open above the toolbar. Only one can be open at a time.
    /// </summary>
    private DrawToolSubPanelType subPanelType = DrawToolSubPanelType.None;
    private GUIFadingState fadingState = GUIFadingState.None;
    /// <summary>
    /// Undo history. Entries below positionInUndoStack have been applied. Entries at or above it
    /// have been undone and can be redone until the next RegisterUndo drops them.
    /// </summary>
    private DrawToolUndoStackEntity[] undoStack = new DrawToolUndoStackEntity[0];
    private int positionInUndoStack;
    private bool hasVisiblePlayer;
    private bool hasScreenshot;
    private bool takingScreenshot;
    [HideInInspector]
    public GUIStyle backgroundStyle = new GUIStyle();
    [HideInInspector]
    public GUIStyle iconStyle = new GUIStyle();
    [HideInInspector]
    public GUIStyle paletteBackgroundStyle = new GUIStyle();
    [HideInInspector]
    public GUIStyle paletteIconStyle = new GUIStyle();
    [HideInInspector]
    public GUIStyle lineWidthBackgroundStyle = new GUIStyle();
    [HideInInspector]
    public GUIStyle lineWidthIconStyle = new GUIStyle();
    public float fadeSpeed = 1f;
    protected GUIHierarchyWindowDrawTool guiHierarchyDrawTool;
    private bool buttonHeldDown;
    private bool inputIsFree;
    private kCameraControl currentCamera;
    private kCameraOrbit currentOrbitCamera;
    /// <summary>
    /// Draw mode asked for outside full screen. OnControlBarHide applies it once the screen has
    /// switched, and Update clears it as soon as draw mode is actually active.
    /// </summary>
    private bool queuedDrawMode;

    /// <summary>
    /// Sets up event reception, the starting colour and the drawing camera, and turns off the VR
    /// help object.
    /// </summary>
    public virtual void Start()
    {
        if (typeof(k) != null && (bool)k.events)
        {
            k.events.AddToReceivers(gameObject, MessageSendingMethod.Broadcast, false);
        }
        if (colors.Length > 0)
        {
            brushColor = colors[0];
        }
        // Removes the "(Clone)" suffix that instantiation adds to an object's name, so other code
        // can find this object by its prefab name.
        gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
        // Uses the Camera on this same object when none is set. In VR headset mode that camera is
        // turned off, but it is still used to project pointer positions.
        if (drawingCamera == (Camera)null)
        {
            drawingCamera = (Camera)GetComponent((Type)typeof(Camera));
            if (kGlobals.vrHeadsetMode)
            {
                drawingCamera.enabled = false;
            }
        }
        // Only the last segment of the prefab path is used as the scene object name to look up.
        string[] prefabPathParts = kConstants.VR_HELP_PREFAB.Split(new char[1]
        {
                '/'
        });
        GameObject vrHelpObject = GameObject.Find(prefabPathParts[prefabPathParts.Length - 1]);
        if ((bool)(UnityEngine.Object)vrHelpObject)
        {
            vrHelpObject.SetActive(false);
        }
    }

    /// <summary>
    /// True when the pointer lies inside the window. Input.mousePosition can fall outside it while
    /// the button is held.
    /// </summary>
    public virtual bool IsDrawingInsideScreenRect()
    {
        return new Rect((float)0, (float)0, (float)Screen.width, (float)Screen.height).Contains(Input.mousePosition);
    }

    /// <summary>
    /// Returns false when the pointer is over the toolbar, an open sub-panel, the current page or
    /// either bar. A new stroke can start only when this returns true.
    /// </summary>
    public virtual bool IsDrawingOutsideToolbarRect()
    {
        bool result = true;
        if (visible)
        {
            // The toolbar is only hit-tested when OnGUI actually draws it. The rects are in GUI
            // coordinates, so the pointer position goes through kUtils.ReverseY first.
            if ((bool)k.service && k.service.UsingOnGUI() && toolBarRect.Contains(kUtils.ReverseY(Input.mousePosition)))
            {
                result = false;
            }
            if (subPanelType == DrawToolSubPanelType.Color)
            {
                Vector3 mousePosition = Input.mousePosition;
                // Same rect that OnGUI gives the colour panel: directly above the toolbar, aligned
                // to its left edge, or to its right edge in right-to-left layout. If one changes,
                // the other must change too.
                if (new Rect(!k.data.IsRightToLeft() ? toolBarRect.xMin : toolBarRect.xMin + toolBarRect.width - colorPanelRect.width, toolBarRect.yMin - colorPanelRect.height, colorPanelRect.width, colorPanelRect.height).Contains(kUtils.ReverseY(mousePosition)))
                {
                    result = false;
                }
            }
            if (subPanelType == DrawToolSubPanelType.LineWidth)
            {
                Vector3 mousePosition2 = Input.mousePosition;
                // Same placement rule for the line-width panel, using its own measured size.
                if (new Rect(!k.data.IsRightToLeft() ? toolBarRect.xMin : toolBarRect.xMin + toolBarRect.width - lineWidthPanelRect.width, toolBarRect.yMin - lineWidthPanelRect.height, lineWidthPanelRect.width, lineWidthPanelRect.height).Contains(kUtils.ReverseY(mousePosition2)))
                {
                    result = false;
                }
            }
        }
        if ((bool)k.pageManager && (bool)k.pageManager.GetCurrentPage() && (k.pageManager.GetCurrentPage().IsMouseOverPage() || k.pageManager.GetCurrentPage().IsTouchOverPage()))
        {
            result = false;
        }
        if ((bool)(UnityEngine.Object)k.controlBar && (k.controlBar.IsMouseOverBar() || k.controlBar.IsTouchOverBar()))
        {
            result = false;
        }
        if ((bool)(UnityEngine.Object)k.toolBar && (k.toolBar.IsMouseOverBar() || k.toolBar.IsTouchOverBar()))
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Drives drawing once per frame. A press starts a stroke, a held button adds keypoints and
    /// sections, and a release ends the stroke. Leaving draw mode, or losing free input while not
    /// drawing, resets the press state.
    /// </summary>
    public virtual void Update()
    {
        if (queuedDrawMode && activeDrawMode)
        {
            queuedDrawMode = false;
        }
        // When OnGUI draws the toolbar, GUI and GUIElement hits also count as free input, because
        // IsDrawingOutsideToolbarRect tests the toolbar's area separately.
        if ((bool)(UnityEngine.Object)k.service)
        {
            if (k.service.UsingOnGUI())
            {
                FreeExclude[] exclusions = new FreeExclude[4]
                {
                    FreeExclude.Text2D,
                    FreeExclude.Text3D,
                    FreeExclude.GUI,
                    FreeExclude.GUIElement
                };
                inputIsFree = (k.input.IsMouseFree(exclusions) && k.input.IsTouchFree(exclusions));
            }
            else
            {
                FreeExclude[] exclusions = new FreeExclude[2]
                {
                    FreeExclude.Text2D,
                    FreeExclude.Text3D
                };
                inputIsFree = (k.input.IsMouseFree(exclusions) && k.input.IsTouchFree(exclusions));
            }
        }
        // drawingNow keeps a stroke going even when the pointer moves over UI that would otherwise
        // block input. No drawing happens while a global screenshot is in progress.
        if (activeDrawMode && (UnityEngine.Object)k.input != (UnityEngine.Object)null && (inputIsFree || drawingNow) && !kGlobals.screenshot)
        {
            mousePos = Input.mousePosition;
            mousePos = Input.mousePosition;
            // Projects the pointer through the drawing camera with zero depth, then flattens it to
            // y = 0. Every keypoint therefore lies on the XZ plane, and height comes only from
            // depthOffset.
            mousePos = drawingCamera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, (float)0));
            mousePos.y = 0;
            float minDistance = brushSize * brushSpacing;
            // A new stroke starts only on the first frame the button is seen held (buttonHeldDown
            // was false), and only inside the window and away from the toolbar and panels.
            if (!buttonHeldDown && Input.GetMouseButton(0) && IsDrawingInsideScreenRect() && IsDrawingOutsideToolbarRect())
            {
                buttonHeldDown = true;
                drawingNow = true;
                GameObject stroke = new GameObject("newStroke", new Type[1]
                {
                        typeof(MeshRenderer)
                });
                stroke.layer = 31;
                MeshFilter meshFilter = stroke.AddComponent<MeshFilter>();
                Mesh mesh = new Mesh();
                // The mesh and its object are appended together so that they stay at the same
                // index in their parallel lists.
                strokeMeshes = (Mesh[])(object)RuntimeServices.AddArrays(typeof(Mesh), (Array)strokeMeshes, (Array)new Mesh[1]
                {
                    mesh
                });
                strokes = (GameObject[])(object)RuntimeServices.AddArrays(typeof(GameObject), (Array)strokes, (Array)new GameObject[1]
                {
                    stroke
                });
                stroke.transform.parent = transform;
                // The stroke is positioned with the depthOffset of this stroke before the offset
                // grows. The dots created next use the grown offset.
                stroke.transform.position = stroke.transform.position + (transform.position + new Vector3((float)0, depthOffset, (float)0));
                depthOffset += 0.03f;
                Material material = new Material(Shader.Find("Hidden/SYDALIO | DrawTool/Line"));
                material.color = brushColor;
                stroke.GetComponent<Renderer>().material = material;
                meshFilter.sharedMesh = mesh;
                line = new DrawToolLineRendererStruct();
                // The first keypoint is the raw pointer position, not a smoothed one, because the
                // smoothing buffer is empty at the start of a stroke.
                line.keypoints = (Vector3[])(object)RuntimeServices.AddArrays(typeof(Vector3), (Array)line.keypoints, (Array)new Vector3[1]
                {
                    mousePos
                });
                // The stroke and both dots make up one undo entry. The first dot is the start cap.
                // The second is the last dot added, and it becomes penTipDot, which follows the
                // pointer.
                RegisterUndo(new GameObject[3]
                {
                    stroke,
                    DrawDot(mousePos),
                    DrawDot(mousePos)
                }, DrawToolDrawingEventType.strokeCreated);
                penTipDot = dots[dots.Length - 1];
                return;
            }
            if (drawingNow && Input.GetMouseButton(0))
            {
                buttonHeldDown = true;
                // Each held frame records the raw position, then uses the average of up to the
                // last four. Keypoints are added only after moving more than minDistance. Example:
                // brushSize 1 and spacing 0.25 need more than 0.25 units of smoothed movement.
                RecordMousePos(mousePos);
                Vector3 smoothMousePos = GetSmoothMousePos();
                float distance = 0f;
                if (line.keypoints.Length > 0)
                {
                    distance = Vector3.Distance(line.keypoints[line.keypoints.Length - 1], smoothMousePos);
                }
                if (!(distance <= minDistance))
                {
                    line.keypoints = (Vector3[])(object)RuntimeServices.AddArrays(typeof(Vector3), (Array)line.keypoints, (Array)new Vector3[1]
                    {
                        smoothMousePos
                    });
                    // DrawSection needs at least two keypoints. It always has them here, because
                    // the first keypoint was added when the stroke started.
                    DrawSection();
                }
                // The pen-tip dot tracks the smoothed pointer every held frame, even when no
                // keypoint was added, so the visible tip runs ahead of the mesh.
                penTipDot.transform.position = transform.position + smoothMousePos + new Vector3((float)0, depthOffset, (float)0);
                return;
            }
            if (drawingNow && Input.GetMouseButtonUp(0))
            {
                buttonHeldDown = false;
                drawingNow = false;
                ResetSmoothMousePos();
            }
            return;
        }
        // Reached when draw mode is off, input is not free, or a screenshot is in progress. Any
        // stroke in progress is ended without a release event.
        drawingNow = false;
        ResetSmoothMousePos();
        buttonHeldDown = false;
    }

    /// <summary>
    /// Returns the plain average of the buffered positions. The buffer must hold at least one
    /// entry, which RecordMousePos guarantees before each call in Update.
    /// </summary>
    public virtual Vector3 GetSmoothMousePos()
    {
        Vector3 sum = default(Vector3);
        Vector3[] positions = mousePosStack;
        for (int i = 0; i < positions.Length; i++)
        {
            Vector3 position = positions[i];
            sum += position;
        }
        // Divides by the current count, not the maximum. Example: after two samples, (0,0,0) and
        // (2,0,0), it returns (1,0,0).
        return sum / (float)mousePosStack.Length;
    }

    public virtual void ResetSmoothMousePos()
    {
        mousePosStack = new Vector3[0];
        mousePosStackPointer = 0;
    }

    /// <summary>
    /// Appends until the buffer holds 4 entries, then overwrites the oldest in rotation. Example:
    /// the 5th sample replaces index 0, the 6th index 1, and so on.
    /// </summary>
    public virtual void RecordMousePos(Vector3 mousePos)
    {
        if (mousePosStack == null)
        {
            mousePosStack = new Vector3[0];
            mousePosStackPointer = 0;
        }
        if (mousePosStack.Length < maxMousePosStackSize)
        {
            mousePosStack = (Vector3[])(object)RuntimeServices.AddArrays(typeof(Vector3), (Array)mousePosStack, (Array)new Vector3[1]
            {
                mousePos
            });
        }
        else
        {
            // The pointer wraps to 0 only when it reaches the maximum, so it lags one slot behind
            // the usual modulo form but still cycles through 0 to 3.
            if (mousePosStackPointer >= maxMousePosStackSize)
            {
                mousePosStackPointer = 0;
            }
            mousePosStack[mousePosStackPointer] = mousePos;
            mousePosStackPointer++;
        }
    }

    /// <summary>
    /// Creates a round dot at p, relative to this object and raised by the current depthOffset,
    /// using the brush colour and brushSize as uniform scale. Each dot is tracked in dots so
    /// DeleteAll can hide or destroy it.
    /// </summary>
    public virtual GameObject DrawDot(Vector3 p)
    {
        Transform dot = (Transform)UnityEngine.Object.Instantiate((UnityEngine.Object)dotPrefab, transform.position + p + new Vector3((float)0, depthOffset, (float)0), Quaternion.identity);
        ((Component)dot).GetComponent<Renderer>().material.color = brushColor;
        dot.parent = transform;
        dot.localScale = new Vector3(brushSize, brushSize, brushSize);
        ((Component)dot).gameObject.layer = 31;
        dots = (GameObject[])(object)RuntimeServices.AddArrays(typeof(GameObject), (Array)dots, (Array)new GameObject[1]
        {
            ((Component)dot).gameObject
        });
        return ((Component)dot).gameObject;
    }

    /// <summary>
    /// Adds the section from the second-to-last to the last keypoint to the current stroke mesh as
    /// a flat ribbon brushSize wide. side is the horizontal normal of the segment within the XZ
    /// plane.
    /// </summary>
    public virtual void DrawSection()
    {
        p1 = line.keypoints[line.keypoints.Length - 2];
        p2 = line.keypoints[line.keypoints.Length - 1];
        Vector3 direction = (p2 - p1).normalized;
        Vector3 side = Vector3.Cross(direction, Vector3.up).normalized;
        Mesh mesh = strokeMeshes[strokeMeshes.Length - 1];
        // At the vertex cap the stroke ends. A dot at p1 is added to the stroke's own undo entry,
        // at positionInUndoStack - 1, so it hides and shows together with the stroke.
        if (mesh.vertices.Length > maxLineVertexCount)
        {
            drawingNow = false;
            undoStack[positionInUndoStack - 1].registeredObjects = (GameObject[])(object)RuntimeServices.AddArrays(typeof(GameObject), (Array)undoStack[positionInUndoStack - 1].registeredObjects, (Array)new GameObject[1]
            {
                DrawDot(p1)
            });
        }
        else
        {
            // lineAngle is measured against the last stored direction. On a stroke's first section
            // that value still comes from an earlier stroke.
            lineAngle = Vector3.Angle(oldLineDirection, direction);
            // Starts a separate quad on the first section or after a turn over 30 degrees. It
            // pushes two vertices at p1, so the quad's vertices run p1+side, p1-side, p2-side,
            // p2+side.
            if (line.keypoints.Length < 3 || !(lineAngle <= lineBreakLimit))
            {
                mesh.vertices = (Vector3[])(object)RuntimeServices.AddArrays(typeof(Vector3), (Array)mesh.vertices, (Array)new Vector3[1]
                {
                    p1 + side * brushSize * 0.5f
                });
                mesh.vertices = (Vector3[])(object)RuntimeServices.AddArrays(typeof(Vector3), (Array)mesh.vertices, (Array)new Vector3[1]
                {
                    p1 - side * brushSize * 0.5f
                });
            }
            else
            {
                // Smooth turn: the previous section's end pair is moved halfway toward this
                // section's start edge, and the quads then share that pair. Example: with a 20
                // degree turn, each end vertex lands midway between the two edge offsets.
                Vector3[] vertices = mesh.vertices;
                int lastIndex = vertices.Length - 1;
                vertices[lastIndex - 1] = Vector3.Lerp(vertices[lastIndex - 1], p1 - side * brushSize * 0.5f, 0.5f);
                vertices[lastIndex] = Vector3.Lerp(vertices[lastIndex], p1 + side * brushSize * 0.5f, 0.5f);
                mesh.vertices = vertices;
            }
            mesh.vertices = (Vector3[])(object)RuntimeServices.AddArrays(typeof(Vector3), (Array)mesh.vertices, (Array)new Vector3[1]
            {
                p2 - side * brushSize * 0.5f
            });
            mesh.vertices = (Vector3[])(object)RuntimeServices.AddArrays(typeof(Vector3), (Array)mesh.vertices, (Array)new Vector3[1]
            {
                p2 + side * brushSize * 0.5f
            });
            int vertexCount = mesh.vertices.Length;
            // The same test as above decides the winding. Both index sets cover the same four
            // vertices as two triangles, but they differ in which earlier vertices they reference.
            if (line.keypoints.Length < 3 || !(lineAngle <= lineBreakLimit))
            {
                // Separate quad: vertices n-4 and n-3 are this section's own p1 pair, so the
                // triangles use only the four vertices just added.
                mesh.triangles = (int[])(object)RuntimeServices.AddArrays(typeof(int), (Array)mesh.triangles, (Array)new int[6]
                {
                    vertexCount - 2,
                    vertexCount - 3,
                    vertexCount - 4,
                    vertexCount - 1,
                    vertexCount - 2,
                    vertexCount - 4
                });
            }
            else
            {
                // Joined quad: n-4 and n-3 are the previous section's end pair, shared with this
                // section, and n-2 and n-1 are the new p2 pair.
                mesh.triangles = (int[])(object)RuntimeServices.AddArrays(typeof(int), (Array)mesh.triangles, (Array)new int[6]
                {
                    vertexCount - 4,
                    vertexCount - 3,
                    vertexCount - 2,
                    vertexCount - 1,
                    vertexCount - 2,
                    vertexCount - 3
                });
            }
            // A dot is drawn at p1 only after a sharp turn, to fill the gap between the unjoined
            // quads. It joins the stroke's undo entry.
            if (!(lineAngle <= lineBreakLimit))
            {
                undoStack[positionInUndoStack - 1].registeredObjects = (GameObject[])(object)RuntimeServices.AddArrays(typeof(GameObject), (Array)undoStack[positionInUndoStack - 1].registeredObjects, (Array)new GameObject[1]
                {
                    DrawDot(p1)
                });
            }
            oldLineDirection = direction;
            // Reassigns the mesh to the filter so the renderer picks up the changed vertex and
            // triangle arrays.
            strokes[strokes.Length - 1].GetComponent<MeshFilter>().sharedMesh = mesh;
        }
    }

    /// <summary>
    /// Toolbar button tinted with the current brush colour. It toggles the colour panel. The colour
    /// is restored afterward so the remaining icons are not tinted.
    /// </summary>
    public virtual void DrawColorIcon()
    {
        Color contentColor = GUI.contentColor;
        GUI.contentColor = brushColor;
        if (GUILayout.Button((Texture)colorTexture, iconStyle, new GUILayoutOption[0]))
        {
            ShowColorIconsPanel();
        }
        // GUILayoutUtility.GetLastRect is only reliable during Repaint, so the rect is stored only
        // then.
        if (Event.current.type == EventType.Repaint)
        {
            colorIconRect = GUILayoutUtility.GetLastRect();
        }
        GUI.contentColor = contentColor;
    }

    /// <summary>
    /// Lays out the palette as a 3 by 5 grid. Cell (row i, column j) uses colour i * 5 + j, so row
    /// 1, column 2 is colour 7. Choosing a colour also closes the panel.
    /// </summary>
    public virtual void DrawColorIcons()
    {
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        Color contentColor = GUI.contentColor;
        GUILayout.BeginVertical(new GUILayoutOption[0]);
        for (int i = 0; i < colorsRowNumber; i++)
        {
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            for (int j = 0; j < colorsColumnNumber; j++)
            {
                int colorIndex = i * colorsColumnNumber + j;
                if (colors.Length > colorIndex)
                {
                    GUI.contentColor = colors[colorIndex];
                    if (GUILayout.Button((Texture)paletteColorTexture, paletteIconStyle, new GUILayoutOption[0]))
                    {
                        SetBrushColorByColorIndex(colorIndex);
                        if (subPanelType != DrawToolSubPanelType.None)
                        {
                            subPanelType = DrawToolSubPanelType.None;
                        }
                    }
                }
                else
                {
                    GUILayout.FlexibleSpace();
                }
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
        GUI.contentColor = contentColor;
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Toggles the colour panel. Opening it replaces the line-width panel, because only one
    /// sub-panel type can be set at a time.
    /// </summary>
    public virtual void ShowColorIconsPanel()
    {
        subPanelType = ((subPanelType != DrawToolSubPanelType.Color) ? DrawToolSubPanelType.Color : DrawToolSubPanelType.None);
    }

    /// <summary>
    /// Chooses the icon from brushSize by reversing the half-step mapping: brushSize 1 gives index
    /// 1 and 2.5 gives index 4. It assumes brushSize is one of those steps and that all five active
    /// textures loaded.
    /// </summary>
    public virtual void DrawLineWidthIcon()
    {
        if (GUILayout.Button((Texture)lineWidthTexturesActive[(int)(brushSize * 2f - 1f)], iconStyle, new GUILayoutOption[0]))
        {
            ShowLineWidthIconsPanel();
        }
        if (Event.current.type == EventType.Repaint)
        {
            lineWidthIconRect = GUILayoutUtility.GetLastRect();
        }
    }

    public virtual void DrawLineWidthIcons()
    {
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        for (int i = 0; i < lineWidthPanelTextures.Length; i++)
        {
            // In right-to-left layout the buttons are drawn from the widest to the narrowest, but
            // each still maps to its own width index.
            int widthIndex = k.data.IsRightToLeft() ? (lineWidthPanelTextures.Length - 1 - i) : i;
            // The button matching the current brush size shows the active texture. The equality
            // test works because both sides are built from the same (index + 1) * 0.5 formula.
            if (GUILayout.Button((Texture)((brushSize != (float)(widthIndex + 1) * 0.5f) ? lineWidthPanelTextures[widthIndex] : lineWidthPanelTexturesActive[widthIndex]), lineWidthIconStyle, new GUILayoutOption[0]))
            {
                SetBrushSizeByLineWidthIndex(widthIndex);
                if (subPanelType != DrawToolSubPanelType.None)
                {
                    subPanelType = DrawToolSubPanelType.None;
                }
            }
        }
        GUILayout.EndHorizontal();
    }

    public virtual void ShowLineWidthIconsPanel()
    {
        subPanelType = ((subPanelType != DrawToolSubPanelType.LineWidth) ? DrawToolSubPanelType.LineWidth : DrawToolSubPanelType.None);
    }

    /// <summary>
    /// The screenshot button appears only when the telrilia global flag is set and UseScreenshot
    /// has been called.
    /// </summary>
    public virtual void DrawScreenshotIcon()
    {
        if (kGlobals.telrilia && hasScreenshot && GUILayout.Button((Texture)screenshotTextureDisabled, iconStyle, new GUILayoutOption[0]))
        {
            StartCoroutine_Auto(DoScreenShot());
        }
    }

    /// <summary>
    /// Hides the toolbar but keeps draw mode on (keepEnabled true), and waits three frames so the
    /// hidden toolbar is gone from the rendered frame before the text manager is called.
    /// OnScreenshotTaken makes the toolbar visible again.
    /// </summary>
    public virtual IEnumerator DoScreenShot()
    {
        takingScreenshot = true;
        SetVisible(false, true);
        yield return StartCoroutine_Auto(kUtils.WaitFrames(3));
        k.textManager.SetScreenshotColors(ImageDropType.Screenshot);
    }

    public virtual void DrawPencilIcon()
    {
        // Turning draw mode off is applied at once. Turning it on goes through SetDrawMode, which
        // may first switch to full screen.
        if (GUILayout.Button((Texture)(!activeDrawMode ? pencilTextureDisabled : pencilTextureEnabled), iconStyle, new GUILayoutOption[0]))
        {
            if (activeDrawMode)
            {
                DoSettingDrawMode(false);
            }
            else
            {
                SetDrawMode(true);
            }
        }
    }

    public virtual bool IsTakingScreenshot()
    {
        return takingScreenshot;
    }

    public virtual bool GetDrawMode()
    {
        return activeDrawMode;
    }

    public virtual bool GetQueuedDrawMode()
    {
        return queuedDrawMode;
    }

    /// <summary>
    /// Applies a draw mode request left by SetDrawMode outside full screen. Only a queued true has
    /// any effect here.
    /// </summary>
    public virtual void OnControlBarHide()
    {
        if (queuedDrawMode)
        {
            queuedDrawMode = false;
            DoSettingDrawMode(true);
        }
    }

    /// <summary>
    /// Outside full screen the request is stored in queuedDrawMode, and full screen is requested
    /// from k.control instead of changing draw mode directly.
    /// </summary>
    public virtual void SetDrawMode(bool _state)
    {
        if (kGlobals.fullScreen)
        {
            if (!((UnityEngine.Object)k.menuButtonBar == (UnityEngine.Object)null))
            {
                if (_state)
                {
                    k.menuButtonBar.HideImmediate();
                }
                else
                {
                    k.menuButtonBar.Show();
                }
            }
            // In full screen the requested state is applied at once.
            DoSettingDrawMode(_state);
        }
        else
        {
            queuedDrawMode = _state;
            if (!((UnityEngine.Object)k.control == (UnityEngine.Object)null))
            {
                k.control.SetFullScreen(_state);
            }
            if (!((UnityEngine.Object)k.menuButtonBar == (UnityEngine.Object)null))
            {
                if (_state)
                {
                    k.menuButtonBar.Hide();
                }
                else
                {
                    k.menuButtonBar.Show();
                }
            }
        }
    }

    public virtual void DoSettingDrawMode(bool _state)
    {
        DoSettingDrawMode(_state, true);
    }

    /// <summary>
    /// Does nothing unless a camera manager exists. It refreshes the cached orbit component only
    /// when the current camera's transform differs from the cached one. _freeze is not read.
    /// </summary>
    public virtual void DoSettingDrawMode(bool _state, bool _freeze)
    {
        if (!((UnityEngine.Object)k.cameraManager == (UnityEngine.Object)null))
        {
            currentCamera = k.cameraManager.GetCurrentCamera();
            if (!((UnityEngine.Object)currentCamera == (UnityEngine.Object)null) && ((UnityEngine.Object)currentOrbitCamera == (UnityEngine.Object)null || (UnityEngine.Object)currentOrbitCamera.transform != (UnityEngine.Object)currentCamera.transform))
            {
                currentOrbitCamera = (kCameraOrbit)(object)currentCamera.gameObject.GetComponent((Type)typeof(kCameraOrbit));
            }
            // Only a real change of state has side effects, so repeated calls with the same value
            // don't refreeze the camera or clear strokes again.
            if (activeDrawMode != _state)
            {
                activeDrawMode = _state;
                if (activeDrawMode)
                {
                    if ((UnityEngine.Object)currentCamera != (UnityEngine.Object)null)
                    {
                        currentCamera.freezed = true;
                    }
                    if ((bool)k.events)
                    {
                        k.events.DoDrawToolPencilClick(true);
                    }
                }
                else
                {
                    if ((UnityEngine.Object)currentCamera != (UnityEngine.Object)null)
                    {
                        // The orbit camera recomputes its desired values before it is unfrozen,
                        // which suggests it resumes from where it was left.
                        if ((UnityEngine.Object)currentOrbitCamera != (UnityEngine.Object)null)
                        {
                            currentOrbitCamera.UpdateDesiredVariables();
                        }
                        currentCamera.freezed = false;
                    }
                    if ((bool)k.events)
                    {
                        k.events.DoDrawToolPencilClick(false);
                    }
                    // DeleteAll(false) registers an allDeleted entry, which
                    // CleanUpAndEmptyUndoStack then throws away together with the rest of the
                    // history. Leaving draw mode is therefore not undoable.
                    DeleteAll(false);
                    CleanUpAndEmptyUndoStack();
                }
            }
        }
    }

    /// <summary>
    /// Redo is possible while undone entries remain above the current position.
    /// </summary>
    public virtual bool IsRedoAvailable()
    {
        return positionInUndoStack < undoStack.Length;
    }

    public virtual bool IsUndoAvailable()
    {
        return positionInUndoStack > 0;
    }

    public virtual void DrawUndoIcon()
    {
        // In right-to-left layout this button shows the redo artwork but still performs undo,
        // because the icon order is mirrored.
        if (GUILayout.Button((Texture)(!IsUndoAvailable() ? (!k.data.IsRightToLeft() ? undoTextureDisabled : redoTextureDisabled) : (!k.data.IsRightToLeft() ? undoTextureEnabled : redoTextureEnabled)), iconStyle, new GUILayoutOption[0]))
        {
            DoUndo();
        }
    }

    public virtual void DrawRedoIcon()
    {
        if (GUILayout.Button((Texture)(!IsRedoAvailable() ? (!k.data.IsRightToLeft() ? redoTextureDisabled : undoTextureDisabled) : (!k.data.IsRightToLeft() ? redoTextureEnabled : undoTextureEnabled)), iconStyle, new GUILayoutOption[0]))
        {
            DoRedo();
        }
    }

    public virtual void DrawDeleteIcon()
    {
        // Goes through DeleteAll(false), so this delete only hides objects and can be undone.
        if (GUILayout.Button((Texture)deleteTextureDisabled, iconStyle, new GUILayoutOption[0]))
        {
            DeleteAll(false);
        }
    }

    public virtual void DrawCloseIcon()
    {
        if (GUILayout.Button((Texture)closeTextureDisabled, iconStyle, new GUILayoutOption[0]))
        {
            // Does not close the tool directly. It asks the control to leave drawing.
            k.control.SetDrawing(false);
        }
    }

    public virtual void DrawSeparator()
    {
        GUILayout.Box((Texture)separatorTexture, iconStyle, new GUILayoutOption[0]);
    }

    /// <summary>
    /// Draws only when the service uses OnGUI. Each call advances the fade, places the toolbar
    /// above the bottom edge of the screen, and draws any open sub-panel above it.
    /// </summary>
    public virtual void OnGUI()
    {
        if (!((UnityEngine.Object)k.service == (UnityEngine.Object)null) && k.service.UsingOnGUI())
        {
            if (fadingState == GUIFadingState.FadingIn)
            {
                // Frame-rate based fade. With fadeSpeed 1, a full fade from 0 to 1 takes about one
                // second of frames.
                currentAlpha = Mathf.Clamp01(currentAlpha + fadeSpeed * Time.deltaTime);
            }
            if (fadingState == GUIFadingState.FadingOut)
            {
                currentAlpha = Mathf.Clamp01(currentAlpha - fadeSpeed * Time.deltaTime);
            }
            // Fading stops once alpha reaches either end, so later changes to currentAlpha stay as
            // they are until the next Show or Hide.
            if (currentAlpha == 0 || currentAlpha == 1f)
            {
                fadingState = GUIFadingState.None;
            }
            if (visible)
            {
                Color color = GUI.color;
                // In VR the toolbar is fully transparent, but it is still laid out and still takes
                // clicks.
                color.a = (!kGlobals.vr) ? currentAlpha : 0f;
                GUI.color = color;
                int width = (int)toolBarRect.width;
                int height = (int)toolBarRect.height;
                // Centres the toolbar when it fits the screen rect, otherwise aligns it to the
                // left edge of that rect.
                int left = (int)((!(toolBarRect.width <= kScreen.rect.width)) ? kScreen.rect.left : (kScreen.rect.left + kScreen.rect.width * 0.5f - toolBarRect.width * 0.5f));
                // The gap above the bottom edge is a multiple of the toolbar height. Example:
                // height 44 sits 48.84 above the bottom, or 99 when a visible player occupies the
                // space below.
                int top = (int)(kScreen.rect.bottom - toolBarRect.height * ((!hasVisiblePlayer) ? 1.11f : 2.25f));
                toolBarRect = new Rect((float)left, (float)top, (float)width, (float)height);
                GUILayout.BeginArea(toolBarRect, backgroundStyle);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                // Right-to-left layout draws the same icons in reverse order.
                if (k.data.IsRightToLeft())
                {
                    DrawCloseIcon();
                    DrawSeparator();
                    DrawDeleteIcon();
                    DrawRedoIcon();
                    DrawUndoIcon();
                    DrawScreenshotIcon();
                    DrawSeparator();
                    DrawLineWidthIcon();
                    DrawColorIcon();
                    DrawPencilIcon();
                }
                else
                {
                    DrawPencilIcon();
                    DrawColorIcon();
                    DrawLineWidthIcon();
                    DrawSeparator();
                    DrawScreenshotIcon();
                    DrawUndoIcon();
                    DrawRedoIcon();
                    DrawDeleteIcon();
                    DrawSeparator();
                    DrawCloseIcon();
                }
                GUILayout.EndHorizontal();
                if (Event.current.type == EventType.Repaint)
                {
                    // The toolbar's size is measured from this frame's layout plus padding and
                    // used for the next frame's area and hit tests. The first frames use the
                    // initial 275 by 44.
                    toolBarRect.width = GUILayoutUtility.GetLastRect().width + backgroundStyle.padding.horizontal;
                    toolBarRect.height = GUILayoutUtility.GetLastRect().height + backgroundStyle.padding.vertical;
                }
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.EndArea();
                if (subPanelType != DrawToolSubPanelType.None)
                {
                    if (subPanelType == DrawToolSubPanelType.Color)
                    {
                        // The panel sits directly above the toolbar. Its size is measured the same
                        // way, one frame late.
                        GUILayout.BeginArea(new Rect(!k.data.IsRightToLeft() ? toolBarRect.xMin : toolBarRect.xMin + toolBarRect.width - colorPanelRect.width, toolBarRect.yMin - colorPanelRect.height, colorPanelRect.width, colorPanelRect.height), paletteBackgroundStyle);
                        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                        DrawColorIcons();
                        GUILayout.EndHorizontal();
                        if (Event.current.type == EventType.Repaint)
                        {
                            colorPanelRect.width = GUILayoutUtility.GetLastRect().width + paletteBackgroundStyle.padding.horizontal;
                            colorPanelRect.height = GUILayoutUtility.GetLastRect().height + paletteBackgroundStyle.padding.vertical;
                        }
                        GUILayout.FlexibleSpace();
                        GUILayout.EndHorizontal();
                        GUILayout.EndArea();
                    }
                    else
                    {
                        GUILayout.BeginArea(new Rect(!k.data.IsRightToLeft() ? toolBarRect.xMin : toolBarRect.xMin + toolBarRect.width - lineWidthPanelRect.width, toolBarRect.yMin - lineWidthPanelRect.height, lineWidthPanelRect.width, lineWidthPanelRect.height), lineWidthBackgroundStyle);
                        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                        DrawLineWidthIcons();
                        GUILayout.EndHorizontal();
                        if (Event.current.type == EventType.Repaint)
                        {
                            // The measured rect is stored first, then width and height are widened
                            // by the padding. Only the size is used, since the panel's position is
                            // rebuilt from toolBarRect.
                            lineWidthPanelRect = GUILayoutUtility.GetLastRect();
                            lineWidthPanelRect.width = GUILayoutUtility.GetLastRect().width + lineWidthBackgroundStyle.padding.horizontal;
                            lineWidthPanelRect.height = GUILayoutUtility.GetLastRect().height + lineWidthBackgroundStyle.padding.vertical;
                        }
                        GUILayout.FlexibleSpace();
                        GUILayout.EndHorizontal();
                        GUILayout.EndArea();
                    }
                }
                // Sets GUI alpha back to 1 so GUI drawn later in the frame is not affected by the
                // fade.
                Color restoredColor = GUI.color;
                restoredColor.a = 1f;
                GUI.color = restoredColor;
            }
        }
    }

    public virtual void SetBrushSize(float size)
    {
        brushSize = size;
    }

    /// <summary>
    /// Maps a panel index to a size in half steps: index 0 gives 0.5 and index 4 gives 2.5. The
    /// size is passed on to the hierarchy window tool when one is set.
    /// </summary>
    public virtual void SetBrushSizeByLineWidthIndex(int _id)
    {
        SetBrushSize((float)(_id + 1) * 0.5f);
        if ((bool)(UnityEngine.Object)guiHierarchyDrawTool)
        {
            guiHierarchyDrawTool.SetBrushSizeByLineWidthIndex(_id);
        }
    }

    public virtual void SetBrushColor(Color _color)
    {
        UnityEngine.Debug.Log((object)(((UnityEngine.Object)gameObject).name + " - SetBrushColor" + string.Empty));
        brushColor = _color;
        if ((bool)(UnityEngine.Object)guiHierarchyDrawTool)
        {
            guiHierarchyDrawTool.SetBrushColor(_color);
        }
    }

    /// <summary>
    /// An index past the end of the palette leaves the colour unchanged, but it is still passed on
    /// to the hierarchy window tool.
    /// </summary>
    public virtual void SetBrushColorByColorIndex(int _id)
    {
        UnityEngine.Debug.Log((object)(((UnityEngine.Object)gameObject).name + " - SetBrushColorByColorIndex" + string.Empty));
        if (colors.Length > _id)
        {
            brushColor = colors[_id];
        }
        if ((bool)(UnityEngine.Object)guiHierarchyDrawTool)
        {
            guiHierarchyDrawTool.SetBrushColorByColorIndex(_id);
        }
    }

    /// <summary>
    /// Drops every entry at or above positionInUndoStack, which discards the redo history.
    /// </summary>
    public virtual void RemoveUnnecessaryUndoItems()
    {
        if (undoStack.Length > positionInUndoStack)
        {
            int index = 0;
            DrawToolUndoStackEntity[] keptEntries = new DrawToolUndoStackEntity[0];
            for (index = 0; index < positionInUndoStack; index++)
            {
                keptEntries = (DrawToolUndoStackEntity[])(object)RuntimeServices.AddArrays(typeof(DrawToolUndoStackEntity), (Array)keptEntries, (Array)new DrawToolUndoStackEntity[1]
                {
                    undoStack[index]
                });
            }
            undoStack = keptEntries;
        }
    }

    /// <summary>
    /// Moves the position forward before truncating, so the entry at the new top is kept and then
    /// overwritten. Example: with 5 entries at position 3, the position becomes 4, four entries
    /// remain, and index 3 is replaced. With 3 entries at position 3, a new entry is appended.
    /// </summary>
    public virtual void RegisterUndo(GameObject[] o, DrawToolDrawingEventType e)
    {
        positionInUndoStack++;
        RemoveUnnecessaryUndoItems();
        // When the new event is allDeleted and the top stored entry is also allDeleted, no entry
        // is written.
        if (e != DrawToolDrawingEventType.allDeleted || undoStack.Length <= 0 || undoStack[undoStack.Length - 1].registeredEvent != DrawToolDrawingEventType.allDeleted)
        {
            if (positionInUndoStack > undoStack.Length)
            {
                undoStack = (DrawToolUndoStackEntity[])(object)RuntimeServices.AddArrays(typeof(DrawToolUndoStackEntity), (Array)undoStack, (Array)new DrawToolUndoStackEntity[1]
                {
                    new DrawToolUndoStackEntity(o, e)
                });
            }
            else
            {
                undoStack[positionInUndoStack - 1] = new DrawToolUndoStackEntity(o, e);
                for (int i = positionInUndoStack; i < undoStack.Length; i++)
                {
                    undoStack[i] = (DrawToolUndoStackEntity)null;
                }
            }
        }
    }

    /// <summary>
    /// Destroys the stroke objects and empties both the stroke list and the undo history. Dots and
    /// stroke meshes are not touched here.
    /// </summary>
    public virtual void CleanUpAndEmptyUndoStack()
    {
        GameObject[] strokeObjects = strokes;
        for (int i = 0; i < strokeObjects.Length; i++)
        {
            GameObject stroke = strokeObjects[i];
            UnityEngine.Object.DestroyImmediate((UnityEngine.Object)stroke);
        }
        strokes = new GameObject[0];
        positionInUndoStack = 0;
        undoStack = new DrawToolUndoStackEntity[0];
    }

    /// <summary>
    /// Steps back one entry: a created stroke has its objects hidden, and a delete-all has the
    /// objects it hid shown again. Nothing is destroyed, so the step can be redone.
    /// </summary>
    public virtual void DoUndo()
    {
        if (positionInUndoStack > 0)
        {
            positionInUndoStack--;
            if (undoStack[positionInUndoStack].registeredEvent == DrawToolDrawingEventType.strokeCreated)
            {
                int index = 0;
                GameObject[] registeredObjects = undoStack[positionInUndoStack].registeredObjects;
                for (int count = registeredObjects.Length; index < count; index++)
                {
                    GameObject registeredObject = registeredObjects[index];
                    registeredObject.SetActive(false);
                }
            }
            else if (undoStack[positionInUndoStack].registeredEvent == DrawToolDrawingEventType.allDeleted)
            {
                int index2 = 0;
                GameObject[] registeredObjects2 = undoStack[positionInUndoStack].registeredObjects;
                for (int count = registeredObjects2.Length; index2 < count; index2++)
                {
                    GameObject registeredObject2 = registeredObjects2[index2];
                    registeredObject2.SetActive(true);
                }
            }
        }
        if (guiHierarchyDrawTool != (UnityEngine.Object)null)
        {
            guiHierarchyDrawTool.ResetDrawToolImage();
        }
    }

    /// <summary>
    /// Re-applies the entry at the current position, the reverse of DoUndo, then moves past it.
    /// </summary>
    public virtual void DoRedo()
    {
        if (positionInUndoStack < undoStack.Length)
        {
            if (undoStack[positionInUndoStack].registeredEvent == DrawToolDrawingEventType.strokeCreated)
            {
                int index = 0;
                GameObject[] registeredObjects = undoStack[positionInUndoStack].registeredObjects;
                for (int count = registeredObjects.Length; index < count; index++)
                {
                    GameObject registeredObject = registeredObjects[index];
                    registeredObject.SetActive(true);
                }
            }
            else if (undoStack[positionInUndoStack].registeredEvent == DrawToolDrawingEventType.allDeleted)
            {
                int index2 = 0;
                GameObject[] registeredObjects2 = undoStack[positionInUndoStack].registeredObjects;
                for (int count = registeredObjects2.Length; index2 < count; index2++)
                {
                    GameObject registeredObject2 = registeredObjects2[index2];
                    registeredObject2.SetActive(false);
                }
            }
            positionInUndoStack++;
        }
        if (guiHierarchyDrawTool != (UnityEngine.Object)null)
        {
            guiHierarchyDrawTool.ResetDrawToolImage();
        }
    }

    /// <summary>
    /// With p true, every stroke, dot and mesh is destroyed and the lists are emptied, and nothing
    /// is recorded. With p false, active objects are only hidden and gathered into one allDeleted
    /// undo entry.
    /// </summary>
    public virtual void DeleteAll(bool p)
    {
        GameObject[] hiddenObjects = new GameObject[0];
        int strokeIndex = 0;
        GameObject[] strokeObjects = strokes;
        int strokeCount;
        for (strokeCount = strokeObjects.Length; strokeIndex < strokeCount; strokeIndex++)
        {
            if (p)
            {
                GameObject stroke = strokeObjects[strokeIndex];
                stroke.GetComponent<MeshFilter>().mesh = (Mesh)null;
                stroke.GetComponent<MeshFilter>().sharedMesh = (Mesh)null;
                UnityEngine.Object.DestroyImmediate((UnityEngine.Object)stroke);
            }
            else if (strokeObjects[strokeIndex].activeSelf)
            {
                hiddenObjects = (GameObject[])(object)RuntimeServices.AddArrays(typeof(GameObject), (Array)hiddenObjects, (Array)new GameObject[1]
                {
                    strokeObjects[strokeIndex]
                });
                strokeObjects[strokeIndex].SetActive(false);
            }
        }
        int dotIndex = 0;
        GameObject[] dotObjects = dots;
        for (int i = dotObjects.Length; dotIndex < i; dotIndex++)
        {
            if (p)
            {
                GameObject dot = dotObjects[dotIndex];
                dot.GetComponent<MeshFilter>().mesh = (Mesh)null;
                dot.GetComponent<MeshFilter>().sharedMesh = (Mesh)null;
                UnityEngine.Object.DestroyImmediate((UnityEngine.Object)dot);
            }
            else if (dotObjects[dotIndex].activeSelf)
            {
                hiddenObjects = (GameObject[])(object)RuntimeServices.AddArrays(typeof(GameObject), (Array)hiddenObjects, (Array)new GameObject[1]
                {
                    dotObjects[dotIndex]
                });
                dotObjects[dotIndex].SetActive(false);
            }
        }
        if (p)
        {
            int meshIndex = 0;
            for (int i = strokeMeshes.Length; meshIndex < i; meshIndex++)
            {
                strokeMeshes[meshIndex].Clear();
                UnityEngine.Object.DestroyImmediate((UnityEngine.Object)strokeMeshes[meshIndex]);
            }
            strokeMeshes = new Mesh[0];
            strokes = new GameObject[0];
            dots = new GameObject[0];
        }
        // Nothing is recorded when nothing was visible, or when everything was destroyed.
        if (hiddenObjects.Length > 0)
        {
            RegisterUndo(hiddenObjects, DrawToolDrawingEventType.allDeleted);
        }
        if (guiHierarchyDrawTool != (UnityEngine.Object)null)
        {
            guiHierarchyDrawTool.ResetDrawToolImage();
        }
    }

    /// <summary>
    /// Destroys everything, then leaves draw mode and full screen. By the time draw mode is left
    /// the lists are already empty, so its DeleteAll records nothing.
    /// </summary>
    public virtual void Close()
    {
        DeleteAll(true);
        CleanUpAndEmptyUndoStack();
        DoSettingDrawMode(false);
        if ((bool)(UnityEngine.Object)k.control)
        {
            k.control.SetFullScreen(false);
        }
        if (guiHierarchyDrawTool != (UnityEngine.Object)null)
        {
            guiHierarchyDrawTool.ResetDrawToolImage();
        }
    }

    /// <summary>
    /// In full screen the popup menu is hidden at once and alpha jumps to 1, so the fade has
    /// nothing left to do. Otherwise the toolbar fades in from its current alpha.
    /// </summary>
    public virtual void Show()
    {
        if (kGlobals.fullScreen)
        {
            if ((bool)(UnityEngine.Object)k.popupMenu)
            {
                k.popupMenu.HideImmediate();
            }
            currentAlpha = 1f;
        }
        else if ((bool)(UnityEngine.Object)k.popupMenu)
        {
            k.popupMenu.Hide();
        }
        fadingState = GUIFadingState.FadingIn;
        visible = true;
        SetDrawMode(true);
        if (guiHierarchyDrawTool != (UnityEngine.Object)null)
        {
            guiHierarchyDrawTool.Show();
        }
    }

    /// <summary>
    /// Fades out and closes, which destroys all strokes. Because visible becomes false right away,
    /// OnGUI stops drawing the toolbar without showing the fade.
    /// </summary>
    public virtual void Hide()
    {
        fadingState = GUIFadingState.FadingOut;
        visible = false;
        Close();
        if (guiHierarchyDrawTool != (UnityEngine.Object)null)
        {
            guiHierarchyDrawTool.Hide();
        }
    }

    /// <summary>
    /// Hiding turns draw mode off unless _keepEnabled is true. Showing never changes draw mode.
    /// </summary>
    public virtual void SetVisible(bool _visible, bool _keepEnabled)
    {
        visible = _visible;
        if (!_visible && !_keepEnabled)
        {
            SetDrawMode(false);
        }
    }

    public virtual void SetVisible(bool _visible)
    {
        SetVisible(_visible, false);
    }

    public virtual bool GetVisible()
    {
        return visible;
    }

    public virtual void SetHasVisiblePlayer(bool _visible)
    {
        hasVisiblePlayer = _visible;
    }

    public virtual void UseScreenshot()
    {
        hasScreenshot = true;
    }

    public virtual void OnDisable()
    {
    }

    public virtual void OnDestroy()
    {
    }

    /// <summary>
    /// Reloads every toolbar texture and style from the current skin. Texture names are built from
    /// the draw prefix, the width label and a state suffix, for example the prefix followed by "
    /// Line Width 25 Enable".
    /// </summary>
    public virtual void UpdateIconsAndStyles()
    {
        int i = 0;
        Texture2D texture = null;
        lineWidthTextures = new Texture2D[0];
        lineWidthTexturesActive = new Texture2D[0];
        lineWidthPanelTextures = new Texture2D[0];
        lineWidthPanelTexturesActive = new Texture2D[0];
        for (i = 0; i < lineWidthSizes.Length; i++)
        {
            texture = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Line Width " + lineWidthSizes[i] + " Disable");
            if ((UnityEngine.Object)texture != (UnityEngine.Object)null)
            {
                lineWidthTextures = (Texture2D[])(object)RuntimeServices.AddArrays(typeof(Texture2D), (Array)lineWidthTextures, (Array)new Texture2D[1]
                {
                    texture
                });
            }
            texture = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Line Width " + lineWidthSizes[i] + " Enable");
            if ((UnityEngine.Object)texture != (UnityEngine.Object)null)
            {
                lineWidthTexturesActive = (Texture2D[])(object)RuntimeServices.AddArrays(typeof(Texture2D), (Array)lineWidthTexturesActive, (Array)new Texture2D[1]
                {
                    texture
                });
            }
            texture = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Line Width Panel " + lineWidthSizes[i] + " Disable");
            if ((UnityEngine.Object)texture != (UnityEngine.Object)null)
            {
                lineWidthPanelTextures = (Texture2D[])(object)RuntimeServices.AddArrays(typeof(Texture2D), (Array)lineWidthPanelTextures, (Array)new Texture2D[1]
                {
                    texture
                });
            }
            texture = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Line Width Panel " + lineWidthSizes[i] + " Enable");
            if ((UnityEngine.Object)texture != (UnityEngine.Object)null)
            {
                lineWidthPanelTexturesActive = (Texture2D[])(object)RuntimeServices.AddArrays(typeof(Texture2D), (Array)lineWidthPanelTexturesActive, (Array)new Texture2D[1]
                {
                    texture
                });
            }
        }
        colorTexture = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Color");
        paletteColorTexture = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Palette Color");
        selectionTexture = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Selection");
        separatorTexture = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Separator");
        undoTextureEnabled = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Undo Disable");
        undoTextureDisabled = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Undo Inactive Disable");
        redoTextureEnabled = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Redo Disable");
        redoTextureDisabled = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Redo Inactive Disable");
        closeTextureDisabled = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Close Disable");
        deleteTextureDisabled = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Delete Disable");
        pencilTextureEnabled = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Pencil Enable");
        pencilTextureDisabled = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Pencil Disable");
        screenshotTextureEnabled = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Screenshot Enable");
        screenshotTextureDisabled = k.skinManager.LoadTextureFromSkin(kConstants.DRW_TEXTURE_PREFIX + " Screenshot Disable");
        iconStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Icon");
        backgroundStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Background");
        paletteIconStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Palette Icon");
        paletteBackgroundStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Palette Background");
        lineWidthIconStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Line Width Icon");
        lineWidthBackgroundStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Line Width Background");
    }

    public virtual void SetGUIHierarchyDrawTool(GUIHierarchyWindowDrawTool _guiHierarchyDrawTool)
    {
        guiHierarchyDrawTool = _guiHierarchyDrawTool;
    }

    public virtual void OnSkinChanged()
    {
        UpdateIconsAndStyles();
    }

    /// <summary>
    /// _params[0] is the camera being left. It is unfrozen only while drawing, since only draw mode
    /// freezes it. The cast falls back to Coerce when the value is not directly a kCameraControl.
    /// </summary>
    public virtual void OnBeforeCameraChange(object[] _params)
    {
        object param = _params[0];
        kCameraControl previousCamera = param as kCameraControl;
        if (previousCamera == null)
        {
            previousCamera = (kCameraControl)RuntimeServices.Coerce(param, typeof(kCameraControl));
        }
        if (activeDrawMode)
        {
            previousCamera.freezed = false;
        }
    }

    /// <summary>
    /// _params[1] is the camera being switched to. It is frozen while drawing so it stays still
    /// under the pen.
    /// </summary>
    public virtual void OnCameraChanged(object[] _params)
    {
        object param = _params[1];
        kCameraControl newCamera = param as kCameraControl;
        if (newCamera == null)
        {
            newCamera = (kCameraControl)RuntimeServices.Coerce(param, typeof(kCameraControl));
        }
        if (activeDrawMode)
        {
            newCamera.freezed = true;
        }
    }

    /// <summary>
    /// Responds only to a screenshot this tool started, and then shows the toolbar again.
    /// </summary>
    public virtual void OnScreenshotTaken(object[] _params)
    {
        if (hasScreenshot && takingScreenshot)
        {
            takingScreenshot = false;
            SetVisible(true);
        }
    }
}
