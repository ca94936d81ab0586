/*
 * Applies drag on each local axis, scaled by the squared speed and opposite its sign. For example,
 * a local z speed of 10 with coefficient 0.5 gives -2*0.5*10*10 = -100.
 */
using UnityEngine;

public class AerodynamicResistance : MonoBehaviour {
	
	public Vector3 coefficients = new Vector3 (3f, 4f, 0.5f);
	
	void FixedUpdate() {
		Vector3 velocity = transform.InverseTransformDirection(rigidbody.velocity);
		Vector3 absVelocity = new Vector3(Mathf.Abs(velocity.x), Mathf.Abs(velocity.y), Mathf.Abs(velocity.z));
		Vector3 dragForce = Vector3.Scale(Vector3.Scale(velocity, absVelocity), -2f * coefficients);
		rigidbody.AddForce(transform.TransformDirection(dragForce));
	}
}
