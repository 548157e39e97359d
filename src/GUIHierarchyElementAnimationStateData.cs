/*
 * Tracks a pair of animation clips for one hierarchy element so that only one of them plays at a
 * time. Each clip has a struct that binds to the matching AnimationState and computes progress
 * from its time and direction. When progress reaches its start or end, the struct runs an action
 * that can activate or deactivate the element. The owning data object switches between alpha and
 * beta, can put off a switch until the running clip finishes, and carries out the delayed switch
 * from StateEnded. A separate struct saves an AnimationState's speed, weight and enabled flag and
 * restores them later.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIHierarchyElementAnimationStateDataStruct
{

	public AnimationClip animationClip;
	public GUIHierarchyElementAnimationAction action;
	/// <summary>
	/// Holds -1 until progress is first computed; SetActiveBeta reads this to tell whether alpha
	/// has ever run.
	/// </summary>
	public float progress;
	/// <summary>
	/// Zero or more plays forward, below zero plays backward; see SetDirection.
	/// </summary>
	public int direction;
	public float speed;
	public AnimationState animationState;
	public bool animationStateEnabled;
	/// <summary>
	/// Set by the owner when beta is requested before alpha has ever run; the next activation
	/// request clears it.
	/// </summary>
	public bool skipAnimation;
	public float animationStateTime;

	[NonSerialized]
	GUIHierarchyElementAnimationStateData stateData;
	/// <summary>
	/// Starts at 0, so the first update with positive progress counts as a start.
	/// </summary>
	float lastProgress;
	float oldDirection;

	public GUIHierarchyElementAnimationStateDataStruct()
	{
		progress = (-1);
	}

	public virtual void SetStateData(GUIHierarchyElementAnimationStateData _stateData)
	{
		stateData = _stateData;
	}

	public virtual void SetDirection(AnimationClip _animationClip, float transitionDuration)
	{
		var oldDirection = direction;
		// Only the struct that owns the clip reacts, so the owner can pass one call to both
		// structs. A negative transitionDuration means reverse.
		if (_animationClip == animationClip)
		{
			direction = ((transitionDuration < 0) ? (-1) : (1));
		}
		if (oldDirection != direction)
		{
			// Rewinds when the direction changes: forward play starts at time 0, backward play at
			// the clip length.
			ResetTime();
		}
	}

	public virtual void SetActive(bool _active)
	{
		if (animationState != null) {
			animationState.enabled = _active;
			// Weight follows the flag, so a disabled state contributes nothing. With no bound
			// state the call does nothing.
			animationState.weight = (_active) ? 1 : (0);
			animationStateEnabled = _active;
		}
	}

	public virtual void SetSpeed(AnimationClip _animationClip, float _speed)
	{
		if (_animationClip == animationClip)
		{
			speed = _speed;
		}
	}

	public virtual void ResetTime()
	{
		if (animationState != null) {
			if (direction >= 0)
			{
				animationState.time = 0;
			}
			else
			{
				animationState.time = animationState.length;
			}
		} else if ((stateData != null) && (stateData.hierarchyElement != null) && stateData.hierarchyElement.InTestMode()) {
			UnityEngine.Debug.Log("ResetTime - !animationState");
		}
	}

	public virtual bool  IsActive()
	{
		var result = (animationState != null);
		if (result)
		{
			result = animationState.enabled;
		}
		return result;
	}

	/// <summary>
	/// Maps time to 0..1 in the play direction, and needs a bound animationState. For example,
	/// length 2 and time 0.5 give 0.25 forward and 0.75 backward.
	/// </summary>
	public virtual float GetProgress()
	{
		if (direction >= 0)
		{
			progress = animationState.time / animationState.length;
		}
		else
		{
			progress = 1 - (animationState.time / animationState.length);
		}
		return progress;
	}

	public virtual void SetAnimationState(AnimationState _animationState)
	{
		// Binds only a state that plays this struct's clip, so one AnimationState given to both
		// structs reaches just its owner. Otherwise the earlier binding stays.
		if ((_animationState != null) && _animationState.clip == animationClip)
		{
			animationState = _animationState;
		}
	}

	public virtual float UpdateProgress(AnimationState _animationState)
	{
		SetAnimationState(_animationState);
		if (animationState != null) {
			progress = GetProgress();
			animationStateTime = animationState.time;
			if ((stateData != null) && (stateData.hierarchyElement != null) && stateData.hierarchyElement.InTestMode()) {
			}
			// The start fires when the previous update read exactly 0 and this one reads above 0.
			if ((lastProgress == 0f) && !(progress <= 0f)) {
				DoActionAtStart();
				stateData.StateStarted(this);
			}
			// The end fires once, because SetActive(false) disables the state and the enabled test
			// then fails on later updates. StateEnded runs before the end action, so a waiting
			// clip can be started first.
			if (!(progress < 1f) && animationState.enabled) {
				stateData.StateEnded(this);
				DoActionAtEnd();
				SetActive(false);
			}
			lastProgress = progress;
		}
		return progress;
	}

	public virtual void SetAction(AnimationClip _animationClip, GUIHierarchyElementAnimationAction _action)
	{
		if (animationClip == _animationClip)
		{
			action = _action;
		}
	}

	public virtual void DoActionAtStart()
	{
		if (stateData != null && stateData.hierarchyElement && stateData.hierarchyElement.InTestMode()) {
			UnityEngine.Debug.Log((((((((((stateData.hierarchyElement.rectTransform.parent).name + ((stateData.alpha == this) ? ("A") : ("ß"))) + " - DoActionAtStart (") + progress) + ")") + " t:") + ((animationState != null) ? ((object)animationState.time) : ("?"))))));
		}
		if (stateData != null) {
			// The element is activated at the start and deactivated at the end. A clip that shows
			// the element therefore has it visible from its first frame, and a clip that hides it
			// keeps it visible until its last.
			switch (action) {
				case GUIHierarchyElementAnimationAction.GameObjectActive:
					if ((bool)stateData.hierarchyElement) stateData.hierarchyElement.SetActive(true);
					break;
				case GUIHierarchyElementAnimationAction.GameObjectInactive:
					break;
			}
		}
	}

	public virtual void DoActionAtEnd()
	{
		if (stateData != null && stateData.hierarchyElement && stateData.hierarchyElement.InTestMode()) {
			UnityEngine.Debug.Log((((((stateData.hierarchyElement).name + " - DoActionAtEnd (") + progress) + ")")));
		}
		if (stateData != null) {
			switch (action) {
				case GUIHierarchyElementAnimationAction.GameObjectActive:
					break;
				case GUIHierarchyElementAnimationAction.GameObjectInactive:
					if ((bool)stateData.hierarchyElement) stateData.hierarchyElement.SetActive(false);
					break;
			}
		}
	}

}

[Serializable]
public class GUIHierarchyElementAnimationStateData
{

	public GUIHierarchyElementAnimationStateDataStruct alpha;
	public GUIHierarchyElementAnimationStateDataStruct beta;
	public GUIHierarchyElement hierarchyElement;
	/// <summary>
	/// When true (the default), a switch asked for while the other clip is active and unfinished is
	/// put off until that clip ends.
	/// </summary>
	public bool waitForPreviousEnd;

	/// <summary>
	/// The struct whose end releases a delayed switch. It starts as a fresh struct that matches
	/// neither alpha nor beta, and SetActiveClip sets it to null.
	/// </summary>
	GUIHierarchyElementAnimationStateDataStruct waitingForState;
	/// <summary>
	/// When true (the default), beta starts only after alpha has computed its progress at least
	/// once.
	/// </summary>
	bool betaNeedsAlpha;

	public GUIHierarchyElementAnimationStateData(AnimationClip alphaAnimationClip, AnimationClip betaAnimationClip, GUIHierarchyElement _hierarchyElement)
	{
		alpha = new GUIHierarchyElementAnimationStateDataStruct();
		beta = new GUIHierarchyElementAnimationStateDataStruct();
		waitForPreviousEnd = true;
		waitingForState = new GUIHierarchyElementAnimationStateDataStruct();
		betaNeedsAlpha = true;
		// SetData replaces the two structs made above with new ones linked back to this object.
		SetData(alphaAnimationClip, betaAnimationClip);
		hierarchyElement = _hierarchyElement;
	}

	public GUIHierarchyElementAnimationStateData(AnimationClip alphaAnimationClip, AnimationClip betaAnimationClip)
	{
		alpha = new GUIHierarchyElementAnimationStateDataStruct();
		beta = new GUIHierarchyElementAnimationStateDataStruct();
		waitForPreviousEnd = true;
		waitingForState = new GUIHierarchyElementAnimationStateDataStruct();
		betaNeedsAlpha = true;
		SetData(alphaAnimationClip, betaAnimationClip);
	}

	public virtual void SetData(AnimationClip alphaAnimationClip, AnimationClip betaAnimationClip)
	{
		alpha = new GUIHierarchyElementAnimationStateDataStruct();
		alpha.SetStateData(this);
		alpha.animationClip = alphaAnimationClip;
		beta = new GUIHierarchyElementAnimationStateDataStruct();
		beta.SetStateData(this);
		beta.animationClip = betaAnimationClip;
	}

	public virtual void SetAction(AnimationClip animationClip, GUIHierarchyElementAnimationAction action)
	{
		alpha.SetAction(animationClip, action);
		beta.SetAction(animationClip, action);
	}

	public virtual void SetDirection(AnimationClip animationClip, float transitionDuration)
	{
		alpha.SetDirection(animationClip, transitionDuration);
		beta.SetDirection(animationClip, transitionDuration);
	}

	public virtual void SetSpeed(AnimationClip _animationClip, float _speed)
	{
		alpha.SetSpeed(_animationClip, _speed);
		beta.SetSpeed(_animationClip, _speed);
	}

	public virtual void SetActiveClip(AnimationClip _animationClip)
	{
		// A new request cancels any delayed switch, though the call below may delay again.
		waitingForState = null;
		if (alpha.animationClip == _animationClip) {
			SetActiveAlpha();
		} else if (beta.animationClip == _animationClip) {
			SetActiveBeta();
		}
	}

	public virtual void SetBetaNeedsAlpha(bool _betaNeedsAlpha)
	{
		betaNeedsAlpha = _betaNeedsAlpha;
	}

	public virtual void SetWaitForPreviousEnd(bool _waitForPreviousEnd)
	{
		waitForPreviousEnd = _waitForPreviousEnd;
	}

	public virtual void SetActiveAlpha()
	{
		alpha.skipAnimation = false;
		// Waits if beta is still running. Otherwise alpha takes over, and beta is disabled and
		// rewound for its next run.
		if (waitForPreviousEnd && beta.IsActive() && !(beta.GetProgress() >= 1)) {
			waitingForState = beta;
		} else {
			alpha.SetActive(true);
			beta.SetActive(false);
			beta.ResetTime();
		}
	}

	public virtual void SetActiveBeta()
	{
		beta.skipAnimation = false;
		if (waitForPreviousEnd && alpha.IsActive() && !(alpha.GetProgress() >= 1)) {
			waitingForState = alpha;
		} else if ((alpha.progress != -1) || !betaNeedsAlpha) {
			beta.SetActive(true);
			alpha.SetActive(false);
			alpha.ResetTime();
		} else {
			beta.skipAnimation = true;
		}
	}

	public virtual void StateStarted(GUIHierarchyElementAnimationStateDataStruct stateDataStruct)
	{
	}

	public virtual void StateEnded(GUIHierarchyElementAnimationStateDataStruct stateDataStruct)
	{
		// Only the clip being waited on releases the delayed switch. Ending alpha asks for beta
		// and ending beta asks for alpha, and the usual checks run again.
		if (waitingForState == stateDataStruct)
		{
			if (stateDataStruct == alpha) SetActiveBeta();
			if (stateDataStruct == beta) SetActiveAlpha();
		}
	}

	public virtual void SetAnimationState(AnimationState animationState)
	{
		alpha.SetAnimationState(animationState);
		beta.SetAnimationState(animationState);
	}

	public virtual void UpdateProgress(AnimationState animationState)
	{
		// The same state goes to both structs, and each updates only the state it has bound.
		alpha.UpdateProgress(animationState);
		beta.UpdateProgress(animationState);
	}
}

[Serializable]
public class GUIHierarchyElementAnimationStateVariableStruct
{

	public AnimationState animationState;
	public float speed;
	public float weight;
	public bool enabled;
	public bool freezed;

	/// <summary>
	/// Captures the state's current speed, weight and enabled flag; the state must not be null.
	/// </summary>
	public GUIHierarchyElementAnimationStateVariableStruct(AnimationState _animationState)
	{
		animationState = _animationState;
		speed = animationState.speed;
		weight = animationState.weight;
		enabled = animationState.enabled;
	}

	public virtual void Freeze()
	{
		animationState.speed = 0;
		animationState.weight = 0;
		animationState.enabled = false;
		freezed = true;
	}

	public virtual void Thaw()
	{
		animationState.speed = speed;
		animationState.weight = weight;
		animationState.enabled = enabled;
		// Thaw restores the values captured at construction, not those current at Freeze time, and
		// rewinds to time 0.
		animationState.time = 0;
		freezed = false;
	}

}
