/*
 * Runs a boss that triggers once it is within 15 units to the right of the camera: it restarts the
 * music with the boss clip, shows the health bar and starts BossSequence. The sequence drops the
 * boss to stopYPos, shakes the camera, and dips and raises a wing. It then loops fire bursts that
 * pause movement while the spawner runs; at 15 health or less the bursts come faster and movement
 * switches to maximum speeds. Separately, Update spawns spike balls or death blocks on a timer
 * once health reaches startSpikesAtHealth, whether or not the sequence has started.
 */
using UnityEngine;
using System.Collections;

public class GiantClaw : MonoBehaviour
{
    public LocalMovingScript movementScript;
    public float xSpeedMax;
    public float xSpeedMin;
    public float ySpeedMax;
    public float ySpeedMin;
    public EnemyScript enemyScript;

    public bool moving;
    public Transform bossTransform;
    public AudioClip bossMusic;
    AudioClip previousMusic;

    public Spawner spawnScript;

    public float stopYPos;
    public float fallSpeed;
    public Transform wing;
    public AudioClip landSound;

    public GameObject bloodParticles;

    public Spawner spawner;
    public tk2dSpriteAnimator anim;

    public Transform[] spawners;
    public GameObject spikeBall;
    public GameObject deathBlock;
    public float startSpikesAtHealth;
    public float minSpikesTime;
    public float maxSpikesTime;
    float spikesTime;
    float lastSpike;

    void Awake()
    {
        // Holds the boss still until BossSequence assigns the minimum speeds.
        movementScript.xSpeed = 0;
        movementScript.ySpeed = 0;
    }

    // Use this for initialization
    void Start()
    {
        // The health bar stays hidden until Update triggers the boss.
        BossHealthBar.instance.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!moving && bossTransform.position.x < Camera.main.transform.position.x + 15)
        {
            moving = true;

            MusicPlayer.instance.music.Stop();
            MusicPlayer.instance.music.clip = bossMusic;
            MusicPlayer.instance.music.time = 0;
            MusicPlayer.instance.music.Play();
            MusicPlayer.instance.resetOnDeath = true;

            BossHealthBar.instance.gameObject.SetActive(true);

            StartCoroutine(BossSequence());
        }

        // This runs every frame regardless of the moving flag. The interval goes from
        // maxSpikesTime at the threshold to minSpikesTime at zero health.
        if (enemyScript.health <= startSpikesAtHealth)
        {
            float spikesPercentage = Mathf.InverseLerp(0, startSpikesAtHealth, enemyScript.health);
            spikesTime = Mathf.Lerp(minSpikesTime, maxSpikesTime, spikesPercentage);
            if (Time.time - lastSpike > spikesTime)
            {
                SpawnSpikeBall();
                lastSpike = Time.time;
            }
        }
    }

    void SpawnSpikeBall()
    {
        Instantiate(GameControl.difficulty > 2 ? deathBlock : spikeBall, spawners[Random.Range(0, spawners.Length)].position, Quaternion.identity);
    }

    IEnumerator BossSequence()
    {
        movementScript.xSpeed = xSpeedMin;
        movementScript.ySpeed = ySpeedMin;

        while (bossTransform.position.y > stopYPos)
        {
            Vector3 pos = bossTransform.position;
            // MoveTowards does not overshoot, so the loop ends with y exactly at stopYPos.
            pos.y = Mathf.MoveTowards(pos.y, stopYPos, fallSpeed * Time.deltaTime);
            bossTransform.position = pos;
            yield return null;
        }

        SoundEffectPlayer.instance.Play(landSound, true);
        CameraScript.mainCamera.ScreenShake(1f, 40, 0.4f);

        //Wing down, then back up
        Vector3 wingPos = wing.localPosition;
        Vector3 dropWingPos = wingPos + Vector3.down;
        while (Vector3.Distance(wing.localPosition, dropWingPos) > 0.1f)
        {
            // Lerping by a fraction each frame slows the wing as it nears the target, so the loop
            // stops within 0.1 units instead of waiting for an exact match.
            wing.localPosition = Vector3.Lerp(wing.localPosition, dropWingPos, (fallSpeed/5) * Time.deltaTime);
            yield return null;
        }

        // The rise accelerates: speed grows by 8 units per second every second, so after one
        // second the wing moves at 8 units per second.
        float upSpeed = 0;
        while (Vector3.Distance(wing.localPosition, wingPos) > Mathf.Epsilon)
        {
            wing.localPosition = Vector3.MoveTowards(wing.localPosition, wingPos, upSpeed * Time.deltaTime);
            upSpeed += 8f * Time.deltaTime;
            yield return null;
        }
        // Snaps exactly to the starting position once the loop ends.
        wing.localPosition = wingPos;

        float lastFire = Time.time;
        float fireSpeed = 1.167f;
        // This gives 0.5 seconds of fire every 1.167 seconds. The inner wait also ends early if
        // health reaches zero.
        float fireLength = 6f/12;
        while (enemyScript.health > 0)
        {
            if (Time.time - lastFire >= fireSpeed)
            {
                spawner.active = true;
                movementScript.active = false;
                anim.Play("Giant Claw Fire");
                float startedFire = Time.time;
                while (Time.time < startedFire + fireLength && enemyScript.health > 0)
                {
                    yield return null;
                }
                anim.Play("Giant Claw");
                spawner.active = false;
                movementScript.active = true;
                lastFire = Time.time;
            }
            // Checked on every pass, so once health is 15 or less the faster timing (0.5 s
            // interval, 0.3 s burst) and maximum speeds stay in force.
            if(enemyScript.health <= 15)
            {
                fireSpeed = 0.5f;
                fireLength = 0.3f;
                movementScript.xSpeed = xSpeedMax;
                movementScript.ySpeed = ySpeedMax;
            }

            yield return null;
        }

        movementScript.xSpeed = 4;
        movementScript.ySpeed = 10;
        movementScript.yDistance = 1.5f;
        movementScript.xDistance = 1;

        bloodParticles.SetActive(true);
    }
}
