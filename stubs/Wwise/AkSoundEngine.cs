// Stand-in for the Wwise sound engine: records posted events and stopped playing ids.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    private static uint lastId;
    public static readonly List<(uint id, string eventName, GameObject gameObject)> Stubs_Posted =
        new List<(uint, string, GameObject)>();
    public static readonly List<uint> Stubs_Stopped = new List<uint>();

    // Each post gets a new playing id.
    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        uint id = ++lastId;
        Stubs_Posted.Add((id, eventName, gameObject));
        return id;
    }

    public static void StopPlayingID(uint playingId) => Stubs_Stopped.Add(playingId);
}
