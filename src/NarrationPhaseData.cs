/*
 * Describes one narration phase: its start, skip and play flags, segment type, length and speed;
 * the constructor sets only the start and the Stretch type.
 */
using System;
using UnityEngine;

[Serializable]
public class NarrationPhaseData
{
    [HideInInspector]
    public string name;

    public bool skip;

    public float from;

    public bool play;

    public NarrationPhaseSegmentType segmentType;

    public float length;

    public float speed;

    [HideInInspector]
    public bool lastPlay;

    public NarrationPhaseData(float _from)
    {
        this.segmentType = NarrationPhaseSegmentType.Stretch;
        this.from = _from;
    }
}
