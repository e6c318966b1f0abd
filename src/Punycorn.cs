/*
 * Runs a boss that triggers once it is within 12 units to the right of the camera: it restarts the
 * music with the boss clip, shows the health bar, enables the spawner and starts BossSequence. The
 * sequence ramps movement speeds from zero up to the minimums. After that, Update scales the
 * speeds between minimum and maximum by the fraction of health lost.
 */
using System.Collections;
using UnityEngine;

public class Punycorn : MonoBehaviour
{
    public MovingPlatformScript movementScript;
    public float xSpeedMax;
    public float xSpeedMin;
    public float ySpeedMax;
    public float ySpeedMin;
    public EnemyScript enemyScript;

    public bool moving;
    public Transform bossTransform;
    public AudioClip bossMusic;
    AudioClip previousMusic;
    public Color dialogueColour;
    float totalHealth;

    public Spawner spawnScript;

    bool firstLine;
    bool secondLine;

    bool hitTargetSpeed;

    void Awake()
    {
        movementScript.xSpeed = 0;
        movementScript.ySpeed = 0;

        // Captured at full health as the base for the lost-health fraction.
        totalHealth = enemyScript.health;
    }

    // Use this for initialization
    void Start()
    {
        BossHealthBar.instance.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!moving && bossTransform.position.x < Camera.main.transform.position.x + 12)
        {
            moving = true;

            MusicPlayer.instance.music.Stop();
            MusicPlayer.instance.music.clip = bossMusic;
            MusicPlayer.instance.music.time = 0;
            MusicPlayer.instance.music.Play();
            MusicPlayer.instance.resetOnDeath = true;
            
            BossHealthBar.instance.gameObject.SetActive(true);
            StartCoroutine(BossSequence());

            spawnScript.enabled = true;
        }

        // Update waits for hitTargetSpeed so its lerp does not fight the ramp in BossSequence.
        if (moving && hitTargetSpeed)
        {
            // With 0 health lost the speeds are at their minimums, matching where the ramp ended.
            float healthPercentage = 1 - (enemyScript.health / totalHealth);
            movementScript.xSpeed = Mathf.Lerp(xSpeedMin, xSpeedMax, healthPercentage);
            movementScript.ySpeed = Mathf.Lerp(ySpeedMin, ySpeedMax, healthPercentage);

            if (!firstLine && enemyScript.health <= 40)
            {
                firstLine = true;
            }

            if (!secondLine && enemyScript.health <= 20)
            {
                secondLine = true;
            }
        }
    }

    IEnumerator BossSequence()
    {
        Vector2 currentSpeed = new Vector2();
        Vector2 targetSpeed = new Vector2(xSpeedMin, ySpeedMin);
        do
        {
            // Speeds are read back from movementScript on each pass, so changes made elsewhere are
            // included.
            currentSpeed.x = movementScript.xSpeed;
            currentSpeed.y = movementScript.ySpeed;
            // Both speeds move together as one vector at 50 units per second. For example, a
            // target of (3,4) from (0,0) is 5 units away and is reached in 0.1 seconds.
            currentSpeed = Vector2.MoveTowards(currentSpeed, targetSpeed, 50f * Time.deltaTime);
            movementScript.xSpeed = currentSpeed.x;
            movementScript.ySpeed = currentSpeed.y;

            yield return null;
        } while (Vector2.Distance(currentSpeed, targetSpeed) > Mathf.Epsilon);

        hitTargetSpeed = true;
        yield return null;
    }
}
