/*
 * Walks the local soldier with w/a/s/d (the Horizontal and Vertical axes) through its
 * CharacterController, at speed units a second along its own facing. AddBoost multiplies that speed
 * for a while (a later boost replaces an earlier one), ClearBoosts ends it, and SetAllowMovement
 * stops or resumes the walking, as the jump pad does while the soldier flies.
 */
using UnityEngine;

public class FPS_Walker_CS : MonoBehaviour {
	public float speed = 6.0f;
	
	private bool allowMovement = true;
	private float boostMultiplier = 1.0f;
	private float boostEndTime = 0.0f;
	
	public void AddBoost(float speedMultiplier, float duration)
	{
		boostMultiplier = speedMultiplier;
		boostEndTime = Time.time + duration;
	}
	
	public void ClearBoosts()
	{
		boostEndTime = 0.0f;
	}
	
	public void SetAllowMovement(bool allow)
	{
		allowMovement = allow;
	}
	
	void FixedUpdate()
	{
		// The player script destroys the controller while the soldier respawns.
		CharacterController controller = GetComponent<CharacterController>();
		if (!allowMovement || controller == null)
			return;
		
		Vector3 moveDirection = transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));
		moveDirection *= speed;
		if (Time.time < boostEndTime)
			moveDirection *= boostMultiplier;
		
		controller.Move(moveDirection * Time.deltaTime);
	}
}
