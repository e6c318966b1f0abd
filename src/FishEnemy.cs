using UnityEngine;

public class FishEnemy : FlyingEnemyScript {
	/// <summary> Is the fish currently underwater (based on water raft) </summary> 
	public bool underwater;
	private int waterTriggers;
	/// <summary> Physics flop like the fish that got yeeted in MarioLand 2's title screen </summary> 
	public bool flop;
	/// <summary> IF the fish is on land </summary> 
	private bool grounded = false;

	public override void Update() {
		base.Update();

		// Any non-trigger collider within 0.75 units below counts as ground, so water triggers are
		// ignored.
		grounded = false;
		foreach (RaycastHit2D ray in Physics2D.RaycastAll(transform.position, -Vector2.up, 0.75f)) {
			if (ray.collider != null && !ray.collider.isTrigger) {
				grounded = true;
			}
		}

		// Overrides the inherited flag every frame. Movement stops only when the fish is grounded
		// and out of water.
		disableMovement = !underwater && grounded;

		//Physics flop out of water
		if (flop && !underwater && GetComponent<Rigidbody2D>().velocity == Vector2.zero) {
			// Only kicks while fully at rest: x from -5 to 5, y at 15.
			GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-5f, 5f), 15);
		}
	}

	void OnTriggerEnter2D(Collider2D trigger) {
		if (trigger.gameObject.layer == LayerMask.NameToLayer("Water")) {
			underwater = ++waterTriggers > 0;
		}
	}

	void OnTriggerExit2D(Collider2D trigger) {
		if (trigger.gameObject.layer == LayerMask.NameToLayer("Water")) {
			underwater = --waterTriggers > 0;
		}
	}
}
