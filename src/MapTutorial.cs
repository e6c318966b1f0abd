/*
 * Clears Tutorial.firstTimeEver when this object starts, if it is still set.
 */
using UnityEngine;

public class MapTutorial : MonoBehaviour
{
    public MapCursor player;

    // Use this for initialization
    void Start()
    {
        if (Tutorial.firstTimeEver)
        {
            Tutorial.firstTimeEver = false;
        }
    }
}
