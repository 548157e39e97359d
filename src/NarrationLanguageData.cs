/*
 * Holds one language's narration data: its name, audio clip, optional audio source and an ordered
 * list of NarrationPhaseData.
 */
using System;
using UnityEngine;
using Runtime = Boo.Lang.Runtime.RuntimeServices;

[Serializable]
public class NarrationLanguageData
{
    [HideInInspector]
    public string name;
    
    public NarrationPhaseData[] phaseData;
    
    [HideInInspector]
    public AudioClip audioClip;
    
    public AudioSource audioSource;
    
    [HideInInspector]
    public AnimationClip dummyAnimationClip;
    
    private bool initialized;

    public NarrationLanguageData(string _name, NarrationPhaseData[] _phaseData, AudioClip _audioClip)
    {
        // The initialized guard seeds an empty phase list, which the arguments below then
        // overwrite.
        if (this.initialized) { }
        else
        {
          this.phaseData = new NarrationPhaseData[0];
          this.initialized = true;
        }
        
        this.name = _name;
        
        this.phaseData = _phaseData;
        this.audioClip = _audioClip;
    }

    public NarrationLanguageData(string _name, float[] _phaseArray, AudioClip _audioClip)
    {
        if (this.initialized) { }
        else
        {
            this.phaseData = new NarrationPhaseData[0];
            this.initialized = true;
        }
        
        this.name = _name;
        this.phaseData = new NarrationPhaseData[0];
        
        // Builds one phase per start value, appending with AddArrays so the array grows by one
        // each step; for example {0, 2.5, 7} gives three Stretch phases with from values 0, 2.5
        // and 7, and an empty input gives no phases.
        for (int index = 0; index < _phaseArray.Length; ++index)
            this.phaseData = (NarrationPhaseData[]) Runtime.AddArrays(typeof (NarrationPhaseData), (Array) this.phaseData, (Array) new NarrationPhaseData[1]
            {
                new NarrationPhaseData(_phaseArray[index])
            });
        
        this.audioClip = _audioClip;
    }
}
