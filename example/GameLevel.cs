// Level-Gauntlet and Level-Gorge: the level's scripts, spawn points, generators, item boxes, cameras and minimap, and the player prefabs; the soldier's, pilot's and hacker's content comes from SoldierLevel, PilotTrack and HackerWorld.
using UnityEngine;

public static class GameLevel
{
    public static void Build()
    {
    }
}
