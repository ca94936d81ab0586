// The soldier prefab.
using UnityEngine;

public static class SoldierPrefab
{
    public static GameObject Build()
    {
        return null;
    }
}
