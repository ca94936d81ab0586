/*
 * Boosts a racer car when any of its colliders enters this trigger, finding the car through the
 * collider's root object. Only the locally controlled car applies the boost and plays the sound,
 * so each client boosts only its own car.
 */
using UnityEngine;

public class RacerSpeedBoostPad : MonoBehaviour {
    public AudioClip boostSound;
    public float speedBoostDuration = 1f;
    public float speedBoostForce = 1.5f;

    void OnTriggerEnter(Collider other)
    {
        Transform root = other.gameObject.transform.root;

        GameObject go = root.gameObject;
        

        NetworkRacerPlayerScript racer = go.GetComponent<NetworkRacerPlayerScript>();

        if (racer != null && racer.localPlayer)
        {
            racer.ApplyBoost(speedBoostForce, speedBoostDuration);

            AudioSource.PlayClipAtPoint(boostSound, transform.position);
        }
    }
}
