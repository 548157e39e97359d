/*
 * A debugger for a legacy Animation component, driven from the inspector. Each AnimDebugData entry
 * names a clip, and every Update copies that clip's AnimationState into the entry: enabled, time,
 * speed and length. In play mode the entry's play, stop, pause and reset flags are acted on and
 * then cleared, so ticking one in the inspector fires it once. AnimDebugMonitor then records the
 * current clip's time into an AnimationCurve at a throttled rate.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimDebugData{
	[HideInInspector]
	public string name;

	public AnimationClip	clip;
	
	/// <summary>
	/// Holds one-shot commands; AnimationDebugger.Update clears each flag after handling it.
	/// </summary>
	public AnimDebugControl	control;
	
	public bool				isPlaying;
	
	public float			time;
	
	public float			speed;
	
	public float			length;
	
	public AnimDebugData(){
		control		=	new AnimDebugControl();
	}
}

[System.Serializable]
public class AnimDebugControl{
	public bool			play;
	public bool			stop;
	public bool			pause;
	public bool			reset;
	
	public float		time;
	public float		speed;
	
	public AnimDebugControl(){
		time	=	0;
		speed	=	1;
	}
}

[System.Serializable]
public class AnimDebugMonitor{
	/// <summary>
	/// Minimum seconds between recorded keys, so 0.1 gives at most about ten keys per second.
	/// </summary>
	public float				samplingTimeInterval;
	public bool					enabled;
	public AnimationCurve		timeCurve;
	
	private bool				lastEnabled;
	private float				lastSampleTime;
	private float				recordStartTime;
	
	public AnimDebugMonitor(){
		samplingTimeInterval	=	0.1f;
		timeCurve				=	new AnimationCurve();
	}
	
	public virtual void Update(){
		// Any toggle, on or off, clears the curve and restarts the time origin.
		if(enabled != lastEnabled){
			Reset();
			lastEnabled	=	enabled;
		}
	}
	
	public virtual void Reset(){
		recordStartTime			=	Time.time;
		timeCurve				=	new AnimationCurve();
	}
	
	public virtual void AddValue(float value){
		// Keys are timed from the last Reset, so a new curve starts near 0.
		AddKey(Time.time - recordStartTime, value);
	}
	
	public virtual void AddKey(float time, float value){
		// A value arriving within samplingTimeInterval of the last accepted key is dropped, not
		// buffered.
		if(lastSampleTime + samplingTimeInterval < Time.time){
			timeCurve.AddKey(time, value);
			lastSampleTime	=	Time.time;
		}
	}
}

[System.Serializable]
[ExecuteInEditMode]
public class AnimationDebugger : MonoBehaviour {
	public AnimDebugData[]		data;
	public AnimDebugMonitor		monitor;
	public Animation 			anim;
	
	private int lastDataCount;
	
	public AnimationDebugger(){
		data			=	new AnimDebugData[0];
		monitor			=	new AnimDebugMonitor();
	}
	
	public virtual void Awake(){}
	
	public virtual void OnEnable(){
		lastDataCount	=	data.Length;
	}
	
	public virtual void Update(){
		if(!Application.isPlaying){
			// In edit mode, newly added slots get fresh objects, so each new entry starts at speed
			// 1 and time 0.
			if(lastDataCount < data.Length){
				for(int i = lastDataCount; i < data.Length; ++i){
					data[i]				=	new AnimDebugData();
					data[i].control		=	new AnimDebugControl();
				}
				
				lastDataCount			=	data.Length;
			}
			else if(lastDataCount > data.Length){
				lastDataCount			=	data.Length;
			}
		}
		
		if(!anim){
			return;
		}
		
		for(int i = 0; i < data.Length; ++i){
			if(data[i] == null || !data[i].clip){
				continue;
			}
			
			// Skips clips that have no AnimationState under that name on anim.
			if(!anim[data[i].clip.name]){
				continue;
			}
			
			data[i].isPlaying	=	anim[data[i].clip.name].enabled;
			data[i].time		=	anim[data[i].clip.name].time;
			data[i].speed		=	anim[data[i].clip.name].speed;
			data[i].length		=	anim[data[i].clip.name].length;
			
			if(Application.isPlaying){
				if(data[i].control.play){
					anim.clip	=	data[i].clip;
					// A disabled state is enabled just long enough to apply speed and Sample the
					// pose, then disabled again; Play then starts anim.clip.
					if(!anim[data[i].clip.name].enabled){
						anim[data[i].clip.name].enabled	=	true;
						anim[data[i].clip.name].speed	=	data[i].control.speed;
						anim.Sample();
						anim[data[i].clip.name].enabled	=	false;
					}
					else{
						anim[data[i].clip.name].speed	=	data[i].control.speed;
						anim.Sample();
					}
					anim.Play();
					data[i].control.play		=	false;
				}
				
				if(data[i].control.stop){
					anim.Stop();
					data[i].control.stop		=	false;
				}
				
				if(data[i].control.pause){
					if(!anim[data[i].clip.name].enabled){
						anim[data[i].clip.name].enabled	=	true;
						// Pause is speed 0 plus a Sample; a later play restores control.speed.
						anim[data[i].clip.name].speed	=	0;
						anim.Sample();
						anim[data[i].clip.name].enabled	=	false;
					}
					else{
						anim[data[i].clip.name].speed	=	0;
						anim.Sample();
					}
					data[i].control.pause		=	false;
				}
				
				if(data[i].control.reset){
					if(!anim[data[i].clip.name].enabled){
						anim[data[i].clip.name].enabled	=	true;
						// Reset jumps to control.time at control.speed without calling Play.
						anim[data[i].clip.name].time	=	data[i].control.time;
						anim[data[i].clip.name].speed	=	data[i].control.speed;
						anim.Sample();
						anim[data[i].clip.name].enabled	=	false;
					}
					else{
						anim[data[i].clip.name].time	=	data[i].control.time;
						anim[data[i].clip.name].speed	=	data[i].control.speed;
						anim.Sample();
					}
					data[i].control.reset		=	false;		
				}
			}
		}
		
		UpdateMonitor();
	}
	
	public virtual void UpdateMonitor(){
		monitor.Update();
		if(monitor.enabled){
			// Samples the state of anim.clip, whichever clip was last assigned, not a particular
			// entry.
			monitor.AddValue(anim[anim.clip.name].time);
		}
	}
	
	public virtual void Main(){}
}
