/*
 * Runs a giant rabbit boss loop. After two seconds it starts the animator and the other spawners.
 * While health stays above zero it then cycles through a five-second pause, an eye-spawner window
 * of upperBodyTime and a "Poopin" animator phase of buttTime. Update halts the loop once health
 * reaches zero. The public hand, boom and rise methods swap hand sprites, play clips and shake the
 * camera; the first ComeUp restarts the music that Start stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiantRabbit : MonoBehaviour
{
    public tk2dSprite rightHand, leftHand;
    public AudioSource sounds;
    public AudioClip boom, upSound;
    public Animator anim;
    public EnemyScript enemyScript;
    public float upperBodyTime, buttTime;
    public Spawner[] eyeSpawners, otherSpawners;

    private Coroutine bossSequence;
    private bool stoppedCoroutine;
    private bool playingMusic;

    // Start is called before the first frame update
    void Start()
    {
        // The handle is kept so Update can stop the sequence in the middle of a wait. The while
        // condition is only checked after each full cycle, so a death mid-cycle would otherwise
        // let the remaining phases run.
        bossSequence = StartCoroutine(BossSequence());

        MusicPlayer.instance.music.Stop();
    }

    void Update()
    {
        if (enemyScript.health <= 0f && !stoppedCoroutine)
        {
            StopCoroutine(bossSequence);
            // Keeps StopCoroutine from being called again on every frame after death.
            stoppedCoroutine = true;
        }
    }

    IEnumerator BossSequence()
    {
        yield return new WaitForSeconds(2f);

        anim.enabled = true;
        EnableSpawners(otherSpawners, true);

        while (enemyScript.health > 0f)
        {
            yield return new WaitForSeconds(5f);

            EnableSpawners(eyeSpawners, true);
            yield return new WaitForSeconds(upperBodyTime);
            EnableSpawners(eyeSpawners, false);

            anim.SetBool("Poopin", true);
            yield return new WaitForSeconds(buttTime);
            anim.SetBool("Poopin", false);
        }
    }

    void EnableSpawners(Spawner[] spawners, bool enable)
    {
        foreach (Spawner s in spawners)
        {
            s.active = enable;
        }
    }

    public void RightHandChange1()
    {
        rightHand.SetSprite("rebbit-big-hand1");
        // Order 61 draws the hand above sprites with lower order; the Change2 methods drop it back
        // to 50.
        rightHand.SortingOrder = 61;
    }

    public void LeftHandChange1()
    {
        leftHand.SetSprite("rebbit-big-hand1");
        leftHand.SortingOrder = 61;
    }

    public void RightHandChange2()
    {
        rightHand.SetSprite("rebbit-big-hand2");
        rightHand.SortingOrder = 50;
    }

    public void LeftHandChange2()
    {
        leftHand.SetSprite("rebbit-big-hand2");
        leftHand.SortingOrder = 50;
    }

    public void Boom()
    {
        sounds.PlayOneShot(boom);
        CameraScript.mainCamera.ScreenShake(0.125f, 40f, 0.2f);
    }

    public void ComeUp()
    {
        sounds.PlayOneShot(upSound);

        // Only the first ComeUp starts the music; later calls just play the clip.
        if (!playingMusic)
        {
            MusicPlayer.instance.music.Play();
            playingMusic = true;
        }
    }
}
