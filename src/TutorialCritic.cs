/*
 * Runs the first critic encounter. When this object is in the camera bounds and the player is to
 * its right, the coroutine stops the music, freezes the player and holds the Idle animation, shows
 * an unnamed line, and reveals the critic while it is inactive. On a visit from another scene,
 * where the static cutSceneWatched has been cleared in Awake, it plays an intro whose wording
 * depends on Tutorial.firstTimeEver. Then it raises the barrier, releases the player and activates
 * the critic.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class TutorialCritic : MonoBehaviour
{
    public Critic critic;

    public static bool cutSceneWatched;
    bool triggered;
    public GameObject barrier;

    void Awake()
    {
        critic.gameObject.SetActive(false);
        triggered = false;        
        barrier.SetActive(false);

        if (GameControl.previousScene != SceneManager.GetActiveScene().buildIndex)
        {
            cutSceneWatched = false;
        }
    }

    void Update()
    {
        if (!triggered && CameraScript.mainCamera.bounds.Contains(transform.position) && PlayerScript.instance.transform.position.x > transform.position.x)
        {
            StartCoroutine(CriticBattle());
            triggered = true;
        }
    }

    IEnumerator CriticBattle()
    {
        MusicPlayer.instance.music.Stop();
        MusicPlayer.instance.resetOnDeath = true;

        PlayerScript.instance.state = PlayerScript.State.CutScene;
        PlayerScript.instance.body.velocity = Vector2.zero;
        // The player animation is forced to Idle for the cut scene and released again at the end,
        // just before the critic becomes active.
        PlayerScript.instance.overrideAnimations = true;
        PlayerScript.instance.anim.Play("Idle");

        // Pre battle dialog
        DialogueScript.instance.DisplayText(new Dialogue("???", Color.gray, LocalizedText.strings["fredf-1-1"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        critic.gameObject.SetActive(true);
        critic.active = false;
        
        yield return new WaitForSeconds(1f);
        
        // Begin!
        if (!cutSceneWatched)
        {
            cutSceneWatched = true;

            // Tutorial.firstTimeEver selects between two wordings here and at the next two
            // branches: when it is false the intro uses fredf-1-3, fredf-1-6 and fredf-1-8, and
            // when it is true it uses fredf-1-2, fredf-1-5, then fredf-1-9 and fredf-1-10.
            if (!Tutorial.firstTimeEver)
            {
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-1-3"], false));
            }
            else
            {
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-1-2"], false));
            }
            // Both branches share this one wait, since each branch only queues its line.
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-1-4"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            
            if (!Tutorial.firstTimeEver)
            {
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-1-6"], false));
            }
            else
            {
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-1-5"], false));
            }
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-1-7"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            // This is the only branch that changes the number of lines: the intro has six lines in
            // total when firstTimeEver is false and seven when it is true.
            if (!Tutorial.firstTimeEver)
            {
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-1-8"], false));
                yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            }
            else
            {
                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-1-9"]));
                yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

                DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-1-10"], false));
                yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            }
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-1-11"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));            
        }

        barrier.SetActive(true);
        PlayerScript.instance.state = PlayerScript.State.Normal;
        PlayerScript.instance.overrideAnimations = false;
        critic.active = true;
    }
}
