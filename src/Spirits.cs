/*
 * Runs a boss that charges and fires whenever its transform's x scale is 0.64 or below. The charge
 * effect and sound run for chargeTime, then eight bullets fire in a ring. Each attack window fires
 * once, and growing back above 0.64 resets it. At zero health it stops attacking and kills each
 * ghost in turn.
 */
using System.Collections;
using UnityEngine;

public class Spirits : MonoBehaviour
{
    public EnemyScript enemyScript;
    public Color dialogueColour;

    public Transform bossTransform;
    public GameObject chargeEffect;
    bool attacking;
    bool attacked;
    public float chargeTime;

    bool soundPlayed;
    bool dead;

    public EnemyScript[] ghosts;
    public AudioSource sounds;
    public AudioClip chargeSound;
    public AudioClip fireSound;
    float chargeCount;
    public GameObject bullet;
    public float bulletSpeed;

    // Use this for initialization
    void Start()
    {
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_spirits"], dialogueColour, LocalizedText.strings["spirits-1"]));
    }

    // Update is called once per frame
    void Update()
    {
        // The dead flag makes sure KillGhosts starts only once and stops all attack logic below.
        if (!dead && enemyScript.health <= 0)
        {
            StartCoroutine(KillGhosts());
            dead = true;
        }

        // Attacks start only after one second has passed since the level loaded.
        if(!dead && Time.timeSinceLevelLoad > 1f)
        {
            attacking = bossTransform.localScale.x <= 0.64f;
            chargeEffect.SetActive(attacking && !attacked);

            if (attacking && !soundPlayed)
            {
                sounds.clip = chargeSound;
                sounds.Play();
                soundPlayed = true;
            }

            if (attacking && !attacked)
            {
                chargeCount += Time.deltaTime;
                if (chargeCount >= chargeTime)
                {
                    FireAttacks();
                    sounds.Stop();
                    sounds.clip = fireSound;
                    sounds.Play();
                    attacked = true;
                    chargeCount = 0;
                }
            }

            if (!attacking)
            {
                attacked = false;
                soundPlayed = false;
                chargeCount = 0;
            }
        }
    }

    IEnumerator KillGhosts()
    {
        enemyScript.GetComponent<AudioSource>().volume = 0.5f;

        chargeEffect.SetActive(false);

        foreach(EnemyScript ghost in ghosts)
        {
            // Health is zeroed and infiniteHealth cleared, then one frame passes before
            // OnBulletHit(null) is called. Ghosts go down 0.422 seconds apart.
            ghost.infiniteHealth = false;
            ghost.health = 0;

            yield return null;

            ghost.OnBulletHit(null);

            yield return new WaitForSeconds(0.422f);
        }
    }

    void FireAttacks()
    {
        for(int i = 0; i < 8; i++)
        {
            // Eight bullets spaced 45 degrees apart, at 0, 45, ... 315; each one moves along its
            // own rotated right vector.
            int rot = i * 45;
            GameObject spike = Instantiate(bullet, chargeEffect.transform.position, Quaternion.Euler(0, 0, rot)) as GameObject;
            spike.GetComponent<Rigidbody2D>().velocity = spike.transform.right * bulletSpeed;
        }
    }
}
