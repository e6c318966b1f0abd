/*
 * A menu that adds no rows and does nothing on selection; switching left or right only plays the
 * error sound.
 */
using UnityEngine;

public class GameOverMenu : MenuScript
{
    void Start()
    {
    }

    void OnItemSelected(int selection)
    {

    }

    void OnSwitch(int direction)
    {
        GetComponent<AudioSource>().PlayOneShot(errorSound);
    }
}
