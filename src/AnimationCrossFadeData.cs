using UnityEngine;
using System;

[Serializable]
public class AnimationCrossFadeData
{
	public Animation anim;
	public AnimationClip clip;
	public String clipFrom;
	public String clipTo;
	public float transitionStart;
	public float transitionEnd;
	public bool done;
	public float transitionProgress;

	/// <summary>
	/// The current default clip fades out at full weight and the new clip fades in from zero over
	/// the given seconds.
	/// </summary>
	public AnimationCrossFadeData(Animation _anim, AnimationClip _clip, float _transitionDuration) 
	{	
	    anim = _anim;
		clip = _clip;
		clipFrom = anim.clip.name;
		clipTo = clip.name;
		transitionStart = Time.time;
		transitionEnd = transitionStart + _transitionDuration;
		anim[clipFrom].enabled = true;
	    anim[clipFrom].weight = 1.0f;
	    anim[clipTo].enabled = true;
	    anim[clipTo].weight = 0.0f;
	    done = false;
	}
	
	public virtual void UpdateCrossFade()
	{
		// A missing animation finishes at once; a passed end time snaps to the final weights. With a zero
		// duration the change finishes on the first update.
		if (!anim || transitionEnd <= Time.time)
		{
			if (!anim)
			{
				done = true;
				return;
			}
			anim[clipFrom].enabled = false;
		    anim[clipFrom].weight = 0.0f;
		    anim[clipTo].weight = 1.0f;
		    anim.clip = clip;
		    anim[clipTo].enabled = true;
		    done = true;			
		}
	   	else
		{		
			// Progress is linear in time. For example, 0.5 s into a 2 s fade gives 0.25, so the
			// weights are 0.75 for the old clip and 0.25 for the new one.
			transitionProgress = (Time.time - transitionStart) / (transitionEnd - transitionStart);
		    anim[clipFrom].weight = 1.0f - transitionProgress;
		    anim[clipTo].weight = transitionProgress;
		}
	}
}
