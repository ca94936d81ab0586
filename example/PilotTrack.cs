// The pilot's part of a level: checkpoints, start lines, charges, speed pad, missile targets.
using UnityEngine;

public static class PilotTrack
{
    public static void Build()
    {
    }
}
