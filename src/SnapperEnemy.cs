using UnityEngine;

public class SnapperEnemy : WalkingEnemyScript {

	public bool underwater;
	private int waterTriggers;

	private tk2dSpriteAnimator anim;

	public override void Start () {
		base.Start ();
		anim = GetComponentInChildren<tk2dSpriteAnimator> ();
	}

	public override void Update () {
		base.Update ();
		// Being in water both stops movement and grants invincibility. The value is set after
		// base.Update, so it takes effect from the next frame.
		disableMovement = underwater;
		invincible = underwater;
		anim.Play (underwater ? "Snapper-Malfunction" : "Snapper");
	}

	/// <summary>
	/// Enter and exit count the water triggers, so the flag stays set while any of them overlaps.
	/// </summary>
	private void OnTriggerEnter2D (Collider2D trigger) {
		if (trigger.gameObject.layer == LayerMask.NameToLayer ("Water"))
			underwater = ++waterTriggers > 0;
	}

	private void OnTriggerExit2D (Collider2D trigger) {
		if (trigger.gameObject.layer == LayerMask.NameToLayer ("Water"))
			underwater = --waterTriggers > 0;
	}
}
