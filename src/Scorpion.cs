/*
 * Plays the pincer, tail smash or footstep clip on this object's AudioSource; smash and footstep
 * also shake the camera, the smash harder.
 */
using UnityEngine;

public class Scorpion : MonoBehaviour {

	public AudioClip smashSound;
	public AudioClip footstepSound;
	public AudioClip pincerSound;
	// Use this for initialization
	void Start() {
	
	}

	// Update is called once per frame
	void Update() {
	
	}

	public void Pincers() {
		GetComponent<AudioSource>().PlayOneShot(pincerSound);

	}

	public void TailSmash()
	{
		GetComponent<AudioSource>().PlayOneShot(smashSound);
		CameraScript.mainCamera.ScreenShake(0.4f, 20f, 0.3f);
	}

		public void Footstep()
	{
		GetComponent<AudioSource>().PlayOneShot(footstepSound);
		CameraScript.mainCamera.ScreenShake(0.2f, 20f, 0.2f);
	}
}
