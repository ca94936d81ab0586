// The hacker's part of a level: the hacker nodes, their turrets and the world camera.
using UnityEngine;

public static class HackerWorld
{
    public static void Build()
    {
    }
}
