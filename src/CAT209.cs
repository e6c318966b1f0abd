/*
 * Boss that walks left, while go is true, until it reaches x 15, then turns on its child spawners.
 * Afterwards it loops forever, giving a random chance each second to show mewFace and play a mew
 * sound. Go, Stop, Stomp, PistonSound and PistonSound2 are public hooks that toggle walking and
 * play effects.
 */
using UnityEngine;
using System.Collections;

public class CAT209 : MonoBehaviour {

	public float walkingSpeed;

	Animator anim;

	bool go;
	bool started;

	Spawner[] spawners;

	public AudioClip stompSound, pistonSound;

	public AudioClip mewSound;
	public GameObject mewFace;

	void Start ()
	{
		anim = GetComponent<Animator>();

		spawners = GetComponentsInChildren<Spawner>();

		GetComponent<EnemyScript>().deathDialogue = new Dialogue("CAT-209", Colors.HotPink, "01000110 01010101 01000011 01001011 01011001 01001111 01010101 01001110 01000101 01010010 01000100 ");

		StartCoroutine(Intro());
	}
	
	void Update ()
	{
		if (started)
		{
			Vector3 origin = transform.position;
		
			if (transform.position != origin && go)
			{
				transform.position = Vector3.MoveTowards(transform.position, origin, walkingSpeed * Time.deltaTime);
			}
		}
	}

	IEnumerator Intro ()
	{
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_cat"], Colors.HotPink, LocalizedText.strings["cat-1"]));

		anim.SetBool("isWalking", true);
		while (transform.position.x > 15f)
		{
			if (go)
			{
				Vector3 pos = transform.position;
				pos.x -= walkingSpeed * Time.deltaTime;
				// The clamp stops the boss exactly at 15, so the walking loop exits.
				pos.x = Mathf.Max(15f, pos.x);
				transform.position = pos;
			}
			yield return null;
		}

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["cat-2"]));

		anim.SetBool("isWalking", false);

		foreach (Spawner spawner in spawners)
		{
			spawner.active = true;
		}

		started = true;

		while (true)
		{
			// The integer range is 0 to 15, so the face shows with a chance of 1 in 16 per pass;
			// after a face, the next pass comes about 1.9 s later.
			if (Random.Range(0, 16) == 1)
			{
				mewFace.SetActive(true);
				SoundEffectPlayer.instance.Play(mewSound, false);
				yield return new WaitForSeconds(0.9f);
				mewFace.SetActive(false);
			}
			yield return new WaitForSeconds(1f);
		}
	}

	public void Go ()
	{
		go = true;
	}

	public void Stop ()
	{
		go = false;
	}

	public void Stomp ()
	{
		GetComponent<AudioSource>().PlayOneShot(stompSound);
		CameraScript.mainCamera.ScreenShake(0.2f, 20f, 0.15f);
	}

	public void PistonSound ()
	{
		// This plays only while the walking flag is set, whereas PistonSound2 always plays.
		if (anim.GetBool("isWalking"))
		{
			GetComponent<AudioSource>().PlayOneShot(pistonSound);
		}
	}

	public void PistonSound2 ()
	{
		GetComponent<AudioSource>().PlayOneShot(pistonSound);
	}
}
