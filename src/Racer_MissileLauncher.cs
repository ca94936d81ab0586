/*
 * Picks a missile target and launches a networked projectile at it. Tagged objects carrying
 * Racer_Missile_Target are collected once into allTargets, after a delay from Awake.
 * TryFireOneShot, the base weapon's per-shot override, filters that list by team, range and line
 * of sight and scores what is left by weighted distance. It then spawns the projectile with
 * Network.Instantiate and hands its area-damage component the shot damage, the colliders to ignore
 * and the shooter's player node. The velocity points at the chosen target, or straight out of the
 * launch point when no target qualifies.
 */
using UnityEngine;
using System.Collections.Generic;

public class Racer_MissileLauncher : Network_Weapon {

    public Rigidbody projectile;

    public string[] targetableTagNames;

    public bool verbose;

    public float initialSpeed = 20f;

    public float targetSearchRangeLimit = 75f;

    /// <summary>
    /// Filled only by PopulateTargetList, so objects spawned or tagged after that single pass are
    /// never considered; destroyed entries stay in the list and are skipped by the null check when
    /// firing.
    /// </summary>
    List<Racer_Missile_Target> allTargets = new List<Racer_Missile_Target>();

    public float waitTimeBeforePopulatingTargetList = 5f;


    public List<Collider> ignoreColliderList = new List<Collider>();

    public float shootFOVPreference = 45f;

    public float multiplierForFOVPreference = 2f;


    public void FireRacerMissile()
    {
        VerbosePrint("firing Racer Missile ");
        Fire();
    }
	
    public void VerbosePrint(string str)
    {
        if(verbose)
        {
            print(str);
        }
    }

    void Awake()
    {
        // Delays the scan by waitTimeBeforePopulatingTargetList seconds (5 by default), so objects
        // that appear in the meantime can be found by their tags.
        Invoke("PopulateTargetList", waitTimeBeforePopulatingTargetList);
    }

    void PopulateTargetList()
    {
        for(int i = 0; i < targetableTagNames.Length; i++)
        {
            GameObject[] targets = GameObject.FindGameObjectsWithTag(targetableTagNames[i]);

            foreach(GameObject go in targets)
            {
                Racer_Missile_Target missileScript = go.GetComponent<Racer_Missile_Target>();

                if(missileScript != null)
                {
                    allTargets.Add(missileScript);
                }
                else
                {
                    Debug.LogError(go.name + " was tagged as a " + targetableTagNames[i] + " without haveing a Racer_Missile_Target script");
                }
            }
        }
    }


    /// <summary>
    /// Returns true only when a linecast from our position to the target first hits something that
    /// counts as the target: the target transform itself, any object with the second targetable
    /// tag, or anything whose root has the first tag. If the line hits nothing at all, for example
    /// because the target has no collider, the result is false.
    /// </summary>
    bool CanSeeTarget(Transform ourPos, Transform target)
    {
        RaycastHit hit = new RaycastHit();

        if(Physics.Linecast(ourPos.position, target.position, out hit))
        {
            if (hit.transform == target)
            {
                return true;
            }
            else if (hit.transform.CompareTag(targetableTagNames[1]))
            {
                return true;
            }
            else if (hit.transform.root.gameObject.CompareTag(targetableTagNames[0]))
            {
                return true;
            }
            else
            {
                VerbosePrint("Couldn't see target " + target.gameObject.name + ". we hit " + hit.transform.gameObject.name + "instead");
            }
        }

        return false;
    }

    protected override void TryFireOneShot()
    {
        // Requires a child named launchPosition; both the distance checks and the spawn pose come
        // from it.
        Transform launchPos = transform.Find("launchPosition");

        Team myTeam = Team.None;
        if(playerNode != null)
        {
            myTeam = playerNode.GetTeam();
        }

        Transform chosenTarget = null;
        float currentBest = targetSearchRangeLimit + 100;
        foreach (Racer_Missile_Target potentialTarget in allTargets)
        {
            if(potentialTarget != null && potentialTarget.targetLocation != null)
            {
                bool shouldAddToPotentialTargets = false;
                if(potentialTarget.ignoreTeamConsideration)
                {
                    shouldAddToPotentialTargets = true;
                }
                else
                {
                    // Without ignoreTeamConsideration a target must be on a real team other than
                    // ours, so Team.None targets are skipped; with no player node, myTeam stays
                    // None and every team-assigned target counts as an enemy.
                    if (potentialTarget.targetTeam != Team.None && potentialTarget.targetTeam != myTeam)
                    {
                        shouldAddToPotentialTargets = true;
                    }
                }

                if(shouldAddToPotentialTargets)
                {
                    // Range is checked on raw distance, before the preference multipliers, so the
                    // multipliers can reorder targets but never pull one in from beyond
                    // targetSearchRangeLimit.
                    float distance = Vector3.Distance(launchPos.position, potentialTarget.targetLocation.position);

                    if(distance <= targetSearchRangeLimit)
                    {
                        if(CanSeeTarget(launchPos, potentialTarget.targetLocation))
                        {
                            // pull in closer if preferred
                            distance *= potentialTarget.targetPreferenceMultiplier;

                            Vector3 forwardA = transform.TransformDirection(Vector3.forward);
                            Vector3 potentialPos = potentialTarget.targetLocation.position - launchPos.position;
                            // The score is distance times the target's preference multiplier,
                            // doubled by default when the target is 45 degrees or more off our
                            // forward axis. Example: a target 40 units away at 60 degrees scores
                            // 80 and loses to one 50 units dead ahead, which scores 50.
                            if(Vector3.Angle(forwardA, potentialPos) >= shootFOVPreference)
                            {
                                distance *= multiplierForFOVPreference;
                            }


                            // WE FOUND A POTENTIAL TARGET!
                            if(chosenTarget == null || distance < currentBest)
                            {
                                // this is the best target we have so far
                                chosenTarget = potentialTarget.targetLocation;
                                currentBest = distance;
                            }
                        }
                        else
                        {
                            VerbosePrint("didn't add target because couldn't see target");
                        }
                    }
                    else
                    {
                        VerbosePrint("didn't add target because it was too far away");
                    }
                }
                else
                {
                    VerbosePrint("didn't add target because it wasn't on the right team of the shooter = " + myTeam + " which was " + potentialTarget.targetTeam);
                }
            }
        }

        // The projectile is spawned even when no target qualifies; the prefab must carry
        // Network_AreaEffectDamageDealer, because the next lines use it without a null check.
        Rigidbody instantiateedRigidBody = Network.Instantiate(projectile, launchPos.position, launchPos.rotation, 0) as Rigidbody;

        
        Network_AreaEffectDamageDealer myAOEScript = instantiateedRigidBody.GetComponent<Network_AreaEffectDamageDealer>();
        myAOEScript.damageWhenHit = GetDamagePerShot();

        myAOEScript.IgnoreColliders(ignoreColliderList);
        myAOEScript.SetNetworkPlayerNode(playerNode);


        if (chosenTarget != null)
        {
            // Velocity is set once, toward where the target is at the moment of firing, at
            // initialSpeed whatever the distance.
            Vector3 dir = chosenTarget.position - launchPos.position;
            instantiateedRigidBody.velocity = dir.normalized * initialSpeed;
            VerbosePrint("found best target");
        }
        else
        {
            instantiateedRigidBody.velocity = launchPos.TransformDirection(new Vector3(0f, 0f, initialSpeed));
            VerbosePrint("couldn't find best target");
        }
    }

}
