/*
 * Runs a one-off dialogue cut scene for a character the first time the player touches its trigger,
 * then makes the character vanish. The first meeting of any such character adds a longer
 * introduction and a closing line, gated by the saved metFutureNerd flag. Later meetings go
 * straight to three lines picked by futureNerdID. Update picks the talk or idle animation by
 * comparing the speaker of the front queued dialogue with the localized name cached in Start. At
 * the end, this ID is marked in GameControl's table and the achievement check for all of them
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FutureNerd : MonoBehaviour
{

    public Color color1;
    public Color color2;
    bool activated;
    public tk2dSpriteAnimator anim;
    public string levelDialogue;
    public string nerdReply;
    public string levelDialogue2;

    public GameObject disappearFx;
    public AudioClip disappearSound;
    
    public int futureNerdID;

    string charName;
    
    void Start()
    {
        // Looked up once here and then compared against dialogue speakers on every frame in
        // Update.
        charName = LocalizedText.strings["name_futnrd"];
    }

    void Update()
    {
        // Only the first queued entry is checked, so the talk animation plays only while this
        // character's own line is being typed.
        if(DialogueScript.instance.isWriting && DialogueScript.instance.dialogueQueue[0].character == charName)
        {
            anim.Play("FutureNerd/Talk");
        }
        else
        {
            anim.Play("FutureNerd/Idle");
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // activated is set before the coroutine starts, so entering the trigger again cannot start
        // a second cut scene.
        if(!activated == true && collider.gameObject.tag == "Player")
        {
            activated = true;
            StartCoroutine(CutScene());
        }
    }

    IEnumerator CutScene()
    {
        PlayerScript.instance.SetCharacter(0);
        PlayerScript.instance.state = PlayerScript.State.CutScene;
        // The player is frozen in place before any dialogue appears.
        PlayerScript.instance.body.velocity = Vector2.zero;

        if(!GameControl.metFutureNerd)
        {
            // Introduction lines alternate between the two-argument form and lines attributed to
            // charName in color1 and color2, each awaited before the next.
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fut_nrd_intro1"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(charName, color1, color2, LocalizedText.strings["fut_nrd_intro2"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fut_nrd_intro3"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(charName, color1, color2, LocalizedText.strings["fut_nrd_intro4"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fut_nrd_intro5"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(charName, color1, color2, LocalizedText.strings["fut_nrd_intro6"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(charName, color1, color2, LocalizedText.strings["fut_nrd_intro7"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fut_nrd_intro8"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(charName, color1, color2, LocalizedText.strings["fut_nrd_intro9"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fut_nrd_intro10"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(charName, color1, color2, LocalizedText.strings["fut_nrd_intro11"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fut_nrd_intro12"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            DialogueScript.instance.DisplayText(new Dialogue(charName, color1, color2, LocalizedText.strings["fut_nrd_intro13"]));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        }

        // Keys are built from the ID: futureNerdID 3 reads fut_nrd3-1, fut_nrd3-2 and fut_nrd3-3.
        DialogueScript.instance.DisplayText(new Dialogue(charName, color1, color2, LocalizedText.strings["fut_nrd" + futureNerdID + "-1"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fut_nrd" + futureNerdID + "-2"], false));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
        DialogueScript.instance.DisplayText(new Dialogue(charName, color1, color2, LocalizedText.strings["fut_nrd" + futureNerdID + "-3"]));
        yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

        // The sprite is made fully transparent rather than destroyed, so this object and its
        // coroutine stay alive to finish the steps below.
        GetComponent<tk2dSprite>().color = Color.clear;
        Instantiate(disappearFx, transform.position, Quaternion.identity);
        SoundEffectPlayer.instance.Play(disappearSound, false);
        
        // Control returns before the closing introduction line, so the player can move while it is
        // shown.
        PlayerScript.instance.state = PlayerScript.State.Normal;

        if(!GameControl.metFutureNerd )
        {
            DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["fut_nrd_intro14"], false));
            yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
            // Set only after that closing line, so both first-meeting checks in this scene read
            // the same value.
            GameControl.metFutureNerd = true;
        }
        // Recorded only once all dialogue has been waited through.
        GameControl.futureNerds[futureNerdID] = true;
        Achievements.instance.AllFutureNerds();
    }
}
