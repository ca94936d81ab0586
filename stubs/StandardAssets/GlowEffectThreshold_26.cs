// Replaces a Standard Assets glow image effect variant; draws nothing (EffectController only switches it on and off).
using UnityEngine;

public class GlowEffectThreshold_26 : MonoBehaviour
{
}
