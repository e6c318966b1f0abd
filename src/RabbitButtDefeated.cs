/*
 * ActivateBomb stops the music, then activates the plot bomb object after waitTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RabbitButtDefeated : MonoBehaviour
{
    public GameObject plotBomb;
    public float waitTime;

    public void ActivateBomb()
    {
        MusicPlayer.instance.music.Stop();
        StartCoroutine(BombAppear());
    }

    public IEnumerator BombAppear()
    {
        yield return new WaitForSeconds(waitTime);

        plotBomb.SetActive(true);
    }
}
