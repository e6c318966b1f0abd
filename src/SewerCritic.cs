/*
 * Follows the same one-shot encounter pattern as the critic triggers, but the revealed opponent is
 * a NerdyTurd, and the player is also held in the Idle animation with overrideAnimations set. When
 * the player is right of this object inside the camera bounds, the coroutine stops the music and
 * freezes the player. It shows an olive and brown speaker line, reveals nerdyTurd with active
 * false, waits a second, and plays two more lines only on the first visit from another scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SewerCritic : MonoBehaviour
{
    public NerdyTurd nerdyTurd;

    public static bool cutSceneWatched;
    bool triggered;
    public GameObject barrier;

    void Awake()
    {
        nerdyTurd.gameObject.SetActive(false);
        triggered = false;
        barrier.SetActive(false);

        if (GameControl.previousScene != SceneManager.GetActiveScene().buildIndex)
        {
            cutSceneWatched = false;
        }
    }

    // Update is called once per frame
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
        PlayerScript.instance.overrideAnimations = true;
        // Paired with the reset of overrideAnimations at the end, so the player's animation is
        // forced only during the cut scene.
        PlayerScript.instance.anim.Play("Idle");

        // Pre battle dialog
        DialogueScript.instance.DisplayText(new Dialogue("???", Colors.Olivedrab, Colors.Brown, LocalizedText.strings["turd-1"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        nerdyTurd.gameObject.SetActive(true);
        nerdyTurd.active = false;

        yield return new WaitForSeconds(1f);

        // Begin!
        if (!cutSceneWatched)
        {
            cutSceneWatched = true;

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["turd-2"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_turd"], Colors.Olivedrab, Colors.Brown, LocalizedText.strings["turd-3"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        }

        barrier.SetActive(true);
        PlayerScript.instance.state = PlayerScript.State.Normal;
        PlayerScript.instance.overrideAnimations = false;
        // Control returns to the player and the animation override is released before nerdyTurd is
        // made active.
        nerdyTurd.active = true;
    }
}
