// Replaces a community planar reflection script; draws nothing (EffectController only switches it on and off).
using UnityEngine;

public class Generate2DReflection : MonoBehaviour
{
}
