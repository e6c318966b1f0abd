/*
 * A walker whose speed starts random, decays by slowdownSpeed per second, and is rerolled when
 * low.
 */
using UnityEngine;

public class MouseTrapEnemy : WalkingEnemyScript {

	public float slowdownSpeed;
	public float hopStrength;

	private float initialSpeed;

	public override void Awake () {
		base.Awake ();
		initialSpeed = walkingSpeed;
		walkingSpeed = Random.Range (0, (int)initialSpeed);
	}

	public override void Update () {
		base.Update ();

		if (walkingSpeed > 1) {
			walkingSpeed -= slowdownSpeed * Time.deltaTime;
			return;
		}

		// Integer Random.Range excludes its maximum, so an initial speed of 10 rerolls to a value
		// from 6 through 9.
		walkingSpeed = Random.Range ((int)initialSpeed - 4, (int)initialSpeed);
	}
}
