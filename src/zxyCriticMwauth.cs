/*
 * Makes a critic sprite follow the dialogue box every frame. It plays the talk animation while the
 * front queued line from a CRITIC or FRED speaker, other than an ellipsis, is being written, and
 * the idle animation otherwise.
 */
using UnityEngine;

public class zxyCriticMwauth : MonoBehaviour
{
    tk2dSpriteAnimator animator;

    void Awake()
    {
        animator = GetComponentInChildren<tk2dSpriteAnimator>();
    }

    void Update()
    {
        if (DialogueScript.instance.isWriting && DialogueScript.instance.dialogueQueue.Count > 0
            && (DialogueScript.instance.dialogueQueue[0].character.Contains("CRITIC") || DialogueScript.instance.dialogueQueue[0].character.Contains("FRED"))
            && DialogueScript.instance.dialogueQueue[0].text != "...")
        {
            animator.Play("Critic Talk");
        }
        else
        {
            animator.Play("Critic Idle");
        }
    }
}
