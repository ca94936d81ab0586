// The hacker's part of a level: four hacker nodes (each team's base, a middle node and an unlockable
// one behind its rubble) with their beam, shield and explosion prefabs, and a sentry turret under each
// node's turret parent. Seen from GameLevel's WorldCamera, which the hacker's map copies, the red base
// is at the map's left, the blue base at its right, the middle node in the centre and the unlockable
// node above it.
using UnityEngine;

public static class HackerWorld
{
    /// <summary>
    /// Node ids 1 to 4; Build gives each one to exactly one node through NodeId.
    /// </summary>
    public const int RedBaseId = 1;
    public const int BlueBaseId = 2;
    public const int MiddleId = 3;
    public const int UnlockableId = 4;

    /// <summary>
    /// Builds the five effect prefabs once and hands the same instances to all four nodes. It then
    /// adds the rubble tied to the unlockable node.
    /// </summary>
    public static void Build()
    {
        GameObject redBeam = Beam("RedLightbeam");
        GameObject blueBeam = Beam("BlueLightbeam");
        GameObject shieldBeam = Beam("ShieldLightbeam");
        GameObject shield = Beam("Shield");
        // Only the Shield prefab gets the UV animation; its speed of 1 is twice the pilot shield's
        // 0.5.
        shield.AddComponent<PuzzleShieldUvAnimationScript>().iSpeed = 1f;
        GameObject explosion = new GameObject("NodeExplosion");
        Host.MakePrefab(explosion);
        explosion.AddComponent<ParticleEmitter>();

        // Node reads this array by index 0 to 4 as red beam, blue beam, shield beam, shield and
        // explosion. Reordering the array would swap which prefab each node field receives.
        GameObject[] prefabs = { redBeam, blueBeam, shieldBeam, shield, explosion };
        // The fifth argument is the node's ProgressMultiplier: 1 at each base, 2 at the middle
        // node and 3 at the unlockable one. The bases at x = -100 and 100 lie on the left and
        // right edges of GameLevel's minimap square, whose corners are at ±100.
        Node("HackerNode_RedBase", RedBaseId, new Vector3(-100f, 0f, 0f), Team.Red, 1, prefabs);
        Node("HackerNode_BlueBase", BlueBaseId, new Vector3(100f, 0f, 0f), Team.Blue, 1, prefabs);
        Node("HackerNode_Middle", MiddleId, Vector3.zero, Team.None, 2, prefabs);
        NetworkHackerNodeScript unlockable = Node("HackerNode_Unlockable", UnlockableId, new Vector3(0f, 0f, 60f), Team.None, 3, prefabs);
        // The unlockable node starts both unlockable and locked, and the rubble below is handed
        // this script.
        unlockable.IsUnlockable = true;
        unlockable.isLocked = true;

        // The rubble in front of the unlockable node: shooting it down unlocks the node.
        GameObject rubble = new GameObject("UnlockableNodeRubble");
        // The rubble's box is 2 deep around z = 50, so it spans z 49 to 51. That places it in
        // front of the node's 6-unit box (z 57 to 63), on the side facing the middle node at the
        // origin.
        rubble.transform.position = new Vector3(0f, 0f, 50f);
        rubble.AddComponent<NetworkView>();
        rubble.AddComponent<BoxCollider>().size = new Vector3(6f, 4f, 2f);
        rubble.AddComponent<DamageReceiver>();
        UnlockableNodeRubble script = rubble.AddComponent<UnlockableNodeRubble>();
        script.hackerNodeAssociated = unlockable;
        GameObject rubbleShell = Scenes.Child(rubble, "RubbleShell", Vector3.zero);
        rubbleShell.AddComponent<MeshRenderer>();
        // The shell, not the rubble root, is both the missile target and nodeShell.
        // ignoreTeamConsideration is set only here; the node and turret targets keep its default.
        Racer_Missile_Target shellTarget = rubbleShell.AddComponent<Racer_Missile_Target>();
        shellTarget.targetLocation = rubbleShell.transform;
        shellTarget.ignoreTeamConsideration = true;
        script.nodeShell = rubbleShell;
    }

    /// <summary>
    /// Returns the node's script so that Build can mark the unlockable node after this shared
    /// setup.
    /// </summary>
    static NetworkHackerNodeScript Node(string name, int id, Vector3 position, Team baseTeam, int multiplier, GameObject[] prefabs)
    {
        GameObject node = new GameObject(name);
        // All four nodes share the HackerNode tag and the same fight length, goal score and bonus
        // multiplier; only id, position, base team and multiplier differ.
        node.tag = "HackerNode";
        node.transform.position = position;
        node.AddComponent<NetworkView>();
        node.AddComponent<BoxCollider>().size = new Vector3(6f, 6f, 6f);
        Racer_Missile_Target target = node.AddComponent<Racer_Missile_Target>();
        target.targetLocation = node.transform;
        MiniMapElement element = node.AddComponent<MiniMapElement>();
        element.miniMapDisplayType = MiniMap2D.MiniMapDisplayType.HackerNode;
        Scenes.Child(node, "Hackernode", Vector3.zero).AddComponent<MeshRenderer>();

        NetworkHackerNodeScript script = node.AddComponent<NetworkHackerNodeScript>();
        script.NodeId = id;
        script.baseTeam = baseTeam;
        script.ProgressMultiplier = multiplier;
        script.HackerFightLength = 60;
        script.HackerFightGoalScore = 30;
        script.HackerFightBonusMultiplier = 2;
        // Art.Texture makes a new texture on each call, so every node gets its own three team
        // textures.
        script.neutralTeamTex = Art.Texture("HackerNodeNeutral");
        script.redTeamTex = Art.Texture("HackerNodeRed");
        script.blueTeamTex = Art.Texture("HackerNodeBlue");
        script.RedLightbeamPrefab = prefabs[0];
        script.BlueLightbeamPrefab = prefabs[1];
        script.ShieldLightbeamPrefab = prefabs[2];
        script.ShieldPrefab = prefabs[3];
        script.explosionPrefab = prefabs[4];

        // One turret a node, unlocked from the start only at a team's own base (the Turret item
        // unlocks the others).
        GameObject turrets = Scenes.Child(node, "Turrets", Vector3.zero);
        script.turretParentGameObject = turrets;
        // The single turret stands 8 units along the node's +x and is unlocked only for the node's
        // base team. The middle and unlockable nodes have Team.None, so their turrets start locked
        // for both teams.
        Turret(turrets, new Vector3(8f, 0f, 0f), baseTeam);
        return script;
    }

    static void Turret(GameObject parent, Vector3 localPosition, Team unlockedFor)
    {
        GameObject turret = Scenes.Child(parent, "SentryTurret", localPosition);
        turret.tag = "HackerTurret";
        turret.layer = 17;
        turret.AddComponent<NetworkView>();
        turret.AddComponent<BoxCollider>().size = new Vector3(2f, 3f, 2f);
        DamageReceiver hp = turret.AddComponent<DamageReceiver>();
        Racer_Missile_Target target = turret.AddComponent<Racer_Missile_Target>();
        target.targetLocation = turret.transform;
        MiniMapElement element = turret.AddComponent<MiniMapElement>();
        element.miniMapDisplayType = MiniMap2D.MiniMapDisplayType.HackerTurret;
        Network_SentryGunAI ai = turret.AddComponent<Network_SentryGunAI>();
        // The AI is given the turret's own DamageReceiver as hp.
        ai.hp = hp;
        // Worked cases: Team.Red gives red true and blue false, Team.Blue gives the reverse, and
        // Team.None gives both false.
        ai.isUnlockedForRed = unlockedFor == Team.Red;
        ai.isUnlockedForBlue = unlockedFor == Team.Blue;
        ai.baseDamage = 5f;
        ai.damageIncreasePerLevel = 1f;
        ai.targetRangeIncreasePerLevel = 2f;
        ai.attackRangeIncreasePerLevel = 2f;
        ai.rotationSpeedIncreasePerLevel = 0.5f;
        ai.maxHealthIncreasePerLevel = 20;
        ai.activateSound = Art.Clip("TurretActivate");
        ai.deactivateSound = Art.Clip("TurretDeactivate");
        GameObject model = Scenes.Child(turret, "TurretModel", Vector3.zero);
        model.AddComponent<MeshRenderer>();
        ai.turretRoot = model;
        // The gun sits 1.5 units along the turret's local +z; its damage of 5 equals the AI's
        // baseDamage.
        GameObject gunLocation = Scenes.Child(turret, "TurretGunLocation", new Vector3(0f, 0f, 1.5f));
        gunLocation.AddComponent<NetworkView>();
        Network_TurretGun gun = gunLocation.AddComponent<Network_TurretGun>();
        gun.isInfiniteAmmo = true;
        gun.damage = 5f;
        gun.range = 60f;
        gun.weaponSound = Art.Clip("TurretShot");
        gun.muzzleFlash = Scenes.Child(gunLocation, "MuzzleFlash", Vector3.zero).AddComponent<MeshRenderer>();
    }

    static GameObject Beam(string name)
    {
        GameObject beam = new GameObject(name);
        Host.MakePrefab(beam);
        // Each beam prefab starts with its renderer switched off.
        beam.AddComponent<MeshRenderer>().enabled = false;
        return beam;
    }
}
