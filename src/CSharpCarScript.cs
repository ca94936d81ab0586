/*
 * Drives the local pilot's car through its rigidbody: w/s (Vertical) push it forward or back with
 * engineForce, a/d (Horizontal) turn it at turnSpeed degrees a second (mirrored when reversing),
 * it keeps moving the way it faces, coasts to a stop by coastDeceleration without throttle, and
 * goes no faster than topSpeed (metres a second). UseBoostItem pushes it at full throttle with
 * force times the engine force and top speed for duration seconds. Disabled, or while the car is
 * dead (no health) until it respawns, it does nothing.
 */
using UnityEngine;

public class CSharpCarScript : MonoBehaviour {
	public float topSpeed = 40.0f;
	public float engineForce = 20.0f;
	public float turnSpeed = 90.0f;
	public float coastDeceleration = 5.0f;
	
	private float boostForce = 1.0f;
	private float boostEndTime = 0.0f;
	
	public float GetCurrentSpeed()
	{
		return rigidbody.velocity.magnitude;
	}
	
	public void UseBoostItem(float force, float duration)
	{
		boostForce = force;
		boostEndTime = Time.time + duration;
	}
	
	public void ClearBoosts()
	{
		boostEndTime = 0.0f;
	}
	
	void FixedUpdate()
	{
		if (GetComponent<DamageReceiver>().GetHealth() <= 0)
			return;
		
		float throttle = Input.GetAxis("Vertical");
		float steer = Input.GetAxis("Horizontal");
		float maxSpeed = topSpeed;
		
		if (Time.time < boostEndTime)
		{
			throttle = boostForce;
			maxSpeed = topSpeed * boostForce;
		}
		
		float speed = Vector3.Dot(rigidbody.velocity, transform.forward);
		if (speed < 0)
			steer = -steer;
		transform.Rotate(0, steer * turnSpeed * Time.deltaTime, 0);
		
		if (throttle == 0)
			speed = speed > 0 ? Mathf.Max(0, speed - coastDeceleration * Time.deltaTime) : Mathf.Min(0, speed + coastDeceleration * Time.deltaTime);
		rigidbody.velocity = transform.forward * speed;
		rigidbody.AddForce(transform.forward * throttle * engineForce);
		
		if (rigidbody.velocity.magnitude > maxSpeed)
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
	}
}
