/*
 * Marks an object as a missile target with the point to aim at, its team and a weight the launcher
 * applies to its distance when ranking targets.
 */
using UnityEngine;

public class Racer_Missile_Target : MonoBehaviour {

    public Transform targetLocation;

    public Team targetTeam;

    public bool ignoreTeamConsideration = false;

    public float targetPreferenceMultiplier = 1f;
    // smaller values mean the missile will see this as closer than it actually is, min = 0
    // 1 = no adjustment
    // > 1 means it'll see this as further away than it is
}
