/*
 * Keeps a critic encounter hidden until this object is inside the camera bounds and the player is
 * to its right, then runs a one-time coroutine. The coroutine stops the music with resetOnDeath
 * set, puts the player in the cut-scene state with zero velocity, shows a line from an unnamed
 * speaker, and reveals the critic while keeping it inactive. The five-line intro plays only if
 * cutSceneWatched is false. That static flag survives reloads of this scene and is cleared in
 * Awake only when arriving from another scene index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class HorrorCritic : MonoBehaviour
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
    	
	// Update is called once per frame
	void Update ()
	{	    
        if (!triggered && CameraScript.mainCamera.bounds.Contains(transform.position) && PlayerScript.instance.transform.position.x > transform.position.x)
        {            
            StartCoroutine(CriticBattle());
            // triggered stays true for the life of this component, so the encounter cannot start
            // again until a new instance is created by loading the scene.
            triggered = true;
        }
	}

    IEnumerator CriticBattle()
    {
        MusicPlayer.instance.music.Stop();
        MusicPlayer.instance.resetOnDeath = true;

        PlayerScript.instance.state = PlayerScript.State.CutScene;
        PlayerScript.instance.body.velocity = Vector2.zero;

        // Pre battle dialog
        DialogueScript.instance.DisplayText(new Dialogue("???", Color.gray, LocalizedText.strings["fredf-3-1"]));
        // The coroutine resumes only after the nested WaitForText coroutine finishes, so each line
        // waits on the one before it.
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        critic.gameObject.SetActive(true);
        critic.active = false;

        yield return new WaitForSeconds(1f);

        // Begin!
        if (!cutSceneWatched)
        {
            cutSceneWatched = true;

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-3-2"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-3-3"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fredf-3-4"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-3-5"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["fredf-3-6"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));           
        }

        // The barrier goes up and the critic becomes active only after the intro or the one-second
        // pause, whichever path ran.
        barrier.SetActive(true);
        PlayerScript.instance.state = PlayerScript.State.Normal;
        critic.active = true;
    }
}
