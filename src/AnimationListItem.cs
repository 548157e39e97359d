/*
 * Groups animations and audio sources under one id with playback settings, and puts them all back
 * to a common start state. ResetItem drives the reset: each animation is frozen at time zero and
 * played, each sound is stopped and rewound, and then both are moved to startTime.
 * GetLongestAnimation and GetLongestSound pick the longest member of each list, and
 * HasAnimationAttached reports whether any animation has a clip.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[System.Serializable]
public class AnimationListItem {
    public string id;
    public bool autoplay;
    public bool autorewind;
    public bool loop;
    public float startTime;
    public float endTime;
    public float speed;
    public bool adjustSpeedToLongestSound;
    public Animation[] animations;
    public AudioSource[] sounds;
    [HideInInspector]
    public Animation longestAnimation;

    /// <summary>
    /// Defaults are autoplay and autorewind on, speed 1, and empty arrays so the loops below never
    /// meet a null list.
    /// </summary>
    public AnimationListItem() {
        this.id = string.Empty;
        this.autoplay = true;
        this.autorewind = true;
        this.speed = 1f;
        this.animations = new Animation[0];
        this.sounds = new AudioSource[0];
    }

    /// <summary>
    /// Freezes the default clip's state at its first frame: speed 0 stops time from advancing and
    /// Play makes the frozen state active. Null animations and animations without a clip are
    /// skipped.
    /// </summary>
    public virtual void ResetAnimation(Animation anim) {
        AnimationState state;
        if (anim != null && anim.clip != null) {
            anim.cullingType = AnimationCullingType.AlwaysAnimate;
            state = anim[anim.clip.name];
            state.time = 0;
            state.speed = 0;
            // Default and Once end playback when the clip finishes; ClampForever keeps the state
            // holding its last frame instead.
            if ((state.wrapMode == WrapMode.Default) || (state.wrapMode == WrapMode.Once)) {
                state.wrapMode = WrapMode.ClampForever;
            }
            anim.Play();
        }
    }

    public virtual void ResetAnimations() {
        int i;
        for (i = 0; i < this.animations.Length; i++) {
            this.ResetAnimation(this.animations[i]);
        }
    }

    public virtual void ResetSound(AudioSource sound) {
        if (sound != null && sound.clip != null) {
            sound.time = 0;
            sound.Stop();
        }
    }

    public virtual void ResetSounds() {
        int i;
        for (i = 0; i < this.sounds.Length; i++) {
            this.ResetSound(this.sounds[i]);
        }
    }

    /// <summary>
    /// Order matters here: the Reset calls zero every time, and the start-time calls then overwrite
    /// it with startTime. A speed of 0 on the item is replaced by 1, while each animation state
    /// stays at speed 0.
    /// </summary>
    public virtual void ResetItem() {
        this.ResetAnimations();
        this.ResetSounds();
        this.SetAnimationsStartTime();
        this.SetSoundsStartTime();
        if (this.speed == 0) {
            this.speed = 1f;
        }
    }

    public virtual void SetAnimationsStartTime() {
        int i;
        Animation anim;
        for (i = 0; i < this.animations.Length; i++) {
            anim = this.animations[i];
            if (anim != null && anim.clip != null) {
                anim[anim.clip.name].time = this.startTime;
            }
        }
    }

    public virtual void SetSoundsStartTime() {
        int i;
        AudioSource sound;
        for (i = 0; i < this.sounds.Length; i++) {
            sound = this.sounds[i];
            if (sound != null && sound.clip != null) {
                sound.time = this.startTime;
            }
        }
    }

    /// <summary>
    /// Returns the animation whose default clip state is longest, or null when none has a clip. On
    /// equal lengths the earlier entry wins, because only a strictly longer one replaces it.
    /// </summary>
    public virtual Animation GetLongestAnimation() {
        Animation res;
        int i;
        res = null;
        for (i = 0; i < this.animations.Length; i++) {
            Animation anim = this.animations[i];
            if (anim != null && anim.clip != null) {
                if (res) {
                    if (res[res.clip.name].length < anim[anim.clip.name].length) {
                        res = anim;
                    }
                } else {
                    res = anim;
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Returns the sound with the longest clip, skipping clips named
    /// kConstants.DUMMY_AUDIO_CLIP_NAME, or null if none qualifies. As with animations, ties keep
    /// the earlier entry.
    /// </summary>
    public virtual AudioSource GetLongestSound() {
        AudioSource res;
        int i;
        res = null;
        for (i = 0; i < this.sounds.Length; i++) {
            AudioSource sound = this.sounds[i];
            if (sound != null && sound.clip != null && sound.clip.name != kConstants.DUMMY_AUDIO_CLIP_NAME) {
                if (res == null || res != null && res.clip != null && sound.clip.length > res.clip.length) {
                    res = sound;
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Stops at the first entry that is non-null and has a clip.
    /// </summary>
    public virtual bool HasAnimationAttached() {
        bool res;
        int i;
        res = false;
        for (i = 0; i < this.animations.Length; i++) {
            if (animations[i] != null && animations[i].clip != null) {
                res = true;
                break;
            }
        }
        return res;
    }
}
