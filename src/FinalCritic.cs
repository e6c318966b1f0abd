/*
 * Starts a boss encounter once, when this object is inside the camera bounds and the player stands
 * to its left. A coroutine then removes a ladder, silences the music, freezes the player for
 * dialogue and reveals the critic. After the intro it raises the barrier, hands control back to
 * the player and sets the critic active. The long intro plays once per visit, because
 * cutSceneWatched is static and Awake clears it only when the previous scene differs from this
 * one, so reloading the same scene skips it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class FinalCritic : MonoBehaviour
{
    public Critic critic;

    public static bool cutSceneWatched;
    bool triggered;
    public GameObject barrier;
    public GameObject ladderToRemove;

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
        // Unlike the other triggers here, this one fires when the player's x is smaller than this
        // object's x.
        if (!triggered && CameraScript.mainCamera.bounds.Contains(transform.position) && PlayerScript.instance.transform.position.x < transform.position.x)
        {
            StartCoroutine(CriticBattle());
            triggered = true;
        }
    }

    IEnumerator CriticBattle()
    {
        Destroy(ladderToRemove);

        MusicPlayer.instance.music.Stop();
        MusicPlayer.instance.resetOnDeath = true;

        PlayerScript.instance.state = PlayerScript.State.CutScene;
        PlayerScript.instance.body.velocity = Vector2.zero;

        // Pre battle dialog
        DialogueScript.instance.DisplayText(new Dialogue("???", Color.gray, LocalizedText.strings["fredf-5-1"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        critic.gameObject.SetActive(true);
        // Activating the object fires Critic.OnEnable's fall sound, and keeping active false holds
        // the critic's movement scripts and music off through the dialogue.
        critic.active = false;

        yield return new WaitForSeconds(1f);

        // Begin!
        if (!cutSceneWatched)
        {
            cutSceneWatched = true;

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-5-2"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-5-3"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-5-4"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-5-5"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-5-6"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));            
        }

        barrier.SetActive(true);
        PlayerScript.instance.state = PlayerScript.State.Normal;
        // Setting this last makes Critic.Update enable the critic's movement and swap in its own
        // music.
        critic.active = true;
    }
}
