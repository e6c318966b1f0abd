/*
 * Adds each frame's time to one of three global play-time totals. It checks the player's avgn1
 * flag first, then finalTower, and otherwise uses the main total; nothing is counted when there is
 * no player.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    void Update ()
    {
        if (PlayerScript.instance != null)
        {
            if (PlayerScript.instance.avgn1)
                GameControl.avgn1TotalPlayTime += Time.deltaTime;
            else if (PlayerScript.instance.finalTower)
                GameControl.towerTotalPlayTime += Time.deltaTime;
            else
                GameControl.totalPlayTime += Time.deltaTime;
        }
    }
}
