/*
 * Plays an intro slideshow. Six slides are each shown with a localized dialogue line, and the
 * coroutine waits for the dialogue to finish before moving on. A last line then shows with the
 * slide hidden while the music fades, after which a new level starts in scene "0 - 0". Pressing
 * start, Enter or Escape skips straight there with a pixelate transition.
 */
using System.Collections;
using UnityEngine;

public class Intro : MonoBehaviour
{
    public tk2dSprite slideSprite;
    public AudioSource musicPlayer;

    public float fadeOutSpeed;

    void Start()
    {
        StartCoroutine("IntroCutScene");
    }

    void Update()
    {
        if (ReadControls.start || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape))
        {
            // Skipping is allowed only after the first 0.1 seconds of the scene and while no scene
            // change is already running, so holding or repeating the press does not request the
            // change twice.
            if (Time.timeSinceLevelLoad > 0.1f && !GameControl.sceneChanging)
            {
                musicPlayer.volume = 0;
                GameControl.StartNewLevel();
                GameControl.GoToScene("0 - 0", GameControl.Transition.pixelate);
            }
        }
    }

    IEnumerator IntroCutScene()
    {
        // WaitForSeconds counts scaled time, unlike MenuControl.WaitForRealSeconds.
        yield return new WaitForSeconds(1);

        slideSprite.SetSprite("intro1");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_intro1"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.SetSprite("intro2");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_intro2"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.SetSprite("intro3");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_intro3"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.SetSprite("intro4");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_intro4"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.SetSprite("intro5");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_intro5"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.SetSprite("intro6");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_intro6"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.gameObject.SetActive(false);
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn2_intro7"]));

        yield return new WaitForSeconds(0.1f);

        // Volume drops by fadeOutSpeed per second, so with fadeOutSpeed 0.5 a volume of 1 reaches
        // zero in about 2 seconds. An ok press sets it to zero, and the loop ends at its next
        // check.
        while (musicPlayer.volume > 0)
        {
            musicPlayer.volume -= fadeOutSpeed * Time.deltaTime;
            if (ReadControls.okPress)
            {
                musicPlayer.volume = 0;
            }

            yield return null;
        }

        GameControl.StartNewLevel();
        // The natural ending uses no transition, unlike the skip path.
        GameControl.GoToScene("0 - 0", GameControl.Transition.none);
    }
}
