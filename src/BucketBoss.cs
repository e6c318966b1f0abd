/*
 * Boss that alternates between bouncing and ground smashes. SwitchBossModes waits, waits again
 * until the boss is below y 0, and pauses bouncing. It then runs GroundSmash and waits on
 * isDoingGroundSmash. While the enemy is active, GroundSmash halts the boss, runs the ball
 * spawners for groundSmashTime, then disables spawned balls and restarts the bouncing jump. Update
 * lets the boss's own spawner run only while it is grounded and not smashing, and reactivates the
 * enemy once it is grounded and alive.
 */
using UnityEngine;
using System.Collections;

public class BucketBoss : MonoBehaviour {

	public float timeBetweenGroundSmashes;
	public float groundSmashTime;

	public Spawner[] ballSpawners;

	public AudioClip handSmashSound;

	private Spawner spawner;

	private bool isDoingGroundSmash;

	private WalkingEnemyScript enemyScript;
	private BouncingScript bouncingScript;

	Animator anim;

	private Rigidbody2D body;

	AudioSource sounds;

	private bool removedBalls;
	
	void Start ()
	{
		spawner = GetComponentInChildren<Spawner>();

		enemyScript = GetComponent<WalkingEnemyScript>();

		bouncingScript = GetComponent<BouncingScript>();

		anim = GetComponent<Animator>();

		body = GetComponent<Rigidbody2D>();

		sounds = GetComponent<AudioSource>();

		StartCoroutine(SwitchBossModes());

		enemyScript.deathDialogue = new Dialogue(LocalizedText.strings["name_bucket"], Color.yellow, LocalizedText.strings["bucket-4"]);
	}

	void Update ()
	{
		spawner.active = !isDoingGroundSmash && bouncingScript.IsGrounded();

		// Reactivation needs health above zero and a grounded boss, so a defeated boss stays
		// inactive.
		if (!enemyScript.active && enemyScript.health > 0 && bouncingScript.IsGrounded())
		{
			enemyScript.active = true;
		}
	}

	public void HandSmashEffect ()
	{
		CameraScript.mainCamera.ScreenShake (0.6f, 30f, 0.4f);

		sounds.PlayOneShot(handSmashSound);
	}

	public IEnumerator SwitchBossModes ()
	{
		while (true)
		{
			yield return new WaitForSeconds(timeBetweenGroundSmashes);

			while (transform.position.y >= 0)
			{
				yield return null;
			}
			
			bouncingScript.enabled = false;

			StartCoroutine (GroundSmash());

			// When the enemy is inactive, GroundSmash returns at once without setting the flag, so
			// this loop passes straight through and bouncing resumes.
			while (isDoingGroundSmash == true)
			{
				yield return null;
			}

			bouncingScript.enabled = true;
		}
	}

	public IEnumerator GroundSmash ()
	{
		if (enemyScript.active)
		{
			while (transform.position.y >= 0)
			{
				yield return null;
			}

			isDoingGroundSmash = true;

			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_bucket"], Color.yellow, LocalizedText.strings["bucket-3"]));

			anim.SetBool("groundSmash", true);

			yield return new WaitForSeconds(0.5f);

			enemyScript.disableMovement = true;
			bouncingScript.enabled = false;
			
			// The bouncing script's pending jump is stopped by name so the boss cannot leap
			// mid-smash; it is restarted after the smash.
			bouncingScript.StopCoroutine("WaitThenJump");

			body.velocity = Vector2.zero;

			foreach (Spawner ballSpawner in ballSpawners)
			{
				ballSpawner.active = true;
			}

			yield return new WaitForSeconds(groundSmashTime);

			foreach (Spawner ballSpawner in ballSpawners)
			{
				ballSpawner.active = false;
			}

			// Searches the whole scene, so every CircleCollider2D tagged Spawned is disabled,
			// whichever spawner made it.
			foreach (CircleCollider2D thing in FindObjectsOfType<CircleCollider2D>())
			{
				if (thing.gameObject.tag == "Spawned")
				{
					thing.enabled = false;
				}
			}

			anim.SetBool("groundSmash", false);
			yield return new WaitForSeconds(0.5f);

			enemyScript.disableMovement = false;
			bouncingScript.enabled = true;

			bouncingScript.StartCoroutine("WaitThenJump");

			// Cleared last, so SwitchBossModes resumes only after bouncing and the jump coroutine
			// are running again.
			isDoingGroundSmash = false;
		}
	}
}
