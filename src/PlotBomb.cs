/*
 * Plays the landing clip on every 2D collision. The first landing makes Update start a single fuse
 * coroutine: after half a second it shows a dialogue line, waits out the rest of fuseTime, stops
 * the particle emission and triggers the full-screen explosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlotBomb : MonoBehaviour
{
    public AudioSource sounds;
    public AudioClip landingSound;
    public FullScreenExplosion splodeScript;
    public float fuseTime;

    private bool landed;
    private bool fuseLit;
    public ParticleSystem particles;

    void Update()
    {
        if (landed && !fuseLit)
        {
            StartCoroutine(WaitThenSplode());
            fuseLit = true;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        sounds.PlayOneShot(landingSound);
        landed = true;
    }

    IEnumerator WaitThenSplode()
    {
        yield return new WaitForSeconds(0.5f);

        DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["rabbit-15"], false));

        // Subtracting the earlier 0.5 s keeps the total fuse equal to fuseTime.
        yield return new WaitForSeconds(fuseTime - 0.5f);
        ParticleSystem.EmissionModule emissionModule = particles.emission;
        emissionModule.enabled = false;

        splodeScript.ExplodeScreen();
    }
}
