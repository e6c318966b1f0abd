/*
 * Drives a fired bullet. On start it picks a firing sound from the charge flag, current character
 * and weapon upgrade, schedules its own destruction after lifetime, and may start hidden. While
 * flying it becomes visible once it leaves the Gun Sprite trigger or, for characters other than 0,
 * once it is more than 0.334 units from the player. Trigger contacts go through GeneralCollision,
 * which spawns hit particles, stops the bullet and sends OnBulletHit up the struck object's
 * hierarchy. StopBullet leaves the object alive but inert, so the destroy coroutine still removes
 * it later.
 */
using System.Collections;
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public float lifetime;
    public float bulletStrength = 1f;
    public GameObject particleExplosion, largeParticleExplosion;
    
    public AudioClip zapperSound, scopeSound, chargedShotSound, deflectSound, doubleShotSound, tripleShotSound,
		chargedDoubleShotSound, avgn1ScopeSound;

    public bool charged;
    public bool extraShot;
    
    AudioSource sounds;
    Renderer render;
    public bool goThroughWalls;
    bool superScope;
    public bool instantVisible;
    public bool goThroughEnemies;

    void Start ()
    {
        sounds = GetComponent<AudioSource>();
        render = GetComponent<MeshRenderer>();
        
		// superScope is true when the avgn1 flag and avgn1Superscope are both set, or when the
		// global SuperScope upgrade is owned and avgn1 is off; && binds tighter than ||.
		superScope = PlayerScript.instance.avgn1Superscope && PlayerScript.instance.avgn1 || GameControl.upgrade_SuperScope && !PlayerScript.instance.avgn1;
        
        // Bullets flagged extraShot play no firing sound at all.
        if (!extraShot)
        {
            // Any upgrade above 0 picks the charged-double sound, e.g. weaponUpgrade 2 still plays
            // chargedDoubleShotSound.
            if (charged)
                sounds.PlayOneShot(PlayerScript.instance.weaponUpgrade > 0 ? chargedDoubleShotSound : chargedShotSound);
            else if (PlayerScript.currentCharacter == 0)
            {
                // Only character 0 has upgrade-specific sounds; upgrade 0 or any value other than
                // 1 and 2 falls to the scope or zapper choice.
                switch (PlayerScript.instance.weaponUpgrade)
                {
                    case 1:
                        sounds.PlayOneShot(doubleShotSound);
                        break;
					case 2:
						sounds.PlayOneShot(tripleShotSound);
						break;
                    default:
                        sounds.PlayOneShot(superScope ? (PlayerScript.instance.avgn1 ? avgn1ScopeSound : scopeSound) : zapperSound);
                        break;
                }
            }
            else
				sounds.PlayOneShot(zapperSound);
        }

        // Runs whether or not the bullet hits anything, so a stopped bullet is still destroyed
        // after lifetime seconds.
        StartCoroutine(DestroyShortly());

        // A hidden bullet is revealed later by Update's distance check or by OnTriggerExit2D.
        if (!instantVisible)
            render.enabled = false;
    }

    void Update ()
    {
        // Character 0 bullets never pass this check, so they appear only after leaving the Gun
        // Sprite collider.
        if (PlayerScript.currentCharacter != 0 && Vector3.Distance(transform.position, PlayerScript.instance.transform.position) > 0.334f)
            render.enabled = true;
    }

    void OnTriggerExit2D (Collider2D collider)
    {
        if (collider.gameObject.name == "Gun Sprite")
            render.enabled = true;
    }
    
    /// <summary>
    /// Going off screen only freezes the bullet; the object itself waits for DestroyShortly.
    /// </summary>
    void OnBecameInvisible ()
    {
        StopBullet();
    }
    
    void OnTriggerEnter2D (Collider2D collider)
    {
    	GeneralCollision(collider);
    }
    
    /// <summary>
    /// Enter and Stay both route here, so a bullet overlapping a collider keeps reacting each
    /// physics step until StopBullet disables its collider.
    /// </summary>
    void OnTriggerStay2D (Collider2D collider)
    {
    	GeneralCollision(collider);
    }

    void GeneralCollision (Collider2D collider)
    {
        // Triggers and colliders tagged PassThroughBullets, Instant Death or SpikeBall are ignored
        // entirely.
        if (!collider.isTrigger && collider.tag != "PassThroughBullets" && collider.tag != "Instant Death" && collider.tag != "SpikeBall")
        {
            // Wall-piercing bullets react only to the Enemy and Switches layers; ordinary bullets
            // react to any solid collider.
            if (!goThroughWalls || collider.gameObject.layer == LayerMask.NameToLayer("Enemy") || collider.gameObject.layer == LayerMask.NameToLayer("Switches"))
            {
                if (!goThroughEnemies)
                {
                    // Particles are spawned only if some camera currently renders the bullet.
                    if (render.isVisible)
                    {
                        Instantiate(particleExplosion, transform.position, transform.rotation);

                        if (charged)
                        {
                            Instantiate(largeParticleExplosion, transform.position, transform.rotation);
                            Instantiate(largeParticleExplosion, transform.position, transform.rotation);
                        }
                    }
                
                    // Wall-piercing bullets are not stopped here; they stop below, right after a
                    // hit message is sent.
                    if (!goThroughWalls)
                        StopBullet();
                }
                    
                if (collider.gameObject.tag != "DeflectBullet")
                {
                    if (collider.gameObject.tag != "Instant Death" || collider.gameObject.layer == LayerMask.NameToLayer("Enemy"))
                    {
                        // The bullet passes its own GameObject, so the receiver can read it.
                        collider.gameObject.SendMessageUpwards("OnBulletHit", gameObject, SendMessageOptions.DontRequireReceiver);
                        
                        if (goThroughWalls)
                            StopBullet();
                    }
                }
                else if (!collider.gameObject.CompareTag("Naggi"))
                {
                    // The deflect sound plays only for bullets that do not go through walls.
                    if (!goThroughWalls)
                        sounds.PlayOneShot(deflectSound);
                }
				else
				{
					collider.gameObject.SendMessageUpwards("OnBulletHit", gameObject, SendMessageOptions.DontRequireReceiver);
					
                    if (goThroughWalls)
                        StopBullet();
				}
        
                // Draws a one-second cross at the contact point, visible only as an editor debug
                // aid.
                Debug.DrawLine(transform.position + new Vector3(-1f,-1f,0f), transform.position + new Vector3(1f,1f,0f), Colors.PowderBlue, 1f);
                Debug.DrawLine(transform.position + new Vector3(-1f,1f,0f), transform.position + new Vector3(1f,-1f,0f), Colors.PowderBlue, 1f);
            }
        }
    }
    
    /// <summary>
    /// Freezes the bullet without destroying it: collider off, sprite fully transparent, physics
    /// halted.
    /// </summary>
    void StopBullet ()
    {
        GetComponent<Collider2D>().enabled = false;
        
        GetComponent<tk2dSprite>().color = Color.clear;
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        
        // The trail is unparented and destroyed after 3 seconds, so particles already emitted
        // outlive the frozen bullet.
        ParticleSystem trailParticles = GetComponentInChildren<ParticleSystem>();
        
        if (trailParticles != null)
        {
            // EmissionModule is a struct handle; setting enabled on this copy still changes the
            // particle system.
            ParticleSystem.EmissionModule emission = trailParticles.emission;
            emission.enabled = false;
            
            trailParticles.transform.parent = null;
            
            Destroy(trailParticles.gameObject, 3f);
        }
    }

    IEnumerator DestroyShortly ()
    {
        yield return new WaitForSeconds(lifetime);
        Destroy(gameObject);
    }
}
