/*
 * Plays soundEffect every timeBetweenSounds seconds while the object is inside the camera's
 * activeRect and the stage is not exploding. Leaving resets the timer, so the sound plays at once
 * on return.
 */
using UnityEngine;

public class ChopperSounds : MonoBehaviour {

	public AudioSource soundPlayer;
	public AudioClip soundEffect;
	public float timeBetweenSounds;
	private float soundTime;
	
	// Update is called once per frame
	void Update () 
	{ 
		if (CameraScript.mainCamera.activeRect.Contains(transform.position)
		    && !Plunger.stageExploding)
		{
			if (soundTime <= 0)
			{
				soundPlayer.PlayOneShot(soundEffect);
				soundTime = timeBetweenSounds;
			}
			else
			{
				soundTime -= Time.deltaTime;
			}
		}
		else
		{
			soundTime = 0;
		}
	}
}
