/*
 * Controls a rideable shark. It becomes active once the boss in fireShark is beaten or bypassed,
 * sinks to groundLevel, and when the player is parented to it, carries them right at an
 * accelerating speed. While ridden, it switches wake particles, glide sound and animation on
 * whether it sits at groundLevel, and Fire shoots lasers from each spawn point. When the player
 * dies or maxXPos is reached, it releases the player, swims off and destroys itself after four
 * seconds.
 */
using UnityEngine;

public class FireSharkRide : MonoBehaviour
{
	public GameObject arrow;
	bool playerRiding = false;
	bool swimAway = false;
	Transform player;
	public float groundLevel;
	
	public float xSpeed;
	public float acceleration;
	float actualXSpeed = 0f;
	
	public ParticleSystem particles;
	
	public AudioSource sounds;
	public AudioClip glideSound, lazerSound;
	float lastPlayedSound;
	
	public tk2dSpriteAnimator anim;
	
	public Transform[] spawnPoints;
	public GameObject laserBeam;

	public bool active;
	public EnemyScript fireShark;
	public float maxXPos;
	bool followPlayer;

	void Awake ()
	{
		player = PlayerScript.instance.transform;
	}

	void Update ()
	{
		// This is exact float equality; FixedUpdate clamps y to groundLevel, so a ridden shark
		// that the player is not lifting reads as grounded.
		bool atGround = transform.position.y == groundLevel;
		
		if (!swimAway)
		{
			if (playerRiding)
			{
				ParticleSystem.EmissionModule emission = particles.emission;
				emission.enabled = atGround;
				
				// While grounded, the glide sound repeats at most every 0.25 seconds.
				if (atGround && Time.time - lastPlayedSound >= 0.25f)
				{
					sounds.PlayOneShot(glideSound);
					lastPlayedSound = Time.time;
				}
				
				anim.enabled = !atGround;
			}
			else if (player.parent == transform)
			{
				// Mounting is detected by the player having been parented to this transform
				// somewhere else.
				playerRiding = true;
				PlayerScript.instance.fireShark = true;
				PlayerScript.instance.ridingShark = this;
				GetComponent<PunchScript>().active = true;
				
				if (fireShark != null)
					Destroy(fireShark.gameObject);
				
				Destroy(arrow);
			}
			else
			{
				Vector3 pos = transform.position;
				
				// With followPlayer set, the shark's x never falls behind the player's, e.g. shark
				// at -60 and player at -55 moves the shark to -55.
				if (followPlayer)
					pos.x = Mathf.Max(pos.x, player.position.x);
				
				if (active)
					pos.y = Mathf.MoveTowards(pos.y, groundLevel, 6f * Time.deltaTime);
				
				transform.position = pos;
			}
			
			// Beating the boss activates the shark and shows the localized line once, since active
			// then stays true.
			if (!active && fireShark.health <= 0f)
			{
				active = true;
				DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["hel_trig_2"], false));
			}
			
			if (!active)
			{
				// Getting more than 3 units past the boss below y -47.5 removes the boss and
				// starts the shark 3 units under groundLevel, so it rises into place.
				if (fireShark != null && player.position.y <= -47.5f && player.position.x > fireShark.transform.position.x + 3f)
				{
					Destroy(fireShark.gameObject);
					
					Vector3 pos = transform.position;
					pos.y = groundLevel - 3f;
					transform.position = pos;
					
					active = true;
				}
			}
		}
		else
		{
			// Swimming away moves right and down, three times faster at or above groundLevel: at
			// groundLevel the step is (3, -0.75) per second, below it (1, -2).
			transform.position += new Vector3(1f, atGround ? -0.25f : -2f, 0f) * (transform.position.y < groundLevel ? Time.deltaTime : 3f * Time.deltaTime);
		}
		
		// Runs once, because swimAway is then true; the achievement unlocks only if the player is
		// still alive.
		if (!swimAway && (PlayerScript.instance.isDead || transform.position.x >= maxXPos))
		{
			swimAway = true;
			playerRiding = false;
			player.parent = null;
			PlayerScript.instance.fireShark = false;
			PlayerScript.instance.ridingShark = null;

			Destroy(gameObject, 4f);

			if (!PlayerScript.instance.isDead)
                Achievements.instance.UnlockAchievement("SHARK");
		}

		// Latches on for good once the player reaches x -50.
		if (!followPlayer && PlayerScript.instance.transform.position.x <= -50f)
			followPlayer = true;
	}

	void LateUpdate ()
	{
		// Pins the player's x to the shark after frame updates too, not only after physics steps.
		if (playerRiding && !swimAway)
		{
			Vector3 pos = player.position;
			pos.x = transform.position.x;
			player.position = pos;
		}
	}

	void FixedUpdate ()
	{
		if (playerRiding && !swimAway)
		{
			Vector3 pos = player.position;
			pos.x = transform.position.x;
			player.position = pos;

			pos = transform.position;
			// The shark sits at groundLevel or one unit below the player, whichever is higher, so
			// a jumping rider lifts it.
			pos.y = Mathf.Max(groundLevel, player.position.y - 1f);
			transform.position = pos;
			
			// Speed ramps toward xSpeed by acceleration per second, e.g. acceleration 2 reaches
			// xSpeed 6 three seconds after starting from rest.
			actualXSpeed = Mathf.MoveTowards(actualXSpeed, xSpeed, acceleration * Time.fixedDeltaTime);
			transform.position += Vector3.right * actualXSpeed * Time.fixedDeltaTime;
		}
	}

	public void Fire ()
	{
		foreach (Transform point in spawnPoints)
		{
			GameObject laser = Instantiate(laserBeam, point.position, Quaternion.identity) as GameObject;
			// Lasers always fly right at the player's bullet speed, whatever the facing.
			laser.GetComponent<Rigidbody2D>().velocity = Vector2.right * PlayerScript.instance.bulletSpeed;
		}
		
		sounds.PlayOneShot(lazerSound);
	}
}
