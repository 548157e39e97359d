using System;
using UnityEngine;

/// <summary>
/// A label in the 3D scene, drawn by a TextMesh (middle-centre anchored) on this object, with the
/// same data, language, hint, link and state logic as kText2D. Its BoxCollider covers the text
/// (or the fixed box of a hidden text); child quads show the background behind it and the flag,
/// hint and link beside it, each of the last three with its own BoxCollider for the clicks. One
/// pixel of the font is characterSize * 0.1 local units.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Text3D/Text3D")]
public class kText3D : kAsset {
	public TextAlignment     alignment = TextAlignment.Center;
	public bool              background = true;
	public Texture2D         backgroundTexture;
	public Color             backgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	/// <summary>How far the background reaches past the text, in font pixels.</summary>
	public RectSideOffset    padding = new RectSideOffset(6, 6, 2, 2);
	public DataType          dataType = DataType.XML;
	public TextModeExclusion excludedFrom = TextModeExclusion.None;
	public int               fontSize = 20;
	public kHint             customHint;
	public string            hint = string.Empty;
	public float             hintMaxWidth = 350;
	public float             hintUptime = 0.0f;
	public bool              ignoreRightToLeft = false;
	public string            jsonDataGroupId = string.Empty;
	public string            jsonDataId = string.Empty;
	public int               jsonDataIndex = 0;
	public bool              loadFromDataFile = true;
	public string            text = string.Empty;
	public GUITextData       label = new GUITextData();
	public Color             textColor = new Color(1, 1, 1, 1);
	public bool              translatable = true;
	/// <summary>Faces the camera and keeps its size on screen, as a 2D label does.</summary>
	public bool              behavior2D;
	public bool              visible = true;
	public int               xmlParentIndex = 0;
	public int               xmlChildIndex = 0;

	protected TextMesh          textMesh;
	protected Renderer          textRenderer;
	protected BoxCollider       textCollider;
	protected GameObject        backgroundObject;
	protected GameObject        flagObject;
	protected GameObject        hintObject;
	protected GameObject        linkObject;
	protected TextLanguageMode  languageMode = TextLanguageMode.Primary;
	protected TextHiddenState   hidden = TextHiddenState.Visible;
	protected TextSelectedState selected = TextSelectedState.None;
	protected TextMode          mode = TextMode.Common;
	protected int               originalFontSize;
	protected float             originalHintMaxWidth;
	protected bool              originalVisible;
	protected bool              originalBackground;
	protected string            translationId = string.Empty;
	protected bool              hasLink;
	protected GUITextData       hintLabel = new GUITextData();
	protected Vector2           textSize = Vector2.zero;
	protected Text2DFadeState   fadeState = Text2DFadeState.None;
	protected float             fadeProgress = 0.0f;
	protected float             fadeAlphaFrom = 0.0f;
	protected float             fadeAlphaTo = 0.0f;
	protected float             alphaFadeFactor = 1.0f;

	/// <summary>
	/// The parts are made at once, so a label added at run time can take SetText before its Start.
	/// </summary>
	public virtual void Awake() {
		StoreOriginals();
		textMesh = (TextMesh)GetComponent(typeof(TextMesh));
		if (textMesh == null) textMesh = (TextMesh)gameObject.AddComponent(typeof(TextMesh));
		textRenderer = (Renderer)GetComponent(typeof(Renderer));
		if (textRenderer == null) textRenderer = (Renderer)gameObject.AddComponent(typeof(MeshRenderer));
		textCollider = (BoxCollider)GetComponent(typeof(BoxCollider));
		if (textCollider == null) textCollider = (BoxCollider)gameObject.AddComponent(typeof(BoxCollider));
		textMesh.anchor = TextAnchor.MiddleCenter;
		backgroundObject = CreatePart(kConstants.TEXT2D_OBJECT_BACKGROUND, false);
		flagObject = CreatePart(kConstants.TEXT2D_OBJECT_FLAG, true);
		hintObject = CreatePart(kConstants.TEXT2D_OBJECT_HINT, true);
		linkObject = CreatePart(kConstants.TEXT2D_OBJECT_LINK, true);
	}

	public virtual void Start() {
		if (Application.isPlaying) {
			// Inspector values are final now, so the originals are stored again.
			StoreOriginals();
			textMesh.alignment = alignment;
			SetFontSize(fontSize);
			if (!kUtils.StringEmpty(hint)) hintLabel.SetNewText(hint);
			if (text != string.Empty) SetText(text);
			UpdateCollider();
		}
	}

	public virtual void LateUpdate() {
		if (!Application.isPlaying) return;
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		if (behavior2D && currentCamera) FaceCamera(currentCamera.GetComponent<Camera>());

		UpdateFade();

		// The background keeps the ratio of its alpha to the text's, as kText2D does.
		float alpha = textColor.a * alphaFadeFactor;
		float backgroundAlpha = backgroundColor.a * alphaFadeFactor;
		bool isFaded = alpha <= 0.001f;

		SetLayer(gameObject.layer);
		if (textRenderer.sharedMaterial) textRenderer.material.color = WithAlpha(textColor, alpha);
		textRenderer.enabled = visible && hidden == TextHiddenState.Visible && !isFaded;

		SetPartShown(backgroundObject, IsBackgroundVisible() && !isFaded, WithAlpha(backgroundColor, backgroundAlpha));
		SetPartShown(flagObject, visible && IsTranslatable() && !isFaded, WithAlpha(Color.white, alpha));
		SetPartShown(hintObject, visible && HasHint() && !isFaded, WithAlpha(Color.white, alpha));
		SetPartShown(linkObject, visible && hasLink && k.links.GetVisible() && kGlobals.relatedVisible && !isFaded, WithAlpha(Color.white, alpha));
		UpdateLayout();
	}

	public virtual TextMesh GetTextMesh() {
		return textMesh;
	}

	public virtual bool Has2DBehavior() {
		return behavior2D;
	}

	public virtual void SetText(string _text) {
		// When loadFromDataFile is off, the argument is ignored and the inspector text is shown.
		if (!loadFromDataFile) _text = text;
		string tempText = _text;

		// The raw text is kept before the right-to-left conversion.
		label.SetRawText(tempText);

		// Empty text hides the background, so no empty box is drawn.
		if (kUtils.StringEmpty(tempText)) background = false;
		else background = originalBackground;

		if (k.data.IsRightToLeft(languageMode) && !ignoreRightToLeft) tempText = kConverter.TextToRTL(tempText, gameObject);

		label.SetText(tempText);
		// In edit mode Awake has not run (this is no edit-mode script), so there is no TextMesh yet: only the
		// label takes the text, as a kText2D without its GUIText does.
		if (textMesh) {
			textMesh.text = tempText;
			UpdateCollider();
		}
	}

	public virtual string GetText() {
		if (label == null) return string.Empty;
		return label.GetText();
	}

	public virtual string GetRawText() {
		if (label == null) return string.Empty;
		if (!loadFromDataFile) return label.GetText();
		return label.GetRawText();
	}

	public virtual void SetHint(string _hint) {
		hint = _hint;
		hintLabel.SetNewText(_hint);
	}

	public virtual GUITextData GetHintLabel() {
		return hintLabel;
	}

	public virtual bool HasHint() {
		return !kUtils.StringEmpty(hint);
	}

	public virtual string GetTranslationId() {
		return translationId;
	}

	public virtual void SetTranslationId(string _translationId) {
		translationId = _translationId;
	}

	public virtual void CheckLinks() {
		hasLink = k.links.HasLink(translationId);
	}

	public virtual void SetMode(TextMode _mode) {
		SetLanguageMode(TextLanguageMode.Primary);
		SetSelectedState(TextSelectedState.None);
		if (_mode == TextMode.Common || _mode == TextMode.ExtraVisible) SetHiddenState(TextHiddenState.Visible);
		else SetHiddenState(TextHiddenState.Hidden);
		mode = _mode;
		UpdateCollider();
	}

	public virtual void SetLanguageMode(TextLanguageMode _languageMode) {
		switch (_languageMode) {
			case TextLanguageMode.Primary: SetPartTexture(flagObject, kData.language.flags.small); break;
			case TextLanguageMode.Secondary: SetPartTexture(flagObject, kData.secondaryLanguage.flags.small); break;
		}
		languageMode = _languageMode;
	}

	public virtual TextLanguageMode GetLanguageMode() {
		return languageMode;
	}

	public virtual void SetSelectedState(TextSelectedState state) {
		selected = state;
		UpdateBackgroundTexture();
	}

	public virtual TextSelectedState GetSelectedState() {
		return selected;
	}

	/// <summary>The shown size changes with the state; callers refresh it with UpdateCollider.</summary>
	public virtual void SetHiddenState(TextHiddenState state) {
		hidden = state;
		textRenderer.enabled = visible && hidden == TextHiddenState.Visible;
	}

	public virtual TextHiddenState GetHiddenState() {
		return hidden;
	}

	public virtual void SetActive(bool _active) {
		SetActive(_active, false);
	}

	/// <summary>
	/// Shows or hides the label, fading over the text manager's fade speed unless setImmediately.
	/// Deactivating runs SetMode again, which resets the language and clears the selection.
	/// </summary>
	public virtual void SetActive(bool _active, bool setImmediately) {
		if (setImmediately) {
			fadeProgress = 0;
			alphaFadeFactor = 1.0f;
			fadeState = Text2DFadeState.None;
			gameObject.SetActive(_active);
		}
		else if (_active) FadeIn();
		else FadeOut();

		if (!_active) SetMode(mode);
	}

	/// <summary>With withLines, the lines that start at this label follow (hidden while it has no text).</summary>
	public virtual void SetVisible(bool _visible, bool withLines) {
		visible = _visible;
		if (withLines) {
			foreach (kLine line in k.textManager.lines) {
				if (line && line.@base.@object == gameObject) line.SetVisible(_visible && !kUtils.StringEmpty(label.GetText()));
			}
		}
	}

	public virtual void SetVisible(bool _visible) {
		SetVisible(_visible, false);
	}

	public virtual void StoreVisible() {
		originalVisible = visible;
	}

	public virtual bool GetStoredVisible() {
		return originalVisible;
	}

	public virtual bool IsBackgroundVisible() {
		return visible && (background || mode != TextMode.Common || selected != TextSelectedState.None);
	}

	public virtual bool IsTranslatable() {
		return translatable && loadFromDataFile && (k.data.languageId != k.data.secondaryLanguageId) && mode != TextMode.Game;
	}

	public virtual GameObject GetFlagObject() {
		return flagObject;
	}

	public virtual GameObject GetHintObject() {
		return hintObject;
	}

	public virtual GameObject GetLinkObject() {
		return linkObject;
	}

	/// <summary>The text's box on screen, in pixels with y up, seen by the current camera.</summary>
	public virtual Rect GetScreenRect() {
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		if (!currentCamera) return new Rect(0, 0, 0, 0);
		Camera cam = currentCamera.GetComponent<Camera>();
		Vector3 extents = textCollider.size * 0.5f;
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		for (int i = 0; i < 4; i++) {
			Vector3 corner = textCollider.center + new Vector3((i & 1) == 0 ? -extents.x : extents.x, (i & 2) == 0 ? -extents.y : extents.y, 0);
			Vector3 point = cam.WorldToScreenPoint(transform.TransformPoint(corner));
			minX = Mathf.Min(minX, point.x); maxX = Mathf.Max(maxX, point.x);
			minY = Mathf.Min(minY, point.y); maxY = Mathf.Max(maxY, point.y);
		}
		return new Rect(minX, minY, maxX - minX, maxY - minY);
	}

	/// <summary>
	/// Sizes the collider to the shown text, or to the fixed box of a hidden text, and lays the
	/// background, flag, hint and link out around it.
	/// </summary>
	public virtual void UpdateCollider() {
		float unitsPerPixel = GetUnitsPerPixel();
		Vector2 pixels;
		if (hidden != TextHiddenState.Visible) pixels = new Vector2(kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH, kConstants.TEXTGAME_HIDDEN_TEXT_HEIGHT) * kGlobals.skinSize;
		else pixels = MeasureText(textMesh.text);
		textSize = pixels * unitsPerPixel;
		textCollider.center = Vector3.zero;
		textCollider.size = new Vector3(textSize.x, textSize.y, unitsPerPixel);
		UpdateLayout();
	}

	public virtual void SetRelativeFontSize(int relativeFontSize) {
		// Scales from the size stored at Start, so repeated calls do not compound.
		SetFontSize((int)Mathf.Round(originalFontSize * 0.01f * relativeFontSize * kGlobals.skinSize));
	}

	public virtual void SkinSizeMultiply() {
		SetFontSize((int)Mathf.Round(originalFontSize * 0.01f * kGlobals.fontSize * kGlobals.skinSize));
		hintMaxWidth = originalHintMaxWidth;
		if (k.service.UsingOnGUI()) hintMaxWidth *= kGlobals.skinSize;
	}

	public virtual void UpdateTextures() {
		UpdateBackgroundTexture();
		SetPartTexture(hintObject, k.textManager.text3DResources.hintTexture);
		SetPartTexture(linkObject, k.textManager.text3DResources.GetLinkTexture());
		UpdateLayout();
	}

	public virtual void UpdateFont() {
		Font font = kSkinManager.skin.fontRegular;
		if (font) {
			textMesh.font = font;
			// A TextMesh draws with its font's material.
			textRenderer.material = font.material;
		}
		UpdateCollider();
	}

	protected virtual void SetFontSize(int _fontSize) {
		fontSize = _fontSize;
		textMesh.fontSize = _fontSize;
		UpdateCollider();
	}

	protected virtual void StoreOriginals() {
		originalFontSize = fontSize;
		originalHintMaxWidth = hintMaxWidth;
		originalVisible = visible;
		originalBackground = background;
	}

	protected virtual float GetUnitsPerPixel() {
		return textMesh.characterSize * 0.1f;
	}

	protected virtual Vector2 MeasureText(string _text) {
		TextGenerationSettings settings = new TextGenerationSettings();
		settings.font = textMesh.font;
		settings.fontSize = textMesh.fontSize;
		settings.lineSpacing = 1;
		settings.richText = true;
		settings.horizontalOverflow = HorizontalWrapMode.Overflow;
		settings.verticalOverflow = VerticalWrapMode.Overflow;
		TextGenerator generator = new TextGenerator();
		return new Vector2(generator.GetPreferredWidth(_text, settings), generator.GetPreferredHeight(_text, settings));
	}

	/// <summary>
	/// The background grows past the text by the padding and sits just behind it. The flag goes on
	/// the reading-start side (left, or right for right-to-left text), further out when a link sits
	/// there too; the hint goes on the other side.
	/// </summary>
	protected virtual void UpdateLayout() {
		float unitsPerPixel = GetUnitsPerPixel();
		Vector2 backgroundSize = new Vector2(textSize.x + (padding.left + padding.right) * unitsPerPixel, textSize.y + (padding.top + padding.bottom) * unitsPerPixel);
		backgroundObject.transform.localPosition = new Vector3((padding.right - padding.left) * 0.5f * unitsPerPixel, (padding.top - padding.bottom) * 0.5f * unitsPerPixel, unitsPerPixel);
		backgroundObject.transform.localScale = new Vector3(backgroundSize.x, backgroundSize.y, 1);

		Vector2 flagSize = GetPartSize(flagObject, unitsPerPixel);
		Vector2 hintSize = GetPartSize(hintObject, unitsPerPixel);
		Vector2 linkSize = GetPartSize(linkObject, unitsPerPixel);
		float side = k.data.IsRightToLeft(languageMode) ? 1 : -1;
		float halfWidth = backgroundSize.x * 0.5f;
		float gap = 4 * unitsPerPixel * kGlobals.skinSize;
		flagObject.transform.localPosition = new Vector3(side * (halfWidth + (hasLink ? linkSize.x * 1.2f : 0) + flagSize.x * 0.5f + gap), 0, 0);
		linkObject.transform.localPosition = new Vector3(side * (halfWidth + linkSize.x * 0.5f + gap), 0, 0);
		hintObject.transform.localPosition = new Vector3(-side * (halfWidth + hintSize.x * 0.5f + gap), 0, 0);
		flagObject.transform.localScale = new Vector3(flagSize.x, flagSize.y, 1);
		linkObject.transform.localScale = new Vector3(linkSize.x, linkSize.y, 1);
		hintObject.transform.localScale = new Vector3(hintSize.x, hintSize.y, 1);
	}

	protected virtual void UpdateBackgroundTexture() {
		Texture2D texture = backgroundTexture;
		TextResourcesStruct resources = k.textManager.text3DResources;
		if (selected == TextSelectedState.Normal) texture = resources.backgroundSelectedNormal;
		else if (selected == TextSelectedState.Wrong) texture = resources.backgroundSelectedWrong;
		else if (!backgroundTexture) texture = k.textManager.IsBackgroundColored(backgroundColor) ? resources.backgroundColored : resources.backgroundGrey;
		backgroundObject.GetComponent<Renderer>().material.mainTexture = texture;
	}

	/// <summary>
	/// The label turns with the camera and is scaled so that one font pixel is one screen pixel at
	/// its distance.
	/// </summary>
	protected virtual void FaceCamera(Camera cam) {
		transform.rotation = cam.transform.rotation;
		float worldPerPixel;
		if (cam.orthographic) worldPerPixel = 2 * cam.orthographicSize / Screen.height;
		else {
			float distance = Vector3.Dot(transform.position - cam.transform.position, cam.transform.forward);
			worldPerPixel = 2 * distance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad) / Screen.height;
		}
		float unitsPerPixel = GetUnitsPerPixel();
		if (unitsPerPixel > 0 && worldPerPixel > 0) transform.localScale = Vector3.one * (worldPerPixel / unitsPerPixel);
	}

	protected virtual void FadeIn() {
		if (fadeState != Text2DFadeState.FadingIn) {
			fadeProgress = 0;
			fadeAlphaFrom = 0;
			fadeAlphaTo = 1f;
			fadeState = Text2DFadeState.FadingIn;
			alphaFadeFactor = 0.0f;
			gameObject.SetActive(true);
		}
	}

	protected virtual void FadeOut() {
		if (fadeState != Text2DFadeState.FadingOut) {
			fadeProgress = 0;
			fadeAlphaFrom = alphaFadeFactor;
			fadeAlphaTo = 0;
			fadeState = Text2DFadeState.FadingOut;
		}
	}

	protected virtual void UpdateFade() {
		if (fadeState == Text2DFadeState.FadingIn || fadeState == Text2DFadeState.FadingOut) {
			fadeProgress += Time.deltaTime * k.textManager.fadeSpeed;
			alphaFadeFactor = Mathf.Lerp(fadeAlphaFrom, fadeAlphaTo, fadeProgress);
			if (fadeProgress >= 1f) {
				// Only a finished fade-out deactivates the label.
				if (fadeState == Text2DFadeState.FadingOut) gameObject.SetActive(false);
				fadeState = Text2DFadeState.None;
				fadeProgress = 0;
				alphaFadeFactor = 1.0f;
			}
		}
		else alphaFadeFactor = 1.0f;
	}

	protected virtual void SetLayer(int layer) {
		backgroundObject.layer = layer;
		flagObject.layer = layer;
		hintObject.layer = layer;
		linkObject.layer = layer;
	}

	/// <summary>A hidden part is switched off, so its collider takes no clicks.</summary>
	protected virtual void SetPartShown(GameObject part, bool shown, Color color) {
		if (part.activeSelf != shown) part.SetActive(shown);
		if (shown) part.GetComponent<Renderer>().material.color = color;
	}

	protected virtual void SetPartTexture(GameObject part, Texture2D texture) {
		if (texture) part.GetComponent<Renderer>().material.mainTexture = texture;
	}

	protected virtual Vector2 GetPartSize(GameObject part, float unitsPerPixel) {
		Texture texture = part.GetComponent<Renderer>().material.mainTexture;
		if (!texture) return Vector2.zero;
		return new Vector2(texture.width, texture.height) * unitsPerPixel * kGlobals.skinSize;
	}

	/// <summary>A unit quad facing the same way as the text, as a child of this label.</summary>
	protected virtual GameObject CreatePart(string partName, bool withCollider) {
		GameObject part = new GameObject(partName + " (" + gameObject.name + ")", typeof(MeshFilter), typeof(MeshRenderer));
		part.transform.SetParent(transform, false);
		part.layer = gameObject.layer;
		Mesh mesh = part.GetComponent<MeshFilter>().mesh;
		mesh.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		mesh.triangles = new int[] { 0, 3, 2, 0, 2, 1 };
		part.GetComponent<Renderer>().material = new Material(Shader.Find("Unlit/Transparent"));
		if (withCollider) ((BoxCollider)part.AddComponent(typeof(BoxCollider))).size = new Vector3(1, 1, 0.01f);
		part.SetActive(false);
		return part;
	}

	protected virtual Color WithAlpha(Color color, float alpha) {
		color.a = alpha;
		return color;
	}
}
