/*
 * Plays a list of audio items as a timeline player whose clock is a hidden lead animation. Each
 * list item groups audio sources with a start and end time. Selecting an item resets the previous
 * one and starts loading external audio. Once Update sees that loading has finished, the player
 * computes the span, builds the lead animation and then plays or pauses. Pausing sets the
 * animation speed to 0 and pauses the sources. A slider seek moves the animation clock and
 * realigns the sources, either at once or after a delay. Looping and auto-rewind are handled when
 * the clock passes the span end.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

/// <summary>
/// One playable entry whose sources play together; startTime and endTime bound the span, and
/// SetupLength replaces an invalid pair with the whole longest clip.
/// </summary>
[System.Serializable]
public class SoundListItem
{
	public string id = string.Empty;
	public bool autoplay = true;
	public bool autorewind = true;
	public bool loop = false;
	public float startTime = 0;
	public float endTime = 0;
	public AudioSource[] sounds = new AudioSource[0];
	
	/// <summary>
	/// Filled in by SetupLength and checked by Update before the lead animation is built.
	/// </summary>
	[HideInInspector]
	public AudioSource longestSound = null;
	
	// Set when SetupLength filled the times in from the whole longest clip.
	[HideInInspector]
	public bool wholeClip = false;

	public virtual void ResetSound(AudioSource sound)
	{
		if(sound && sound.clip)
		{
			sound.time = 0;
			sound.Stop();
		}
	}

	public virtual void ResetSounds()
	{
		for(int i = 0; i < sounds.Length; i++)
		{
			ResetSound(sounds[i]);
		}
	}

	/// <summary>
	/// Zeroing a span that SetupLength took from the whole clip, and then pushing the times to the
	/// sources, lets the next SetupLength find it again for the clip then loaded; a span that was
	/// given is kept.
	/// </summary>
	public virtual void ResetItem()
	{
		ResetSounds();
		if(wholeClip)
		{
			startTime	= 0;
			endTime		= 0;
		}
		SetSoundsStartTime();
	}

	/// <summary>
	/// Seeks every source that has a clip to startTime, so playback begins at the span start rather
	/// than at 0.
	/// </summary>
	public virtual void SetSoundsStartTime()
	{
		for(int i = 0; i < sounds.Length; i++)
		{
			AudioSource sound = sounds[i];
			if(sound && sound.clip) sound.time = startTime;
		}
	}

	/// <summary>
	/// Keeps the source with the greatest clip length, skipping sources with no clip or a clip
	/// carrying the dummy clip name. Ties keep the earlier source, and null is returned when none
	/// qualify. For example, clips of 3 s, 5 s and 5 s give the second source.
	/// </summary>
	public virtual AudioSource GetLongestSound()
	{
		AudioSource _longestSound = null;

		for(int i = 0; i < sounds.Length; i++)
		{
			AudioSource sound = sounds[i];

			if(sound && sound.clip && sound.clip.name != kConstants.DUMMY_AUDIO_CLIP_NAME)
			{
				if(!_longestSound || (_longestSound && _longestSound.clip && sound.clip.length > _longestSound.clip.length))
				{
					_longestSound = sound;
				}
			}
		}

		return _longestSound;
	}

	/// <summary>
	/// True as soon as one source has a clip; unlike GetLongestSound, a dummy-named clip counts
	/// here.
	/// </summary>
	public virtual bool HasSoundAttached()
	{
		bool has = false;

		for(int i = 0; i < sounds.Length; i++)
		{
			if(sounds[i] && sounds[i].clip)
			{
				has = true;
				break;
			}
		}

		return has;
	}
}


[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Players/SoundPlayer")]
public class kSoundPlayer : kPlayer
{	
	/// <summary>
	/// Update compares this with lastSoundIndex, so assigning a new index from outside switches the
	/// item on the next frame.
	/// </summary>
	public int				soundIndex			= 0;
	public SoundListItem[]	soundList			= new SoundListItem[1];

	/// <summary>
	/// Stays false until every ExternalAudio on the current item's sources reports completion; it
	/// gates the one-time setup in Update and the live controls in Content.
	/// </summary>
	protected bool			externalsCompleted	= false;
	protected SoundListItem	currentItem			= null;
	protected int			lastSoundIndex		= 0;
	protected Animation		leadAnimation		= null;
	protected bool			sliderThumbMoved	= false;
	protected bool			isDragging			= false;
	protected float			sliderTime 			= 0f;
	/// <summary>
	/// Set by SetTime during a seek; UpdateGUI clears it once Fire1 is released, after restarting
	/// and realigning the sources.
	/// </summary>
	protected bool			remoteInput			= false;


	public override void Awake()
	{
		// Matching the indexes here keeps Update from treating the initial index as a change;
		// OnEnable selects the item instead.
		lastSoundIndex = soundIndex;
		base.Awake();
	}

	public virtual void Start()
	{
		CreateLeadAnimation();
	}

	public override void Update()
	{
		// Loading is polled each frame; the setup below then runs once per item, because
		// SetCurrentItem clears the flag.
		if(!externalsCompleted && currentItem != null)
		{
			externalsCompleted = AreExternalsCompleted();
			
			if(externalsCompleted)
			{
				SetupLength();
				
				// With no usable clip, no animation is built and the state is left as it is.
				if(currentItem.longestSound)
				{
					SetupLeadAnimation(length);

					if(currentItem.autoplay) Play();
					else					 SetState(PlayerState.Paused);
				}
			}
		}
		
		if(lastSoundIndex != soundIndex)
		{
			SetCurrentItem(soundIndex);
		}

		base.Update();

		if(currentItem != null && guiHierarchyWindowPlayer != null)
		{
			// The window gets absolute times plus the span bounds, while the string is relative to
			// the span start: time 12 with start 10 reads as 2.
			guiHierarchyWindowPlayer.SetTime(time, length, currentItem.startTime, currentItem.endTime);
			guiHierarchyWindowPlayer.SetTimeString(FormatTime(time - currentItem.startTime), FormatTime(length));
		}

		UpdateGUI();
	}

	public virtual void UpdateGUI()
	{
		bool mouseLeftButton = false;
		mouseLeftButton = Input.GetButton("Fire1");

		// While Fire1 is held, seeks keep the animation frozen; on release after a seek, playback
		// resumes from the new time.
		if(!mouseLeftButton)
		{
			if(remoteInput)
			{
				UnfreezeAnimation();
				SetLeadAnimationTime();
				SetSoundsTime();
			}

			remoteInput = false;
		}

		// The lead animation state's clock is the playback position each frame.
		currentTime = leadAnimation[leadAnimation.clip.name].time;
		time = currentTime;

		// The span ends at startTime + length: with start 10 and end 15, length is 5, so reaching
		// 15 triggers the end handling.
		if(state == PlayerState.Playing && time >= (currentItem.startTime + length))
		{
			// Loop jumps back and keeps playing; autorewind without loop jumps back and then
			// pauses; with neither set, playback pauses at the end.
			if(currentItem.loop || currentItem.autorewind)
			{
				time		= currentItem.startTime;
				lastTime	= currentItem.startTime;
				SetLeadAnimationTime();
				SetSoundsTime(true);

				if(currentItem.autorewind && !currentItem.loop)
				{
					Pause();
					ResetVisibility();
				}
			}
			else
			{
				Pause();
				ResetVisibility();
			}
		}
	}

	/// <summary>
	/// The animation is frozen only on the first seek of a drag. Seeks outside the inclusive range
	/// from startTime to endTime are ignored, and pending delayed realignments are cancelled before
	/// the clock and the sources move.
	/// </summary>
	public override void SetTime(float _time)
	{
		if(!remoteInput) FreezeAnimation();

		remoteInput = true;

		if(currentItem != null && leadAnimation && _time >= currentItem.startTime && _time <= currentItem.endTime)
		{
			CancelInvoke();
			leadAnimation[leadAnimation.clip.name].time = _time;

			for(int i = 0; i < currentItem.sounds.Length; i++)
			{
				if(currentItem.sounds[i] && currentItem.sounds[i].clip)
				{ 
					currentItem.sounds[i].time = _time;
				}
			}

			base.SetTime(_time);
		}
	}
	
	public virtual float GetRelativeTime()
	{
		float _time = 0;

		if(currentItem != null)
		{
			_time = time - currentItem.startTime;
		}

		return _time;
	}
	
	public virtual bool HasItems()
	{
		return soundList.Length > 0;
	}
	
	/// <summary>
	/// Needs both an item and the lead animation; the play event is raised only when some source
	/// holds a clip.
	/// </summary>
	public override void Play()
	{
		if(currentItem != null && leadAnimation)
		{
			bool hasSound = false;

			for(int i = 0; i < currentItem.sounds.Length; i++)
			{
				if(currentItem.sounds[i] && currentItem.sounds[i].clip)
				{
					hasSound = true;
					break;
				}
			}

			base.Play();
			UnfreezeAnimation();

			if(hasSound) kService.events.DoSoundPlayerPlay(currentItem);
		}
	}

	public virtual void UnfreezeAnimation()
	{
		// This only acts while the state is Playing, so base.Play must set that first; speed
		// returns to 1 only if at least one source started.
		if(state == PlayerState.Playing && currentItem != null && leadAnimation)
		{
			bool unfreezed = false;

			CancelInvoke();

			for(int i = 0; i < currentItem.sounds.Length; i++)
			{
				if(currentItem.sounds[i] && currentItem.sounds[i].clip)
				{
					currentItem.sounds[i].Play();
					unfreezed = true;
				}
			}

			if(unfreezed)
			{
				leadAnimation[leadAnimation.clip.name].speed = 1;
				UnmuteSound();
			}
		}
	}

	public override void Pause()
	{
		if(currentItem != null && leadAnimation)
		{
			base.Pause();
			FreezeAnimation();
			kService.events.DoSoundPlayerPause(currentItem);
		}
	}

	/// <summary>
	/// Speed 0 stops the lead clock without moving it, so time stays where playback stopped.
	/// </summary>
	public virtual void FreezeAnimation()
	{
		if(currentItem != null && leadAnimation)
		{
			CancelInvoke();
			leadAnimation[leadAnimation.clip.name].speed = 0;

			for(int i = 0; i < currentItem.sounds.Length; i++)
			{
				if(currentItem.sounds[i] && currentItem.sounds[i].clip)
					currentItem.sounds[i].Pause();
			}
		}
	}

	public override void Rewind()
	{
		if(currentItem != null)
		{
			time		= currentItem.startTime;
			lastTime	= currentItem.startTime;
			SetLeadAnimationTime();
			SetSoundsTime(true);
		}
	}

	public virtual void SetSoundIndex(object[] @params)
	{
		// An empty parameter array is ignored; the first element goes through Convert.ToInt32.
		if(@params.Length > 0)
		{
			soundIndex = System.Convert.ToInt32(@params[0]);
			SetCurrentItem(soundIndex);
		}
	}

	public override void ResetPlayer()
	{
		CancelInvoke();
		base.ResetPlayer();
		ResetLeadAnimation();
		ResetListItems();
	}

	protected virtual void CreateLeadAnimation()
	{
		// The prefab copy is named after this object and attached to the temporary container; a
		// missing Animation component logs an error and leaves leadAnimation null.
		GameObject leadObject = (GameObject)Instantiate(Resources.Load(kConstants.SOUND_PLAYER_LEAD_AMIMATION_PREFAB));

		if(leadObject)
		{
			leadObject.name 	= kConstants.SOUND_PLAYER_LEAD_AMIMATION_OBJECT + " (" + gameObject.name + ")";
			kService.temporary.Attach(leadObject);
			leadAnimation 		= leadObject.GetComponent<Animation>();
		}

		if(!leadObject || !leadAnimation)
		{
			UnityEngine.Debug.LogError(kLogMessages.ERR_SOUND_PLAYER_LEAD_ANIMATION_CREATE_FAILED, this);
		}
	}

	/// <summary>
	/// The previous item is reset before switching so its sources stop and a span taken from its
	/// whole clip returns to 0.
	/// </summary>
	protected virtual void SetCurrentItem(int itemIndex)
	{
		if(currentItem != null) currentItem.ResetItem();

		currentItem				= null;
		// Clearing the flag makes Update poll loading again and redo the length and animation
		// setup for the new item.
		externalsCompleted 		= false;
		lastSoundIndex			= itemIndex;
		
		// An out-of-range index leaves no current item and logs an error.
		if(HasItems() && itemIndex >= 0 && itemIndex < soundList.Length)
		{
			SoundListItem _currentItem 	= soundList[soundIndex];
			currentItem			 		= _currentItem;
			currentItem.ResetItem();
			LoadExternals();
			
			if(_currentItem == null || !_currentItem.HasSoundAttached())
			{
				UnityEngine.Debug.LogError(kLogMessages.ERR_SOUND_PLAYER_INVALID_ITEM, this);
			}
		}
		else
		{
			UnityEngine.Debug.LogError(kLogMessages.ERR_SOUND_PLAYER_INVALID_INDEX, this);
		}
	}
	
	protected virtual void ResetListItems()
	{
		for(int i = 0; i < soundList.Length; i++)
		{
			soundList[i].ResetItem();
		}
	}

	protected virtual void ResetLeadAnimation()
	{
		if(leadAnimation)
		{
			AnimationState leadState = leadAnimation[leadAnimation.clip.name];
			leadAnimation.clip.ClearCurves();
			// The clock is parked at 0 with speed 0; ClampForever holds the last frame instead of
			// wrapping.
			leadState.time = leadState.speed = 0;
			leadState.wrapMode = WrapMode.ClampForever;
			leadAnimation.Play();
		}
	}

	protected virtual void SetupLeadAnimation(float _length)
	{
		if(leadAnimation && currentItem != null)
		{
			AnimationState leadState = leadAnimation[leadAnimation.clip.name];
			leadAnimation.clip.ClearCurves();
			// The constant-zero curve on localPosition.x gives the clip a duration of _length
			// without moving the object; the clock then starts at startTime, frozen until Play.
			leadAnimation.clip.SetCurve(	"",
											typeof(Transform),
											"localPosition.x",
											AnimationCurve.Linear(0, 0, _length, 0));

			leadState.time 		= currentItem.startTime;
			leadState.speed		= 0;
			leadState.wrapMode	= WrapMode.ClampForever;
			leadAnimation.Play();
		}
	}

	protected virtual void SetLeadAnimationTime()
	{
		if(leadAnimation)
		{
			leadAnimation[leadAnimation.clip.name].time = time;
		}
	}

	protected virtual void SetupLength()
	{
		// Starting from 0 means an item with no usable clip ends with length 0 and logs the error
		// below.
		SetLength(0);

		if(currentItem != null)
		{
			AudioSource longestSound = currentItem.GetLongestSound();

			if(longestSound)
			{	
				float longestClipLength = longestSound.clip.length;
				
				// A given span is kept only if 0 <= start < end <= clip length and end > 0. With a
				// 10 s clip, start 2 and end 5 give length 3, while end 12 falls back to start 0,
				// end 10.
				if(	!(currentItem.startTime < 0) &&
					!(currentItem.endTime <= 0) &&
					!(currentItem.startTime >= longestClipLength) &&
					!(currentItem.endTime > longestClipLength) &&
					!(currentItem.startTime >= currentItem.endTime))
				{
					SetLength(currentItem.endTime - currentItem.startTime);
				}
				else
				{
					SetLength(longestClipLength);
	
					currentItem.startTime 	= 0;
					currentItem.endTime		= longestClipLength;
					currentItem.wholeClip	= true;
				}
				
				currentItem.longestSound = longestSound;
			}
		}
		
		if(length == 0)
		{
			UnityEngine.Debug.LogError(kLogMessages.ERR_SOUND_PLAYER_LENGTH, this);
		}
	}

	protected virtual void SetSoundsTime(bool immediate)
	{
		// Paused or immediate requests realign the sources at once; while Playing, only a GUI
		// change with a moved slider thumb schedules a delayed realignment.
		if(state == PlayerState.Paused || immediate)
		{
			SetSoundsTimeImmediate();
		}
		else if(	state == PlayerState.Playing &&
					isGUIChanged &&
					sliderThumbMoved)
		{
			SetSoundsTimeInvoked();
			sliderThumbMoved = false;
		}
	}

	protected virtual void SetSoundsTime()
	{
		SetSoundsTime(false);
	}

	/// <summary>
	/// Pauses the sources and defers the realignment. Below time 1, any pending call is replaced by
	/// one 0.3 s away; otherwise a 1 s call is scheduled only if none is pending, so rapid drags
	/// merge into one.
	/// </summary>
	protected virtual void SetSoundsTimeInvoked()
	{
		if(currentItem != null && currentItem.sounds.Length > 0)
		{
			for(int i = 0; i < currentItem.sounds.Length; i++)
			{
				if(currentItem.sounds[i] && currentItem.sounds[i].clip)
				{
					currentItem.sounds[i].Pause();
				}
			}

			if(time < 1)
			{
				CancelInvoke();
				Invoke("SetSoundsTimeImmediate", 0.3f);
			}
			else if(!IsInvoking("SetSoundsTimeImmediate"))
			{
				Invoke("SetSoundsTimeImmediate", 1f);
			}
		}
	}

	/// <summary>
	/// Stops each source, sets its time and restarts it only when Playing, so a paused player ends
	/// aligned but silent.
	/// </summary>
	protected virtual void SetSoundsTimeImmediate()
	{
		if(currentItem != null)
		{
			for(int i = 0; i < currentItem.sounds.Length; i++)
			{
				if(currentItem.sounds[i] && currentItem.sounds[i].clip)
				{
					currentItem.sounds[i].Stop();
					currentItem.sounds[i].time = time;
					
					if(state == PlayerState.Playing)
					{
						currentItem.sounds[i].Play();
					}
				}
			}
		}
	}

	/// <summary>
	/// Sources without an ExternalAudio count as loaded; having no current item counts as not
	/// loaded, so Update keeps waiting.
	/// </summary>
	protected virtual bool AreExternalsCompleted()
	{
		bool loaded = true;
		
		if(currentItem != null)
		{
			for(int i = 0; i < currentItem.sounds.Length; i++)
			{
	            if(currentItem.sounds[i])
				{
		            ExternalAudio external = (ExternalAudio)currentItem.sounds[i].gameObject.GetComponent(typeof(ExternalAudio));
					
					if(external && !external.IsCompleted())
					{
						loaded = false;
						break;
					}
				}
	        }
		}
		else
		{
			loaded = false;
		}
		
		return loaded;
	}
	
	protected virtual void LoadExternals()
	{
		externalsCompleted = false;
		
		if(currentItem != null)
		{
			for(int i = 0; i < currentItem.sounds.Length; i++)
			{
	            if(currentItem.sounds[i])
				{
		            ExternalAudio external = (ExternalAudio)currentItem.sounds[i].gameObject.GetComponent(typeof(ExternalAudio));
					if(external) external.Load(enabled);
				}
	        }
		}
	}

	protected override void Content(bool isRTL, Event @event)
	{
		base.Content(isRTL, @event);
		
		if(currentItem != null && leadAnimation)
		{
			// Until loading finishes, or in other states, the else branch draws an inert button,
			// zero times and an empty slider.
			if(externalsCompleted && (state == PlayerState.Playing || state == PlayerState.Paused))
			{
				// A click counts only when the button is shown, the player is opaque and the scene
				// has started.
				if(showButton && GUILayout.Button("", GetCurrentButtonStyle(isRTL)) && IsOpaque() && kGlobals.sceneStarted)
				{
					DoButtonClick();
				}
				
				if(showLabel)
				{
					GUILayout.Label(FormatTime(time - currentItem.startTime), "Player Label Time");
					GUILayout.Label("/", "Player Label Slash");
					GUILayout.Label(FormatTime(length), "Player Label Length");
				}

				sliderTime = GUILayout.HorizontalSlider(
															time,
															currentItem.startTime,
															currentItem.endTime,
															"Player Slider",
															"Player Slider Thumb"
													   );

				if(sliderTime != time && IsOpaque()) SetTime(sliderTime);

				// The stored flag lets SetSoundsTime schedule its delayed realignment only after a
				// GUI change.
				isGUIChanged = GUI.changed;
				if(isGUIChanged) ResetUptimeTimer();
			}
			else
			{
				GUILayout.Button("", GetCurrentButtonStyle(isRTL));
				GUILayout.Label(FormatTime(0), "Player Label Time");
				GUILayout.Label("/", "Player Label Slash");
				GUILayout.Label(FormatTime(0), "Player Label Length");
				GUILayout.HorizontalSlider(0, 0, 0, "Player Slider", GUIStyle.none);
			}
		}
	}


	/// <summary>
	/// Toggles between play and pause; resuming at the span end rewinds first, so a paused player
	/// at 15 with start 10 and length 5 restarts from 10.
	/// </summary>
	public override void DoButtonClick()
	{
		base.DoButtonClick();

		if(currentItem != null)
		{
			if(state == PlayerState.Playing)
			{
				Pause();
			}
			else if(state == PlayerState.Paused)
			{
				if(time >= (currentItem.startTime + length)) Rewind();
				Play();
			}
		}

		ResetUptimeTimer();
	}

	public override void OnDisable()
	{
		// Disabling stops the sources and clears the lead animation; OnEnable selects the item
		// again.
		ResetPlayer();
		base.OnDisable();
	}

	public override void OnEnable()
	{
		base.OnEnable();
		
		if(HasItems())
		{
			SetCurrentItem(soundIndex);
		}
	}

	public override void OnLanguageChanged(object[] @params)
	{
		// The full reset and reselection reload the external audio and recompute the span, since
		// ResetItem zeroes a span taken from the whole clip.
		ResetPlayer();

		if(HasItems())
		{
			SetCurrentItem(soundIndex);
			ResetVisibility();
		}
	}

	public virtual IEnumerator OnApplicationFocus(bool focusStatus)
	{
	    // Acts after the frame ends: losing focus records the state, pauses and aligns the
	    // sources, and regaining focus resumes only if the player was Playing.
	    yield return new WaitForEndOfFrame();
	    
	    if(focusStatus)
	    {
		    if(stateOnFocusLost == PlayerState.Playing) Play();
		}
		else
		{
			stateOnFocusLost = state;
			Pause();
			SetSoundsTimeImmediate();
		}
	}

	public override System.Type GetGUIHierarchyWindowType()
	{
		return typeof(GUIHierarchyWindowPlayer);
	}
}
