// Tutorial_Soldier_Lobby: built by the issue that needs it.
using UnityEngine;

public static class Tutorial_Soldier_Lobby
{
    public static void Build()
    {
    }
}
