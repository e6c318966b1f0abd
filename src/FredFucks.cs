/*
 * Runs a multi-phase final boss: an optional dialogue cutscene with the player frozen, then combat
 * phases advanced by health thresholds, then level-completion bookkeeping, a save and a glitch
 * ending that loads another scene. BossSequence is the single coroutine driving the fight. It sets
 * currentPhase and currentYDistance, which Update reads each frame to ease the vertical movement
 * amplitude and to start Fireball in phases 1 and 2 or DoAShit in phase 3. The static skipIntro
 * flag is set once combat starts, so later loads of the scene skip the cutscene and leave
 * hideInCutscene objects visible.
 */
using System.Collections;
using System.Collections.Generic;
using DigitalGlitches;
using UnityEngine;

public class FredFucks : MonoBehaviour
{
    public MovingPlatformScript movementScript;
    public GameObject ballChain1, ballChain2, ballChain3, ballChain4;
    /// <summary>
    /// This is the target for movementScript.yDistance. Update eases toward it at 3.75 units per
    /// second, so going from 6 to 1 takes about 1.33 seconds.
    /// </summary>
    float currentYDistance = 6;
    public EnemyScript enemyScript;
    public int phase2Health, phase3Health, phase4Health, phase5Health;

    public GameObject fireball;
    public GameObject poop;
    public float fireballTime;
    float lastFireball;
    public float poopTime;
    float lastPoop;

    /// <summary>
    /// Set by BossSequence and read by Update to pick the attack; phases 4 and 5 start no attacks
    /// from Update.
    /// </summary>
    int currentPhase;
    /// <summary>
    /// Stays false through the intro, so Update does nothing during the cutscene.
    /// </summary>
    bool active;

    public GameObject[] hideInCutscene;
    /// <summary>
    /// Static, so it keeps its value across loads of this scene; BossSequence sets it to true once
    /// combat begins.
    /// </summary>
    public static bool skipIntro;

    public AudioClip finalBossMusic;
    public AudioClip fireballSound;
    public FartRandomizer fartRandomizer;
    public AudioSource sounds;

    public tk2dSpriteAnimator anim;
    public Plunger levelEndObject;


    void Awake()
    {
        // Objects are hidden only when the intro will play, and BossSequence shows them again
        // after the last line. Null entries are skipped both times.
        if (!skipIntro)
        {
            foreach (GameObject o in hideInCutscene)
            {
                if (o != null)
                {
                    o.SetActive(false);
                }
            }
        }
    }

    void Start()
    {
        StartCoroutine(BossSequence());
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            movementScript.yDistance = Mathf.MoveTowards(movementScript.yDistance, currentYDistance, 3.75f * Time.deltaTime);

            if (currentPhase <= 2)
            {
                // Fireball sets lastFireball before its first yield, and StartCoroutine runs that
                // far at once, so the next frame already sees the new time and no second coroutine
                // starts.
                if (Time.time - lastFireball >= fireballTime)
                {
                    StartCoroutine(Fireball());
                }
            }
            else if (currentPhase == 3)
            {
                if (Time.time - lastPoop >= poopTime)
                {
                    StartCoroutine(DoAShit());
                }
            }
        }
    }

    IEnumerator BossSequence()
    {
        if (!skipIntro)
        {
            // Puts the player into cutscene state and zeroes its velocity so it stays in place
            // during the dialogue.
            PlayerScript.instance.state = PlayerScript.State.CutScene;
            PlayerScript.instance.body.velocity = Vector2.zero;

            anim.Play("Fred-Shadow");

            DialogueScript.instance.DisplayText(new Dialogue("???", Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fred-1"]));
            // Each line waits for the dialogue box to finish before the next one is displayed.
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fred-2"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue("???", Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fred-3"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fred-4"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fred-5"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            anim.Play("Fred-Idle");

            DialogueScript.instance.DisplayText(new Dialogue("???", Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fred-6"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fred-7"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fred-8"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fred-9"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fred-10"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            foreach (GameObject o in hideInCutscene)
            {
                if (o != null)
                {
                    o.SetActive(true);
                }
            }

            PlayerScript.instance.state = PlayerScript.State.Normal;
        }

        // The clip is swapped and played only if another clip is current, so an already playing
        // boss track is not restarted.
        if (MusicPlayer.instance.music.clip != finalBossMusic)
        {
            MusicPlayer.instance.music.clip = finalBossMusic;
            MusicPlayer.instance.music.Play();
        }

        active = true;
        movementScript.active = true;
        // Set here, after the intro, so any later run of this scene goes straight to combat.
        skipIntro = true;

        //COMBAT
        currentPhase = 1;
        // Each phase waits frame by frame until health is at or below the next threshold. If a
        // later threshold is higher than the current health, that wait ends at once.
        while (enemyScript.health > phase2Health)
        {
            yield return null;
        }
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fred-11"]));

        currentPhase = 2;
        ballChain1.SetActive(true);
        ballChain2.SetActive(true);
        while (enemyScript.health > phase3Health)
        {
            yield return null;
        }
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fred-12"]));

        currentPhase = 3;
        // Phase 3 narrows the vertical sweep to 1 and switches Update's attack to DoAShit.
        currentYDistance = 1;
        while (enemyScript.health > phase4Health)
        {
            yield return null;
        }
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fred-13"]));
        yield return new WaitForSeconds(1.5f);

        currentPhase = 4;
        currentYDistance = 2;
        ballChain3.SetActive(true);
        while (enemyScript.health > phase5Health)
        {
            yield return null;
        }
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fred-14"]));
        yield return new WaitForSeconds(1.5f);

        currentPhase = 5;
        ballChain4.SetActive(true);
        // If the enemy object has been destroyed, Unity's null comparison is true, which also ends
        // this wait.
        while (enemyScript != null && enemyScript.health > 0)
        {
            yield return null;
        }

        //END GAME
        GameControl.levelsCompleted[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y] = true;
        float time = GameControl.totalSceneTime;
        float previousRecord = GameControl.bestTimes[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y];
        // A stored best of 0 is treated as no record, so any time replaces it. For example, a
        // stored 0 with a time of 95.2 stores 95.2, while a stored 80 with 95.2 keeps 80.
        if (time < previousRecord || previousRecord == 0)
        {
            GameControl.bestTimes[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y] = time;
        }

        // A level with no deaths is marked perfect and unlocks PERFECT1.
        if (GameControl.levelDeaths == 0)
        {
            GameControl.perfectLevels[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y] = true;
            Achievements.instance.UnlockAchievement("PERFECT1");
        }

        Achievements.instance.PerfectAchievement();

        GameControl.avgn1Beaten = true;
        GameControl.Save();

        yield return new WaitForSeconds(3f);

        // BlowUpLevel is started on the plunger's own MonoBehaviour, so it runs alongside this
        // coroutine.
        levelEndObject.StartCoroutine(levelEndObject.BlowUpLevel());

        Camera.main.GetComponent<CameraGlitch>().enabled = true;

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fred-15"], false));
        yield return new WaitForSeconds(1);
        // Unless the no-flicker option is set, glitch intensity rises in three steps (x1.5, x3.5,
        // x1.5), for an overall factor of 7.875 over the base.
        if (!GameControl.options.noFlicker)
        {
            Camera.main.GetComponent<CameraGlitch>().Intensity *= 1.5f;
        }
        yield return new WaitForSeconds(3f);
        if (!GameControl.options.noFlicker)
        {
            Camera.main.GetComponent<CameraGlitch>().Intensity *= 3.5f;
        }
        // Turned on at the glitch peak and off again just before the scene change.
        EnemyScript.glitching = true;
        yield return new WaitForSeconds(3f);
        if (!GameControl.options.noFlicker)
        {
            Camera.main.GetComponent<CameraGlitch>().Intensity *= 1.5f;
        }
        yield return new WaitForSeconds(3f);
        MusicPlayer.instance.music.Stop();
        EnemyScript.glitching = false;
        GameControl.GoToScene("Ending AVGN1", GameControl.Transition.none);
    }

    IEnumerator Fireball()
    {
        anim.Play("Fred-Attack");

        GameObject fire = Instantiate(fireball, enemyScript.transform.position, Quaternion.identity);
        // The sign is +1 when the boss is right of or level with the player, and -1 when it is
        // left. Multiplying by it flips the spawned fireball's horizontal speed.
        float attackDirection = Mathf.Sign(enemyScript.transform.position.x - PlayerScript.instance.transform.position.x);
        fire.GetComponent<WavePattern>().horizontalSpeed *= attackDirection;

        lastFireball = Time.time;
        sounds.PlayOneShot(fireballSound);

        // The attack animation holds for 0.25 seconds before returning to idle.
        yield return new WaitForSeconds(0.25f);
        anim.Play("Fred-Idle");
    }

    IEnumerator DoAShit()
    {
        anim.Play("Fred-Poop");
        // Spawned half a unit below the boss.
        GameObject shit = Instantiate(poop, enemyScript.transform.position - Vector3.up * 0.5f, Quaternion.identity);

        lastPoop = Time.time;
        sounds.PlayOneShot(fartRandomizer.FartSound());
        yield return new WaitForSeconds(0.25f);
        anim.Play("Fred-Idle");
    }
}
