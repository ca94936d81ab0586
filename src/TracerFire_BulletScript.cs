/*
 * Moves the tracer a share of its remaining distance toward the target each frame, slowing as it
 * nears, and destroys it within 0.1 units.
 */
using UnityEngine;

public class TracerFire_BulletScript : MonoBehaviour {
	private Vector3 endPos;
	public float speed = 10f;
	
	void Update()
	{
	    transform.position = Vector3.Lerp(transform.position, endPos, Time.deltaTime * speed);
	    if (Vector3.Distance(transform.position, endPos) < 0.1f)
	        {
	        Destroy(gameObject);
	    }
	}
	
	//called to set its target location
	public void SetTargetPos(Vector3 targetPos)
	{
		endPos = targetPos;
	}
}
