/*
 * Scripts a multi-form boss fight as one long coroutine. A vampire teleports and fires spiral
 * fireballs until transformAtHealth, flickers into a werewolf that drags itself about until
 * gainArmourAtHealth and flees, then a knight, a ghost rising where the knight died, and finally a
 * zombie. Update runs alongside it, fading in the moon as the vampire weakens, turning the forms
 * toward the player and feeding one health bar for the vampire, werewolf and knight before
 * switching to the ghost. The intro plays only when arriving from another scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SirWerepireBoss : MonoBehaviour
{
    public EnemyScript vampire, werewolf;
    public tk2dSprite vampireSprite;
    public Transform[] teleportationPoints;
    public int teleportationFrames;
    public float timeBeforeAttack, attackTime;
    public SpiralMovement fireball;
    public GameObject beerPrefab;
    public tk2dSprite moonSprite;
    public float transformAtHealth, transformTime;
    public GameObject[] transformEffects;
    public float gainArmourAtHealth;
    public tk2dSpriteAnimator werewolfAnim;
    public float werewolfDragSpeed, escapeSpeed;
    public AudioClip howlSound, whimperSound, yelpSound, explodeSound;
    public EnemyScript knight, ghost;
    public GameObject zombie;

    /// <summary>
    /// Holds the knight's position from each frame until it starts dying; the ghost appears six
    /// units below the last value.
    /// </summary>
    private Vector3 ghostPosition;
    private tk2dSprite ghostSprite;
    private BoxCollider2D vampireHitBox;
    private Rigidbody2D werewolfBody;
    private float initialHealth;
    public BossHealthBar healthBar;
    /// <summary>
    /// Ghost health at Start, used as the bar's full length once the ghost appears.
    /// </summary>
    private float ghostStartHealth;

    // Start is called before the first frame update
    void Start()
    {
        vampireHitBox = vampire.GetComponent<BoxCollider2D>();
        werewolfBody = werewolf.GetComponent<Rigidbody2D>();

        initialHealth = vampire.health;

        StartCoroutine(SirWerepireSequence());

        // The bar's full length counts only the health each form loses in its own phase. For
        // example, vampire 100 with transformAtHealth 60, werewolf 80 with gainArmourAtHealth 50,
        // and knight 30 give 40 + 30 + 30 = 100.
        healthBar.startHealth = (vampire.health - transformAtHealth) + (werewolf.health - gainArmourAtHealth) + knight.health;
        ghostStartHealth = ghost.health;
    }

    // Update is called once per frame
    void Update()
    {
        // Moon alpha goes from 0 at full vampire health to 0.5 at transformAtHealth. With
        // initialHealth 100 and threshold 60, health 80 gives 0.5 - (20/40)/2 = 0.25; below the
        // threshold it keeps rising, and Clamp01 caps it at 1.
        float maxSpriteA = initialHealth - transformAtHealth;
        float moonAlpha = 0.5f - ((vampire.health - transformAtHealth) / (maxSpriteA) / 2);
        moonAlpha = Mathf.Clamp01(moonAlpha);
        moonSprite.color = new Color(1, 1, 1, moonAlpha);

        if (vampire != null)
        {
            if (PlayerScript.instance.transform.position.x > vampire.transform.position.x)
            {
                vampire.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else
            {
                vampire.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        // The werewolf turns only while above its armour threshold, with a 4-unit dead zone on
        // each side so it does not flip while the player is near its centre.
        if (werewolf != null && werewolf.health > gainArmourAtHealth)
        {
            if (PlayerScript.instance.transform.position.x > werewolf.transform.position.x + 4f)
            {
                werewolf.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else if (PlayerScript.instance.transform.position.x < werewolf.transform.position.x - 4f)
            {
                werewolf.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        // Until the ghost appears, the bar shows the combined remaining phase health, with each
        // term floored at zero so a form past its threshold adds nothing.
        if (!ghost.gameObject.activeSelf)
        {
            healthBar.health = Mathf.Max(0, vampire.health - transformAtHealth) + Mathf.Max(0, werewolf.health - gainArmourAtHealth) + knight.health;
        }
        else
        {
            // While the ghost is rising, the bar is rescaled to the ghost's start health and
            // slides toward its health at 6 per second.
            if (ghost.disableMovement)
            {
                healthBar.startHealth = ghostStartHealth;
                healthBar.health = Mathf.MoveTowards(healthBar.health, ghost.health, 6f * Time.deltaTime);
            }
            else
            {
                healthBar.health = ghost.health;
            }
        }
    }

    IEnumerator SirWerepireSequence()
    {
        // The intro is skipped when the previous scene is this one; the player is still placed at
        // the start point below.
        if (GameControl.previousScene != SceneManager.GetActiveScene().buildIndex)
        {
        PlayerScript.instance.state = PlayerScript.State.CutScene;

        MusicPlayer.instance.gameObject.SetActive(false);


        // Walks the player right at 5 units/s until x reaches -1.75, the same x the player is then
        // snapped to.
        while (PlayerScript.instance.transform.position.x < -1.75f)
        {
            PlayerScript.instance.body.velocity = new Vector2(5f, 0f);
            yield return null;
        }

        PlayerScript.instance.body.velocity = Vector2.zero;

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_were1"], Colors.MediumPurple, LocalizedText.strings["werepire-1"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["werepire-2"], false));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_were1"], Colors.MediumPurple, LocalizedText.strings["werepire-3"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        }

        PlayerScript.instance.transform.position = new Vector2(-1.75f, -3f);
        PlayerScript.instance.state = PlayerScript.State.Normal;
        MusicPlayer.instance.gameObject.SetActive(true);

        // Vampire phase: each round waits attackTime, vanishes and teleports, blinks back in, then
        // fires three fireballs after timeBeforeAttack.
        while (vampire.health > transformAtHealth)
        {
            yield return new WaitForSeconds(attackTime);

            vampireSprite.SetSprite("sirwerepire-vampire/0");
            // The hit box narrows to 1.5 and is switched off while teleporting, then widens to 3.5
            // for the attack sprite.
            vampireHitBox.size = new Vector2(1.5f, 4);
            vampireHitBox.enabled = false;

            int i = 0;
            while (i < teleportationFrames)
            {
                // With noFlicker off, the vampire jumps to a random point about every 1/60 s for
                // teleportationFrames steps; with it on, the vampire stays put at low alpha and
                // moves once after the loop.
                if (!GameControl.options.noFlicker)
                {
                    vampire.transform.position = teleportationPoints[Random.Range(0, teleportationPoints.Length)].position;
                }
                else
                {
                    vampireSprite.color = new Color(1f, 1f, 1f, 0.125f);
                }
                yield return new WaitForSeconds(0.0167f);
                i++;
            }

            if (GameControl.options.noFlicker)
            {
                vampire.transform.position = teleportationPoints[Random.Range(0, teleportationPoints.Length)].position;
            }

            // Six blink cycles of about 0.067 s each, roughly 0.4 s in all; with noFlicker, the
            // alpha stays at 0.666.
            for (i = 0; i < 6; i++)
            {
                vampireSprite.color = new Color(1f, 1f, 1f, GameControl.options.noFlicker ? 0.666f : 0f);
                yield return new WaitForSeconds(0.0334f);
                vampireSprite.color = new Color(1f, 1f, 1f, 0.666f);
                yield return new WaitForSeconds(0.0334f);
            }
            vampireHitBox.enabled = true;
            yield return new WaitForSeconds(timeBeforeAttack);
            vampireSprite.SetSprite("sirwerepire-vampire/1");
            vampireHitBox.size = new Vector2(3.5f, 4);

            Vector3 spawnPosition = vampire.transform.position;
            spawnPosition.y += 1.5f;
            // The three fireballs share one spawn point and differ only in circleStartPoint (0, 1,
            // 2) and circleSize (0, 0.5, 1).
            for (int j = 0; j < 3; j++)
            {
                SpiralMovement fireballClone = Instantiate(fireball, spawnPosition, vampire.transform.rotation);
                fireballClone.circleStartPoint = j;
                fireballClone.circleSize = j / 2f;
            }
        }

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_were1"], Colors.MediumPurple, LocalizedText.strings["werepire-4"]));

        vampire.invincible = true;
        werewolf.invincible = true;

        vampireSprite.SetSprite("sirwerepire-vampire/0");
        werewolf.transform.position = vampire.transform.position;
        vampire.transform.rotation = werewolf.transform.rotation;
        // Started by name so that StopCoroutine("Explosions") can end it after the transformation.
        StartCoroutine("Explosions");

        yield return new WaitForSeconds(1.5f);

        GameObject beerInstance = Instantiate(beerPrefab, werewolf.transform.position + Vector3.up, Quaternion.identity);
        // Random.Range with int arguments returns a whole number from -4 to 3, so the beer's
        // sideways speed is an integer.
        beerInstance.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-4, 4), 20);

        float startTime = Time.time;
        PlayerScript.instance.ignoreEnemies = true;
        bool isWerewolf = false;
        // The swap interval shrinks by 10% each time (0.25, 0.225, 0.2025 and so on), so the
        // flicker speeds up until transformTime has passed.
        float flickerTime = 0.25f;
        while (Time.time < startTime + transformTime)
        {
            vampire.transform.position = werewolf.transform.position;

            vampire.gameObject.SetActive(!isWerewolf);
            werewolf.gameObject.SetActive(isWerewolf);

            isWerewolf = !isWerewolf;
            yield return new WaitForSeconds(flickerTime);
            flickerTime *= 0.9f;
        }
        vampire.gameObject.SetActive(false);
        // Whatever the last toggle left, the werewolf ends up shown and the vampire hidden.
        werewolf.gameObject.SetActive(true);

        PlayerScript.instance.ignoreEnemies = false;
        StopCoroutine("Explosions");

        werewolfAnim.Play();
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["werepire-5"], false));

        yield return new WaitForSeconds(1f);

        SoundEffectPlayer.instance.Play(howlSound, true);

        yield return new WaitForSeconds(2f);

        werewolfAnim.Play("Werewolf Idle");

        // Werewolf phase: after 2 s the werewolf loses invulnerability. The inner loop then runs
        // until health falls to gainArmourAtHealth, so this outer body runs at most once.
        while (werewolf.health > gainArmourAtHealth)
        {
            yield return new WaitForSeconds(2f);

            werewolf.invincible = false;

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_were1"], Colors.MediumPurple, LocalizedText.strings["werepire-6"]));
            SoundEffectPlayer.instance.Play(whimperSound, true);

            // The drag speed starts with the sign of the current facing; the velocity applies its
            // negation.
            int facing = werewolf.transform.localScale.x == 1f ? 1 : -1;
            float assDragSpeed = facing * werewolfDragSpeed;

            while (werewolf.health > gainArmourAtHealth)
            { 
                // Beyond 7 units the werewolf turns to face the player; the new facing reaches the
                // drag speed only at the next reset below.
                if (PlayerScript.instance.transform.position.x > werewolf.transform.position.x + 7)
                {
                    werewolfDragSpeed = -Mathf.Abs(werewolfDragSpeed);
                    werewolf.transform.localScale = new Vector3(-1f, 1f, 1f);
                }
                else if (PlayerScript.instance.transform.position.x < werewolf.transform.position.x - 7)
                {
                    werewolfDragSpeed = Mathf.Abs(werewolfDragSpeed);
                    werewolf.transform.localScale = new Vector3(1f, 1f, 1f);
                }

                werewolfAnim.Play("Werewolf Drag Ass");
                werewolfBody.velocity = new Vector2(-assDragSpeed, werewolfBody.velocity.y);
                // Ten multiplications by 0.98 cut the speed by about 18% per physics step (0.98^10
                // ≈ 0.817).
                for (int j = 0; j < 10; j++)
                {
                    assDragSpeed *= 0.98f;
                }

                // Below 0.3 the speed restarts at full werewolfDragSpeed in the current facing. A
                // speed of 5 drops past 0.3 after about 14 steps.
                if (Mathf.Abs(assDragSpeed) <= 0.3f)
                    assDragSpeed = Mathf.Sign(werewolf.transform.localScale.x) * Mathf.Abs(werewolfDragSpeed);

                yield return new WaitForFixedUpdate();
            }
        }

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_were1"], Colors.MediumPurple, LocalizedText.strings["werepire-7"]));
        SoundEffectPlayer.instance.Play(yelpSound, false);

        beerInstance = Instantiate(beerPrefab, werewolf.transform.position + Vector3.up, Quaternion.identity);
        beerInstance.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-4, 4), 20);

        PlayerScript.instance.ignoreEnemies = true;

        // The werewolf runs right at escapeSpeed, invulnerable, until it is 7 units past the
        // camera's right edge, and is then deactivated.
        while (werewolf.transform.position.x < CameraScript.mainCamera.bounds.xMax + 7f)
        {
            werewolf.invincible = true;
            werewolf.transform.localScale = new Vector3(-1f, 1f, 1f);
            werewolfBody.velocity = Vector2.right * escapeSpeed;
            yield return null;
        }

        werewolf.gameObject.SetActive(false);

        yield return new WaitForSeconds(1.5f);

        knight.gameObject.SetActive(true);

        PlayerScript.instance.ignoreEnemies = false;
        // Waits until the knight's x drops below 10 before showing its line.
        while (knight.transform.position.x >= 10f)
        {

            yield return null;
        }

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["werepire-8"], false));

        while (!knight.dying)
        {
            ghostPosition = knight.transform.position;
            yield return null;
        }

        yield return new WaitForSeconds(4f);

        // The ghost starts 6 units below the knight's last position and drifts up toward it.
        Vector3 ghostTargetPosition = ghostPosition;
        ghostPosition.y -= 6f;
        ghost.gameObject.transform.position = ghostPosition;
        ghost.gameObject.SetActive(true);
        ghost.disableMovement = true;

        if (PlayerScript.instance.transform.position.x > ghost.transform.position.x)
        {
            ghost.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (PlayerScript.instance.transform.position.x < ghost.transform.position.x)
        {
            ghost.transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        ghost.invincible = true;

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_were2"], Colors.MediumPurple, LocalizedText.strings["werepire-9"]));

        ghostSprite = ghost.GetComponentInChildren<tk2dSprite>();
        // Alpha rises by 0.001 per physics step until it reaches 0.3, about 300 steps from 0.
        // Meanwhile the ghost moves toward the target at 1 unit per second of fixed time.
        while (ghostSprite.color.a < 0.3f)
        {
            Color color = ghostSprite.color;
            color.a += 0.0009999999f;
            ghostSprite.color = color;
            yield return new WaitForFixedUpdate();
            ghost.transform.position = Vector3.MoveTowards(ghost.transform.position, ghostTargetPosition, Time.deltaTime);
        }

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["werepire-10"], false));

        ghost.invincible = false;
        ghost.disableMovement = false;

        // Every 3 s while alive, the ghost fires three fireballs 2.5 units above itself, tagged so
        // they can all be destroyed when it dies.
        while (ghost.health > 0f)
        {
            yield return new WaitForSeconds(3f);
            Vector3 spawnPosition = ghost.transform.position;
            spawnPosition.y += 2.5f;

            for (int i = 0; i < 3; i++)
            {
                SpiralMovement fireballClone = Instantiate(fireball, spawnPosition, vampire.transform.rotation);
                fireballClone.circleStartPoint = i;
                fireballClone.circleSize = i / 2f;
                fireballClone.tag = "Spawned";
            }
        }

        foreach (GameObject fireball in GameObject.FindGameObjectsWithTag("Spawned"))
        {
            Destroy(fireball);
        }
        // The zombie's x comes from the ghost's position at death, clamped to -4..4, and is read
        // before waiting for the ghost object to deactivate.
        float zombieXPos = Mathf.Clamp(ghost.transform.position.x, -4f, 4f);
        while (ghost.gameObject.activeSelf)
        {
            yield return null;
        }
        Vector3 zombiePos = zombie.transform.position;
        zombiePos.x = zombieXPos;
        zombie.transform.position = zombiePos;
        // A 180° Y rotation faces the zombie toward a player on its right.
        if (PlayerScript.instance.transform.position.x > zombie.transform.position.x)
        {
            zombie.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
        else
        {
            zombie.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }

        zombie.SetActive(true);

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_were3"], Colors.MediumPurple, LocalizedText.strings["werepire-11"]));
    }

    /// <summary>
    /// Waits 3 s, marks the current level's cell in levelsCompleted, saves, then completes the
    /// level; nothing in this class starts it.
    /// </summary>
    public IEnumerator EndStage()
    {
        yield return new WaitForSeconds(3f);
        GameControl.levelsCompleted[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y] = true;
        GameControl.Save();
        GameControl.LevelComplete(false);
    }

    IEnumerator Explosions()
    {
        // Whichever form is active when this starts supplies the box for the whole run.
        Collider2D collider = werewolf.gameObject.activeSelf ? werewolf.GetComponent<BoxCollider2D>() : vampire.GetComponent<BoxCollider2D>();
        while (true)
        {
            // Every 0.11 s, each transform effect prefab spawns at one random point inside the
            // box, scaled 1–2×, along with a sound and a screen shake.
            Vector3 pos = transform.position;
            pos.x = Random.Range(collider.bounds.min.x, collider.bounds.max.x);
            pos.y = Random.Range(collider.bounds.min.y, collider.bounds.max.y);

            foreach (GameObject t in transformEffects)
            {
                GameObject explosion = Instantiate(t, pos, Quaternion.identity);
                explosion.transform.localScale *= Random.Range(1f, 2f);
            }

            GetComponent<AudioSource>().PlayOneShot(explodeSound);
            CameraScript.mainCamera.ScreenShake(0.3f, 30f, 0.2f);
            yield return new WaitForSeconds(0.11f);
        }
    }
}
