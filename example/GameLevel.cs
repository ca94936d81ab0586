// GameLevel: built by the issue that needs it.
using UnityEngine;

public static class GameLevel
{
    public static void Build()
    {
    }
}
