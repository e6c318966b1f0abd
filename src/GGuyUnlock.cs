/*
 * Cut scene that unlocks a playable character once. If the saved flag is already set, Awake
 * removes this object and its animated figure. Otherwise, touching the trigger walks the figure
 * left to x 48.5, removes it with an effect, sets and saves the flag, refreshes the head sprites
 * and shows an unlock message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GGuyUnlock : MonoBehaviour
{
    bool activated;

    public tk2dSpriteAnimator gGuyAnimation;
    public GameObject effect;
    public GameObject prompt;

    void Awake()
    {
        if(GameControl.avgn1Characters[1])
        {
            Destroy(gGuyAnimation.gameObject);
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // The saved flag is checked again here as well as in Awake, alongside the local activated
        // guard.
        if(!activated && !GameControl.avgn1Characters[1] && collider.gameObject.tag == "Player")
        {
            activated = true;
            StartCoroutine(CutScene());
        }
    }

    IEnumerator CutScene()
    {
        PlayerScript.instance.state = PlayerScript.State.CutScene;
        PlayerScript.instance.body.velocity = Vector2.zero;

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["gguy-1"], false));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

        gGuyAnimation.Play();
        Transform gGuy = gGuyAnimation.transform;
        // Moves at 2.5 units per second, so a start at x 51 takes one second; a figure already at
        // or left of 48.5 skips the walk.
        while(gGuy.position.x > 48.5f)
        {
            Vector3 currentPos = gGuy.position;
            currentPos.x = Mathf.MoveTowards(currentPos.x, 48.5f, 2.5f * Time.deltaTime);
            gGuy.position = currentPos;
            yield return null;
        }

        gGuyAnimation.Stop();

        yield return new WaitForSeconds(0.25f);
        Instantiate(effect, gGuy.position + Vector3.up, Quaternion.identity);
        Destroy(gGuy.gameObject);
        yield return new WaitForSeconds(0.25f);
        GameControl.avgn1Characters[1] = true;
        Camera.main.GetComponentInChildren<CharacterHeads>().UpdateSprites();

        GameControl.Save();

        Achievements.instance.AllCharacters();
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["char_unlk"], Color.cyan, LocalizedText.strings["gguy-2"]));
        prompt.SetActive(true);
        // The unlock message is left on screen while the player regains control, with no wait
        // after it.
        PlayerScript.instance.state = PlayerScript.State.Normal;
    }
}
