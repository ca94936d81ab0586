// The soldier's part of a level: a soldier charge point, a jump pad and a moving platform with the
// trigger that moves it. The red soldier spawns at (-20, 1, 0) facing +x, so d walks it toward -z
// and a toward +z: the charge point lies 8 units to its right (d), the jump pad 8 to its left (a)
// and carries it 12 units further, and the platform's trigger lies 8 behind it (s), the platform
// beside that trigger rising 10 units while a soldier stands on it. The sentry turrets are the
// hacker nodes' (HackerWorld), which a captured node activates.
using UnityEngine;

public static class SoldierLevel
{
    public static readonly Vector3 ChargePoint = GameLevel.RedSpawn + new Vector3(0f, 0f, -8f);
    public static readonly Vector3 JumpPad = GameLevel.RedSpawn + new Vector3(0f, 0f, 8f);
    public static readonly Vector3 JumpPadEnd = GameLevel.RedSpawn + new Vector3(0f, 0f, 20f);
    public static readonly Vector3 PlatformTrigger = GameLevel.RedSpawn + new Vector3(-8f, 0f, 0f);
    public static readonly Vector3 PlatformStart = GameLevel.RedSpawn + new Vector3(-8f, -1f, -5f);
    public static readonly Vector3 PlatformEnd = PlatformStart + new Vector3(0f, 10f, 0f);

    public static void Build()
    {
        // The charge point shows on the soldier's radar as the objective while it has no charge.
        GameObject charge = Trigger("SoldierChargePoint", ChargePoint, new Vector3(3f, 3f, 3f));
        charge.AddComponent<SoldierChargePoint>();
        MiniMapElement element = charge.AddComponent<MiniMapElement>();
        element.miniMapDisplayType = MiniMap2D.MiniMapDisplayType.SoldierCharge;
        element.team = Team.Neutral;
        Scenes.Child(charge, "SoldierChargeModel").AddComponent<MeshRenderer>();

        GameObject pad = Trigger("JumpPad", JumpPad, new Vector3(3f, 3f, 3f));
        JumpPadScript jump = pad.AddComponent<JumpPadScript>();
        GameObject end = new GameObject("JumpPadEndPoint");
        end.transform.position = JumpPadEnd;
        jump.jumpPadEndPoint = end.transform;
        AudioClip sound = new AudioClip();
        sound.name = "JumpPad";
        jump.jumppadSound = sound;

        GameObject platform = new GameObject("MovingPlatform");
        platform.transform.position = PlatformStart;
        platform.AddComponent<NetworkView>();
        platform.AddComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 4f);
        platform.AddComponent<MeshRenderer>();
        MovingObjectScript mover = platform.AddComponent<MovingObjectScript>();
        mover._startPos = PlatformStart;
        mover._endPos = PlatformEnd;
        mover._framesToComplete = 100;
        GameObject trigger = Trigger("PlatformTrigger", PlatformTrigger, new Vector3(3f, 3f, 3f));
        trigger.AddComponent<TriggeringScript>()._targetObjects = new System.Collections.Generic.List<GameObject> { platform };
    }

    static GameObject Trigger(string name, Vector3 position, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        // Ignore Raycast: shots pass through.
        go.layer = 2;
        return go;
    }
}
