/*
 * Clamps each axis of the Rigidbody2D velocity to plus or minus maxVelocity every physics step, so
 * x 12 with maxVelocity.x 8 becomes 8.
 */
using UnityEngine;

public class LimitVelocity : MonoBehaviour
{
    public Vector2 maxVelocity;
    Rigidbody2D body;


    void Start()
    {
        body = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        Vector2 newVelocity = body.velocity;
        newVelocity.x = Mathf.Clamp(newVelocity.x, -maxVelocity.x, maxVelocity.x);
        newVelocity.y = Mathf.Clamp(newVelocity.y, -maxVelocity.y, maxVelocity.y);
        body.velocity =  newVelocity;
    }
}
