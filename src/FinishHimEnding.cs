/*
 * Runs a scripted ending as one coroutine started from Start. The player falls in as a cut scene,
 * then the camera locks and play resumes while an enemy still exists with health above zero. When
 * that ends, the code records completion, best time and a deathless result, then saves. It then
 * shakes the camera, shows an effect where the enemy was last seen, and plays two dialogue
 * exchanges before starting the credits. Player state, camera mode and music are driven through
 * shared singleton instances: the player is put in CutScene for each scripted part and set back to
 * Normal when control returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinishHimEnding : MonoBehaviour
{

    public GameObject finishHimText;
    public EnemyScript rabbitEnemy;
    public GameObject healthBar;
    public AudioClip music;
    public AudioClip fallingSound;
    public GameObject yikes;
    /// <summary>
    /// Updated every frame of the fight, so it keeps the enemy's last position even after the enemy
    /// object is gone.
    /// </summary>
    Vector3 yikesPos;

    public GameObject credits;
    public AudioClip creditsMusic;

    void Start()
    {
        finishHimText.SetActive(false);
        yikes.SetActive(false);
        StartCoroutine(EndSequence());

        // The current track stops for the fall; the fight track starts only once the camera is
        // locked.
        MusicPlayer.instance.music.Stop();
    }

    IEnumerator EndSequence()
    {
        PlayerScript.instance.state = PlayerScript.State.CutScene;
        PlayerScript.instance.anim.Play("Falling");
        yield return new WaitForSeconds(0.1f);
        SoundEffectPlayer.instance.Play(fallingSound, true);

        // Waits until the player has fallen to y 2.5 or below before fixing the camera in place.
        while(PlayerScript.instance.transform.position.y > 2.5f)
        {
            yield return null;
        }
        
        CameraScript.mainCamera.currentMode = CameraScript.CameraMode.Static;
        Camera.main.transform.position = new Vector3(10, 5.6875f, -10);

        yield return new WaitForSeconds(0.25f);
        finishHimText.SetActive(true);
        PlayerScript.instance.state = PlayerScript.State.Normal;

        MusicPlayer.instance.music.clip = music;
        MusicPlayer.instance.music.Play();

        float startTime = Time.time;
        
        while(rabbitEnemy != null && rabbitEnemy.health > 0)
        {
            // After 20 seconds the enemy's health is capped at 10 on every frame, so 35 becomes 10
            // while 6 stays 6.
            if(Time.time - startTime >= 20)
            {
                rabbitEnemy.health = Mathf.Min(rabbitEnemy.health, 10);
            }

            yikesPos = rabbitEnemy.transform.position + Vector3.up * 0.125f;
            yield return null;
        }

        // currentLevel stores the level's two grid indices as floats, which are cast to int to
        // index each table.
        GameControl.levelsCompleted[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y] = true;
        float time = GameControl.totalSceneTime;
        float bestTime = GameControl.bestTimes[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y];
        // A stored best of 0 is treated as unset: best 0 with time 95 stores 95, while best 80
        // with time 95 keeps 80.
        if (time < bestTime || bestTime == 0)
        {
            GameControl.bestTimes[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y] = time;
        }
        if (GameControl.levelDeaths == 0)
        {
            GameControl.perfectLevels[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y] = true;
            Achievements.instance.UnlockAchievement("PERFECT1");
        }
        Achievements.instance.PerfectAchievement();
        GameControl.Save();
        
        CameraScript.mainCamera.ScreenShake(2f, 40f, 0.75f);

        finishHimText.SetActive(false);
        yikes.SetActive(true);
        yikes.transform.position = yikesPos;
        Achievements.instance.UnlockAchievement("TOWER");

        yield return new WaitForSeconds(0.75f);

        CameraScript.mainCamera.ScreenShake(1, 40f, 0.5f);

        yield return new WaitForSeconds(0.5f);

        CameraScript.mainCamera.ScreenShake(0.5f, 40f, 0.5f);

        yield return new WaitForSeconds(2);

        MusicPlayer.instance.music.Stop();

        // Faces right when standing at x above 0 and left otherwise; one frame passes before
        // horizontal velocity is zeroed and the cut scene state returns.
        PlayerScript.instance.facingDirection = PlayerScript.instance.transform.position.x > 0 ? 1 : -1;
        yield return null;
        PlayerScript.instance.body.velocity = new Vector2(0, PlayerScript.instance.body.velocity.y);
        PlayerScript.instance.state = PlayerScript.State.CutScene;
        PlayerScript.instance.anim.Play("Idle");
        PlayerScript.instance.lookingUp = false;
        
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["rabbit-16"], false));
        // Each line must finish before the next DisplayText, so every exchange waits on
        // WaitForText.
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        yield return new WaitForSeconds(0.5f);
        PlayerScript.instance.anim.Play("Idle-Up");
        PlayerScript.instance.lookingUp = true;
        yield return new WaitForSeconds(0.5f);

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["rabbit-17"], false));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_satan"], Color.red, LocalizedText.strings["rabbit-18"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        PlayerScript.instance.anim.Play("Idle");
        PlayerScript.instance.lookingUp = false;
        
        yield return new WaitForSeconds(1f);
        PlayerScript.instance.anim.Play("Idle-Up");
        PlayerScript.instance.lookingUp = true;
        yield return new WaitForSeconds(0.5f);

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["rabbit-19"], false));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_satan"], Color.red, LocalizedText.strings["rabbit-20"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        
        yield return new WaitForSeconds(0.25f);
        PlayerScript.instance.anim.Play("Idle");
        PlayerScript.instance.lookingUp = false;
        
        yield return new WaitForSeconds(0.75f);

        GameControl.ignorePause = true;

        credits.SetActive(true);
        MusicPlayer.instance.music.clip = creditsMusic;
        // The credits track plays once without looping, and the player gets control back while the
        // credits run.
        MusicPlayer.instance.music.loop = false;
        MusicPlayer.instance.music.Play();
        
        PlayerScript.instance.state = PlayerScript.State.Normal;
    }
}
