// Replaces a motion blur image effect; draws nothing (EffectController only switches it on and off).
using UnityEngine;

public class MotionBlurEdge : MonoBehaviour
{
}
