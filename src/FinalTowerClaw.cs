/*
 * Starts an attack loop once the boss comes within 26 units to the right of the camera. Every
 * 1.167 seconds it stops movement, turns the spawner on and plays the fire animation for half a
 * second, then turns the spawner off and resumes moving. When health reaches zero it sets fixed
 * movement values and shows the blood particles.
 */
using UnityEngine;
using System.Collections;

public class FinalTowerClaw : MonoBehaviour
{
    public Transform bossTransform;
    bool moving;

    public LocalMovingScript movementScript;
    public EnemyScript enemyScript;
    public Spawner spawner;
    public tk2dSpriteAnimator anim;

    public GameObject bloodParticles;

    void Update()
    {
        // The moving flag makes sure the coroutine is started only once.
        if (!moving && bossTransform.position.x < Camera.main.transform.position.x + 26)
        {
            moving = true;
            StartCoroutine(BossSequence());
        }
    }

    IEnumerator BossSequence()
    {
        float lastFire = Time.time;
        float fireSpeed = 1.167f;
        // 6/12 gives a burst of 0.5 seconds; the inner wait also ends early if health reaches
        // zero.
        float fireLength = 6f/12;
        while (enemyScript.health > 0)
        {
            if (Time.time - lastFire >= fireSpeed)
            {
                spawner.active = true;
                movementScript.active = false;
                anim.Play("Giant Claw Fire");
                float startedFire = Time.time;
                while (Time.time < startedFire + fireLength && enemyScript.health > 0)
                {
                    yield return null;
                }
                anim.Play("Giant Claw");
                spawner.active = false;
                movementScript.active = true;
                lastFire = Time.time;
            }

            yield return null;
        }

        movementScript.xSpeed = 4;
        movementScript.ySpeed = 10;
        movementScript.yDistance = 1.5f;
        movementScript.xDistance = 1;

        bloodParticles.SetActive(true);
    }
}
