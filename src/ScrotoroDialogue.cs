/*
 * Sets the sibling EnemyScript's death dialogue to a localized tanuki line.
 */
using UnityEngine;

public class ScrotoroDialogue : MonoBehaviour
{
    void Awake()
    {
        GetComponent<EnemyScript>().deathDialogue = new Dialogue(LocalizedText.strings["name_tanuki"], new Color32(204, 136, 50, 255), LocalizedText.strings["5-3_scrot"]);
    }
}
