/*
 * Plays one selected entry of an animation list, where each entry holds several animations and
 * sounds that run on one shared timeline with its own start time, end time and speed. Enabling the
 * component selects the entry. Selecting it works out the timeline length from the longest
 * animation and starts loading any external audio. Update then polls until that audio is ready,
 * after which the entry autoplays or waits paused. On every frame the time is read back from the
 * longest animation, and the end of the range is handled by looping, rewinding or pausing. Pausing
 * sets animation speed to zero and pauses sounds, so both keep their position, and hint,
 * draw-tool, focus and language events drive Play and Pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Player that contains Animation Clips.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Players/AnimationPlayer")]
public class kAnimationPlayer : kPlayer {
	
	/// <summary>
	/// If set to true the animation will be paused when a hint is shown.
	/// </summary>
	public bool pausableByHint = true;
	
	/// <summary>
	/// The animation index.
	/// </summary>
	public int animationIndex;
	
	/// <summary>
	/// The animation list.
	/// </summary>
	public AnimationListItem[] animationList = new AnimationListItem[1];
	
	/// <summary>
	/// Externals completed flag.
	/// </summary>
	protected bool externalsCompleted;
	
	/// <summary>
	/// Current AnimationListItem.
	/// </summary>
	protected AnimationListItem currentItem;

        /// <summary>
        /// The last used animation index.
        /// This will be used to restore the current animationIndex in various
        /// situations.
        /// </summary>
        protected int lastAnimationIndex;

        /// <summary>
	/// If set to true this AnimationPlayer has been paused by a hint. 
	/// Not hiding under the hint causes the animation to unpause. Looks pretty but might be annoying. 
	/// This was implemented because of faulty Hint + Animation hide behaviour.
	/// </summary>
	protected bool pausedByHint;

    /// <summary>
    /// Paused by drawTool.
    /// </summary>
    protected bool pausedByDrawTool;
	
	/// <summary>
	/// The slider thumb moved flag.
	/// </summary>
	protected bool sliderThumbMoved;
	
	/// <summary>
	/// If set to true reset the player when disabled.
	/// </summary>
	protected bool resetPlayerOnDisable = true;
	
	/// <summary>
	/// The slider time.
	/// </summary>
	protected float sliderTime;
	
	/// <summary>
	/// Remote input flag.
	/// </summary>
	protected bool remoteInput;
	
	/// <summary>
	/// Dragging flag.
	/// </summary>
	protected bool isDragging;
	
	/// <summary>
	/// If set to true, play when externals are completed.
	/// </summary>
	protected bool forcePlay;
	
	/// <summary>
	/// Flag used to setup fullscreen mode after hide was performed.
	/// </summary>
	protected bool fullScreenMode;
	
	/// <summary>
	/// Flag used to determine wether to change fullscreen mode or not.
	/// </summary>
	protected bool switchFullScreenMode = true;
	
	/// <summary>
	/// Caches the current fullscreen setting to restore it on hint hide and at various other points.
	/// </summary>
	protected bool currentFullscreenSettings = true;
    
	/// <summary>
	/// Uptime used for fullScreenMode.
	/// </summary>
	protected float animPlayerUptime = 4f;
	
	/// <summary>
	/// The sound time.
	/// </summary>
	protected float soundTime;
	
	/// <summary>
	/// The animation time.
	/// </summary>
	protected float animationTime;
	
	/// <summary>
	/// Threshold used to avoid mouse dragging.
	/// </summary>
	protected float timeDifferenceThreshold = 0.5f;

    /// <summary>
    /// The last pause time.
    /// </summary>
    protected float lastPauseTime = -1f;

    /// <summary>
    /// The pause count down. If zero or greater the player won't
    /// react to calls to Pause().
    /// </summary>
    protected int pauseCountDown = -1;
			
	/// <summary>
	/// Matching lastAnimationIndex to animationIndex stops Update from treating the index as
	/// changed; OnEnable selects the entry instead.
	/// </summary>
	public override void Awake() {
		lastAnimationIndex = animationIndex;
		ResetPlayer();
		base.Awake();	
	}
	
	public override void Update() {
		if (fullScreenMode) {
			// In fullscreen mode, any mouse movement restarts the uptime timer and shows the
			// player again. This is skipped while drawing or screenshots are queued, and in VR.
			if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0) {
				if (!k.drawTool.GetQueuedDrawMode() && !k.drawTool.IsTakingScreenshot() && !k.screenshotTool.IsTakingScreenshot()) {
					if (!kGlobals.vr) {
						ResetUptimeTimer();
						if (kGlobals.fullScreen) {
							Show();
						}
					}
				}
			}
		}

        // Pause sets this to 10, so it takes eleven Update calls to fall back to -1, which
        // re-enables Pause.
        if (pauseCountDown > -1) pauseCountDown--;

		// Polling runs only while externals are incomplete, so the branch below runs once per
		// selected entry. forcePlay (set by PlayWithoutNarration) counts as completion.
		if (!externalsCompleted && currentItem != null) {
			externalsCompleted = AreExternalsCompleted() || forcePlay;
			if (externalsCompleted) {
				if (currentItem.adjustSpeedToLongestSound) {
					AudioSource longestSound = currentItem.GetLongestSound();
					if (longestSound) {
						float clipLength = longestSound.clip.length;
						// Stretches the animation to the longest sound. For example, a 20 s range
						// with a 10 s sound gives speed 2, and both end together. A clip of zero
						// length falls back to speed 1.
						currentItem.speed = clipLength <= 0 ? 1f : length / clipLength;						
					}
				}
				if (currentItem.autoplay) {
					Play();
					// With no narration for the current language and visible info, the info page
					// is shown once if any sound carries ExternalAudio.
					if (!k.audioListener.HasNarration(kData.language.id) && k.infoPage.HasInfo() && kGlobals.infoVisible) {
						for (int i = 0 ; i < currentItem.sounds.Length ; i++) {
							if (currentItem.sounds[i] != null && currentItem.sounds[i].clip != null) {
								if (currentItem.sounds[i].GetComponent(typeof(ExternalAudio)) != null) {
									if (!kGlobals.vr) k.pageManager.ShowPage(PageType.Info);
									break;
                                }
							}
						}						
					}	
				} else if (!IsPlaying()) SetState(PlayerState.Paused);
				// Rewinding after loading puts every animation and sound at startTime before the
				// first frame of playback.
				Rewind();
				forcePlay = false;
			} else if (state != PlayerState.Downloading) {
				// While waiting for audio, animations are frozen and held at the start. The state
				// check makes this happen once per wait.
				SetAnimationsSpeed(0f);
				Rewind();	
				SetState(PlayerState.Downloading);
			}
		}

        // SetAnimationIndex only stores the index, and this comparison applies it on the next
        // frame.
        if (lastAnimationIndex != animationIndex) SetCurrentItem(animationIndex);
				
		if (!isGUIChanged && !isDragging) {
			if (currentItem != null) {
				// Takes a snapshot of the first animation's and first sound's times, but not while
				// the slider is being changed or dragged.
				if (currentItem.animations.Length > 0) animationTime = currentItem.animations[0][currentItem.animations[0].clip.name].time;
				if (currentItem.sounds.Length > 0) soundTime = currentItem.sounds[0].time;
			}
		}
		
		base.Update();
		
		if (currentItem != null) {
			if (!k.service.UsingOnGUI()) {
				// Without OnGUI, the longest animation is the clock for the shared time.
				if (currentItem.longestAnimation != null) time = currentItem.longestAnimation[currentItem.longestAnimation.clip.name].time;	
			}
			if (guiHierarchyWindowPlayer != null) {
				guiHierarchyWindowPlayer.SetTime(time, length, currentItem.startTime, currentItem.endTime);
				// Shown times are divided by speed. For example, with startTime 2, time 8 and
				// speed 2 the display shows 3 s, and a length of 20 shows as 10 s.
				guiHierarchyWindowPlayer.SetTimeString(FormatTime((time - currentItem.startTime) / currentItem.speed), FormatTime(length / currentItem.speed));
			}
		}
		
		UpdateGUI();
	}
	
	public virtual void UpdateGUI() {
		// Bool to detect mouse dragging.
		bool mouseDrag = false;
		
		// Unity3 workaround.
		mouseDrag = Input.GetButton("Fire1");
		// Once the button is released after a user seek, playback resumes from the new time,
		// animations and sounds are resynced, and the main clip states are re-enabled.
		if (!mouseDrag) {
			if (remoteInput) {
				UnfreezeAnimation();
				SetAnimationsTime();
				SetSoundsTime();
				EnableAnimations();
			}
			remoteInput = false;	
		} 

		// Without an item (an index out of range) there is no time to show.
		if (currentItem == null) return;
		// The longest animation's state time is the source of truth for time on every frame.
		currentTime = currentItem.longestAnimation[currentItem.longestAnimation.clip.name].time;
		time = currentTime; 
		
		// On finish...
		if (state == PlayerState.Playing && time >= (currentItem.startTime + length)) {
			// Reaching startTime + length jumps back to the start. For example, startTime 1 and
			// length 5 rewinds at 6. Autorewind without loop then stops there and restores
			// visibility.
			if (currentItem.loop || currentItem.autorewind) {
				time = currentItem.startTime;
				lastTime = currentItem.startTime;
				SetAnimationsTime();
				SetSoundsTime(true);
				if (currentItem.autorewind && !currentItem.loop) {
					Pause();
					ResetVisibility();
				}
			} else {
				Pause();
				ResetVisibility();
			}
		}

		if (state == PlayerState.Paused && time >= (currentItem.startTime + length)) {
			// This repeats every frame while paused at the end. Pause's countdown and
			// lastPauseTime guards normally make it a no-op.
			Pause();
		}
	}
	
	public override void ResetPlayer() {
		// Cancels any delayed sound resync scheduled by SetSoundsTimeInvoked before the items are
		// reset.
		CancelInvoke();
		base.ResetPlayer();
		ResetListItems();
		pausedByHint = false;
	}
	
	public virtual void SetResetPlayerOnDisable(object[] _params) {
		// Expects a boxed bool as the first parameter; any other type makes the unboxing cast
		// throw.
		bool onDisablePolicy = (bool)_params[0];
		resetPlayerOnDisable = onDisablePolicy;
	}

	public override void SetTime(float _time) {
		if (usingUserInput) {
			// A user seek freezes playback once and stays frozen until UpdateGUI sees the button
			// released.
			if (!remoteInput) FreezeAnimation();
			remoteInput = true;	
		}
		// A looping entry ignores a seek to exactly endTime. Other seeks outside
		// startTime..endTime, or NaN, are also ignored.
		if (currentItem != null && !(currentItem.loop && _time == currentItem.endTime)) {
			if (currentItem != null) {
				if (_time >= currentItem.startTime && _time <= currentItem.endTime) {
					if (!float.IsNaN(_time)) {
						int i = 0;
						CancelInvoke();
						for (i = 0 ; i < currentItem.animations.Length ; i++) {
							if (currentItem.animations[i] != null && currentItem.animations[i].clip != null) {
                                                                currentItem.animations[i][currentItem.animations[i].clip.name].time = _time;
							}
						}
						for (i = 0 ; i < currentItem.sounds.Length ; i++) {
							if (currentItem.sounds[i] != null && currentItem.sounds[i].clip != null) {
								// Sounds run in real time, so the clip time is divided by speed.
								// For example, _time 8 at speed 2 gives 4 s. A non-looping clip
								// shorter than that is clamped to its length.
								float newTime = _time / currentItem.speed;
								currentItem.sounds[i].time = newTime <= currentItem.sounds[i].clip.length || currentItem.sounds[i].loop ? newTime : currentItem.sounds[i].clip.length;
							}
						}
						base.SetTime(_time);
					}
				}
			}
		}
	}
	
	public virtual float GetRelativeTime() {
		float result = 0;
		// Time is measured from the entry's startTime, and the result is 0 with no entry.
		if (currentItem != null) result = time - currentItem.startTime;
		return result;
	}
	
	public virtual bool HasItems() {
		// Counts array slots, which may themselves be null.
		return animationList.Length > 0;	
	}
	
	public override void Show() {
		base.Show();
		// Showing the player in fullscreen mode takes the view out of fullscreen (not in VR).
		if (fullScreenMode && kGlobals.fullScreen && !kGlobals.vr) SetFullScreen(false);
	}

	public override void Play() {
		if (currentItem != null) {
			// Playing from the end restarts from startTime instead of stopping at once.
			if (time >= currentItem.startTime + length) Rewind();
			pausedByHint = false;
			// Clearing lastPauseTime lets the next Pause go through even at the same time value.
			lastPauseTime = -1f;
			base.Play();
			// UnfreezeAnimation only acts in the Playing state, so it has to follow base.Play.
			UnfreezeAnimation();
			k.events.DoAnimationPlayerPlay(currentItem);
		}
	}

	public virtual void UnfreezeAnimation() {
		if (state == PlayerState.Playing && currentItem != null) {
			int i = 0;
			bool hasSounds = false;
			// Restarts each animation, cancels pending delayed sound syncs, and then restores the
			// entry speed, which was zero while frozen.
			for (i = 0 ; i < currentItem.animations.Length ; i++) currentItem.animations[i].Play();
			CancelInvoke();
			SetAnimationsSpeed(currentItem.speed);
			for (i = 0 ; i < currentItem.sounds.Length ; i++) {
				if (currentItem.sounds[i] != null && currentItem.sounds[i].clip != null) {
					currentItem.sounds[i].Play();
					hasSounds = true;
				}
			}
			// Sound is unmuted only if at least one sound actually started.
			if (hasSounds) UnmuteSound();
		}
	}
	
	public override void Pause() {
		// After a pause, further Pause calls are ignored for 10 frames (counted down in Update). A
		// second pause at the same time is also skipped until the next Play, so the pause event is
		// raised only once.
		if (pauseCountDown < 0) {
			// The time comparison stops a second pause at the same position from raising the pause
			// event again.
			if (currentItem != null && lastPauseTime != time) {
				pausedByHint = false;
				base.Pause();
				FreezeAnimation();
				k.events.DoAnimationPlayerPause(currentItem);
				lastPauseTime = time;
				pauseCountDown = 10;
			}
		}
	}
	
	public virtual void FreezeAnimation() {
		if (currentItem != null) {
			int i = 0;
			CancelInvoke();
			// Speed 0 keeps each animation state at its current time, and Pause keeps each sound's
			// position, so unfreezing continues seamlessly.
			SetAnimationsSpeed(0);
			for (i = 0 ; i < currentItem.sounds.Length ; i++) {
				if (currentItem.sounds[i] != null && currentItem.sounds[i].clip != null) currentItem.sounds[i].Pause();
			}
		}
	}
	
	public override void Rewind() {
		if (currentItem != null) {
			time = currentItem.startTime;
			lastTime = currentItem.startTime;
			SetAnimationsTime();
			// The immediate flag forces sounds to jump to the start even while playing, with no
			// delay.
			SetSoundsTime(true);
		}
	}
	
	public override void HideAndKeepEnabled() {
		// Hiding is refused while the pointer or a touch is over the toolbar or the control bar. A
		// successful hide in fullscreen mode enters fullscreen.
		if (!k.toolBar.IsMouseOverBar() && !k.toolBar.IsTouchOverBar() && !k.controlBar.IsMouseOverBar() && !k.controlBar.IsTouchOverBar()) {
			base.HideAndKeepEnabled();
			if (fullScreenMode) SetFullScreen(true);
		}
	}
	
	public override void ResetVisibility() {
		base.ResetVisibility();
		if (fullScreenMode && !kGlobals.vr) SetFullScreen(false);
	}
	
	public virtual void SetAnimationIndex(object[] _params) {
		// Only stores the index; Update switches entries on the next frame.
		if (_params.Length > 0) animationIndex = (int)_params[0];
		// Fullscreen mode is used for the narrated-animation button style when not already
		// fullscreen. Uptime is raised to at least animPlayerUptime, for example from 2 to 4.
		if (!kGlobals.fullScreen && k.controlButtons && k.controlButtons.GetCurrentButton() != null && k.controlButtons.GetCurrentButton().style == ControlButtonStyle.NarrAnim) {
			SetFullScreenMode(true);
			uptime = Mathf.Clamp(uptime, animPlayerUptime, kConstants.VERY_LARGE_INT);
		} else {
			SetFullScreenMode(false);
		}
	}
	
	public virtual void SetupLength() {
		// Length starts at 0, so a missing entry or animation leaves it 0 and triggers the error
		// below.
		SetLength(0);
		if (currentItem != null) {
			Animation animation = currentItem.GetLongestAnimation();
			if (animation) {
				float animlength = animation[animation.clip.name].length;
				// A valid range must lie inside the clip. For example, with a 10 s clip, start 2
				// and end 8 give length 6, while end 12 falls back to the whole clip and rewrites
				// start to 0 and end to 10.
				if (currentItem.startTime >= 0 && currentItem.endTime > 0 && currentItem.startTime < animlength && currentItem.endTime <= animlength && currentItem.startTime < currentItem.endTime) {
					SetLength(currentItem.endTime - currentItem.startTime);
				} else {
					SetLength(animlength);
					currentItem.startTime = 0;
					currentItem.endTime	= animlength;
				}
				currentItem.longestAnimation = animation;
			}
		}
		if (length == 0) Debug.LogError(kLogMessages.ERR_ANIMATION_PLAYER_LENGTH, this);
	}
	
	public virtual bool GetCurrentFullscreenSettings() {
		return currentFullscreenSettings;
	}
	
	public virtual void SetSwitchFullScreenMode(bool _switchFullScreenMode) {
		switchFullScreenMode = _switchFullScreenMode;
	}

	protected virtual void SetCurrentItem(int itemIndex) {
		// The previous entry is reset before the switch so its animations and sounds do not keep
		// running.
		if (currentItem != null) currentItem.ResetItem();
		currentItem = null;
		externalsCompleted = false;
		pausedByHint = false;
                // Recording the index even on failure stops Update from retrying a bad index every
                // frame.
                lastAnimationIndex = itemIndex;
		if (HasItems() && itemIndex >= 0 && itemIndex < animationList.Length) {
			AnimationListItem item = animationList[animationIndex];
			currentItem = item;
			currentItem.ResetItem();
			SetupLength();
			LoadExternals();
			if (item == null || !item.HasAnimationAttached()) Debug.LogError(kLogMessages.ERR_ANIMATION_PLAYER_INVALID_ITEM, this);
		} else {
			// With an out-of-range index currentItem stays null, and most methods then do nothing.
			Debug.LogError(kLogMessages.ERR_ANIMATION_PLAYER_INVALID_INDEX, this);
		}
	}
	
	protected virtual void ResetListItems() {
		// Used when the player is fully reset. OnDisable uses only the sound reset below when
		// resetPlayerOnDisable is false.
		for (int i = 0 ; i < animationList.Length ; i++) {
			animationList[i].ResetItem();       
		}
	}
	
	protected virtual void ResetListItemSounds() {
		for (int i = 0 ; i < animationList.Length ; i++) {
			animationList[i].ResetSounds();       
		}
	}
	
	protected virtual void SetAnimationsTime() {
		if (currentItem != null) {
			for (int i = 0 ; i < currentItem.animations.Length ; i++) {
				if (currentItem.animations[i] != null && currentItem.animations[i].clip != null) {
                                             // Every animation is set to the same shared time, so
                                             // they stay aligned with the longest one.
                                             currentItem.animations[i][currentItem.animations[i].clip.name].time = time;
				}
			}
		}
	}
	
	public virtual void SetAnimationsSpeed(float speed) {
		int i;
		// Requires currentItem to be set; the callers here check it first.
		for (i = 0 ; i < currentItem.animations.Length ; i++) {
			if (currentItem.animations[i] != null && currentItem.animations[i].clip != null) currentItem.animations[i][currentItem.animations[i].clip.name].speed = speed;
		}
	}
	
	protected virtual void SetSoundsTime(bool immediate) {
		// Paused or forced seeks move sounds at once. While playing, sounds are moved only after a
		// slider-thumb move, and with a delay.
		if (state == PlayerState.Paused || immediate) SetSoundsTimeImmediate();
		else if (state == PlayerState.Playing && isGUIChanged && sliderThumbMoved) {
			SetSoundsTimeInvoked();
			sliderThumbMoved = false;
		}
	}
	
	protected virtual void SetSoundsTime() {
		SetSoundsTime(false);
	}
	
	protected virtual void SetSoundsTimeInvoked() {
		if (currentItem != null && currentItem.sounds.Length > 0) {
			for (int i = 0 ; i < currentItem.sounds.Length ; i++) {
				if (currentItem.sounds[i] != null && currentItem.sounds[i].clip != null) currentItem.sounds[i].Pause();
			}
			// Near the start, the 0.3 s timer is restarted on each call. Elsewhere a single 1 s
			// timer is not restarted, so rapid slider moves collapse into one resync. CancelInvoke
			// here also drops any other pending invokes on this component.
			if (time < 1) {
				CancelInvoke();
				Invoke("SetSoundsTimeImmediate", 0.3f);
			} else {
				if (!IsInvoking("SetSoundsTimeImmediate")) Invoke("SetSoundsTimeImmediate", 1f);
			}
		}
	}
	
	protected virtual void SetSoundsTimeImmediate() {
		if (currentItem != null) {
			for (int i = 0 ; i < currentItem.sounds.Length ; i++) {
				if (currentItem.sounds[i] != null && currentItem.sounds[i].clip != null) {
					// Each sound is stopped, moved to time / speed (clamped like SetTime), and
					// restarted only if the player is playing.
					currentItem.sounds[i].Stop();
					float newTime = time / currentItem.speed;
					currentItem.sounds[i].time = newTime <= currentItem.sounds[i].clip.length || currentItem.sounds[i].loop ? newTime : currentItem.sounds[i].clip.length;
					if (state == PlayerState.Playing) currentItem.sounds[i].Play();
				}
			}
		}	
	}

	protected virtual bool AreExternalsCompleted() {
		// Sounds without ExternalAudio count as ready, so an entry with no external audio
		// completes at once. An entry with no item never completes.
		bool result = true;
		if (currentItem != null) {
			for (int i = 0 ; i < currentItem.sounds.Length ; i++) {	
				if (currentItem.sounds[i] != null) {
					ExternalAudio extAudio = (ExternalAudio)currentItem.sounds[i].gameObject.GetComponent(typeof(ExternalAudio));
					if (extAudio != null && !extAudio.IsCompleted()) {
						result = false;
						break;
					}
				}
			}
		} else result = false; // Invalid item case (with no exception escaping out of here) is considered not completed.
		return result;
	}
	
	protected virtual void LoadExternals() {
		externalsCompleted = false;
		if (currentItem != null) {
			for (int i = 0 ; i < currentItem.sounds.Length ; i++) {
				if (currentItem.sounds[i] != null) {
					ExternalAudio extAudio = (ExternalAudio)currentItem.sounds[i].gameObject.GetComponent(typeof(ExternalAudio));   
					// The component's enabled flag is passed to Load.
					if (extAudio != null) extAudio.Load(enabled);
				}
			}
		}
	}
	
	protected override void Content(bool isRTL, Event _event) {
		base.Content(isRTL, _event);
		if (currentItem != null && currentItem.longestAnimation) {
			// Externals completed and hierarchy available...
			if (externalsCompleted && (state == PlayerState.Playing || state == PlayerState.Paused)) {
				// This bool is used to supress clicks when all objects are off.
				if (showButton && GUILayout.Button("", GetCurrentButtonStyle(isRTL), new GUILayoutOption[0]) && IsOpaque() && kGlobals.sceneStarted) DoButtonClick();
				if (showLabel) {
					GUILayout.Label(FormatTime((time - currentItem.startTime) / currentItem.speed), "Player Label Time", new GUILayoutOption[0]);
					GUILayout.Label("/", "Player Label Slash", new GUILayoutOption[0]);
					GUILayout.Label(FormatTime(length / currentItem.speed), "Player Label Length", new GUILayoutOption[0]);
				}
				// The slider returns the dragged value, and only a real change on an opaque player
				// becomes a seek.
				sliderTime = GUILayout.HorizontalSlider(time, currentItem.startTime, currentItem.endTime, "Player Slider", "Player Slider Thumb", new GUILayoutOption[0]);
				if (sliderTime != time && IsOpaque()) SetTime(sliderTime);
				// Any GUI change restarts the uptime timer so the bar stays visible while in use.
				isGUIChanged = GUI.changed;
				if (isGUIChanged) {
					ResetUptimeTimer();
					isGUIChanged = false;
				}
			// Externals not completed or no hierarchy...
			} else {
				// Placeholder controls show 0 / 0 and an empty slider until the external audio is
				// ready.
				GUILayout.Button("", GetCurrentButtonStyle(isRTL), new GUILayoutOption[0]); 
				GUILayout.Label(FormatTime(0), "Player Label Time", new GUILayoutOption[0]);
				GUILayout.Label("/", "Player Label Slash", new GUILayoutOption[0]);
				GUILayout.Label(FormatTime(0), "Player Label Length", new GUILayoutOption[0]);
				GUILayout.HorizontalSlider(0, 0, 0, "Player Slider", GUIStyle.none, new GUILayoutOption[0]);
			}
		}
	}
	
	public virtual void EnableAnimations() {
		int i = 0;
		// Works on animationList[animationIndex] directly. For any animation whose main clip state
		// is disabled, only the main clip's state is enabled and every other state is disabled.
		for (i = 0 ; i < animationList[animationIndex].animations.Length ; i++) {
			Animation animation = animationList[animationIndex].animations[i];
			if (!animation[animation.clip.name].enabled) {
				AnimationState state;
				foreach(AnimationState _state in animation) {
					state = _state;
					if (state.clip == animation.clip) {
						state.enabled = true;
					} else {
						state.enabled = false;
					}
				}
			}
		}
	}
	
	public override void DoButtonClick() {
		base.DoButtonClick();
		if (currentItem != null) {
			// The button toggles between Playing and Paused. Other states are left alone, though
			// the uptime timer is still reset.
			if (state == PlayerState.Playing) Pause();
			else if (state == PlayerState.Paused) Play();
		}
		ResetUptimeTimer();
	}
	
	public virtual void PlayWithoutNarration() {
		// forcePlay makes Update treat externals as complete. Sounds missing a clip for the
		// current language get a dummy clip the length of the range, so the timeline still has
		// audio to follow.
		forcePlay = true;
		for (int i = 0 ; i < currentItem.sounds.Length ; i++) {
			ExternalAudio extAudio = (ExternalAudio)currentItem.sounds[i].GetComponent(typeof(ExternalAudio));
			if (extAudio != null && extAudio.GetLanguageData(kData.language.id).clip == null) {
				extAudio.GetLanguageData(kData.language.id).CreateDummyClip(currentItem.endTime - currentItem.startTime);
				extAudio.SetAudioClip(extAudio.GetLanguageData(kData.language.id).clip);
			}
		}
	}
	
	public virtual void SetFullScreen(bool _fullscreen) {
		// The control is switched only when switching is allowed. The cached setting is true only
		// for a fullscreen request on an entry that has sounds.
		if (switchFullScreenMode) k.control.SetFullScreen(_fullscreen);
		currentFullscreenSettings = _fullscreen && currentItem != null && currentItem.sounds.Length > 0;
	}
	
	public override void OnDisable() {
		// Depending on policy, either everything is reset or only the sounds of each entry, which
		// keeps the selection and times.
		if (resetPlayerOnDisable) ResetPlayer();
		else ResetListItemSounds();
		if (fullScreenMode && k.control && !kGlobals.vr) SetFullScreen(false);
		SetFullScreenMode(false);
		base.OnDisable();
	}
	
	public override void OnEnable() {
		base.OnEnable();
		// Selecting here also starts loading external audio each time the component is enabled.
		if (HasItems()) SetCurrentItem(animationIndex);
		// Fullscreen switching is allowed only when OnGUI is in use.
		switchFullScreenMode = k.service.UsingOnGUI();
		currentFullscreenSettings = kGlobals.fullScreen;

		if (!kGlobals.fullScreen && k.controlButtons && k.controlButtons.GetCurrentButton() != null && k.controlButtons.GetCurrentButton().style == ControlButtonStyle.NarrAnim) {
			SetFullScreenMode(true);
			uptime = Mathf.Clamp(uptime, animPlayerUptime, kConstants.VERY_LARGE_INT);
		}
	}

	public virtual void SetFullScreenMode(bool _fullScreenMode) {
		// When switching is not allowed, fullscreen mode is always on.
		if (switchFullScreenMode) fullScreenMode = _fullScreenMode; else fullScreenMode = true;	
	}
	
	public override void OnLanguageChanged(object[] _params) {
		int i = 0;
		if (enabled) {
			if (currentItem != null) {
				for (i = 0 ; i < currentItem.sounds.Length ; i++) {
					// Clearing the clips lets the following reselection load audio for the new
					// language.
					currentItem.sounds[i].clip = null;
				}
			}
			ResetPlayer();
			if (HasItems()) {
				SetCurrentItem(animationIndex);
				ResetVisibility();
			}
		}
	}
	
	public virtual void OnHintShow(object[] _params) {
		if (IsPlaying() && pausableByHint) {
			Pause();
			ResetVisibility();
			// This is set after Pause because Pause clears pausedByHint.
			pausedByHint = true;
		}
	}
	
	public virtual void OnHintHide(object[] _params) {
		// Resumes only a pause that came from a hint. A manual pause in between clears the flag
		// and blocks the resume.
		if (IsPaused() && pausedByHint && pausableByHint) {
			Play();
			pausedByHint = false;
		}
	}
	
	public virtual IEnumerator OnApplicationFocus(bool focusStatus) {
		if (!Application.isEditor) {
			// Unity runs this as a coroutine, and the wait lets the frame finish before playback
			// changes. The handler does nothing in the editor.
			yield return new WaitForEndOfFrame();
			if (focusStatus) {
				if (stateOnFocusLost == PlayerState.Playing && enabled) Play();
			} else {
				// The state is saved on focus loss so that only a player that was playing resumes.
				// Sounds are resynced at once on pause.
				stateOnFocusLost = state;
				if (enabled) {
					Pause();	
					SetSoundsTimeImmediate();
				}
			}
		}
	}

	public virtual void OnLogoClick(object[] _params) {
		bool vertical = (bool)_params[0];
		// The first parameter is a boxed bool, and a non-vertical layout turns fullscreen mode on.
		SetFullScreenMode(!vertical);
	}
	
	public virtual void OnExternalLoaded(object[] _params) {
		int i = 0;
		int j = 0;
		string clipname = (string)_params[1];
		AudioSource loadedSound = null;
		if (currentItem != null) {
			for (i = 0 ; i < currentItem.sounds.Length ; i++) {
				loadedSound = currentItem.sounds[i];
			}
		} else {
			for (i = 0 ; i < animationList.Length ; i++) {
				if (animationList[i] != null) {
					for (j = 0 ; j < animationList[i].sounds.Length ; j++) {
						loadedSound = animationList[i].sounds[j];
					}
				}
			}
		}
	}
	
	public virtual void OnExternalLoadError(object[] _params) {
		int i = 0;
		int j = 0;
		string clipname = (string)_params[1];
		AudioSource loadedSound = null;
		if (currentItem != null) {
			for (i = 0 ; i < currentItem.sounds.Length ; i++) {
				loadedSound = currentItem.sounds[i];
			}
		} else {
			for (i = 0 ; i < animationList.Length ; i++) {
				if (animationList[i] != null) {
					for (j = 0 ; j < animationList[i].sounds.Length ; j++) {
						loadedSound = animationList[i].sounds[j];
					}
				}
			}
		}
	}

        public virtual void OnDrawToolPencilClick(object[] _params) {
            
            // Parameter : true when pencil is "on" i.e. when drawing is enabled.
            if ((bool)_params[0]) {
                // Pause animationPlayer  to avoid object rotation while drawing.
                if (this.state == PlayerState.Playing) {
                    // Pause does not touch this flag, so only a pause caused by the pencil is
                    // resumed when the pencil is switched off.
                    this.pausedByDrawTool = true;
                    this.Pause();
                }
            }
            // Pencil is now off.
            else {
                // Resume animation.
                if (this.pausedByDrawTool) {
                    this.pausedByDrawTool = false;
                    this.Play();        
                }
            }
        }

        public override Type GetGUIHierarchyWindowType() {
            // Names the hierarchy window class whose SetTime and SetTimeString Update feeds.
            return typeof(GUIHierarchyWindowPlayer);
        }
	
	/// <summary>
	/// Empty override; the player has no per-frame logic beyond Update.
	/// </summary>
	public override void Main() {}
}
