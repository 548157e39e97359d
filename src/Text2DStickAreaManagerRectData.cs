/*
 * Decides where stuck 2D texts should sit so they avoid obstacles, and builds screen-region rects
 * from blocking rects. Each frame UpdateRaycast gathers the active stuck texts, clears the debug
 * segments, and for each text casts a ray in a mirrored copy of screen space under colliderParent,
 * from its first line toward the text pushed out by half its rect. The nearest hit at a steep
 * enough angle moves the text to that point; otherwise its stuck position is cleared. UpdateRects
 * separately sorts blockingRects into eight edge-anchored rects.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Boo;
using SimpleJSON;

[System.Serializable]
public class Text2DStickAreaManagerRectData {
    public Rect[] blockingRects;
    public kText2D[] text2Ds;
    /// <summary>
    /// Hits whose angle to the surface plane is 20 degrees or less are rejected by the angle test
    /// in the four-argument UpdateRaycast.
    /// </summary>
    private float minimumRaycastAngle;
    private float currentRaycastAngle;
    private bool rectOnLeft;
    private bool rectOnRight;
    private bool rectOnTop;
    private bool rectOnBottom;
    private float offsetX;
    private float offsetY;
    /// <summary>
    /// Eight region rects written by ExpandRect and reset to zero size by UpdateRects each frame.
    /// </summary>
    public Rect leftTopRect;
    public Rect leftBottomRect;
    public Rect rightTopRect;
    public Rect rightBottomRect;
    public Rect leftRect;
    public Rect rightRect;
    public Rect topRect;
    public Rect bottomRect;
    /// <summary>
    /// Set by SetColliderParent; parent of the helper transforms, and source of the layer mask and
    /// origin used by the raycasts.
    /// </summary>
    private Transform colliderParent;
    /// <summary>
    /// Helper transforms created once under colliderParent and reused for every text to turn screen
    /// coordinates into that parent's space.
    /// </summary>
    private Transform lineTransform;
    private Transform textTransform;
    private Vector3 textScreenPosition;
    private Vector3 lineScreenPosition;
    private Vector3 raycastFromPosition;
    private Vector3 raycastToPosition;
    private Vector3 raycastDirection;
    /// <summary>
    /// Endpoint pairs: entry i of each array forms one segment. Every append adds to both arrays,
    /// so their lengths stay equal.
    /// </summary>
    private Vector3[] debugFromPositions;
    private Vector3[] debugToPositions;
    private kCameraControl activeCamera;
    private Vector3 textRectOffset;

    public Text2DStickAreaManagerRectData() {
        this.blockingRects = new Rect[0];
        this.text2Ds = new kText2D[0];
        this.minimumRaycastAngle = 20f;
        this.debugFromPositions = new Vector3[0];
        this.debugToPositions = new Vector3[0];
        this.textRectOffset = Vector3.zero;
    }

    public virtual void SetColliderParent(Transform _colliderParent) {
        this.colliderParent = _colliderParent;
    }

    /// <summary>
    /// Rebuilds text2Ds on every call from k.textManager.text2Ds, keeping entries whose GameObject
    /// is active and whose stuck flag is set; each append builds a new array.
    /// </summary>
    public virtual void UpdateRaycast() {
        int i;
        this.text2Ds = new kText2D[0];
        i = 0;
        while (i < k.textManager.text2Ds.Length) {
            if (k.textManager.text2Ds[i].gameObject.activeSelf && k.textManager.text2Ds[i].stuck) {
                this.text2Ds = (kText2D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText2D), this.text2Ds, new kText2D[] {
                    k.textManager.text2Ds[i]
                });
            }
            i++;
        }
        this.UpdateRaycast(this.text2Ds);
    }
    
    /// <summary>
    /// Clearing the debug arrays here, before any per-text call adds to them, keeps them to one
    /// frame's segments. Texts with no first line are skipped because that line's position is the
    /// ray origin.
    /// </summary>
    public virtual void UpdateRaycast(kText2D[] _texts) {
        int i;
        this.debugFromPositions = new Vector3[0];
        this.debugToPositions = new Vector3[0];
        i = 0;
        while (i < _texts.Length) {
            if (_texts[i].lines.Length > 0 && _texts[i].lines[0] != null) {
                this.UpdateRaycast(_texts[i]);
            }
            i++;
        }
    }

    /// <summary>
    /// Draws the segments collected since the last clear, stopping at the shorter array.
    /// </summary>
    public virtual void UpdateDebugLines() {
        int i;
        i = 0;
        while (i < this.debugFromPositions.Length && i < this.debugToPositions.Length) {
            Debug.DrawLine(this.debugFromPositions[i], this.debugToPositions[i], Color.white);
            i++;
        }
    }

    /// <summary>
    /// Adds eight segments: the rect's four edges at its raw pixel coordinates, then the same edges
    /// mapped into collider-parent space by negating x, subtracting Screen.height from y and adding
    /// the parent position. For example, with a height of 1080, corner (100, 50) maps to (-100,
    /// -1030, 0) plus the parent position.
    /// </summary>
    public virtual void AddDebugRect(Rect _rect) {
        this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
            new Vector3(_rect.x, _rect.y, 0)
        });
        this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
            new Vector3((_rect.x + _rect.width), _rect.y, 0)
        });
        this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
            new Vector3((_rect.x + _rect.width), _rect.y, 0)
        });
        this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
            new Vector3((_rect.x + _rect.width), (_rect.y + _rect.height), 0)
        });
        this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
            new Vector3((_rect.x + _rect.width), (_rect.y + _rect.height), 0)
        });
        this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
            new Vector3(_rect.x, (_rect.y + _rect.height), 0)
        });
        this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
            new Vector3(_rect.x, (_rect.y + _rect.height), 0)
        });
        this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
            new Vector3(_rect.x, _rect.y, 0)
        });
        this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
            new Vector3((_rect.x * -1), (_rect.y - Screen.height), 0) + this.colliderParent.position
        });
        this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
            new Vector3(((_rect.x + _rect.width) * -1), (_rect.y - Screen.height), 0) + this.colliderParent.position
        });
        this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
            new Vector3(((_rect.x + _rect.width) * -1), (_rect.y - Screen.height), 0) + this.colliderParent.position
        });
        this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
            new Vector3(((_rect.x + _rect.width) * -1), ((_rect.y + _rect.height) - Screen.height), 0) + this.colliderParent.position
        });
        this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
            new Vector3(((_rect.x + _rect.width) * -1), ((_rect.y + _rect.height) - Screen.height), 0) + this.colliderParent.position
        });
        this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
            new Vector3((_rect.x * -1), ((_rect.y + _rect.height) - Screen.height), 0) + this.colliderParent.position
        });
        this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
            new Vector3((_rect.x * -1), ((_rect.y + _rect.height) - Screen.height), 0) + this.colliderParent.position
        });
        this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
            new Vector3((_rect.x * -1), (_rect.y - Screen.height), 0) + this.colliderParent.position
        });
    }

    public virtual void UpdateRaycast(kText2D text) {
        Rect rect;
        // Both positions are projected to screen pixels, then y is flipped to a top-left origin
        // and z is dropped, so they match the space the helper transforms are placed in.
        this.activeCamera = text.GetCurrentCamera();
        rect = text.GetScreenRect();
        this.AddDebugRect(rect);
        this.textScreenPosition = this.activeCamera.GetComponent<Camera>().WorldToScreenPoint(text.transform.position);
        this.textScreenPosition.y = Screen.height - this.textScreenPosition.y;
        this.textScreenPosition.z = 0;
        this.lineScreenPosition = this.activeCamera.GetComponent<Camera>().WorldToScreenPoint(text.lines[0].transform.position);
        this.lineScreenPosition.y = Screen.height - this.lineScreenPosition.y;
        this.lineScreenPosition.z = 0;
        // The helper transforms are created once, on the first call that has a collider parent,
        // and then reused.
        if (this.colliderParent != null) {
            if (this.lineTransform == null) {
                this.lineTransform = new GameObject("lineTransform").transform;
                this.lineTransform.SetParent(this.colliderParent);
            }
            if (this.textTransform == null) {
                this.textTransform = new GameObject("textTransform").transform;
                this.textTransform.SetParent(this.colliderParent);
            }
        }
        if (this.lineTransform != null && this.textTransform != null) {
            // Setting local positions under the mirrored parent and reading back world positions
            // converts the screen points into collider space; the ray runs from the line to the
            // text.
            this.textTransform.localPosition = this.textScreenPosition;
            this.lineTransform.localPosition = this.lineScreenPosition;
            this.raycastToPosition = this.textTransform.position;
            this.raycastFromPosition = this.lineTransform.position;
            this.textRectOffset = Vector3.zero;
            this.raycastDirection = this.raycastToPosition - this.raycastFromPosition;
            // The offset is half the rect size pointing the same way as the ray on each axis:
            // rect.width - rect.width * 2 is -width, so a rect 200 wide gives -100 when the ray
            // heads toward negative x and +100 otherwise. Extending the ray by it lets the text's
            // edge, not only its center, reach an obstacle.
            if (this.raycastDirection.x < 0) {
                this.textRectOffset.x = (rect.width - (rect.width * 2)) * 0.5f;
            } else {
                this.textRectOffset.x = rect.width * 0.5f;
            }
            if (this.raycastDirection.y < 0) {
                this.textRectOffset.y = (rect.height - (rect.height * 2)) * 0.5f;
            } else {
                this.textRectOffset.y = rect.height * 0.5f;
            }
            this.UpdateRaycast(text, this.raycastFromPosition, this.raycastToPosition, this.textRectOffset);
        }
    }

    /// <summary>
    /// Returns true and sets a stuck position when the nearest hit is steep enough, and returns
    /// false and clears the position otherwise. The ray covers exactly from the origin to the
    /// target plus offset and only hits colliders on colliderParent's layer; &amp; 31 keeps the
    /// shift within the 32 bits of an int mask.
    /// </summary>
    public virtual bool UpdateRaycast(kText2D text, Vector3 raycastFromPosition, Vector3 raycastToPosition, Vector3 offset) {
        int i;
        RaycastHit[] hits = null;
        float maxDistance;
        int maxDistanceHitIndex;
        float minDistance;
        int minDistanceHitIndex;
        Vector3 hitOffsetPoint;
        this.activeCamera = text.GetCurrentCamera();
        hits = null;
        this.raycastDirection = raycastToPosition + offset - raycastFromPosition;
        hits = Physics.RaycastAll(raycastFromPosition, this.raycastDirection, this.raycastDirection.magnitude, 1 << (this.colliderParent.gameObject.layer & 31));
        maxDistance = 0;
        maxDistanceHitIndex = -1;
        minDistance = Mathf.Infinity;
        minDistanceHitIndex = -1;
        i = 0;
        // Hits without a collider are ignored; minDistanceHitIndex ends as the nearest hit, or -1
        // when nothing was hit.
        while (i < hits.Length) {
            if (hits[i].collider) {
                if (hits[i].distance > maxDistance) {
                    maxDistance = hits[i].distance;
                    maxDistanceHitIndex = i;
                }
                if (hits[i].distance < minDistance) {
                    minDistance = hits[i].distance;
                    minDistanceHitIndex = i;
                }
            }
            i++;
        }
        if (minDistanceHitIndex > -1) {
            // Vector3.Angle between the surface normal and the direction back to the origin is 0
            // for a head-on hit, so 90 minus it is the angle between ray and surface. A head-on
            // hit gives 90, while a hit 80 degrees off the normal gives 10, which fails the 20
            // degree test below.
            this.currentRaycastAngle = 90f - Vector3.Angle(hits[minDistanceHitIndex].normal, raycastFromPosition - hits[minDistanceHitIndex].point);
        } else {
            this.currentRaycastAngle = 0;
        }
        if (minDistanceHitIndex > -1 && this.currentRaycastAngle > this.minimumRaycastAngle) {
            this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
                raycastFromPosition
            });
            this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
                hits[minDistanceHitIndex].point
            });
            this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
                hits[minDistanceHitIndex].point
            });
            this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
                (hits[minDistanceHitIndex].point + offset)
            });
            // Backs off by the offset so the rect's near edge touches the hit, then maps the point
            // out of parent space: subtract the parent position, negate x and y to get top-left
            // pixels, and flip y to a bottom-left origin. This matches a parent scaled (-1,-1,1)
            // without rotation. z is the camera-to-text distance, giving a screen point with
            // depth.
            hitOffsetPoint = hits[minDistanceHitIndex].point - offset - this.colliderParent.position;
            hitOffsetPoint.x = hitOffsetPoint.x * -1;
            hitOffsetPoint.y = hitOffsetPoint.y * -1;
            hitOffsetPoint.y = Screen.height - hitOffsetPoint.y;
            hitOffsetPoint.z = Vector3.Distance(this.activeCamera.transform.position, text.transform.position);
            text.SetExternalStuckHandling(true);
            text.SetStuckPosition(hitOffsetPoint, true);
            return true;
        } else {
            // On a miss or a too-shallow hit, the debug path shows the full ray and the text is
            // told to drop its stuck position, while external stuck handling stays on.
            this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
                raycastFromPosition
            });
            this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
                raycastToPosition
            });
            this.debugFromPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {
                raycastToPosition
            });
            this.debugToPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {
                (raycastToPosition + offset)
            });
            text.SetExternalStuckHandling(true);
            text.SetStuckPosition(Vector3.zero, false);
            return false;
        }
    }

    /// <summary>
    /// Classifies the rect by its center: below 40% of the screen width is left, above 60% is
    /// right, and anything between is neither; the same thresholds apply vertically. A left rect is
    /// stretched to x 0 keeping its right edge, a right rect is widened to the right screen edge,
    /// and a middle one spans the full width; top and bottom work the same way. For example, with a
    /// width of 1000, x 50 and width 100 give center 100, which is left, so x becomes 0 and width
    /// 150.
    /// </summary>
    public virtual void ExpandRect(Rect _rect) {
        Rect r;
        r = new Rect(_rect.x, _rect.y, _rect.width, _rect.height);
        if ((r.x + (r.width * 0.5f)) < (Screen.width * 0.4f)) {
            this.rectOnLeft = true;
            this.rectOnRight = false;
        } else {
            if ((r.x + (r.width * 0.5f)) > (Screen.width * 0.6f)) {
                this.rectOnLeft = false;
                this.rectOnRight = true;
            } else {
                this.rectOnLeft = false;
                this.rectOnRight = false;
            }
        }
        if ((r.y + (r.height * 0.5f)) < (Screen.height * 0.4f)) {
            this.rectOnTop = true;
            this.rectOnBottom = false;
        } else {
            if ((r.y + (r.height * 0.5f)) > (Screen.height * 0.6f)) {
                this.rectOnTop = false;
                this.rectOnBottom = true;
            } else {
                this.rectOnTop = false;
                this.rectOnBottom = false;
            }
        }
        if (this.rectOnLeft) {
            this.offsetX = r.x;
            r.x = 0;
            r.width = r.width + this.offsetX;
        } else {
            if (this.rectOnRight) {
                this.offsetX = Screen.width - (r.x + r.width);
                r.width = r.width + this.offsetX;
            } else {
                r.x = 0;
                r.width = Screen.width;
            }
        }
        if (this.rectOnTop) {
            this.offsetY = r.y;
            r.y = 0;
            r.height = r.height + this.offsetY;
        } else {
            if (this.rectOnBottom) {
                this.offsetY = Screen.height - (r.y + r.height);
                r.height = r.height + this.offsetY;
            } else {
                r.y = 0;
                r.height = Screen.height;
            }
        }
        // The result goes into the rect for its region, replacing any earlier rect there; a rect
        // centered in both directions is stored nowhere.
        if (this.rectOnLeft) {
            if (this.rectOnTop) {
                this.leftTopRect = r;
            } else {
                if (this.rectOnBottom) {
                    this.leftBottomRect = r;
                } else {
                    this.leftRect = r;
                }
            }
        } else {
            if (this.rectOnRight) {
                if (this.rectOnTop) {
                    this.rightTopRect = r;
                } else {
                    if (this.rectOnBottom) {
                        this.rightBottomRect = r;
                    } else {
                        this.rightRect = r;
                    }
                }
            } else {
                if (this.rectOnTop) {
                    this.topRect = r;
                } else {
                    if (this.rectOnBottom) {
                        this.bottomRect = r;
                    }
                }
            }
        }
    }

    /// <summary>
    /// All region rects are zeroed first, so regions with no blocking rect this frame stay empty;
    /// blocking rects without positive width and height are skipped.
    /// </summary>
    public virtual void UpdateRects() {
        int i;
        this.leftTopRect = new Rect(0, 0, 0, 0);
        this.leftBottomRect = new Rect(0, 0, 0, 0);
        this.rightTopRect = new Rect(0, 0, 0, 0);
        this.rightBottomRect = new Rect(0, 0, 0, 0);
        this.leftRect = new Rect(0, 0, 0, 0);
        this.rightRect = new Rect(0, 0, 0, 0);
        this.topRect = new Rect(0, 0, 0, 0);
        this.bottomRect = new Rect(0, 0, 0, 0);
        i = 0;
        while (i < this.blockingRects.Length) {
            if (this.blockingRects[i].width > 0 && this.blockingRects[i].height > 0) {
                this.ExpandRect(this.blockingRects[i]);
            }
            i++;
        }
    }
}
