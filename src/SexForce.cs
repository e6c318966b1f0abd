/*
 * A pickup that cannot be collected for its first 2 seconds and is clamped to within 6.5 units of
 * the camera centre on each axis. Outside the tutorial, it replaces the music with its own theme
 * once the boss is gone, and collecting it shows the clear screen attached to the camera. In the
 * tutorial, it instead shows a line, removes the exit barrier and sets the tutorial flag.
 */
using UnityEngine;
using System.Collections;

public class SexForce : PickupScript
{
	public GameObject clearScreen;
	public AudioClip bounceSound;
	public AudioClip music;
	private AudioSource sounds;
	private Rigidbody2D theRigidbody;
	private float timeExisted;
	public bool tutorialPiece;
	public GameObject tutorialBarrier;
	[HideInInspector]
	public GameObject boss;
	public float levelTime;
	private bool newRecord;
	private bool alreadyCollected;


	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		clearScreen.SetActive(false);
		sounds = GetComponent<AudioSource>();
		cantCollect = true;
		theRigidbody = GetComponent<Rigidbody2D>();
		tutorialBarrier = GameObject.Find("Boss Barrier (Exit)");
	}

	void OnEnable()
	{
		if (!tutorialPiece) StartCoroutine(PlayTheme());

		// This is read on enable, so a level completed before then counts as already collected,
		// and worldJustBeaten is left unchanged on collection.
		alreadyCollected = GameControl.levelsCompleted[(int)GameControl.currentLevel.x, (int)GameControl.currentLevel.y];
	}
	
	IEnumerator PlayTheme()
	{
		MusicPlayer.instance.music.Stop();

		MusicPlayer.instance.resetOnDeath = true;

		yield return new WaitForSeconds(0.5f);
		
		// Waits while the boss exists and is active; if boss is null, the theme starts after the
		// two half-second waits.
		while (boss != null && boss.activeSelf)
		{
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		MusicPlayer.instance.music.clip = music;
		MusicPlayer.instance.music.Play();
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 camPos = CameraScript.mainCamera.transform.position;
		float camSize = 6.5f;
		
		Vector3 pos = transform.position;
		pos.x = Mathf.Clamp(pos.x, camPos.x - camSize, camPos.x + camSize);
		pos.y = Mathf.Clamp(pos.y, camPos.y - camSize, camPos.y + camSize);
		transform.position = pos;
		
		// A vertical velocity of exactly zero counts as resting, so horizontal speed drops by up
		// to 0.5 per frame until it stops.
		if (theRigidbody.velocity.y == 0)
		{
			theRigidbody.velocity = Vector2.MoveTowards(theRigidbody.velocity, 
			                                            Vector2.zero, 
			                                            0.5f);
		}
		
		timeExisted += Time.deltaTime;
		if (timeExisted >= 2)
		{
			cantCollect = false;
		}
		
		if (timeExisted <= 0.1f && PlayerScript.instance.state != PlayerScript.State.CutScene)
		{
			// For the first 0.1 s, it is pushed at 1.5 units per second toward the camera's x
			// centre, unless a cutscene is playing.
			theRigidbody.velocity = new Vector2(transform.position.x >= camPos.x ? -1.5f : 1.5f, theRigidbody.velocity.y);
		}
	}
	
	void Collected()
	{
		if (!tutorialPiece)
		{
			if (!alreadyCollected)
			{
				SexforceGate.worldJustBeaten = (int)GameControl.currentLevel.x;
			}
			clearScreen.transform.position = CameraScript.mainCamera.transform.position;
			clearScreen.transform.parent = CameraScript.mainCamera.transform;
			clearScreen.SetActive(true);
		}
		else
		{
			DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["tut2-24"]));

			if (tutorialBarrier != null)
			{
				Destroy(tutorialBarrier);
			}

			InventoryNerd.gotTutorialPiece = true;
		}
	}

	void OnCollisionEnter2D(Collision2D theCollision)
	{
		if (theCollision.gameObject.tag != "Player")
		{
			sounds.clip = bounceSound;
			sounds.Stop();
			sounds.Play();
		}
	}
}
