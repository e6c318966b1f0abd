/*
 * Throws a bomb in the player's facing direction and replaces it with explosionPrefab on its first
 * physical collision.
 */
using UnityEngine;

public class FBombWeapon : MonoBehaviour
{
    public Vector2 throwVelocity;
    public GameObject explosionPrefab;
    
    Rigidbody2D body;

    void Start ()
    {
        body = GetComponent<Rigidbody2D>();
        // The x component is multiplied by facingDirection, e.g. with facingDirection -1, (4, 3)
        // becomes (-4, 3).
        throwVelocity.x *= PlayerScript.instance.facingDirection;
        body.velocity = throwVelocity;
    }

    void OnCollisionEnter2D (Collision2D collision)
    {
        Instantiate(explosionPrefab, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
