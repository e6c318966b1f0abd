/*
 * Each frame, plays the idle animation while the horizontal speed is below the threshold, and the
 * running animation otherwise.
 */
using UnityEngine;

public class NinjaAnimations : MonoBehaviour {

	public string idleAnimName;
	public string runningAnimName;

	public float xVelocityThreshold;

	private tk2dSpriteAnimator anim;
	private Rigidbody2D body;

	private void Awake () {
		anim = GetComponentInChildren<tk2dSpriteAnimator> ();
		body = GetComponent<Rigidbody2D> ();
	}
	
	private void Update () {
		if (Mathf.Abs (body.velocity.x) < xVelocityThreshold) {
			anim.Play (idleAnimName);
		} else anim.Play (runningAnimName);
	}
}
