/*
 * Chooses on scene start between the boss entrance cutscene and going straight to the fight.
 * Entering from another scene runs BossCutscene, which walks the player in, plays dialogue and a
 * sound, then activates mrFuckit. Reloading the same scene places the player at (-5, -2.5) and
 * activates mrFuckit at once.
 */
using UnityEngine;
using System.Collections;

public class MrFuckitControl : MonoBehaviour
{
    public GameObject mrFuckit;
    public AudioClip fallSound;

    void Start()
    {
        //Place the player off screen and prepare for the boss cutscene if it's the beginning of the level.
        if (GameControl.previousScene != UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex)
        {
            StartCoroutine(BossCutscene());
        }
        else
        {
            PlayerScript.instance.transform.position = new Vector2(-5, -2.5f);
            mrFuckit.SetActive(true);
        }
    }

    IEnumerator BossCutscene()
    {
        PlayerScript.instance.state = PlayerScript.State.CutScene;
        MusicPlayer.instance.gameObject.SetActive(false);
        // Pushes the player right at 5 units per second until x reaches -5, the same x the skip
        // path uses.
        while (PlayerScript.instance.transform.position.x < -5)
        {
            PlayerScript.instance.body.velocity = new Vector2(5, 0);
            yield return null;
        }
        PlayerScript.instance.body.velocity = Vector2.zero;
        yield return new WaitForSeconds(0.5f);
        PlayerScript.instance.lookingUp = true;
        yield return new WaitForSeconds(0.75f);
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["bucket-1"], false));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        GetComponent<AudioSource>().PlayOneShot(fallSound);
        yield return new WaitForSeconds(1.0f);
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_bucket"], Color.yellow, LocalizedText.strings["bucket-2"]));
        yield return new WaitForSeconds(0.5f);
        mrFuckit.SetActive(true);
        yield return new WaitForSeconds(0.75f);
        // Player control and music return 0.75 seconds after mrFuckit appears, without waiting for
        // the last line to be dismissed.
        PlayerScript.instance.state = PlayerScript.State.Normal;
        MusicPlayer.instance.gameObject.SetActive(true);
    }
}
