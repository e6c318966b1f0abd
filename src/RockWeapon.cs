/*
 * Throws a rock in the player's facing direction and sends OnRockHit to Enemy-layer objects it
 * strikes. It destroys the rock when it slows to minMagnitude, outlives its lifetime, or receives
 * OnScreenExit.
 */
using UnityEngine;

public class RockWeapon : MonoBehaviour
{
    public Vector2 throwVelocity;
    public float minMagnitude;
    
    public float lifetime;
    public AudioClip hitSound;

    Rigidbody2D body;
    AudioSource sounds;

    float timeActive;

    void Start ()
    {
        body = GetComponent<Rigidbody2D>();
        sounds = GetComponent<AudioSource>();

        throwVelocity.x *= PlayerScript.instance.facingDirection;
        body.velocity = throwVelocity;
    }

    void Update ()
    {
        // Checked from the first frame, so a throwVelocity at or below minMagnitude destroys the
        // rock at once.
        if (body.velocity.magnitude <= minMagnitude)
            Destroy(gameObject);

        timeActive += Time.deltaTime;

        if (timeActive >= lifetime)
            Destroy(gameObject);
    }

    void OnCollisionEnter2D (Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
            collision.gameObject.SendMessageUpwards("OnRockHit", gameObject, SendMessageOptions.DontRequireReceiver);

        // Skips while a sound is still playing, so quick bounces do not stack hit sounds.
        if (!sounds.isPlaying)
            sounds.PlayOneShot(hitSound);
    }

    void OnScreenExit ()
    {
        Destroy(gameObject);
    }
}
