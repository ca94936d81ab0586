/*
 * Gives each wheel the compression difference times the coefficient, with opposite signs; for
 * example, 0.2 and 0.1 give 1000 and -1000.
 */
using UnityEngine;

public class AntiRollBar : MonoBehaviour
{
	public Wheel wheel1;
	public Wheel wheel2;
	public float coefficient = 10000f;

	void FixedUpdate ()
	{
		float arb = (wheel1.compression - wheel2.compression) * coefficient;
		wheel1.suspensionForceInput = arb;
		wheel2.suspensionForceInput = -arb;
	}
}
