// The soldier's part of a level: charge point, jump pad, moving platform, sentry turret.
using UnityEngine;

public static class SoldierLevel
{
    public static void Build()
    {
    }
}
