/*
 * Places graph triangles along a line between two pivots, keeps each country's point and
 * path-layer renderers in step on every triangle, and tracks which triangle has focus. In play
 * mode, Start registers for events, then InitGraph wires event callbacks and creates the
 * per-country renderers, and InitCountryEventGUI adds menu icons. Each Update first recomputes
 * triangle spacing. In play mode it then counts selected countries, shares a date range when
 * several are selected, refreshes each country through UpdateGraph, aims lasers, and moves shared
 * texts onto the focused triangle. Focus comes from FocusGraphData, reached through control
 * buttons, event callbacks or the step methods.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class TrianglePathManager : MonoBehaviour {

	/// <summary>
	/// FocusGraphData sets a triangle's focused flag only while this is the current camera, unless
	/// the call is a step.
	/// </summary>
	public kCameraControl mainCamera;
	public TemplateEventCamera mainCameraEvent;
	public TemplateEvent dimensionChangeEvent;
	public FollowObject laser;
	/// <summary>
	/// The two ends of the placement line: normalizedPosition 0 puts a triangle at the high point
	/// and 1 at the low point.
	/// </summary>
	public Transform trianglePivotHighPoint;
	public Transform trianglePivotLowPoint;
	/// <summary>
	/// Local x that inactive triangles ease toward; active triangles ease toward 0.
	/// </summary>
	public float triangleHorizontalOffset = -5;
	public float angleMin;
	/// <summary>
	/// Every triangle's desiredAngle is Lerp(angleMin, angleMax, 1 - spacing). For example, spacing
	/// 0.2 with min 0 and max 70 gives 56.
	/// </summary>
	public float angleMax = 70;
	/// <summary>
	/// Upper limit on the normalized gap between neighbouring active triangles.
	/// </summary>
	public float normalizedDistanceMax = 0.2f;
	/// <summary>
	/// Country path layers are stacked backward by this amount times (countryIndex+1). For example,
	/// country 2 at 0.01 sits at z = -0.03.
	/// </summary>
	public float pathLayerDepth = 0.01f;
	/// <summary>
	/// Indices of selected countries; SetCountryIndex toggles entries and UpdateGraph reads
	/// membership into each country's selected flag.
	/// </summary>
	public int[] countryIndexes = new int[]{};
	public TriangleCountryPathData[] countryData = new TriangleCountryPathData[]{};
	/// <summary>
	/// Maps an order slot to a graphData index; UpdateNormalizedPositions grows it and fills it
	/// from each entry's order.
	/// </summary>
	public int[] graphOrder = new int[]{};
	public TriangleGraphPathData[] graphData = new TriangleGraphPathData[]{};
	/// <summary>
	/// While set, Update refreshes the cameras of disabled triangles every frame.
	/// </summary>
	public bool onReady;
	public bool interpolatePositions;
	public Transform triangelTextPivot;
	public EventGUI layerEventGUI;
	public EventGUI countryEventGUI;
	public Texture2D infoIcon;
	public kAnimationPlayer animationPlayer;
	/// <summary>
	/// Recomputed every play-mode Update as the lowest focused index, or -1 when nothing is
	/// focused.
	/// </summary>
	private int focusedIndex;
	/// <summary>
	/// Starts at 0, so a first frame with no focus still counts as a change. It only catches up to
	/// focusedIndex when no quick camera transition is running.
	/// </summary>
	private int lastFocusedIndex;
	/// <summary>
	/// Reset to 99999 and 0 each frame, then narrowed over the selected countries' path points.
	/// </summary>
	private int minDate;
	private int maxDate;
	private bool minMaxDateChange;
	/// <summary>
	/// Last seen draw-tool visibility, used so the "Draw" icon is only updated when visibility
	/// flips.
	/// </summary>
	private bool drawToolVisible;
	public float pathLayerAlpha = 0.5f;
	public int activeCountryCount;
	/// <summary>
	/// Lazily filled cache of the kText2D components under triangelTextPivot.
	/// </summary>
	private kText2D[] triangelTexts = new kText2D[]{};

	public virtual void  Awake (){
	}

	/// <summary>
	/// ExecuteInEditMode also runs Start in the editor, so registration and setup are limited to
	/// play mode.
	/// </summary>
	public virtual void  Start (){
		if (Application.isPlaying){
			k.events.AddToReceivers(gameObject, MessageSendingMethod.Send, false);
			InitGraph ();
			InitCountryEventGUI ();
		}
	}

	/// <summary>
	/// For each country, adds a left icon pair and a right info icon on menu 0, item i. The layer
	/// loop starts at 1, so graph entry 0 gets no info icon.
	/// </summary>
	public virtual void  InitCountryEventGUI (){
		if (countryEventGUI != null){
			for (int i = 0; i < countryData.Length; i++){
				countryEventGUI.AddSecondaryFunction(0, i, countryData[i].iconTextEnabled, countryData[i].iconTextDisabled, HorizontalAlign.Left, 1);
				countryEventGUI.AddSecondaryFunction(0, i, infoIcon, infoIcon, HorizontalAlign.Right, 2);
			}
		}
		if (layerEventGUI != null){
			for (int i = 1; i < graphData.Length; i++){
				layerEventGUI.AddSecondaryFunction(0, i, infoIcon, infoIcon, HorizontalAlign.Right, 2);
			}
		}
	}

	public virtual void  ResetGraphData (){
	}

	/// <summary>
	/// An index of -1 matches no entry, so every focused flag is cleared and no camera events
	/// start.
	/// </summary>
	public virtual void  ResetFocus (){
		FocusGraphData (-1, false);
	}

	public virtual void  FocusGraphData ( int index  ){
		FocusGraphData (index, false);
	}

	public virtual void  FocusGraphData ( int index , bool colliderClick  ){
		FocusGraphData (index, colliderClick, false);
	}

	/// <summary>
	/// params[0] holds the new button state and params[1] the previous one. Focus only changes when
	/// the id differs. An unknown id yields -1 and clears focus. Off the main camera the call is
	/// made as a step, so the flag is still set.
	/// </summary>
	public virtual void  OnControlButtonClick ( object[] @params  ){
		ControlButtonStruct currentState = (ControlButtonStruct)@params[0];
		ControlButtonStruct lastState = (ControlButtonStruct)@params[1];
		if (lastState.id != currentState.id){
			FocusGraphData (GetGraphIndex(currentState.id), false, k.cameraManager.GetCurrentCamera() != mainCamera);
		}
		Debug.Log ("OnControlButtonClick "+lastState.id +" -> "+currentState.id);
	}

	/// <summary>
	/// Marks only the requested entry as focused, and only on the main camera or when stepping. If
	/// no camera transition is running, it then starts camera events. A plain request, or any
	/// request on the main camera, starts the triangle's camera-change event and the dimension
	/// event. A collider click from another camera starts mainCameraEvent instead. Update runs at
	/// the end, so layout and texts react without waiting for the next frame.
	/// </summary>
	public virtual void  FocusGraphData ( int index , bool colliderClick , bool step  ){
		Debug.Log (gameObject.name + " - FocusGraphData " +index +" colliderClick:"+colliderClick+" step:"+step);
		
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		for (int i = 0; i < graphData.Length; i++){
			if (i == index){
				if (currentCamera == mainCamera || step){
					graphData[i].focused = true;
				}
				else{
					graphData[i].focused = false;
				}
			}
			else{
				graphData[i].focused = false;
			}
		}
		// Out-of-range indices such as -1 only clear flags; no event is started.
		if (index >= 0 && index < graphData.Length){
			TransitionStruct currentTransition = k.cameraManager.GetCurrentTransition();
			if (currentTransition == null){
				if (!colliderClick || currentCamera == mainCamera){
					if (graphData[index].cameraChangeEvent != null){
						graphData[index].cameraChangeEvent.StartEvent (new object[]{ true, null });
					}
					if (dimensionChangeEvent != null){
						dimensionChangeEvent.StartEvent (new object[]{ true, null });
					}
				}
				else{
					if (mainCameraEvent != null){
						mainCameraEvent.StartEvent (new object[]{ true, null });
					}
				}
			}
		}
		Update ();
	}

	/// <summary>
	/// params[0] is the event that fired. One event can match several roles on several entries. The
	/// checks run in order on, off, focus, so a focus request sees the active flag already changed.
	/// </summary>
	public virtual void  StartEventCallback ( object[] @params  ){
		TemplateEvent requester = (TemplateEvent)@params[0];
		for (int i = 0; i < graphData.Length; i++){
			if (graphData[i].eventOn == requester){
				graphData[i].active = true;
				Debug.Log (i+" - ON!");
			}
			if (graphData[i].eventOff == requester){
				graphData[i].active = false;
				Debug.Log (i+" - OFF!");
			}
			if (graphData[i].eventFocus == requester){
				FocusGraphData (i, true);
				Debug.Log (i+" - FOcus!");
			}
		}
	}

	/// <summary>
	/// Registers this object as the callback target of each entry's focus, on and off events, so
	/// StartEventCallback receives them. It then pads points and pathLayers with nulls up to the
	/// country count and fills only the null slots. Repeated calls therefore keep existing
	/// renderers instead of creating duplicates.
	/// </summary>
	public virtual void  InitGraph (){
		for (int i = 0; i < graphData.Length; i++){
			if (graphData[i].eventFocus != null){
				graphData[i].eventFocus.SetStartEventCallbackObject (gameObject);
			}
			if (graphData[i].eventOn != null){
				graphData[i].eventOn.SetStartEventCallbackObject (gameObject);
			}
			if (graphData[i].eventOff != null){
				graphData[i].eventOff.SetStartEventCallbackObject (gameObject);
			}
			while (graphData[i].points.Length < countryData.Length){
				graphData[i].points = (Renderer[])global::Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Renderer), graphData[i].points, new Renderer[]{ null});
			}
			for (int j = 0; j < countryData.Length; j++){
				if (graphData[i].points[j] == null){
					// Countries without a statePoint leave a null slot, which UpdateGraph and the
					// laser loop skip.
					if (countryData[j].pathPointDataManager.statePoint != null){
						// Clones the statePoint Transform, keeps its Renderer, and parents it
						// under the triangle. Only the clone's root gets the triangle's layer.
						graphData[i].points[j] = (Renderer)((Transform)Object.Instantiate(countryData[j].pathPointDataManager.statePoint)).GetComponent(typeof(Renderer));
						graphData[i].points[j].transform.parent = graphData[i].triangle.transform;
						graphData[i].points[j].gameObject.layer = graphData[i].triangle.gameObject.layer;
					}
				}
			}
			while (graphData[i].pathLayers.Length < countryData.Length){
				graphData[i].pathLayers = (Renderer[])global::Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Renderer), graphData[i].pathLayers, new Renderer[]{ null});
			}
			for (int j = 0; j < countryData.Length; j++){
				if (graphData[i].pathLayers[j] == null){
					if (countryData[j].pathLayer != null){
						// Path layers are reset to the triangle's origin with unit scale and moved
						// recursively onto the triangle's layer.
						graphData[i].pathLayers[j] = (Renderer)((Renderer)Object.Instantiate(countryData[j].pathLayer)).GetComponent(typeof(Renderer));
						graphData[i].pathLayers[j].transform.parent = graphData[i].triangle.transform;
						graphData[i].pathLayers[j].transform.localPosition = Vector3.zero;
						graphData[i].pathLayers[j].transform.localRotation = Quaternion.identity;
						graphData[i].pathLayers[j].transform.localScale = Vector3.one;
						SetLayer (graphData[i].pathLayers[j].gameObject, graphData[i].triangle.gameObject.layer);
					}
				}
			}
		}
	}

	/// <summary>
	/// The recursion stops at any object already on the target layer, so children under such an
	/// object are not visited even if their layer differs.
	/// </summary>
	public virtual void  SetLayer ( GameObject go , int layer  ){
		if (go.layer != layer){
			go.layer = layer;
			foreach (Transform _child in go.transform) {
				Transform child = (Transform)_child;
				SetLayer (child.gameObject, layer);
			}
		}
	}

	/// <summary>
	/// Does nothing for an out-of-range index or a country without a path point manager. Otherwise
	/// it copies the country's state point position, visibility and material onto its renderer on
	/// every triangle, and restacks the path layers.
	/// </summary>
	public virtual void  UpdateGraph ( int countryIndex  ){
		if (countryData.Length > countryIndex){
			if (countryData[countryIndex].pathPointDataManager != null){
				countryData[countryIndex].selected = IsIntInArray(countryIndex, countryIndexes);
				if (countryData[countryIndex].laser != null){
					countryData[countryIndex].laser.gameObject.renderer.enabled = countryData[countryIndex].IsVisible();
				}
				if (countryData[countryIndex].selected){
					countryData[countryIndex].pathPointDataManager.SetYearText();
				}
				countryData[countryIndex].SetTextsVisibility();
				if (countryData[countryIndex].pathPointDataManager.statePoint != null){
					for (int i = 0; i < graphData.Length; i++){
						if (graphData[i].points.Length > countryIndex){
							if (graphData[i].points[countryIndex] != null){
								graphData[i].points[countryIndex].transform.localPosition = countryData[countryIndex].pathPointDataManager.statePoint.transform.localPosition;
								graphData[i].points[countryIndex].enabled = countryData[countryIndex].IsVisible();
								graphData[i].points[countryIndex].material = countryData[countryIndex].material;
							}
						}
						if (graphData[i].pathLayers.Length > countryIndex){
							if (graphData[i].pathLayers[countryIndex] != null){
								// Abs keeps layers behind the triangle even if pathLayerDepth is
								// set negative. For example, country 0 at 0.01 gives z = -0.01.
								graphData[i].pathLayers[countryIndex].transform.localPosition = Vector3.zero+(Vector3.forward*Mathf.Abs(pathLayerDepth))*(countryIndex+1)*-1;
								// SetActive is only called when the active state actually differs
								// from IsVisible.
								if (graphData[i].pathLayers[countryIndex].gameObject.activeSelf != countryData[countryIndex].IsVisible()){
									graphData[i].pathLayers[countryIndex].gameObject.SetActive (countryData[countryIndex].IsVisible());
								}
							}
						}
					}
				}
				// Mirrors the play time of this object's default animation clip into the country's
				// progress.
				if (Application.isPlaying && animation != null && animation.clip != null){
					countryData[countryIndex].pathPointDataManager.progress = animation[animation.clip.name].time;
				}
			}
		}
	}

	public virtual bool  IsIntInArray ( int index , int[] array  ){
		for (int i = 0; i < array.Length; i++){
			if (index == array[i]){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Also runs in the editor. There, only triangle spacing, the debug line, interpolation and the
	/// draw-tool check apply.
	/// </summary>
	public virtual void  Update (){
		UpdateNormalizedPositions ();
		if (Application.isPlaying){
			minDate = 99999;
			maxDate = 0;
			minMaxDateChange = false;
			activeCountryCount = 0;
			for (int i = 0; i < countryData.Length; i++){
				if (countryData[i].selected){
					activeCountryCount++;
					// Treats the first and last path points' dateFrom as each country's earliest
					// and latest dates. Countries with no points leave the sentinels untouched.
					if (countryData[i].pathPointDataManager.trianglePathPoints.Length > 0){
						if (minDate > countryData[i].pathPointDataManager.trianglePathPoints[0].dateFrom){
							minDate = countryData[i].pathPointDataManager.trianglePathPoints[0].dateFrom;
						}
						if (maxDate < countryData[i].pathPointDataManager.trianglePathPoints[countryData[i].pathPointDataManager.trianglePathPoints.Length-1].dateFrom){
							maxDate = countryData[i].pathPointDataManager.trianglePathPoints[countryData[i].pathPointDataManager.trianglePathPoints.Length-1].dateFrom;
						}
					}
				}
				UpdateGraph (i);
			}
			// The year text of country 0's manager is used for the whole view. With no selected
			// country it and the animation player are hidden; otherwise both are shown.
			if (activeCountryCount == 0){
				if (countryData.Length > 0){
					countryData[0].pathPointDataManager.yearText.visible = false;
				}
				if (animationPlayer != null && animationPlayer.enabled){
					animationPlayer.Hide ();
					Debug.Log (gameObject.name + " - animationPlayer.Hide();");
				}
			}
			else{
				if (countryData.Length > 0){
					countryData[0].pathPointDataManager.yearText.visible = true;
				}
				if (animationPlayer != null && !animationPlayer.enabled){
					animationPlayer.Show ();
					Debug.Log (gameObject.name + " - animationPlayer.Show(); "+activeCountryCount);
				}
			}
			// With two or more selected countries, every country's date array shares the combined
			// range. For example, first points 1990 and 1985 and last points 2000 and 1995 give
			// 1985 and 2000. Otherwise each country uses its own first date and a last entry of 0.
			if (activeCountryCount > 1){
				minMaxDateChange = true;
			}
			for (int i = 0; i < countryData.Length; i++){
				// Only date arrays with more than two entries are rewritten.
				if (countryData[i].pathPointDataManager.dates.Length > 2){
					if (minMaxDateChange){
						countryData[i].pathPointDataManager.dates[0] = minDate;
						countryData[i].pathPointDataManager.dates[countryData[i].pathPointDataManager.dates.Length-1] = maxDate;
					}
					else{
						countryData[i].pathPointDataManager.dates[0] = countryData[i].pathPointDataManager.trianglePathPoints[0].dateFrom;
						countryData[i].pathPointDataManager.dates[countryData[i].pathPointDataManager.dates.Length-1] = 0;
					}
				}
			}
			// Caches each triangle's camera from its camera-change target. While that camera is
			// disabled, it forces an orbit update and stores the resulting pose as its originals.
			if (onReady){
				for (int i = 0; i < graphData.Length; i++){
					if (graphData[i].cameraChangeEvent != null && graphData[i].cameraChangeEvent.cameraTo != null){
						if (graphData[i].camera == null){
							graphData[i].camera = (kCameraControl)graphData[i].cameraChangeEvent.cameraTo.gameObject.GetComponent(typeof(kCameraControl));
						}
						if (graphData[i].camera != null && graphData[i].camera.enabled == false){
							((kCameraOrbit)graphData[i].camera.gameObject.GetComponent(typeof(kCameraOrbit))).LateUpdate ();
							graphData[i].camera.UpdateCameraOriginals ();
							graphData[i].camera.UpdateCameraPermanentOriginals ();
						}
					}
				}
			}
			// Each country's laser targets its point on the lowest-index active triangle that
			// reports IsStill. A null point there stops the search and leaves the previous target.
			for (int i = 0; i < countryData.Length; i++){
				if (countryData[i].laser != null){
					for (int j = 0; j < graphData.Length; j++){
						if (graphData[j].active){
							if (graphData[j].IsStill()){
								if (graphData[j].points[i] != null){
									countryData[i].laser.setPosition.@object = graphData[j].points[i].gameObject;
								}
								break;
							}
						}
					}
				}
			}
			focusedIndex = -1;
			for (int i = 0; i < graphData.Length; i++){
				if (graphData[i].focused){
					focusedIndex = i;
					break;
				}
			}
			// The text pivot's layer follows focus immediately. The rest waits until there is no
			// transition or a slow one (smoothTime above 0.5), so it is retried on later frames
			// until lastFocusedIndex catches up.
			if (focusedIndex != lastFocusedIndex){
				if (focusedIndex > -1){
					SetLayer (triangelTextPivot.gameObject, graphData[focusedIndex].triangle.gameObject.layer);
				}
				else{
					SetLayer (triangelTextPivot.gameObject, 0);
				}
				if (k.cameraManager.GetCurrentTransition() == null || k.cameraManager.GetCurrentTransition().smoothTime > 0.5f){
					Debug.Log ("focusedIndex("+focusedIndex+") != lastFocusedIndex");
					if (focusedIndex > -1){
						k.controlButtons.SetState (graphData[focusedIndex].id, true);
						SetTriangleTextActive (true);
						triangelTextPivot.parent = graphData[focusedIndex].triangle.transform.parent;
						triangelTextPivot.localPosition = Vector3.zero;
						triangelTextPivot.localEulerAngles = Vector3.zero;
						triangelTextPivot.localScale = Vector3.one;
					}
					else{
						SetTriangleTextActive (false);
					}
					lastFocusedIndex = focusedIndex;
				}
				// Moves the parent of each country's first text under the focused triangle, resets
				// its local transform, and puts every text of that country on the triangle's
				// layer.
				if (focusedIndex >= 0 && focusedIndex < graphData.Length){
					if (graphData[focusedIndex].triangle != null){
						for (int j = 0; j < countryData.Length; j++){
							if (!object.ReferenceEquals(countryData[j], null) && countryData[j].texts.Length > 0){
								countryData[j].texts[0].transform.parent.SetParent (graphData[focusedIndex].triangle.transform);
								countryData[j].texts[0].transform.parent.localPosition = Vector3.zero;
								countryData[j].texts[0].transform.parent.localEulerAngles = Vector3.zero;
								countryData[j].texts[0].transform.parent.localScale = Vector3.one;
								for (int i = 0; i < countryData[j].texts.Length; i++){
									countryData[j].texts[i].gameObject.layer = graphData[focusedIndex].triangle.gameObject.layer;
								}
							}
						}
					}
				}
			}
		}
		if (trianglePivotHighPoint != null && trianglePivotLowPoint != null){
			Debug.DrawLine (trianglePivotHighPoint.position, trianglePivotLowPoint.position, Color.white);
		}
		// The triangle's parent is placed directly on the pivot line, since normalizedPosition is
		// already eased. Local x and the x rotation ease toward their targets at a rate of
		// deltaTime*5. Both pivots must be assigned here.
		if (interpolatePositions){
			for (int i = 0; i < graphData.Length; i++){
				if (graphData[i].triangle != null && graphData[i].triangle.transform.parent != null){
					graphData[i].triangle.transform.parent.position = Vector3.Lerp (trianglePivotHighPoint.position, trianglePivotLowPoint.position, graphData[i].normalizedPosition);
					float x0 = Mathf.Lerp (graphData[i].triangle.transform.localPosition.x, graphData[i].desiredHorizontalOffset, Time.deltaTime*5);
					Vector3 v0 = graphData[i].triangle.transform.localPosition;
					v0.x = x0;
					graphData[i].triangle.transform.localPosition = v0;
					float x1 = Mathf.Lerp (graphData[i].triangle.transform.localEulerAngles.x, graphData[i].desiredAngle, Time.deltaTime*5);
					Vector3 v1 = graphData[i].triangle.transform.localEulerAngles;
					v1.x = x1;
					graphData[i].triangle.transform.localEulerAngles = v1;
				}
			}
		}
		UpdateDrawTool ();
	}

	/// <summary>
	/// The cache is built only while empty. A pivot with no kText2D children is searched again on
	/// each call.
	/// </summary>
	public virtual void  SetTriangleTextActive ( bool _active  ){
		if (triangelTexts.Length == 0){
			Component[] child = triangelTextPivot.gameObject.GetComponentsInChildren(typeof(kText2D));
			for (int _child=0, __child = child.Length; _child < __child;++ _child)
			{
				triangelTexts = (kText2D[])global::Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText2D), triangelTexts, new kText2D[]{ (kText2D)child[_child]});
			}
		}
		for (int i = 0; i < triangelTexts.Length; i++){
			triangelTexts[i].SetVisible (_active);
		}
	}

	/// <summary>
	/// With zero or one active entries nothing changes. Otherwise spacing is 1/(active-1), capped
	/// by normalizedDistanceMax. For example, three active entries give 0.5, capped to 0.2.
	/// </summary>
	public virtual void  UpdateNormalizedPositions (){
		int activeCount = 0;
		for (int i = 0; i < graphData.Length; i++){
			if (graphData[i].active){
				activeCount++;
			}
		}
		if (activeCount > 1){
			float normalizedDistance = 1f/((float)activeCount-1f);
			normalizedDistance = Mathf.Min (normalizedDistance, normalizedDistanceMax);
			float pos = 0;
			for (int i = 0; i < graphData.Length; i++){
				// New graphOrder slots default to their own index. An entry with order > -1 then
				// writes its index into slot order.
				if (graphOrder.Length <= i){
					graphOrder = (int[])global::Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), graphOrder, new int[]{ i});
				}
				if (graphData[i].order > -1){
					graphOrder[graphData[i].order] = i;
				}
			}
			// Slots are walked in order. An inactive entry takes the same position as the next
			// active one without advancing pos, and slides out to triangleHorizontalOffset. In the
			// editor, positions snap to their targets; in play mode they ease.
			for (int i = 0; i < graphData.Length; i++){
				if (graphOrder[i] > -1){
					graphData[graphOrder[i]].desiredAngle = Mathf.Lerp (angleMin, angleMax, 1f-normalizedDistance);
					graphData[graphOrder[i]].desiredNormalizedPosition = pos;
					if (Application.isPlaying){
						graphData[graphOrder[i]].normalizedPosition = Mathf.Lerp (graphData[graphOrder[i]].normalizedPosition, graphData[graphOrder[i]].desiredNormalizedPosition, Time.deltaTime*5);
					}
					else{
						graphData[graphOrder[i]].normalizedPosition = graphData[graphOrder[i]].desiredNormalizedPosition;
					}
					if (graphData[graphOrder[i]].active){
						pos += normalizedDistance;
						graphData[graphOrder[i]].desiredHorizontalOffset = 0;
					}
					else{
						graphData[graphOrder[i]].desiredHorizontalOffset = triangleHorizontalOffset;
					}
				}
			}
		}
	}

	/// <summary>
	/// Starting after the first focused entry, checks the other entries with wraparound. For
	/// example, with 4 entries and 3 focused, it checks 0, 1, 2. It focuses the first active one as
	/// a step. Nothing happens without a focused entry.
	/// </summary>
	public virtual void  StepToNext (){
		for (int i = 0; i < graphData.Length; i++){
			if (graphData[i].focused){
				for (int j = 1; j < graphData.Length; j++){
					int nextIndex = i+j;
					if (nextIndex >= graphData.Length){
						nextIndex -= graphData.Length;
					}
					if (graphData[nextIndex].active){
						FocusGraphData (nextIndex, false, true);
						break;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Mirror of StepToNext, searching backward. For example, with 4 entries and 0 focused, it
	/// checks 3, 2, 1.
	/// </summary>
	public virtual void  StepToPrevious (){
		for (int i = 0; i < graphData.Length; i++){
			if (graphData[i].focused){
				for (int j = 1; j < graphData.Length; j++){
					int nextIndex = i-j;
					if (nextIndex < 0){
						nextIndex += graphData.Length;
					}
					if (graphData[nextIndex].active){
						FocusGraphData (nextIndex, false, true);
						break;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Returns the first entry whose id matches, or -1.
	/// </summary>
	public virtual int  GetGraphIndex ( string _id  ){
		for (int i = 0; i < graphData.Length; i++){
			if (graphData[i].id == _id){
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// params[0] is a boxed int. Present indices are removed (all copies), missing ones are
	/// appended. For example, [2,5] with 5 gives [2], and with 3 gives [2,5,3].
	/// </summary>
	public virtual void  SetCountryIndex ( object[] @params  ){
		int index = global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[0]);
		bool found = false;
		int[] newCountryArray = new int[]{ };
		for (int i = 0; i < countryIndexes.Length; i++){
			if (countryIndexes[i] == index){
				found = true;
			}
			else{
				newCountryArray = (int[])global::Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), newCountryArray, new int[]{ countryIndexes[i]});
			}
		}
		if (!found){
			newCountryArray = (int[])global::Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), newCountryArray, new int[]{ index});
		}
		countryIndexes = newCountryArray;
	}

	/// <summary>
	/// Sets the "Draw" control icon only when the draw tool's visibility differs from the last
	/// value seen.
	/// </summary>
	public virtual void  UpdateDrawTool (){
		if (k.drawTool != null){
			if (k.drawTool.GetVisible() != drawToolVisible){
				if (k.drawTool.GetVisible()){
					k.controlIcons.SetState ("Draw", true);
				}
				else{
					k.controlIcons.SetState ("Draw", false);
				}
				drawToolVisible = k.drawTool.GetVisible();
			}
		}
	}

	/// <summary>
	/// Sets the active flag of every item in countryEventGUI menu 1 to the icon's state. This is
	/// skipped when that menu does not exist.
	/// </summary>
	public virtual void  OnControlIconDateClick ( object[] @params  ){
		ControlIconStruct currentState = (ControlIconStruct)@params[0];
		Debug.Log (gameObject.name + " - OnControlIconDateClick " +currentState.id+" "+currentState.state);
		int menuIndex = 1;
		if (countryEventGUI != null){
			if (menuIndex < countryEventGUI.menu.Length){
				for (int itemIndex = 0; itemIndex < countryEventGUI.menu[menuIndex].menuItems.Length; itemIndex++){
					countryEventGUI.menu[menuIndex].menuItems[itemIndex].active = currentState.state;
				}
			}
		}
	}

	/// <summary>
	/// Turning the icon on enables drawing and the tool's draw mode. Turning it off only disables
	/// drawing. Setting drawToolVisible here keeps UpdateDrawTool from echoing the icon back.
	/// </summary>
	public virtual void  OnControlIconDrawClick ( object[] @params  ){
		ControlIconStruct currentState = (ControlIconStruct)@params[0];
		Debug.Log (gameObject.name + " - OnControlIconDrawClick " +currentState.id+" "+currentState.state);
		if (currentState.state){
			k.control.SetDrawing (true);
			k.drawTool.SetDrawMode (true);
			drawToolVisible = true;
		}
		else{
			drawToolVisible = false;
			k.control.SetDrawing (false);
		}
	}
}
