// Replaces the Standard Assets colour correction image effect; draws nothing (EffectController only switches it on and off).
using UnityEngine;

public class ColorCorrectionEffect : MonoBehaviour
{
}
