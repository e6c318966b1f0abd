/*
 * Runs a walking, attacking enemy through a coroutine that moves and turns its parent transform.
 * It first walks left to startXPosition, then repeats attack, patrol walk, big attack, patrol walk
 * while the EnemyScript's health stays at or above zero. Footstep, Mace and SwingSound are public
 * hooks that play sounds, two of them with a camera shake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WerepireKnight : MonoBehaviour {
	public AudioClip stompSound;
	public AudioClip thudSound;
	public AudioClip whooshSound;
	[Range(-1, 1)]
	public int facingDirection = -1;
	public float startXPosition;
	public float walkingSpeed;
	public float walkingDistance;
	public float followDeadZone;
	public GameObject mace;
	AudioSource sounds;
	Animator anim;
	public EnemyScript enemyScript;
	Chain chain;

	void Awake () {
		sounds = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();
		enemyScript = GetComponentInParent<EnemyScript>();
		chain = GetComponentInChildren<Chain>();
	}

	/// <summary>
	/// Restarts the routine on each enable. Chain links plus the mace, placed last, are handed to
	/// EnemyScript for deactivation on death.
	/// </summary>
	void OnEnable () {
		StartCoroutine("WerepireKnightRoutine");
		GameObject[] extraDeactivate = new GameObject[chain.chain.Count + 1];
		for (int i = 0; i < chain.chain.Count; i++) {
			extraDeactivate[i] = chain.chain[i];
		}
		extraDeactivate[extraDeactivate.Length - 1] = mace;
		enemyScript.deactivateOnDeath = extraDeactivate;
	}

	/// <summary>
	/// Inside followDeadZone of the parent the old direction is kept.
	/// </summary>
	void FacePlayer () {
		if (PlayerScript.instance.transform.position.x > transform.parent.position.x + followDeadZone)
			facingDirection = 1;
		else if (PlayerScript.instance.transform.position.x < transform.parent.position.x - followDeadZone)
			facingDirection = -1;
		transform.parent.rotation = Quaternion.Euler(0, (facingDirection == 1) ? 180 : 0, 0);
	}

	IEnumerator WerepireKnightRoutine () {
		// Only walks left, and only while this object's x is greater than startXPosition.
		while (transform.position.x > startXPosition) {
			anim.SetBool("isWalking", true);
			transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector2(startXPosition, transform.parent.position.y), walkingSpeed * Time.deltaTime);
			yield return null;
		}
		anim.SetBool("isWalking", false);
		float walkingStartX = transform.parent.position.x;
		while (enemyScript.health >= 0) {
			FacePlayer();
			anim.SetTrigger("attack");
			yield return new WaitForSeconds(3);
			// Outside x in [-3, 3] it turns back toward the centre; inside it keeps its facing.
			// E.g. x -4 walks right by walkingDistance.
			if (transform.position.x < -3)
				facingDirection = 1;
			else if (transform.position.x > 3)
				facingDirection = -1;
			transform.parent.rotation = Quaternion.Euler(0, (facingDirection == 1) ? 180 : 0, 0);
			walkingStartX = transform.parent.position.x;
			// MoveTowards lands exactly on its target, so the equality ends the walk; a health
			// drop below zero also ends it.
			while (transform.parent.position.x != walkingStartX + walkingDistance * facingDirection && enemyScript.health >= 0) {
				anim.SetBool("isWalking", true);
				transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector2(walkingStartX + walkingDistance * facingDirection, transform.parent.position.y), walkingSpeed * Time.deltaTime);
				yield return null;
			}
			anim.SetBool("isWalking", false);
			FacePlayer();
			// The big attack state is held for 4 s, followed by a 2 s pause.
			anim.SetBool("bigAttack", true);
			yield return new WaitForSeconds(4);
			anim.SetBool("bigAttack", false);
			yield return new WaitForSeconds(2);
			if (transform.position.x < -3)
				facingDirection = 1;
			else if (transform.position.x > 3)
				facingDirection = -1;
			transform.parent.rotation = Quaternion.Euler(0, (facingDirection == 1) ? 180 : 0, 0);
			walkingStartX = transform.parent.position.x;
			while (transform.parent.position.x != walkingStartX + walkingDistance * facingDirection && enemyScript.health >= 0) {
				anim.SetBool("isWalking", true);
				transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector2(walkingStartX + walkingDistance * facingDirection, transform.parent.position.y), walkingSpeed * Time.deltaTime);
				yield return null;
			}
			anim.SetBool("isWalking", false);
			yield return null;
		}
	}
	
	public void Footstep () {
		CameraScript.mainCamera.ScreenShake(0.3f, 20, 0.3f);
		sounds.PlayOneShot(stompSound);
	}
	public void Mace () {
		CameraScript.mainCamera.ScreenShake(0.3f, 20, 0.3f);
		sounds.PlayOneShot(thudSound);
	}
	public void SwingSound () {
		sounds.PlayOneShot(whooshSound);
	}
}
