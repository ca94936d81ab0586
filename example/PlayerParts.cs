// The parts every player prefab shares.
using UnityEngine;

public static class PlayerParts
{
    public static void Add(GameObject player, string tag)
    {
    }
}
