/*
 * Keeps the Animator off until the shark's x lies inside the main camera's horizontal bounds, then
 * turns it on for good; sound and self-destroy are exposed as public methods.
 */
using UnityEngine;

public class FireShark : MonoBehaviour {
	public AudioClip jumpSound;

	private Animator anim;

	void Awake () {
		anim = this.GetComponent<Animator>();
		anim.enabled = false;
	}

	void Update () {
		// The left edge is exclusive and the right edge inclusive.
		if (this.transform.position.x <= CameraScript.mainCamera.bounds.xMax && this.transform.position.x > CameraScript.mainCamera.bounds.xMin) {
			anim.enabled = true;
		}
	}

	public void Destroy() {
		Destroy(this.gameObject);
	}

	public void PlaySound() {
		this.GetComponent<AudioSource>().PlayOneShot(jumpSound);
	}
}
