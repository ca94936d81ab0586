// The pilot's part of a level: the course's checkpoints with each team's start line, a charge spawn
// point, a speed pad and a missile target (GameLevel places the pilot's item box and the generators
// with their racer triggers).
// The course is a loop driven anticlockwise seen from above: east along z = 0 past both spawns and
// through the blue generator, north at x = 65, west along z = 45, south at x = -70, and east again
// through the red generator. Checkpoints, in the order a car meets them from the red spawn:
//   2 red start line (-10, 0) · 3 blue start line (30, 0) · 4 (65, 25) · 5 (0, 45) ·
//   6 (-70, 25), which resets the count · 1 (-40, 0).
// Each team's spawn lies just before its start line (blue turns round first), so leaving the spawn
// does not count a lap; along the start lines' stretch lie the speed pad (0, 0), the charge
// (10, 0) and, 25 north of the red spawn, off the course, the missile target.
using UnityEngine;

public static class PilotTrack
{
    public static void Build()
    {
        GameObject track = new GameObject("PilotTrack");
        Checkpoint(track, 1, new Vector3(-40f, 1f, 0f), 90f, 12f, false, false, false);
        Checkpoint(track, 2, new Vector3(-10f, 1f, 0f), 90f, 12f, true, false, false);
        Checkpoint(track, 3, new Vector3(30f, 1f, 0f), 90f, 12f, false, true, false);
        Checkpoint(track, 4, new Vector3(65f, 1f, 25f), 0f, 20f, false, false, false);
        Checkpoint(track, 5, new Vector3(0f, 1f, 45f), -90f, 20f, false, false, false);
        Checkpoint(track, 6, new Vector3(-70f, 1f, 25f), 180f, 20f, false, false, true);

        GameObject spawnPoint = new GameObject("RacerChargeSpawnpoint");
        spawnPoint.tag = "Racer_Charges_Spawnpoint";
        spawnPoint.transform.parent = track.transform;
        spawnPoint.transform.position = new Vector3(10f, 1f, 0f);
        spawnPoint.AddComponent<MeshRenderer>();
        GameObject charges = new GameObject("RacerCharges");
        Racer_ChargeSpawnScript spawner = charges.AddComponent<Racer_ChargeSpawnScript>();
        spawner.racerChargePrefab = Charge();
        spawner.racer_Charge_Parent = charges.transform;

        GameObject pad = new GameObject("SpeedBoostPad");
        pad.transform.parent = track.transform;
        pad.transform.position = new Vector3(0f, 1f, 0f);
        Trigger(pad, new Vector3(4f, 4f, 8f));
        pad.AddComponent<RacerSpeedBoostPad>().boostSound = Art.Clip("SpeedPad");

        GameObject target = new GameObject("MissileTarget");
        target.tag = "MissileTarget";
        target.transform.parent = track.transform;
        target.transform.position = GameLevel.RedSpawn + new Vector3(0f, 0f, 25f);
        target.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);
        target.AddComponent<NetworkView>();
        target.AddComponent<DamageReceiver>();
        Racer_Missile_Target aim = target.AddComponent<Racer_Missile_Target>();
        aim.targetLocation = target.transform;
        aim.ignoreTeamConsideration = true;
    }

    // A gate across the course, an upright cube (the same whichever way it turns; wider at the
    // corners), with a child named normal turned so that its up axis points the way the cars drive
    // (Racer_Checkpoint hands that axis to the wrong-way check).
    static void Checkpoint(GameObject track, int number, Vector3 position, float heading, float size, bool red, bool blue, bool reset)
    {
        GameObject gate = new GameObject("Checkpoint" + number);
        gate.transform.parent = track.transform;
        gate.transform.position = position;
        gate.transform.rotation = Quaternion.Euler(0f, heading, 0f);
        Scenes.Child(gate, "normal").transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        Trigger(gate, new Vector3(size, size, size));
        Racer_Checkpoint checkpoint = gate.AddComponent<Racer_Checkpoint>();
        checkpoint.CheckpointType = number;
        checkpoint.redStartLine = red;
        checkpoint.blueStartLine = blue;
        checkpoint.CheckpointTeam = red ? Team.Red : blue ? Team.Blue : Team.None;
        checkpoint.resetToOne = reset;
    }

    static Racer_Charge Charge()
    {
        GameObject charge = new GameObject("Racer_Charge");
        Host.MakePrefab(charge);
        charge.layer = 2;
        charge.AddComponent<SphereCollider>().isTrigger = true;
        charge.GetComponent<SphereCollider>().radius = 1.5f;
        charge.AddComponent<MeshRenderer>();
        Racer_Charge script = charge.AddComponent<Racer_Charge>();
        script.onCollectSound = Art.Clip("ChargeCollect");
        return script;
    }

    // On layer 2, Ignore Raycast, so shots and missile sights pass through it.
    static void Trigger(GameObject go, Vector3 size)
    {
        go.layer = 2;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
    }
}
