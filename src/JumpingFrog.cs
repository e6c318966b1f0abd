/*
 * Switches the frog between jump and idle animations based on vertical velocity. From the jump's
 * fourth frame on, it spins the sprite with the box collider off.
 */
using UnityEngine;

public class JumpingFrog : MonoBehaviour
{
    public Rigidbody2D body;
    public tk2dSpriteAnimator anim;
    public tk2dSprite sprite;
    public BoxCollider2D boxCollider;
    public CircleCollider2D circleCollider;

    void Update()
    {
        if (body.velocity.y >= 5)
        {
            anim.Play("Battle Frog Jump");
        }
        else if (body.velocity.y == 0 && anim.IsPlaying("Battle Frog Jump"))
        {
            anim.Play("Battle Frog Idle");
        }

        if (anim.IsPlaying("Battle Frog Jump") && anim.CurrentFrame >= 3)
        {
            // Spins clockwise at 1500 degrees per second. Otherwise the rotation snaps back to
            // zero.
            sprite.transform.Rotate(new Vector3(0, 0, -1500 * Time.deltaTime));
        }
        else
        {
            sprite.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        boxCollider.enabled = !(anim.IsPlaying("Battle Frog Jump") && anim.CurrentFrame >= 3);
    }
}
