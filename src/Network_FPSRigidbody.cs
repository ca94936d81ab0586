/*
 * Holds whether this soldier stands on a moving platform, as NetworkFPSPlayerScript's
 * RPCOnElevator tells other peers.
 */
using UnityEngine;

public class Network_FPSRigidbody : MonoBehaviour {
	public bool onElevator = false;
}
