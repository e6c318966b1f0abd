/*
 * Controls a bouncing boss that activates once it is within 15 units to the right of the camera:
 * it switches the music, shows dialogue and the health bar, and enables BouncingScript. Each
 * landing after a bounce starts a burst of three fireballs. After numberOfJumps bounces it turns
 * into Jekyll for four seconds, with its colliders off and, after half a second, damage allowed.
 * Update and the two coroutines share isJekyll, landed and isFiring so that bursts don't overlap
 * and firing stops during the change.
 */
using System.Collections;
using UnityEngine;

public class Hyde : MonoBehaviour 
{
    bool active;

    public Transform bossTransform;
    public AudioClip bossMusic;
    public Color dialogueColour;
    public tk2dSpriteAnimator anim;
    Rigidbody2D body;
    public float xMin, xMax;
    BouncingScript bounceScript;
    EnemyScript enemyScript;
    bool isJekyll;

    public int numberOfJumps = 5;
    public GameObject fireball;

    bool landed;
    public Transform fireballSpawnPoint;

    public Collider2D[] hydeColliders;
    public AudioClip attackSound;
    public AudioSource sounds;

    float timeActive;
    bool isFiring;

    void Start()
    {
        BossHealthBar.instance.gameObject.SetActive(false);
        body = GetComponent<Rigidbody2D>();
        bounceScript = GetComponent<BouncingScript>();
        enemyScript = GetComponent<EnemyScript>();
    }

    void Update()
    {
        if (!active && bossTransform.position.x < Camera.main.transform.position.x + 15)
        {
            MusicPlayer.instance.music.Stop();
            MusicPlayer.instance.music.clip = bossMusic;
            MusicPlayer.instance.music.time = 0;
            MusicPlayer.instance.music.Play();
            MusicPlayer.instance.resetOnDeath = true;

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_hyde"], dialogueColour, LocalizedText.strings["hyde-1"]));

            active = true;
            BossHealthBar.instance.gameObject.SetActive(true);
            bounceScript.enabled = true;
        }

        if (active)
        {
            //Are we in the air?
            bool isFalling = body.velocity.y != 0;

            //Play correct animation
            if (!isJekyll)
            {
                anim.Play(isFalling ? "Hyde-Jump" : "Hyde-Idle");
            }

            if (!isFalling)
            {
                //Change facing direction when we reach the edge of the area
                if (bossTransform.position.x <= xMin + 2)
                {
                    bounceScript.facingDirection = 1;
                }
                else if (bossTransform.position.x >= xMax - 2)
                {
                    bounceScript.facingDirection = -1;
                }
            }

            //If we've made all our hops, turn into Jekyll
            if (bounceScript.bounceCount >= numberOfJumps)
            {
                // Reset first so the check is false on the next frame and BecomeJekyll starts only
                // once per cycle.
                bounceScript.bounceCount = 0;
                StartCoroutine(BecomeJekyll());
            }

            // landed marks the first grounded frame after a fall, so a burst can start once per
            // landing; it is cleared again on takeoff.
            if (!isFalling && !landed)
            {
                // bounceCount > 0 skips any landing before a bounce has been made.
                if (bounceScript.bounceCount > 0 && !isJekyll && !isFiring)
                {
                    StartCoroutine(Fireballs());
                }

                landed = true;
            }

            if (landed && isFalling)
            {
                landed = false;
                // Taking off clears isFiring, so a burst cut short by the change to Jekyll does
                // not block the next landing's burst.
                isFiring = false;
            }

            timeActive += Time.deltaTime;
        }
    }

    void LateUpdate()
    {
        // Clamping starts only after the boss has been active for 2 seconds; timeActive grows only
        // while active.
        if(timeActive > 2)
        {
            Vector3 pos = bossTransform.position;
            pos.x = Mathf.Clamp(pos.x, xMin, xMax);
            bossTransform.position = pos;
        }
    }

    IEnumerator BecomeJekyll()
    {
        bounceScript.enabled = false;

        // isJekyll is set before the animation so Update stops playing Hyde animations and
        // Fireballs stops at its next check.
        isJekyll = true;
        EnableColliders(false);

        anim.Play("Hyde-Transform");

        yield return new WaitForSeconds(0.5f);

        // Damage is allowed for 3.5 seconds, from 0.5 s to 4 s into the change.
        enemyScript.invincible = false;

        yield return new WaitForSeconds(3.5f);

        enemyScript.invincible = true;
        anim.Play("Hyde-Idle");

        EnableColliders(true);

        isJekyll = false;
        bounceScript.enabled = true;
    }

    IEnumerator Fireballs()
    {
        if (isFiring)
        {
            yield break;
        }
        isFiring = true;

        // When started from Update, landed is still false here, because the coroutine runs up to
        // its first yield before Update sets landed.
        if (landed)
        {
            yield break;
        }

        for (int f = 0; f < 3; f++)
        {
            yield return new WaitForSeconds(0.334f);

            if (isJekyll)
            {
                //We changed to Jekyll, stop firing
                yield break;
            }

            GameObject fire = Instantiate(fireball, fireballSpawnPoint.position, Quaternion.identity);
            WavePattern wavePattern = fire.GetComponent<WavePattern>();
            // Casting the sign gives 1 when the boss is right of or level with the player, and -1
            // when it is left. The speed's magnitude is kept, only its sign is set, and the y
            // scale is flipped to match.
            int attackDirection = (int)Mathf.Sign(bossTransform.position.x - PlayerScript.instance.transform.position.x);
            wavePattern.horizontalSpeed = Mathf.Abs(wavePattern.horizontalSpeed) * attackDirection;
            fire.transform.localScale = new Vector3(1, attackDirection, 1);

            sounds.PlayOneShot(attackSound);
        }
        isFiring = false;
    }

    void EnableColliders(bool enable)
    {
        foreach (Collider2D c in hydeColliders)
        {
            c.enabled = enable;
        }
    }
}
