/*
 * Plays a three-slide intro, each slide paired with a localized dialogue line and a wait for that
 * dialogue to finish. A final line then shows with the slide hidden while the music fades out, and
 * the scene moves to "Tutorial". Start, Enter or Escape skips ahead, and both the skip and the
 * natural ending use the pixelate transition.
 */
using System.Collections;
using UnityEngine;

public class IntroAVGN1 : MonoBehaviour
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
            // The skip needs 0.1 seconds since the scene loaded and no scene change already in
            // progress.
            if (Time.timeSinceLevelLoad > 0.1f && !GameControl.sceneChanging)
            {
                musicPlayer.volume = 0;
                GameControl.StartNewLevel();
                GameControl.GoToScene("Tutorial", GameControl.Transition.pixelate);
            }
        }
    }

    IEnumerator IntroCutScene()
    {
        yield return new WaitForSeconds(1);

        slideSprite.SetSprite("avgn1intro1");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn1_intro1"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.SetSprite("avgn1intro2");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn1_intro2"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.SetSprite("avgn1intro3");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn1_intro3"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.gameObject.SetActive(false);
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["avgn1_intro4"]));

        // Short scaled-time pause after the last line before the fade begins.
        yield return new WaitForSeconds(0.1f);

        // The fade takes volume / fadeOutSpeed seconds; an ok press sets the volume to zero and
        // ends it at once.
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
        GameControl.GoToScene("Tutorial", GameControl.Transition.pixelate);
    }
}
