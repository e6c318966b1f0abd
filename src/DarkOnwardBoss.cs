/*
 * Runs a two-stage boss fight as one long coroutine. A walking boss loses two arms at set health
 * levels and is then replaced by a scorpion once its health reaches transformAtHealth. Start
 * launches DarkOnwardSequence, caches the scorpion's joints and sizes the shared health bar.
 * Update refreshes that bar every frame and stops the sequence when the scorpion dies. The
 * sequence waits on health thresholds, dialogue and timers, switching the player's CutScene state
 * and the missile spawners between phases.
 */
using UnityEngine;
using System.Collections;

public class DarkOnwardBoss : MonoBehaviour
{
    public EnemyScript darkOnward;
    /// <summary>
    /// The sequence waits on these in order: arm1OffAtHealth, then arm2OffAtHealth, then
    /// transformAtHealth. Each wait passes once health is at or below the value, so a later
    /// threshold set higher than an earlier one passes at once.
    /// </summary>
    public float arm1OffAtHealth;
    public float arm2OffAtHealth;
    public float transformAtHealth;
    public tk2dSpriteAnimator darkOnwardAnimator;
    public GameObject arm1Particles;
    public GameObject arm2Particles;
    public GameObject bloodExplosion;
    public AudioClip armOffSound;
    public Spawner[] missileSpawners;
    public EnemyScript scorpion;
    public Animator scorpionAnimator;
    public GameObject[] transformEffects;
    public AudioClip explodeSound;
    public float scorpionSpeed;
    public HingeJoint2D[] hingeJoints;
    public SpringJoint2D[] springJoints;
    public BossHealthBar healthBar;
    public Color invaderColor;

    void Start()
    {
        // Started by name so the string StopCoroutine call in Update can stop it. The coroutine
        // runs up to its first yield before the joint lookups below execute.
        StartCoroutine("DarkOnwardSequence");
        hingeJoints = scorpion.GetComponentsInChildren<HingeJoint2D>();
        springJoints = scorpion.GetComponentsInChildren<SpringJoint2D>();
        // The bar counts only the boss health left before the transformation plus the scorpion's.
        // With health 100, transformAtHealth 40 and scorpion health 60, it starts at 120 and
        // reaches 60 at the transformation.
        healthBar.startHealth = (darkOnward.health - transformAtHealth + scorpion.health);
        healthBar.health = Mathf.Max(0, (darkOnward.health - transformAtHealth + scorpion.health));
        scorpion.deathDialogue = new Dialogue(LocalizedText.strings["name_dark"], invaderColor, LocalizedText.strings["dark-12"]);
    }

    void Update()
    {
        //Check to see if the scorpion is already dead.
        if (scorpion != null && scorpion.gameObject.activeSelf)
        {
            if (scorpion.health <= 0)
            {
                //Stop the missile spawners.
                foreach (Spawner spawner in missileSpawners)
                {
                    spawner.active = false;
                }
                //Destroy all kamakazes on screen.
                foreach (Kamakaze kamakaze in FindObjectsOfType<Kamakaze>())
                {
                    kamakaze.KillEnemy();
                }
                //Stop the boss sequence.
                StopCoroutine("DarkOnwardSequence");
            }
        }
        healthBar.health = Mathf.Max(0, (darkOnward.health - transformAtHealth + scorpion.health));
    }

    IEnumerator DarkOnwardSequence()
    {
        //When entering the level from the beginning, start up the Dark Onward boss sequence.
        int previousScene = GameControl.previousScene;
        if (previousScene != UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex)
        {
            darkOnward.enabled = false;
            PlayerScript.instance.state = PlayerScript.State.CutScene;
            MusicPlayer.instance.gameObject.SetActive(false);
            darkOnwardAnimator.Stop();
            // Drives the player right at 5 units per second, one frame at a time, until x reaches
            // 7.
            while (PlayerScript.instance.transform.position.x < 7)
            {
                PlayerScript.instance.body.velocity = new Vector2(5, 0);
                yield return null;
            }
            PlayerScript.instance.body.velocity = Vector2.zero;
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["dark-1"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_dark"], invaderColor, LocalizedText.strings["dark-2"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        }
        //Place and enable stuff
        PlayerScript.instance.transform.position = new Vector2(7, 3);
        darkOnward.enabled = true;
        PlayerScript.instance.state = PlayerScript.State.Normal;
        MusicPlayer.instance.gameObject.SetActive(true);
        darkOnwardAnimator.Play();
        yield return new WaitForSeconds(4.5f);
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_dark"], invaderColor, LocalizedText.strings["dark-3"]));
        yield return new WaitForSeconds(2);
        //Start the missile spawners.
        foreach (Spawner spawner in missileSpawners)
        {
            spawner.active = true;
        }
        yield return new WaitForSeconds(4);
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["dark-4"], false));
        while (darkOnward.health > arm1OffAtHealth) yield return null;
        //Adjust animation, start effects
        darkOnwardAnimator.Play("Dark Onward 2");
        // Reached once health drops to arm1OffAtHealth. The blood burst spawns at the arm's
        // particle object and chaseSpeed rises to 3, then to 4 after the second arm.
        SoundEffectPlayer.instance.Play(armOffSound, false);
        Instantiate(bloodExplosion, arm1Particles.transform.position, this.transform.rotation);
        arm1Particles.SetActive(true);
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_dark"], invaderColor, LocalizedText.strings["dark-5"]));
        darkOnward.GetComponent<WalkingEnemyScript>().chaseSpeed = 3;
        //Same with 2nd arm
        while (darkOnward.health > arm2OffAtHealth) yield return null;
        //Adjust animation, start effects
        darkOnwardAnimator.Play("Dark Onward 3");
        SoundEffectPlayer.instance.Play(armOffSound, false);
        Instantiate(bloodExplosion, arm2Particles.transform.position, this.transform.rotation);
        arm2Particles.SetActive(true);
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_dark"], invaderColor, LocalizedText.strings["dark-6"]));
        darkOnward.GetComponent<WalkingEnemyScript>().chaseSpeed = 4;
        while (darkOnward.health > transformAtHealth) yield return null;
        StartCoroutine("Explosions");

        darkOnward.disableMovement = true;
        darkOnward.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        PlayerScript.instance.state = PlayerScript.State.CutScene;
        PlayerScript.instance.body.velocity = Vector2.zero;

        //Stop the missile spawners.
        foreach (Spawner spawner in missileSpawners)
        {
            spawner.active = false;
        }
        //Destroy all kamakazes on screen.
        foreach (Kamakaze kamakaze in FindObjectsOfType<Kamakaze>())
        {
            kamakaze.KillEnemy();
        }
        // A boss within 3 units of the player is pushed to exactly 3 units on its own side. With
        // the player at x 10 and the boss at 8.5, it moves to 7. The scorpion later appears at
        // this x.
        if (Mathf.Abs(darkOnward.transform.position.x - PlayerScript.instance.transform.position.x) < 3)
        {
            Debug.Log(Mathf.Abs(darkOnward.transform.position.x - PlayerScript.instance.transform.position.x));
            Vector3 newPosition = darkOnward.transform.position;
            if (darkOnward.transform.position.x < PlayerScript.instance.transform.position.x)
                newPosition.x = PlayerScript.instance.transform.position.x - 3;
            else
                newPosition.x = PlayerScript.instance.transform.position.x + 3;
            darkOnward.transform.position = newPosition;
            Debug.Log(Mathf.Abs(darkOnward.transform.position.x - PlayerScript.instance.transform.position.x));
        }

        yield return new WaitForSeconds(1);
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_dark"], invaderColor, LocalizedText.strings["dark-7"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["dark-8"], false));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_dark"], invaderColor, LocalizedText.strings["dark-9"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        //Move the boss to where Dark Onward was.
        Vector3 position = darkOnward.transform.position;
        // The scorpion takes the boss's x with a fixed height of 5.125 and is turned toward the
        // player before it is activated.
        position.y = 5.125f;
        scorpion.transform.position = position;
        ScorpionFacePlayer();
        //Enable the boss.
        scorpion.gameObject.SetActive(true);
        // Renderers stay off for the scorpion's first active frame and come back on the next, so
        // it is not drawn on that first frame.
        foreach (Renderer renderer in scorpion.GetComponentsInChildren<Renderer>()) renderer.enabled = false;
        yield return null;
        foreach (Renderer renderer in scorpion.GetComponentsInChildren<Renderer>()) renderer.enabled = true;
        //Disable Dark Onward.
        darkOnward.gameObject.SetActive(false);
        // Once the boss object is deactivated, Explosions follows the scorpion instead. It is
        // stopped two seconds later.
        yield return new WaitForSeconds(2);
        //Cancel explosions
        StopCoroutine("Explosions");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_dark"], invaderColor, LocalizedText.strings["dark-10"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["dark-11"], false));
        yield return new WaitForSeconds(2);
        
        PlayerScript.instance.state = PlayerScript.State.Normal;
        //Start missile spawning again.
        foreach (Spawner spawner in missileSpawners)
        {
            spawner.active = true;
        }
        //Loop for this part.
        while (scorpion.health > 0)
        {
            //Check to see how far away it is.
            float distanceFromPlayer = Mathf.Abs(scorpion.transform.position.x - PlayerScript.instance.transform.position.x);
            //Look at the player.
            ScorpionFacePlayer();
            //Pause for a moment.
            yield return new WaitForSeconds(1);
            //Recheck which way it needs to face.
            ScorpionFacePlayer();
            //If the player is close, perform a tailful attack.
            if (distanceFromPlayer <= 10)
            {
                scorpionAnimator.SetTrigger("TailAttack");
                yield return new WaitForSeconds(5);
            }
            //Turn around.
            ScorpionFacePlayer();
            //Start walking.
            scorpionAnimator.SetBool("Walking", true);
            //Time left to walk.
            float walkTime = 2f;
            while (walkTime > 0)
            {
                // The sign of localScale.x (1 or -1, set by ScorpionTurnAround) picks the
                // direction. At speed 3 and a 0.02-second frame, the scorpion moves 0.06 units
                // right or left.
                scorpion.transform.Translate(Vector2.right * scorpion.transform.localScale.x * scorpionSpeed * Time.deltaTime);
                walkTime -= Time.deltaTime;
                if (!CameraScript.mainCamera.activeRect.Contains(scorpion.transform.position))
                {
                    ScorpionFacePlayer();
                }
                yield return null;
            }
            //Stop walking.
            scorpionAnimator.SetBool("Walking", false);
            //Face the player.
            ScorpionFacePlayer();
            //If the player is very close, attack with the pincers.
            distanceFromPlayer = Mathf.Abs(scorpion.transform.position.x - PlayerScript.instance.transform.position.x);
            // The pincer check uses a fresh distance measured after the walk, with a limit of 8
            // units against the tail check's 10.
            if (distanceFromPlayer <= 8)
            {
                scorpionAnimator.SetTrigger("PincerAttack");
                yield return new WaitForSeconds(2);
            }
        }
    }

    /// <summary>
    /// The whole turn happens inside StartCoroutine before the coroutine's only yield, so the scale
    /// is already flipped when this returns.
    /// </summary>
    public void ScorpionFacePlayer()
    {
        StartCoroutine(ScorpionTurnAround());
    }

    IEnumerator ScorpionTurnAround()
    {
        foreach (SpringJoint2D springJoint in springJoints)
        {
            springJoint.enabled = false;
        }
        Vector3 localScale = scorpion.transform.localScale;
        // Faces right (1) when the player is to the right, and left (-1) otherwise, including when
        // both x values are equal.
        localScale.x = PlayerScript.instance.transform.position.x > scorpion.transform.position.x ? 1 : -1;
        scorpion.transform.localScale = localScale;
        foreach (SpringJoint2D springJoint in springJoints)
        {
            springJoint.enabled = true;
        }
        yield return null;
    }

    IEnumerator Explosions()
    {
        while (true)
        {
            //Calculate the position to place the explosion.
            Vector3 explosionPosition = darkOnward.gameObject.activeSelf ? darkOnward.transform.position : scorpion.transform.position;
            // The int overload of Random.Range excludes its maximum, so each axis shifts by a
            // whole number from -2 to 1.
            explosionPosition.x += Random.Range(-2, 2);
            explosionPosition.y += Random.Range(-2, 2);
            //Instantiate.
            foreach (GameObject g in transformEffects)
            {
                // Each effect prefab spawns at the same point, each scaled by its own random
                // factor between 1 and 2.
                Instantiate(g, explosionPosition, Quaternion.identity).transform.localScale *= Random.Range(1f, 2f);
            }
            //Play a sound.
            SoundEffectPlayer.instance.Play(explodeSound, false);
            CameraScript.mainCamera.ScreenShake(.3f, 30, 0.2f);
            //Wait for a bit.
            yield return new WaitForSeconds(0.11f);
        }
    }
}
