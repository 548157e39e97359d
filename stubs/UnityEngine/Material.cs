// Stand-in for UnityEngine.Material and Shader (engine): named properties kept as data; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		// Any shader name is known: the stand-in has no shader files to look through.
		public static Shader Find(string name) {
			if (name == null) return null;
			Shader s;
			if (!found.TryGetValue(name, out s)) { s = new Shader(); s.name = name; found[name] = s; }
			return s;
		}
		public static void SetGlobalColor(string name, Color color) { globals[name] = color; }
		public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
		public static Vector4 GetGlobalVector(string name) { return globals.TryGetValue(name, out object value) && value is Vector4 v ? v : Vector4.zero; }
		public static void SetGlobalTexture(string name, Texture value) { globals[name] = value; }
		/// <summary>The highest shader LOD that renders; -1: all.</summary>
		public static int globalMaximumLOD { get; set; } = -1;
		public static float GetGlobalFloat(string name) { return globals.TryGetValue(name, out object value) && value is float f ? f : 0f; }
		public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { globals[name] = value; }
	}

	public class Material : Object {
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		int queue = -1;
		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; if (shader != null) name = shader.name; }
		public Material(Material source) {
			shader = source.shader; name = source.name; queue = source.queue;
			foreach (KeyValuePair<string, object> p in source.props) props[p.Key] = p.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_offset", Vector2.zero); } set { props["_MainTex_ST_offset"] = value; } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST_scale", Vector2.one); } set { props["_MainTex_ST_scale"] = value; } }
		// -1 means "the shader's queue": Geometry (2000).
		public int renderQueue { get { return queue < 0 ? 2000 : queue; } set { queue = value; } }
		/// <summary>
		/// There is always one pass here, and SetPass only checks the index. In Unity the count
		/// comes from the shader, and SetPass activates that pass for rendering.
		/// </summary>
		public int passCount { get { return 1; } }
		public bool SetPass(int pass) { return pass >= 0 && pass < passCount; }

		T Get<T>(string key, T fallback) { object v; return props.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
		/// <summary>
		/// True only for properties set on this material, whereas Unity checks whether the shader
		/// declares the property.
		/// </summary>
		public bool HasProperty(string name) { return props.ContainsKey(name); }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetVector(string name, Vector4 value) { props[name] = value; }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
	}
}
