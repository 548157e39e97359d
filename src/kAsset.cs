using UnityEngine;

/// <summary>
/// Base of the project's managers and GUI components: the initialization protocol (Initialize,
/// then EndInitialization when the work is done) and enabling.
/// </summary>
public class kAsset : MonoBehaviour {
	/// <summary>
	/// Set by EndInitialization, or by a subclass that finishes on its own.
	/// </summary>
	[HideInInspector]
	public bool initialized = false;
	private bool initializing = false;

	/// <summary>
	/// Starts the initialization; subclasses call it first, then do their work.
	/// </summary>
	public virtual void Initialize() {
		initializing = true;
	}

	public virtual bool InitializingInProgress() {
		return initializing && !initialized;
	}

	protected virtual void EndInitialization() {
		initializing = false;
		initialized = true;
	}

	public virtual bool IsInitialized() {
		return initialized;
	}

	public virtual void SetEnabled(bool enable) {
		enabled = enable;
	}

	public virtual void Main() {
	}
}
