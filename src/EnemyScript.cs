using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;
using UnityEngine.Events;

/// <summary>
/// Shared hit, damage and death handling for enemies. Hits arrive through the handlers below. Once
/// health is at or below zero, one of three deaths runs: the boss explosion sequence, the santa
/// sequence, or KillEnemy.
/// </summary>
public class EnemyScript : MonoBehaviour {
	/// <summary> Enemy will begin to attack when player is visible on-screen </summary>
	public bool activateOnScreenEnter;
	/// <summary> Will hide on-screen graphics when player is off-screen </summary> 
	public bool invisibleOffScreen;
	/// <summary> Amount of hits before the enemy dies </summary>
	public float health;
	/// <summary> Invincibility </summary> 
	public bool invincible;
	/// <summary> Whether invincibility can be bypassed with explosions </summary> 
	public bool exceptExplosions;
	/// <summary> Health is refilled on every hit </summary>
	public bool infiniteHealth;
	/// <summary> Object that shares damage with this one and dies with it </summary> 
	public GameObject affectOtherEnemy;
	/// <summary> Object to destroy after this object dies </summary> 
	public bool killOtherEnemy;
	/// <summary> Sound played when enemy is hit but not killed </summary>
	public AudioClip hitSound;
	/// <summary> Sound played when leethal hit is taken </summary> 
	public AudioClip killSound;
	/// <summary> Sound played when enemy explodes during a boss sequence </summary> 
	public AudioClip explodeSound;
	/// <summary> Used to make things explode after death, such as bosses </summary>
	public bool bossDeathAnimation;
	/// <summary> Bosses that fly upwards at death such as boss mario in 8-3 </summary> 
	public bool upwardsBossDeath;
	/// <summary> Death effects to play on death </summary>
	public GameObject[] deathEffects;
	/// <summary> Point where death effects should originate </summary> 
	public Vector3 deathEffectCenter;
	/// <summary> Prevent screen shake when punched </summary> 
	public bool noScreenShake;
	/// <summary> Items to drop when enemy dies </summary>
	public GameObject[] drops;
	/// <summary> Special effects to play when santa is killed </summary> 
	public bool santaDeath;
	/// <summary> Object that is activated when enemy dies </summary>
	public GameObject sceneTrigger;
	/// <summary> Completing the boss attack over will end the stage </summary>
	public bool bossEndsLevel;
	/// <summary> Prevent the enemy from moving </summary> 
	public bool disableMovement;
	
	[HideInInspector]
	public tk2dSprite[] sprites;
	/// <summary> Dialogue to display when a boss finishes </summary> 
	public Dialogue deathDialogue;
	/// <summary> Objects to destroy upon enemy death </summary>
	public GameObject[] destroyOnDeath;
	public GameObject[] deactivateOnDeath;
	/// <summary> Speed at which bosses blow up </summary>
	[Range(1, 5)]
	public int bossDeathSpeed = 1;
	/// <summary> Likelihood that the enemy will drop items </summary> 
	public int dropLikelihood = 100;
	public bool containsClippedSprites;
	/// <summary> Is the enemy currently active? </summary> 
	public bool active = true;
	/// <summary> Points dispensed upon death </summary> 
	public int points = 100;

	/// <summary> Checks to see if enemy has already exploded to prevent the sound from playing more than once </summary>
	[HideInInspector]
	public bool dead;
	/// <summary> Is the mook currently exploding for death effect? </summary> 
	[HideInInspector]
	public bool dying;
	/// <summary> Stop triggering the flash effect repetitively </summary>
	[HideInInspector]
	public bool isFlashing;
	/// <summary> The material to use at rest (to access its shader) </summary> 
	private Material normal;
	/// <summary> The version of the material to use when flashing (to access its shader) </summary> 
	private Material invert;
	private AudioSource sounds;
	/// <summary> Override for the audio source to be used when taking damage </summary> 
	public AudioSource audioSourceOverride;
	/// <summary> Used to see if an enemy has exploded (prevents infinite loops from bombs) </summary> 
	private bool exploded = false;
	/// <summary> Prevents double-hit detection during bullet collision with sprites and hitbox </summary> 
	private bool beingHit = false;
	/// <summary> Achievement that killing this unlocks </summary> 
	public string unlockAchievement;
	/// <summary> Is the enemy affected by glitching graphics? </summary> 
	public static bool glitching = false;
	/// <summary> Is the enemy affected by Super Mario Death Channel's corruption? </summary> 
	public static bool smdcAttacking = false;
	/// <summary> Used to determine visibility </summary> 
	private Renderer render;
	/// <summary> Clear screen display overlay </summary> 
	public GameObject clearScreen;
	/// <summary> Many levels use this variation of the flash shader for the boss </summary> 
	public bool useAlternativeFlashShader = false;
	/// <summary> Actions to perform on enemy death </summary> 
	public UnityEvent onDeath;
	/// <summary> Wave pattern active true on OnScreenEnter </summary> 
	public WavePattern forceWavePatternActive;
	/// <summary> Disable boss explosions being added </summary> 
	public bool noSplode;
	/// <summary> Can't be infected by corruption </summary> 
	public bool immuneToSMDC;
	/// <summary> Lazy way to stop sprite glitching from persisting when enemy is killed </summary> 
	private bool spritesGlitching;

	public virtual void Awake() {
		sprites = this.GetComponentsInChildren<tk2dSprite>();
		render = this.GetComponentInChildren<Renderer>();

		//Allow any object with EnemyScript to use an Audio Source component
		sounds = audioSourceOverride != null ? audioSourceOverride : GetComponent<AudioSource>();
		
		//Set up material for the shader to flash when hit
		if (normal == null && sprites.Length > 0) {
			// invert is a copy, so changing its shader leaves the shared material, and every other
			// sprite using it, unchanged. With no child sprites both materials stay null.
			normal = sprites[0].GetComponent<Renderer>().sharedMaterial;
			invert = Instantiate(normal);
			invert.shader = Shader.Find(useAlternativeFlashShader ? "Custom/FullyWhite" : "Custom/WhiteOutline");
		}

		// render is only the first child Renderer. It stays hidden until OnScreenEnter shows it.
		if (activateOnScreenEnter && invisibleOffScreen)
			render.enabled = false;
	}

	/// <summary> When instantly destroyed, effects don't trigger anyway </summary> 
	void OnBallsHit(GameObject balls) {
		// Only finishes enemies with 8 health or less. Tougher ones ignore this kind of hit.
		if (health <= 8) OnBulletHit(balls);
	}

	/// <summary> Single hits versus continuous damage </summary> 
	void OnBallsHitOnce(GameObject balls) {
		OnBulletHit(balls);
	}

	/// <summary>
	/// beingHit is cleared here, after the frame's hits, so OnBulletHit counts at most one hit per
	/// enemy per frame.
	/// </summary>
	void LateUpdate() {
		//Prevent any double hit detection
		if (beingHit) beingHit = false;

		//Set to random scale
		if (glitching) {
			if (!GameControl.gamePaused) {
				spritesGlitching = true;
				foreach (tk2dSprite sprite in sprites) {
					// New random scale from 0.4 to 1.2 on each axis every frame. While paused the
					// last scale stays.
					sprite.scale = new Vector3(Random.Range(0.4f, 1.2f), Random.Range(0.4f, 1.2f), 0);
				}
			}
		} else {
			// Restores normal scale once when glitching stops, rather than every frame.
			if (spritesGlitching) {
				spritesGlitching = false;
				foreach (tk2dSprite sprite in sprites) {
					sprite.scale = Vector3.one;
				}
			}
		}

		//Attack by corruption
		if (smdcAttacking) {
			if (render.isVisible && !immuneToSMDC) {
				// The integer range is 0 to 4 and only 4 passes, a 1 in 5 chance per frame for
				// each visible, non-immune enemy.
				if (Random.Range(0, 5) > 3)
					OnBulletHit(null);
			}
		}
	}

	/// <summary>
	/// Raw health loss with no sound, flash or death check. Health can drop below zero here, and
	/// the enemy dies only on its next real hit or TriggerDeath.
	/// </summary>
	void TakeDamage(float damage) {
		health -= damage;
	}

	/// <summary> Registers a bullet hit and checks if enough damage to enemy was done to kill </summary> 
	public void OnBulletHit(GameObject bullet) {
		if (!beingHit) {
			bool superScope = (((PlayerScript.instance.avgn1Superscope && PlayerScript.instance.avgn1) || (GameControl.upgrade_SuperScope && !PlayerScript.instance.avgn1)) && PlayerScript.currentCharacter == 0);
			beingHit = true;
			// Refilled before damage is taken, so a single hit only kills if it deals 200 or more.
			if (infiniteHealth)
                health = 200;
			// exploded is set by ExplosionHit, letting that one follow-up hit pass invincibility.
			// It is cleared again below.
			if (!invincible || exploded) {
				if (!dying) {
					// Damage with bulletStrength 2: super scope as avgn1 deals 6, other super
					// scope 2.6, otherwise 2 times the bullet's own bulletStrength (times 1 with
					// no BulletScript).
					BulletScript script = null;
					if (bullet != null) {
						script = bullet.GetComponent<BulletScript>();
					}

					//Deal damage to enemy
					health -= (superScope) ? ((PlayerScript.instance.avgn1) ? GameControl.bulletStrength * 3 : GameControl.bulletStrength * 1.3f) : (GameControl.bulletStrength * ((script != null) ? script.bulletStrength : 1f));
					
					//Health depletes in some enemies per hit
					if (affectOtherEnemy != null) {
						// The linked enemy takes base damage only, without the bullet's own
						// multiplier.
						affectOtherEnemy.SendMessage("TakeDamage", (superScope) ? GameControl.bulletStrength * 1.3f : GameControl.bulletStrength);
					}

					//Charged shots do more damage to certain things
					if (bullet != null && bullet.GetComponent<BulletScript>() != null && bullet.GetComponent<BulletScript>().charged) {
						// Added on top of the normal damage: strength 2 with a bullet factor of 1
						// gives 2 + 10 = 12 in total.
						health -= (superScope) ? (GameControl.bulletStrength * 6.5f) : (GameControl.bulletStrength * 5 * ((script != null) ? script.bulletStrength : 1f));
						if (affectOtherEnemy != null)
							affectOtherEnemy.SendMessage("TakeDamage", (superScope) ? (GameControl.bulletStrength * 6.5f) : (GameControl.bulletStrength * 5 * ((script != null) ? script.bulletStrength : 1f)));
					}
					
					//Play a hit sound
					if (health > 0) {
						// Stopped first so rapid hits restart the hit sound instead of stacking.
						sounds.Stop();
						sounds.clip = hitSound;
						sounds.Play();
					
						//This flickers the sprite when hit
						StartCoroutine(FlickerSprite());
					}

					//When the enemy is hit with leethal damage
					if (health <= 0) {
						//If this enemy is linked to an achievement, unlock it.
						if (unlockAchievement != "") {
							Achievements.instance.UnlockAchievement(unlockAchievement);
						}

						//Potentially give item drops
						for (int i = 0; i < drops.Length; i++) {
							//Roll a dice to see if the enemy actually drops it
							if (Random.Range(0, 99) < dropLikelihood) {
								//Create the object at the enemy's position
								GameObject item = Instantiate(drops[i], this.transform.position + deathEffectCenter, Quaternion.identity);
								// The roll is 0 to 98, so a dropLikelihood of 50 passes on 50 of
								// 99 rolls and 99 or more always drops. Items with a body launch
								// up at 20, with x from -4 to 3.
								if (item.GetComponent<Rigidbody2D>() != null) {
									item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-4, 4), 20);
								}
								// Items carrying a SexForce are given this enemy as boss.
								if (item.GetComponent<SexForce>() != null) {
									item.GetComponent<SexForce>().boss = this.gameObject;
								}
							}
						}

						//Objects such as bosses that explode over time
						if (bossDeathAnimation) {
							// Boss deaths are deferred. BossDeath sets stageClear and shows the
							// clear screen itself.
							StartCoroutine(BossDeath());
						//Funny santa death animation
						} else if (santaDeath) {
							StartCoroutine(SantaDeath());
						}
						//All other enemies
						else {
							//Play a sound effect on the bullet
							if (bullet != null) {
								// The kill sound plays on the bullet, since this object is
								// destroyed by KillEnemy.
								bullet.GetComponent<AudioSource>().PlayOneShot(killSound);
							}
							KillEnemy();
							// The stage only clears if the player is still alive.
							if (bossEndsLevel && !PlayerScript.instance.isDead) {
								PlayerScript.instance.stageClear = true;
							}
						}
						
						//Called when enemy is natural enemy of another one
						if (affectOtherEnemy != null) {
							// The linked enemy dies together with this one, whatever its own
							// health.
							affectOtherEnemy.SendMessage("TriggerDeath");
						}
					}
				}
				
				//Whether the enemy hit themselves with a bomb
				exploded = false;
	        }
			//If this enemy is invincible, play the bullet deflect sound 
			else if (bullet != null) {
				// Invincible targets only make the bullet play its deflect sound.
				bullet.GetComponent<AudioSource>().PlayOneShot(bullet.GetComponent<BulletScript>().deflectSound);
			}
		}
	}

	/// <summary>
	/// Skipped while flashing, so at most one punch counts per flicker. exceptExplosions does not
	/// apply. Without the super scope and with strength 2: 4.4 here plus 2 from OnBulletHit, and
	/// the linked enemy takes 8 plus 2.
	/// </summary>
	public void OnPunched() {
		if (!invincible && !isFlashing && !dying) {
			health -= GameControl.bulletStrength * 2.2f;
			if (affectOtherEnemy != null) {
				affectOtherEnemy.SendMessage("TakeDamage", GameControl.bulletStrength * 4, SendMessageOptions.DontRequireReceiver);
			}
			if (!CameraScript.mainCamera.screenShaking && !noScreenShake) {
				// A running shake is not restarted.
				CameraScript.mainCamera.ScreenShake(0.2f, 20, 0.2f);
			}
			OnBulletHit(PlayerScript.instance.gameObject);
		}
	}

	/// <summary> When a bomb explodes </summary> 
	void ExplosionHit() {
		// Deals 24 times bulletStrength, then a normal hit through OnBulletHit. exploded is set
		// first so that hit gets past invincibility. The linked enemy always takes a fixed 2.
		if (!invincible || exceptExplosions) {
			if (!isFlashing && !dying) {
				//Only do so much damage
	            health -= GameControl.bulletStrength * 24;
	            if (affectOtherEnemy != null)
	            	affectOtherEnemy.SendMessage("TakeDamage", 2f);
				exploded = true;
				OnBulletHit(PlayerScript.instance.gameObject);
			}
        }
    }

	/// <summary> Treat rocks like bullets </summary> 
	void OnRockHit(GameObject rock) {
		OnBulletHit(rock);
	}

	/// <summary> Simulates enemy death from a normal enemy rather than a boss </summary>
	public void KillEnemy() {
		//Create all death effects
		foreach (GameObject deathEffect in deathEffects) {
			// Effects spawn at the same offset point used for drops.
			Instantiate(deathEffect, this.transform.position + deathEffectCenter, Quaternion.identity);
		}
		foreach (GameObject item in destroyOnDeath) {
			if (item != null) {
				Destroy(item);
			}
		}
		
		//Destroy the enemy
		Destroy(this.gameObject);

		//On death actions
		onDeath.Invoke();

		// This still runs after the Destroy call above, because Unity removes objects at the end
		// of the frame. The overlay is parented to the camera so it stays on screen.
		if (bossEndsLevel) {
			//Save on main routes
			GameControl.Save();

			//Show stage clear overlay
			clearScreen.transform.position = CameraScript.mainCamera.transform.position;
			clearScreen.transform.parent = CameraScript.mainCamera.transform;
			clearScreen.SetActive(true);
		}
	}

	/// <summary> Simulates enemy death with a special death animation </summary> 
	public void TriggerDeath() {
		// No sound, drops or achievement on this path. Health 0 also stops FlyingEnemyScript from
		// sending it home.
		health = 0;
		if (bossDeathAnimation) {
			StartCoroutine(BossDeath());
		} else if (santaDeath) {
			StartCoroutine(SantaDeath());
		} else {
			KillEnemy();
		}
	}

	/// <summary> When an enemy is struck, they flash very quickly to look as if hit </summary> 
	System.Collections.IEnumerator FlickerSprite(float time = 3f, float speed = 0.03f) { 
        // With flicker turned off, isFlashing is never set, so flashing does not block punches or
        // explosions.
        if (GameControl.options.noFlicker) {
			yield break;
        }
		
		isFlashing = true;
		// Each pass shows invert for speed seconds, then normal for speed seconds. The defaults
		// give 3 passes of 0.06s, about 0.18s in all.
		for (int i = 0; i < time; i++) {
			float startTime = Time.time;
			while (Time.time < startTime + speed) {
				foreach (tk2dSprite sprite in sprites) {
					if (sprite != null && !dontFlickerSprites.Contains(sprite))
						sprite.GetComponent<Renderer>().material = invert;
				}
				if (containsClippedSprites) {
					// Clipped sprites are looked up every frame, as they are not cached in
					// sprites.
					foreach (tk2dClippedSprite sprite in this.GetComponentsInChildren<tk2dClippedSprite>()) {
						sprite.GetComponent<Renderer>().material = invert;
					}
				}
				yield return null;
			}
			while (Time.time < startTime + speed * 2) {
				foreach (tk2dSprite sprite in sprites) {
					if (sprite != null && !dontFlickerSprites.Contains(sprite))
						sprite.GetComponent<Renderer>().material = normal;
				}
				if (containsClippedSprites) {
					foreach (tk2dClippedSprite sprite in this.GetComponentsInChildren<tk2dClippedSprite>()) {
						sprite.GetComponent<Renderer>().material = normal;
					}
				}
				yield return null;
			}
		}
		// Ends on the normal material whichever half of a pass was showing last.
		foreach (tk2dSprite sprite in sprites) {
			if (sprite != null && !dontFlickerSprites.Contains(sprite))
				sprite.GetComponent<Renderer>().material = normal;
		}
		if (containsClippedSprites) {
			foreach (tk2dClippedSprite sprite in this.GetComponentsInChildren<tk2dClippedSprite>()) {
				sprite.GetComponent<Renderer>().material = normal;
			}
		}
		isFlashing = false;
	}

	/// <summary> Boss death animations that last a while </summary> 
	System.Collections.IEnumerator SantaDeath() {
		//Don't collide with player to avoid player dying as boss explodes
		this.gameObject.layer = LayerMask.NameToLayer("IgnorePlayer");

		//Send flying up!
		this.GetComponent<Rigidbody2D>().velocity = Vector2.up * 12;
		dead = true;
		dying = true;
		sounds.PlayOneShot(killSound);

		// MoveTowardsAngle reaches 270, which ends the loop once the angle read back is within
		// 0.01 of it. It turns at 360 degrees per second by the shortest way, so at most half a
		// second.
		while (Mathf.Abs(Mathf.DeltaAngle(this.transform.eulerAngles.z, 270)) > 0.01f) {
			Vector3 eulerAngles = this.transform.eulerAngles;
			eulerAngles.z = Mathf.MoveTowardsAngle(eulerAngles.z, 270, 360*Time.deltaTime);
			this.transform.eulerAngles = eulerAngles;
			yield return null;
		}

		//Upon reaching its destination, start doing more stuff
		this.GetComponentInChildren<tk2dSpriteAnimator>().enabled = false;
		// sceneTrigger has to be assigned for santa deaths.
		sceneTrigger.SetActive(true);
		Achievements.instance.UnlockAchievement("SANTA");
	}

	/// <summary> Boss death animations that last a while </summary> 
	System.Collections.IEnumerator BossDeath() {
		if (this.GetComponentInChildren<tk2dSprite>() != null) {
			tk2dSprite sprite = this.GetComponentInChildren<tk2dSprite>();
			// Sorting order is at least 51.
			sprite.SortingOrder = Mathf.Max(51, sprite.SortingOrder); //Prevent strange cylinder rendering
		}

		//Bosses become static bodies
		Rigidbody2D body = this.GetComponent<Rigidbody2D>();
		// Made static so physics no longer moves it and only the Translate below does.
		if (body != null) body.bodyType = RigidbodyType2D.Static;
		
		float timeStarted = Time.time;
		// Detached so a moving parent cannot carry it during the sequence.
		this.transform.parent = null;
		// dying blocks all further damage in OnBulletHit, OnPunched and ExplosionHit.
		dying = true;
		disableMovement = true;
		foreach (GameObject go in destroyOnDeath) {
			if (go != null) {
				Destroy(go);
			}
		}

		foreach (GameObject go in deactivateOnDeath) {
			go.SetActive(false);
		}

		if (deathDialogue != null) {
            DialogueScript.instance.DisplayText(deathDialogue);
        }
		
		//Remove from waves list
		active = false;

		//Boss behaviors
		foreach (Collider2D col in this.GetComponentsInChildren<Collider2D>()) {
			// Triggers on the Ignore All layer, so the dying boss no longer collides with
			// anything.
			col.isTrigger = true;
		}
		foreach (Rigidbody2D body1 in this.GetComponentsInChildren<Rigidbody2D>()) {
			body1.isKinematic = true;
		}
		if (bossEndsLevel && !PlayerScript.instance.isDead) {
			PlayerScript.instance.stageClear = true;
		}
		this.gameObject.layer = LayerMask.NameToLayer("Ignore All");
		foreach (Transform child in this.GetComponentsInChildren<Transform>()) {
			child.gameObject.layer = LayerMask.NameToLayer("Ignore All");
		}
		
		//Prevent further actions
		foreach (MonoBehaviour script in this.GetComponentsInChildren<MonoBehaviour>()) {
			// This script is left running, since stopping its coroutines would end BossDeath
			// itself.
			if (script != this) {
				script.StopAllCoroutines();
				script.enabled = false;
			}
		}
		foreach (Spawner spawner in this.GetComponentsInChildren<Spawner>()) {
			spawner.active = false;
		}
		foreach (Animator animator in this.GetComponentsInChildren<Animator>()) {
			animator.enabled = false;
		}
		sounds.PlayOneShot(killSound);
		// 99 passes of 0.06s is about 5.9s, covering the whole sequence.
		StartCoroutine(FlickerSprite(99, 0.03f));
		// At bossDeathSpeed 1: a 0.6s shake, explosions from 1.25s, descent until 5.5s. At 5:
		// 0.12s, 0.25s and 1.1s, with a descent five times faster.
		CameraScript.mainCamera.ScreenShake(0.6f / bossDeathSpeed, 20, 1f / bossDeathSpeed);

		yield return new WaitForSeconds(1.25f / bossDeathSpeed);
		
		//Add explosions
		StartCoroutine(BossExplosions());
		
		while (Time.time < timeStarted + 5.5 / bossDeathSpeed) {
			//Move boss off screen
			this.transform.Translate((upwardsBossDeath ? Vector3.up : Vector3.down)*2.5f*bossDeathSpeed*Time.deltaTime);
			yield return null;
		}
		
		//Play a huge explosion sound
		SoundEffectPlayer.instance.Play(explodeSound, false);
		
		//Remove the boss object when time is up
		this.gameObject.SetActive(false);
		// The SetActive(false) above also ends BossExplosions and the flicker, because coroutines
		// stop on an inactive object.
		dead = true;

		//On death actions
		onDeath.Invoke();

		if (bossEndsLevel) {
			//Save on main routes
			GameControl.Save();

			//Show stage clear overlay
			clearScreen.transform.position = CameraScript.mainCamera.transform.position;
			clearScreen.transform.parent = CameraScript.mainCamera.transform;
			clearScreen.SetActive(true);
		}
	}

	/// <summary> Explosions that dot the boss for a death animation, within its bounds, or up to 1.5 from it without a collider </summary>
	System.Collections.IEnumerator BossExplosions() {
		// Loops until the object is deactivated, about nine bursts per second, each effect scaled
		// by 1 to 2.
		Collider2D collider = this.GetComponent<Collider2D>();
		while (true) {
			if (!noSplode) {
				Vector3 position = this.transform.position;
				if (collider != null) {
	                position.x = Random.Range(collider.bounds.min.x, collider.bounds.max.x);
	                position.y = Random.Range(collider.bounds.min.y, collider.bounds.max.y);
	            } else {
	                position.x += Random.Range(-1.5f, 1.5f);
	                position.y += Random.Range(-1.5f, 1.5f);
	            }

				foreach (GameObject deathEffect in deathEffects) {
					GameObject explode = Instantiate(deathEffect, position, Quaternion.identity);
					explode.transform.localScale *= Random.Range(1f, 2f);
				}

				sounds.PlayOneShot(explodeSound);
			}

			yield return new WaitForSeconds(0.11f);
		}
	}

	/// <summary> Begin acting when player goes on-screen </summary> 
	void OnScreenEnter() {
		//Start enemy actions
		if (activateOnScreenEnter) {
			// Only turns on when activateOnScreenEnter is set. Nothing here turns it off again.
			active = true;
            if (invisibleOffScreen) {
                render.enabled = true;
            }
            if (forceWavePatternActive != null) {
	            forceWavePatternActive.active = true;
	        }
        }
	}

	/// <summary> Objects to not have cool bonus flash effects </summary>
	public List<tk2dSprite> dontFlickerSprites = new List<tk2dSprite>();
}
