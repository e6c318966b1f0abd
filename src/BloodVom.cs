/*
 * Toggles a spawner and its particle emission on and off in a repeating loop after an initial
 * delay, and plays a sound when it switches on in view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BloodVom : MonoBehaviour
{
	public Spawner spawner;

	public float timeOn;
	public float timeOff;
	public bool active;
	public float startTime;
	public ParticleSystem particles;
	public AudioClip sound;
	
	void Awake ()
	{
		// Applies the starting state before the cycle's first flip.
		spawner.active = active;
	}
	
	void Start ()
	{
		StartCoroutine (CycleSpawner ());
	}

	IEnumerator CycleSpawner ()
	{
		yield return new WaitForSeconds (startTime);
		
		while (true) {
			// Waits for the length of the current phase, then flips it.
			yield return new WaitForSeconds (active ? timeOn : timeOff);

			active = !active;
			spawner.active = active;
			ParticleSystem.EmissionModule emission = particles.emission;
			emission.enabled = active;

			if (active) {
				if (CameraScript.mainCamera.activeRect.Contains (transform.position)) {
					GetComponent<AudioSource> ().PlayOneShot (sound);
				}
			}
		}
	}
}
