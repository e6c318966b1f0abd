/*
 * Plays a five-slide intro, each slide paired with a localized dialogue line and a wait for that
 * dialogue to finish. A sixth line then shows with the slide hidden while the music fades out. A
 * new level starts and the game moves to "Tower Map" without a transition. Start, Enter or Escape
 * skips there instead with a pixelate transition.
 */
using System.Collections;
using UnityEngine;

public class IntroFinalTower : MonoBehaviour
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
            // The skip is accepted only after 0.1 seconds in the scene and when no scene change is
            // already running.
            if (Time.timeSinceLevelLoad > 0.1f && !GameControl.sceneChanging)
            {
                musicPlayer.volume = 0;
                GameControl.StartNewLevel();
                GameControl.GoToScene("Tower Map", GameControl.Transition.pixelate);
            }
        }
    }

    IEnumerator IntroCutScene()
    {
        yield return new WaitForSeconds(1);

        slideSprite.SetSprite("towerintro1");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tower_intro1"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.SetSprite("towerintro2");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tower_intro2"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.SetSprite("towerintro3");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tower_intro3"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.SetSprite("towerintro4");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tower_intro4"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        slideSprite.SetSprite("towerintro5");
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tower_intro5"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText());

        // The slide is hidden for the last line, so that text shows alone.
        slideSprite.gameObject.SetActive(false);
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tower_intro6"]));

        yield return new WaitForSeconds(0.1f);

        // Each frame takes fadeOutSpeed * deltaTime off the volume; a volume of 1 at speed 0.5
        // lasts about 2 seconds, unless an ok press zeroes it.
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
        GameControl.GoToScene("Tower Map", GameControl.Transition.none);
    }
}
