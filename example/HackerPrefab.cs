// The hacker prefab.
using UnityEngine;

public static class HackerPrefab
{
    public static GameObject Build()
    {
        return null;
    }
}
