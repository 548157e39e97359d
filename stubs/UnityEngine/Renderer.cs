// Stand-in for UnityEngine.Renderer and its kinds (engine): MeshRenderer, LineRenderer and the legacy particles; materials as data, nothing is drawn.
using System;

namespace UnityEngine {
	public class Renderer : Component {
		Material[] shared = new Material[0];
		/// <summary>
		/// owned[i] marks a slot that already holds this renderer's copy, so Own copies each shared
		/// material at most once, until a sharedMaterial or sharedMaterials setter clears the mark.
		/// </summary>
		bool[] owned = new bool[0];
		public bool enabled { get; set; } = true;

		public Material sharedMaterial {
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) { shared = new Material[1]; owned = new bool[1]; } shared[0] = value; owned[0] = false; }
		}
		public Material[] sharedMaterials {
			get { return (Material[])shared.Clone(); }
			set { shared = value != null ? (Material[])value.Clone() : new Material[0]; owned = new bool[shared.Length]; }
		}
		// Reading material(s) gives this renderer its own copies of the shared materials, as the engine does.
		Material Own(int i) {
			if (shared[i] != null && !owned[i]) {
				Material m = new Material(shared[i]);
				m.name = shared[i].name + " (Instance)";
				shared[i] = m; owned[i] = true;
			}
			return shared[i];
		}
		public Material material {
			get { return shared.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; if (value != null) owned[0] = true; }
		}
		public Material[] materials {
			get { for (int i = 0; i < shared.Length; i++) Own(i); return (Material[])shared.Clone(); }
			set { sharedMaterials = value; for (int i = 0; i < owned.Length; i++) owned[i] = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public bool useWorldSpace { get; set; } = true;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		Vector3[] positions = new Vector3[2];
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	// Legacy particle system (Unity 4): particles as data, nothing is simulated or drawn.
	public struct Particle {
		public float energy { get; set; }
		public float startEnergy { get; set; }
	}

	public class ParticleEmitter : Component {
		Particle[] list = new Particle[0];
		public bool enabled { get; set; } = true;
		public Particle[] particles { get { return (Particle[])list.Clone(); } set { list = value != null ? (Particle[])value.Clone() : new Particle[0]; } }
		public void ClearParticles() { list = new Particle[0]; }
	}

	public class MeshParticleEmitter : ParticleEmitter { }

	public class ParticleRenderer : Renderer { }
}
