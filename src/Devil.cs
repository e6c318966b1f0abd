/*
 * Drives a boss whose movement speeds rise as its health falls. It shows one line of dialogue at
 * the start and another once health drops to 2. After health reaches startSpikesAtHealth, it drops
 * spike balls from a random spawner on a timer that speeds up as health nears zero, or death
 * blocks when difficulty is above 2.
 */
using UnityEngine;

public class Devil : MonoBehaviour
{
    public MovingPlatformScript movementScript;
    public float xSpeedMax;
    public float xSpeedMin;
    public float ySpeedMax;
    public float ySpeedMin;
    public EnemyScript enemyScript;
    public Transform bossTransform;
    public Color dialogueColour;
    float totalHealth;

    public Transform[] spawners;
    public GameObject spikeBall;
    public GameObject deathBlock;
    public float startSpikesAtHealth;
    public float minSpikesTime;
    public float maxSpikesTime;
    float spikesTime;
    float lastSpike;

    bool saidLine;

    void Awake()
    {
        movementScript.xSpeed = 0;
        movementScript.ySpeed = 0;

        // Captured in Awake, before any damage is taken, as the base for the lost-health fraction
        // in Update.
        totalHealth = enemyScript.health;
    }

    // Use this for initialization
    void Start()
    {
        DialogueScript.instance.DisplayText(new Dialogue("???", dialogueColour, LocalizedText.strings["demon-1"]));
    }

    // Update is called once per frame
    void Update()
    {
        // This is the fraction of health lost. At full health it is 0, so both speeds sit at their
        // minimums; with 10 of 20 health left it is 0.5, halfway between minimum and maximum.
        float healthPercentage = 1 - (enemyScript.health / totalHealth);
        movementScript.xSpeed = Mathf.Lerp(xSpeedMin, xSpeedMax, healthPercentage);
        movementScript.ySpeed = Mathf.Lerp(ySpeedMin, ySpeedMax, healthPercentage);

        // saidLine keeps this line from being shown again on later frames.
        if(!saidLine && enemyScript.health <= 2)
        {
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["demon-2"], false));
            saidLine = true;
        }

        if(enemyScript.health <= startSpikesAtHealth)
        {
            // At the threshold the fraction is 1, so the interval is maxSpikesTime; it shrinks
            // toward minSpikesTime as health approaches 0.
            float spikesPercentage = Mathf.InverseLerp(0, startSpikesAtHealth, enemyScript.health);
            spikesTime = Mathf.Lerp(minSpikesTime, maxSpikesTime, spikesPercentage);
            if(Time.time - lastSpike > spikesTime)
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
}
