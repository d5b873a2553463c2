/*
 * Holds a level's event list, spawn data and door assets; the constructor calls the overridable
 * setTimeline so that subclasses can fill these in.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasicLevel
{
    public List<LevelEvent> events;

    [System.NonSerialized]
    public SpawnInfoVO[] SpawnInfos;
    [System.NonSerialized]
    public int totalTime;

    public SpecialSpawner[] specialSpawns;
    public DoorAsset[][] doorAssets;

    public BasicLevel()
    {
        setTimeline();
    }

    protected virtual void setTimeline() { }
}
