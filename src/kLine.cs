using UnityEngine;

/// <summary>
/// The pointer line from a label to the object it names. The line's own transform is the peak
/// (it follows peak.@object when one is set); the base is base.@object, usually the label. Each end
/// can be moved along the line by its offset (negative pulls it back toward the other end) and can
/// carry a symbol (a cone pointing outward). Colours come from the ends, times the alpha that the
/// label and the layout give; the material is tinted with tintColor.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Line")]
[RequireComponent(typeof(LineRenderer))]
public class kLine : kAsset {
	public LineEndStruct @base = new LineEndStruct();
	public LineEndStruct peak = new LineEndStruct();
	public Color tintColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	public int renderQueue = 3005;
	public bool visible = true;
	/// <summary>Shown even while the texts are switched off globally.</summary>
	public bool ignoreGlobalSettings;

	protected LineRenderer lineRenderer;
	protected GameObject peakSymbol;
	protected GameObject baseSymbol;
	protected Color peakSymbolColor;
	protected Color baseSymbolColor;
	protected float lineAlpha = 1.0f;
	protected float symbolsAlpha = 1.0f;
	protected float alphaModifier = 1.0f;
	protected bool storedVisible = true;

	public virtual void Awake() {
		lineRenderer = (LineRenderer)GetComponent(typeof(LineRenderer));
		lineRenderer.useWorldSpace = true;
		lineRenderer.SetVertexCount(2);
		lineRenderer.material = CreateMaterial();
	}

	/// <summary>The inspector values are final here: the symbols take the ends' colours.</summary>
	public virtual void Start() {
		storedVisible = visible;
		SetSymbolsColor(peak.color, @base.color);
		LateUpdate();
	}

	public virtual void LateUpdate() {
		if (peak.@object) transform.position = peak.@object.transform.position;
		Vector3 peakPosition = transform.position;
		Vector3 basePosition = GetBasePosition();
		Vector3 direction = (peakPosition - basePosition).normalized;
		Vector3 peakEnd = peakPosition + direction * peak.offset;
		Vector3 baseEnd = basePosition - direction * @base.offset;

		lineRenderer.SetPosition(0, peakEnd);
		lineRenderer.SetPosition(1, baseEnd);
		lineRenderer.SetWidth(peak.lineWidth, @base.lineWidth);
		lineRenderer.material.renderQueue = renderQueue;
		lineRenderer.material.SetColor("_TintColor", tintColor);
		lineRenderer.SetColors(WithAlpha(peak.color, lineAlpha * alphaModifier), WithAlpha(@base.color, lineAlpha * alphaModifier));

		bool shown = visible && (ignoreGlobalSettings || kGlobals.texts) && @base.@object != null;
		lineRenderer.enabled = shown;
		peakSymbol = UpdateSymbol(peakSymbol, peak, peakEnd, direction, peakSymbolColor, shown);
		baseSymbol = UpdateSymbol(baseSymbol, @base, baseEnd, -direction, baseSymbolColor, shown);
	}

	public virtual void OnDestroy() {
		if (peakSymbol) Destroy(peakSymbol);
		if (baseSymbol) Destroy(baseSymbol);
	}

	public virtual void SetActive(bool _active) {
		gameObject.SetActive(_active);
		if (peakSymbol) peakSymbol.SetActive(_active);
		if (baseSymbol) baseSymbol.SetActive(_active);
	}

	public virtual void SetVisible(bool _visible) {
		visible = _visible;
	}

	public virtual void StoreVisible() {
		storedVisible = visible;
	}

	public virtual bool GetStoredVisible() {
		return storedVisible;
	}

	public virtual void SetLineAlpha(float alpha) {
		lineAlpha = alpha;
	}

	public virtual void SetSymbolsAlpha(float alpha) {
		symbolsAlpha = alpha;
	}

	/// <summary>A factor over both alphas, set by the layout (for example while a screen fades).</summary>
	public virtual void SetAlphaModifier(float modifier) {
		alphaModifier = modifier;
	}

	public virtual void SetSymbolsColor(Color peakColor, Color baseColor) {
		peakSymbolColor = peakColor;
		baseSymbolColor = baseColor;
	}

	/// <summary>
	/// While the base label is stuck to the screen edge, the label fades out as the peak leaves the
	/// screen: 1 while the peak's viewport point is inside, 0 once it is the label's stuckFadeout
	/// (a fraction of the screen) beyond an edge or behind the camera.
	/// </summary>
	public virtual float GetStuckOverRunAlpha() {
		kText2D t2D = @base.@object ? (kText2D)@base.@object.GetComponent(typeof(kText2D)) : null;
		if (t2D == null || !t2D.IsStuck()) return 1.0f;
		kCameraControl cam = t2D.GetCurrentCamera();
		if (!cam) return 1.0f;
		Vector3 viewport = cam.GetComponent<Camera>().WorldToViewportPoint(transform.position);
		if (viewport.z <= 0) return 0.0f;
		float overRun = Mathf.Max(Mathf.Max(-viewport.x, viewport.x - 1), Mathf.Max(-viewport.y, viewport.y - 1));
		if (overRun <= 0) return 1.0f;
		if (t2D.stuckFadeout <= 0) return 0.0f;
		return Mathf.Clamp01(1 - overRun / t2D.stuckFadeout);
	}

	/// <summary>A stuck 2D label is drawn at its stuck position, so the line ends there.</summary>
	protected virtual Vector3 GetBasePosition() {
		if (!@base.@object) return transform.position;
		kText2D t2D = (kText2D)@base.@object.GetComponent(typeof(kText2D));
		if (t2D && t2D.stuck && t2D.IsStuck()) return t2D.GetStuckPosition();
		return @base.@object.transform.position;
	}

	protected virtual Material CreateMaterial() {
		Material material = new Material(Shader.Find("Particles/Alpha Blended"));
		material.renderQueue = renderQueue;
		material.SetColor("_TintColor", tintColor);
		return material;
	}

	protected virtual Color WithAlpha(Color color, float alpha) {
		color.a *= alpha;
		return color;
	}

	/// <summary>
	/// Creates the end's symbol on first use, puts its tip on the line end pointing outward along
	/// the line, and colours it. An end without a symbol has none.
	/// </summary>
	protected virtual GameObject UpdateSymbol(GameObject symbol, LineEndStruct end, Vector3 position, Vector3 outward, Color color, bool shown) {
		if (end.symbol == LineEndSymbol.None) {
			if (symbol) Destroy(symbol);
			return null;
		}
		if (!symbol) symbol = CreateCone(gameObject.name + " " + (end == peak ? "peak" : "base") + " symbol");
		symbol.layer = gameObject.layer;
		symbol.transform.position = position;
		if (outward != Vector3.zero) symbol.transform.rotation = Quaternion.LookRotation(outward);
		symbol.transform.localScale = end.symbolScale;
		Renderer symbolRenderer = symbol.GetComponent<Renderer>();
		symbolRenderer.material.renderQueue = renderQueue;
		symbolRenderer.material.SetColor("_TintColor", tintColor);
		symbolRenderer.material.color = WithAlpha(color, symbolsAlpha * alphaModifier);
		symbolRenderer.enabled = shown;
		return symbol;
	}

	/// <summary>A unit cone along +z with its tip at the origin and its base circle at z = -1.</summary>
	protected virtual GameObject CreateCone(string name) {
		const int segments = 16;
		Vector3[] vertices = new Vector3[segments + 2];
		int[] triangles = new int[segments * 6];
		vertices[0] = Vector3.zero;
		vertices[1] = new Vector3(0, 0, -1);
		for (int i = 0; i < segments; i++) {
			float angle = i * Mathf.PI * 2 / segments;
			vertices[i + 2] = new Vector3(Mathf.Cos(angle) * 0.5f, Mathf.Sin(angle) * 0.5f, -1);
			int current = i + 2;
			int next = (i + 1) % segments + 2;
			triangles[i * 6] = 0; triangles[i * 6 + 1] = current; triangles[i * 6 + 2] = next;
			triangles[i * 6 + 3] = 1; triangles[i * 6 + 4] = next; triangles[i * 6 + 5] = current;
		}
		GameObject cone = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		Mesh mesh = cone.GetComponent<MeshFilter>().mesh;
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		cone.GetComponent<Renderer>().material = CreateMaterial();
		k.temporary.Attach(cone, gameObject.name);
		cone.SetActive(gameObject.activeInHierarchy);
		return cone;
	}
}
