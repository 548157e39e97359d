/*
 * Moves two markers along a path curve, driven either by a normalized progress value or by an
 * integer year, and keeps an editor-entered dates array in step with the point data components
 * found on that curve. Each Update labels the 3D texts, collects the point components when none
 * are held, copies dates into each point's dateFrom/dateTo in edit mode, and links consecutive
 * points with arrow lines. A timing AnimationCurve on the path interpolation is rebuilt whenever
 * dates change. Progress and year feed each other, so editing either recomputes the other.
 * progressPoint follows the exact progress, while statePoint sits at the start of the current date
 * interval.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class TrianglePathPointDataManager : MonoBehaviour 
{
	[Range(0.0f, 1.0f)]
	public float progress = 0f;
	public int year = 0;
	public kText2D yearText;
	public Renderer triangle;
	public Transform statePoint;
	public Transform progressPoint;
	public PathCurve pathCurve;
	public TrianglePathPointData[] trianglePathPoints = new TrianglePathPointData[0];
	/// <summary>
	/// Holds one more entry than trianglePathPoints: dates[i] and dates[i + 1] bound point i, and
	/// the last entry only sets the final point's dateTo.
	/// </summary>
	public int[] dates = new int[0];
	public kText3D[] texts = new kText3D[0];
	public bool createTexts = false;
	[Range(0.0f, 1.0f)]
	private float stateProgress = 0f;
	private int floorYear = 0;
	private TrianglePathPointData trianglePathPoint;
	private float lastProgress = 0f;
	private int lastYear = 0;
	private bool resetCurve = false;
	private float timeSpan = 0f;
	private float distance = 0f;
	private float[] distances = new float[0];
	private float distanceSpan = 0f;
	private float timeOffset = 0f;
	private float distanceOffset = 0f;
	private Keyframe[] newKeys = new Keyframe[0];
	private bool dateChange = false;
	/// <summary>
	/// Copy of dates from an earlier Update, compared against dates to detect edits.
	/// </summary>
	private int[] lastDates = new int[0];
	private int floorYearIndex = 0;
	private bool textActive = false;
	private bool curveVisible = false;
	private string currentText;
	
	public virtual void Start()
	{}
	
	public virtual void SetYearText()
	{
		if(Application.isPlaying)
		{
			if(yearText != null)
			{
				yearText.SetText(year + string.Empty);
			}
		}
	}
	
	public virtual void CreateTexts()
	{
		// The GameObject name with "_curve_" removed becomes the middle part of each created
		// text's name.
		var pathPointsName = gameObject.name.Replace("_curve_", string.Empty);
		for(var i = 0; i < trianglePathPoints.Length; i++)
		{
			var text = new GameObject("text3d_" + pathPointsName + "_" + (i + 1)).AddComponent<kText3D>();
			text.transform.parent = transform;
			texts = Append(texts, text);
		}
	}
	
	/// <summary>
	/// Past the last point this returns an empty string, so the final label reads like "1950-".
	/// </summary>
	public virtual object GetDate(int i)
	{
		if(i >= trianglePathPoints.Length)
		{
			return string.Empty;
		}
		else
		{
			return trianglePathPoints[i].dateFrom;
		}
	}
	
	public virtual void Update()
	{
		if(createTexts)
		{
			CreateTexts();
			createTexts = false;
		}
		for(var i = 0; i < texts.Length; i++)
		{
			currentText = GetDate(i) + "-" + GetDate(i + 1);
			if(currentText != texts[i].GetText())
			{
				texts[i].SetText(currentText);	
			}
		}
		if(trianglePathPoints.Length == 0)
		{
			for(var i = 0; i < pathCurve.points.Length; i++)
			{
				trianglePathPoint = (TrianglePathPointData) pathCurve.points[i].GetComponent(typeof(TrianglePathPointData));
				if(trianglePathPoint != null)
				{
					trianglePathPoints = Append(trianglePathPoints, trianglePathPoint);
				}
			}
		}
		// A trailing 0 counts as an unset end date, so the span stops at the second-to-last date:
		// {1900, 1950, 0} gives timeSpan 50.
		if(dates.Length >= 2 && dates[dates.Length - 1] == 0)
		{
			timeSpan = dates[dates.Length - 2] + 0 - dates[0];
		}
		else if(dates.Length >= 2)
		{
			timeSpan = dates[dates.Length - 1] + 0 - dates[0];
		}
		// A length mismatch replaces dates with a zeroed array sized to points + 1, discarding the
		// old entries.
		if(dates.Length == 0 || (dates.Length != (trianglePathPoints.Length + 1)))
		{
			if(trianglePathPoints.Length > 0)
			{
				dates = new int[trianglePathPoints.Length + 1];
			}
		}
		else
		{
			// Dates are pushed into the point components only outside play mode; any difference
			// flags the curve for a rebuild.
			if(!Application.isPlaying)
			{
				resetCurve = false;
				for(var i = 0; i < dates.Length; i++)
				{
					if(i < trianglePathPoints.Length)
					{
						if(trianglePathPoints[i].dateFrom != dates[i])
						{
							if(!Application.isPlaying)
							{
								trianglePathPoints[i].dateFrom = dates[i];
							}
							resetCurve = true;
						}
						if(trianglePathPoints[i].dateTo != dates[(i + 1)])
						{
							if(!Application.isPlaying)
							{
								trianglePathPoints[i].dateTo = dates[(i + 1)];
							}
							resetCurve = true;
						}
					}
					else
					{
						if(trianglePathPoints[i - 1].dateTo != dates[i])
						{
							if(!Application.isPlaying)
							{
								trianglePathPoints[i - 1].dateTo = dates[i];			
							}
							resetCurve = true;
						}
					}
				}
			}
			for(var i = 0; i < trianglePathPoints.Length; i++)
			{
				trianglePathPoints[i].name = "p_" + trianglePathPoints[i].dateFrom + "_-_" + trianglePathPoints[i].dateTo;
			}
			// Each point except the last gets an arrow to the next point, created on demand,
			// parented to triangle and placed on its layer.
			for(var i = 0; i < trianglePathPoints.Length - 1; i++)
			{
				if(trianglePathPoints[i].arrow == null)
				{
					trianglePathPoints[i].arrow = new GameObject("arrow_" + i).AddComponent<kLine>();
					trianglePathPoints[i].arrow.transform.parent = triangle.transform;
				}
				trianglePathPoints[i].arrow.gameObject.layer = triangle.gameObject.layer;
				trianglePathPoints[i].arrow.@base.@object = trianglePathPoints[i].gameObject;
				trianglePathPoints[i].arrow.@base.color = trianglePathPoints[i].color;
				trianglePathPoints[i].arrow.@base.lineWidth = 0.02f;
				trianglePathPoints[i].arrow.peak.@object = trianglePathPoints[i + 1].gameObject;
				trianglePathPoints[i].arrow.peak.color = trianglePathPoints[i].color;
				trianglePathPoints[i].arrow.peak.lineWidth = 0.02f;
				trianglePathPoints[i].arrow.peak.symbol = LineEndSymbol.Cone;
				trianglePathPoints[i].arrow.peak.symbolScale = Vector3.one * 0.30f;
				trianglePathPoints[i].arrow.transform.position = trianglePathPoints[i].arrow.peak.@object.transform.position;
			}
			// The && binds first, so a curve with two or fewer keys is rebuilt regardless of
			// resetCurve.
			if(resetCurve && dates.Length > 2 || pathCurve.interpolation.smoothCurve.keys.Length <= 2)
			{
				DoResetCurve();	
			}
		}
		dateChange = false;
		if(lastDates.Length != dates.Length)
		{
			lastDates = new int[0];
			for(var i = 0; i < dates.Length; i++)
			{
				lastDates = Append(lastDates, dates[i]);
			}
			dateChange = true;
		}
		// Clearing lastDates on a mismatch makes the next Update see a length difference, recopy
		// dates and report a change again.
		for(var i = 0; i < dates.Length && i < lastDates.Length; i++)
		{
			if(dates[i] != lastDates[i])
			{
				dateChange = true;
				lastDates = new int[0];
			}
		}
		if(dateChange)
		{
			DoResetCurve();
		}
		if(progress != lastProgress
		|| dateChange)
		{
			// Progress sets the year: with dates[0] 1900, timeSpan 100 and progress 0.456, year
			// becomes 1900 + floor(45.6) = 1945.
			year = (int)(dates[0] + Mathf.Floor(progress * timeSpan));
			lastYear = year;
			lastProgress = progress;
		}
		// A directly edited year is clamped to dates[0]..dates[Length - 2] and mapped back, so
		// 1950 in the case above gives progress 0.5.
		if(year != lastYear)
		{
			if(year < dates[0]) year = dates[0];
			if(year > dates[dates.Length - 2]) year = dates[dates.Length - 2];
			progress = (year - dates[0] + 0) / timeSpan;
			lastProgress = progress;
			lastYear = year;
		}
		floorYearIndex = 0;
		// The loop keeps the last interior date not above year, which gives the interval start
		// when dates ascend; if none qualifies, floorYear keeps its previous value.
		for(var i = 0; i < dates.Length - 1; i++)
		{
			if(dates[i] <= year)
			{
				floorYear = dates[i];
				floorYearIndex = i;
			}
		}
		stateProgress = (floorYear - dates[0] + 0) / timeSpan;
		progressPoint.transform.position = pathCurve.interpolation.GetPosition(progress);
		statePoint.transform.position = pathCurve.interpolation.GetPosition(stateProgress);
		UpdateCurveVisibility();
	}
	
	public virtual bool GetCurveVisible()
	{
		return curveVisible;
	}
	
	/// <summary>
	/// The curve counts as visible once year reaches the first point's dateFrom; with no points the
	/// flag stays unchanged.
	/// </summary>
	public virtual void UpdateCurveVisibility()
	{
		if(trianglePathPoints.Length > 0)
		{
			if(year < trianglePathPoints[0].dateFrom)
			{
				curveVisible = false;
			}
			else
			{
				curveVisible = true;
			}
		}
	}
	
	public virtual int GetFloorYearIndex()
	{
		return floorYearIndex;
	}
	
	/// <summary>
	/// Builds keys that map normalized time to normalized path length. With segment lengths 1 and 3
	/// and dates {1900, 1910, 1920, 0}, the keys are (0,0), (0.5,0.25) and (1,1).
	/// </summary>
	public virtual void DoResetCurve()
	{
		newKeys = new Keyframe[0];
		newKeys = Append(newKeys, new Keyframe(0, 0));
		distances = new float[1];
		distanceSpan = 0;
		timeOffset = 0;
		distanceOffset = 0;
		for(var i = 0; i < trianglePathPoints.Length - 1; i++)
		{
			distance = Vector3.Distance(trianglePathPoints[i].transform.position, trianglePathPoints[(i + 1)].transform.position);
			distanceSpan = distanceSpan + distance;
			// distances[i] is the cumulative straight-line length from the first point to point i,
			// with distances[0] = 0.
			distances = Append(distances, distanceSpan);
		}
		for(var i = 1; i < dates.Length - 1; i++)
		{
			timeOffset = (dates[i] - dates[0] + 0) / timeSpan;
			distanceOffset = (distances[i] - distances[0] + 0) / distanceSpan;
			newKeys = Append(newKeys, new Keyframe(timeOffset, distanceOffset));
		}
		// Tangents are set before the keys are added so the curve stays piecewise linear between
		// keys.
		SetTangents(newKeys);
		pathCurve.interpolation.smoothCurve = new AnimationCurve();
		for(var i = 0; i < newKeys.Length; i++)
		{
			pathCurve.interpolation.smoothCurve.AddKey(newKeys[i]);
		}
		// The interpolation is refreshed after its smoothCurve is replaced.
		pathCurve.interpolation.UpdateCurveData(pathCurve);
	}
	
	public virtual void OnDrawGizmos()
	{
		for(var i = 0; i < trianglePathPoints.Length; i++)
		{
			// Sphere size follows statePoint's scale.
			Gizmos.DrawSphere(trianglePathPoints[i].transform.position, statePoint.transform.localScale.magnitude * 0.33f);
		}
	}
	
	/// <summary>
	/// Sets each key's in and out slopes to the straight line toward its neighbours. Keyframe is a
	/// struct, so the writes go into the passed array elements and not into copies.
	/// </summary>
	public virtual void SetTangents(Keyframe[] keys)
	{
		for(var i = 0; i < keys.Length; i++)
		{
			if(i > 0) // not first point
			{
				var key1 = new Vector2(keys[i - 1].time, keys[i - 1].value);
				var key2 = new Vector2(keys[i].time, keys[i].value);
				var inTan = key2 - key1;
				if(inTan.x == 0)
				{
					keys[i].inTangent = Mathf.Infinity;
				}
				else if(inTan.y == 0)
				{
					keys[i].inTangent = 0;
				}
				else
				{
					keys[i].inTangent = inTan.y / inTan.x;
				}
			}	
			if(i < keys.Length - 1) // not last point
			{	
				var key2 = new Vector2(keys[i + 1].time, keys[i + 1].value);
				var key1 = new Vector2(keys[i].time, keys[i].value);
				var outTan = key2 - key1;
				if(outTan.x == 0)
				{
					keys[i].outTangent = Mathf.Infinity;
				}
				else if(outTan.y == 0)
				{
					keys[i].outTangent = 0;
				}
				else
				{ 
					keys[i].outTangent = outTan.y / outTan.x;
				}
			}
		}
	}
	
	/// <summary>
	/// Allocates a new array one longer and copies the old one into it, so each call costs time
	/// proportional to the array length.
	/// </summary>
	private static T[] Append<T>(T[] array, T item)
	{
		var result = new T[array.Length + 1];
		array.CopyTo(result, 0);
		result[array.Length] = item;
		return result;
	}
}
