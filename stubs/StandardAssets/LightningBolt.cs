// Replaces the LightningBolt script of Unity's procedural examples (with this game's
// moveTowardsTarget): a bolt aimed at a target that, when told to, travels toward it.
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
    public Transform target;
    public bool moveTowardsTarget;
    public float speed = 20f;

    void Update()
    {
        if (moveTowardsTarget && target != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
    }
}
