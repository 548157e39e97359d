// Stand-in for UnityEngine.Camera (engine): view settings and the screen, viewport and world mapping; rendering draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.301960796f, 0.474509805f, 0.0196078438f);
		public bool hdr { get; set; }
		public RenderTexture targetTexture { get; set; }
		// Normalized viewport rect within the target.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		float aspectOverride = -1f;

		public static Camera current { get; internal set; }
		// The first enabled camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (var c in Enabled()) if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera[] allCameras { get { return Enabled().ToArray(); } }

		// Enabled cameras of the scene, lowest depth first.
		static List<Camera> Enabled() {
			var list = new List<Camera>();
			foreach (var go in GameObject.live.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (var comp in go.components) if (comp is Camera c && !c.destroyed && c.enabled) list.Add(c);
			}
			var stable = new List<Camera>(list);
			list.Sort((a, b) => a.depth != b.depth ? a.depth.CompareTo(b.depth) : stable.IndexOf(a).CompareTo(stable.IndexOf(b)));
			return list;
		}

		// Size of what the camera draws into: its target texture, else the screen.
		float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public Rect pixelRect {
			get {
				float w = TargetWidth, h = TargetHeight;
				Rect r = Rect.MinMaxRect(Mathf.Clamp01(rect.xMin), Mathf.Clamp01(rect.yMin), Mathf.Clamp01(rect.xMax), Mathf.Clamp01(rect.yMax));
				return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
			}
			set {
				float w = TargetWidth, h = TargetHeight;
				rect = w > 0f && h > 0f ? new Rect(value.x / w, value.y / h, value.width / w, value.height / h) : new Rect(0f, 0f, 1f, 1f);
			}
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		// Width over height of the pixel rect unless set.
		public float aspect {
			get {
				if (aspectOverride > 0f) return aspectOverride;
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { aspectOverride = value; }
		}
		public void ResetAspect() { aspectOverride = -1f; }

		// Camera space looks down -z, as in the engine.
		public Matrix4x4 worldToCameraMatrix { get { return Matrix4x4.Inverse(cameraToWorldMatrix); } }
		public Matrix4x4 cameraToWorldMatrix { get { return Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, -1f)); } }

		/// <summary>
		/// Empty in this stub, so nothing is drawn and no target texture is filled, unlike Unity,
		/// where this call renders the camera's view at once.
		/// </summary>
		public void Render() { }

		// Half extents of the view at distance 1 (perspective) or in world units (orthographic).
		Vector2 HalfExtent(float distance) {
			float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = local.z;
			Vector2 half = HalfExtent(orthographic ? 1f : z);
			float vx = half.x != 0f ? 0.5f + 0.5f * local.x / half.x : 0.5f;
			float vy = half.y != 0f ? 0.5f + 0.5f * local.y / half.y : 0.5f;
			return new Vector3(vx, vy, z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Vector2 half = HalfExtent(orthographic ? 1f : position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 ViewportToScreenPoint(Vector3 position) {
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position) {
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		// The ray starts on the near plane.
		public Ray ViewportPointToRay(Vector3 position) {
			Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic) return new Ray(start, transform.forward);
			return new Ray(start, start - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
