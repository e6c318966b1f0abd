/*
 * Tracks whether the player is in this water and switches to an underwater mixer snapshot while
 * the player is well below the surface. Trigger callbacks set PlayerScript.underwater, and Update
 * clears it once the player is above the surface. Update also publishes the surface height in the
 * static waterLevel.
 */
using UnityEngine;
using UnityEngine.Audio;

public class WaterScript : MonoBehaviour
{
	public GameObject bubblePrefab;

	public AudioMixerSnapshot normalAudioSnapshot;

	public AudioMixerSnapshot underwaterAudioSnapshot;

	private bool underwaterAudio;

	public static float waterLevel;

	private void Awake()
	{
		BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
		// Together with the offset change, this lowers the trigger's top edge by half a unit while
		// the bottom stays put.
		boxCollider.size = new Vector2(boxCollider.size.x, boxCollider.size.y - 0.5f);
		boxCollider.offset = new Vector2(boxCollider.offset.x, boxCollider.offset.y - 0.25f);
	}

	private void Update()
	{
		waterLevel = transform.position.y;
		// Needs 1.3125 units of depth below the surface, not just contact, before the audio
		// changes.
		bool submerged = PlayerScript.instance.underwater && PlayerScript.instance.transform.position.y < waterLevel - 1.3125f;
		if (!GameControl.gamePaused)
		{
			// underwaterAudio stops a snapshot transition from restarting every frame.
			if (!underwaterAudio && submerged)
			{
				underwaterAudioSnapshot.TransitionTo(0.1f);
				underwaterAudio = true;
			}
			else if (underwaterAudio && !submerged)
			{
				normalAudioSnapshot.TransitionTo(0.1f);
				underwaterAudio = false;
			}
		}
		else if (GameControl.gamePaused && underwaterAudio)
		{
			// Pausing restores normal audio at once; after unpausing, the underwater snapshot
			// returns if the player is still submerged.
			normalAudioSnapshot.TransitionTo(0f);
			underwaterAudio = false;
		}
		if (PlayerScript.instance.transform.position.y > waterLevel && PlayerScript.instance.underwater)
		{
			PlayerScript.instance.underwater = false;
		}
	}

	private void OnDestroy()
	{
		normalAudioSnapshot.TransitionTo(0.25f);
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			PlayerScript.instance.underwater = true;
		}
	}

	private void OnTriggerStay2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			PlayerScript.instance.underwater = true;
		}
	}

	private void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			PlayerScript.instance.underwater = false;
		}
	}
}
