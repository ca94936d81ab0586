// Replaces the Wheel script of a car-physics sample: holds the suspension values that AntiRollBar
// reads and writes (the car script moves the car itself).
using UnityEngine;

public class Wheel : MonoBehaviour
{
    public float compression;
    public float suspensionForceInput;
}
