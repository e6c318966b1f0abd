/*
 * Runs a multi-phase boss fight. Falling health drives the Phases coroutine, which switches the
 * giant's hands off and on and brings in a spawner tube and a magnet. Update slides those
 * attachments toward their targets and enables them when they arrive. On first entry to the scene
 * a scripted CutScene runs first, and the shared playingCutscene flag holds Phases back until it
 * ends; on re-entry the cutscene is skipped. When health reaches zero, Death freezes the body and
 * sinks it under repeated explosions, then records completion, best time and perfect-run state,
 * saves, and loads the Ending scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeathMwuathzyx : MonoBehaviour 
{
	public GameObject[] deathEffects;
	public AudioClip killSound;
	public AudioClip explodeSound;
	public float health;

	public float addMagnetAtHealth;
	public float addSpawnerAtHealth;
	public float bringBackSpawnerAtHealth;

	public Magnet magnet;
	public Vector3 magnetPosition;
	public Transform spawnerTube;
	public Vector3 spawnerTubePosition;
	public float tentacleMoveSpeed;
	MovingPlatformScript magnetMovement;
	MovingPlatformScript spawnerTubeMovement;
	public Spawner enemySpawner;

	/// <summary>
	/// Set at the very start of Death; it halts all of Update's steering and phase effects, and it
	/// stops Death from being started a second time.
	/// </summary>
	bool dying;
	public BossHealthBar healthBar;

	bool magnetActive;
	bool spawnerTubeActive;
	GiantBody giantBody;

	bool handsActive;
	public bool playingCutscene;

	public GameObject critic;
	public GameObject[] criticExplosion;
	public AudioClip criticExplodeSound;
	public Vector3 startPosAfterDeath;
	public GameObject face;

	void Awake()
	{
		magnetMovement = magnet.GetComponent<MovingPlatformScript>();
		spawnerTubeMovement = spawnerTube.GetComponent<MovingPlatformScript>();
		healthBar.startHealth = health;
		giantBody = GetComponentInChildren<GiantBody>();
	}

	void Start()
	{	
		// A differing previous scene index means this is a fresh entry, so the intro plays.
		// Otherwise the critic is removed, the body jumps to startPosAfterDeath and stomps at full
		// volume straight away.
		if(GameControl.previousScene != UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex)
			StartCoroutine(CutScene());
		else
		{
			Destroy(critic);
			transform.position = startPosAfterDeath;
			giantBody.stomping = true;
			giantBody.stompVolume = 1;
		}
		// CutScene must be started before this line. It sets playingCutscene before its first
		// yield, so Phases sees the flag on its first check; if the order were swapped, Phases
		// would skip its wait and turn the hands on during the intro.
		StartCoroutine(Phases());
	
	}

	void Update()
	{	
		if(!dying)
		{
			// When inactive, each attachment retreats to a fixed parking point. MoveTowards lands
			// exactly on the target, so the equality checks below become true on the frame of
			// arrival.
			magnet.transform.position = Vector3.MoveTowards(magnet.transform.position, magnetActive ? magnetPosition : new Vector3(-13.1875f, 0), tentacleMoveSpeed * Time.deltaTime);
			spawnerTube.position = Vector3.MoveTowards(spawnerTube.position, spawnerTubeActive? spawnerTubePosition : new Vector3(14,7,0), tentacleMoveSpeed * Time.deltaTime);

			// The attachment's own movement and effect switch on only once it has arrived. Nothing
			// here switches them off again when it retreats; Phases turns the spawner off itself.
			if(magnet.transform.position == magnetPosition)
			{
				magnetMovement.enabled = true;
				magnet.active = true;
			}

			if(spawnerTube.position == spawnerTubePosition)
			{
				spawnerTubeMovement.enabled = true;
				enemySpawner.active = true; 
			}

			if(health <= 0 && !dying)
			{
				StartCoroutine(Death());
			}

			// While hands are active, only hands sitting in Wait are woken, so a smash in progress
			// is left to finish. While hands are inactive, every hand is forced to Wait each
			// frame.
			foreach(GiantHand hand in giantBody.hands)
			{
				if(handsActive && hand.currentMode == GiantHand.Mode.Wait)
					hand.currentMode = GiantHand.Mode.TrackPlayer;
				else if(!handsActive)
					hand.currentMode = GiantHand.Mode.Wait;
			}

		}

		// This runs outside the dying check, so the health bar keeps mirroring health throughout
		// the death sequence.
		healthBar.health = health;
	}

	void TakeDamage(float damage)
	{
		health -= damage;
	}

	/// <summary>
	/// Thresholds are read in order: spawner, then magnet, then spawner return. For example, with
	/// health 100 and addSpawnerAtHealth 70, the hands fight alone until health drops to 70 or
	/// below. They then pause for 15 s while the tube arrives.
	/// </summary>
	IEnumerator Phases()
	{


		while(playingCutscene)
			yield return null;

		handsActive = true;
		while(health > addSpawnerAtHealth)
		{
			yield return null;
		}
		handsActive = false;

		spawnerTubeActive = true;
		yield return new WaitForSeconds(15);
		handsActive = true;

		while(health > addMagnetAtHealth)
		{
			yield return null;
		}
		handsActive = false;

		magnetActive = true;
		yield return new WaitForSeconds(10);

		// The tube is sent away and its spawner switched off here, because Update only ever turns
		// the spawner on.
		spawnerTubeActive = false;
		enemySpawner.active = false;
		yield return new WaitForSeconds(2);
		handsActive = true;

		while(health > bringBackSpawnerAtHealth)
		{
			yield return null;
		}
		// Update re-enables the spawner when the tube reaches spawnerTubePosition again.
		spawnerTubeActive = true;
	}

	/// <summary>
	/// The player is locked in the CutScene state and the giant is held still through
	/// giantBody.wait for the first nine lines. Stomping begins partway through.
	/// </summary>
	IEnumerator CutScene()
	{
		
		playingCutscene = true;
		PlayerScript.instance.state = PlayerScript.State.CutScene;
		giantBody.wait = true;

		yield return new WaitForSeconds(1);
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-1"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["final-2"],false));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-3"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["final-4"],false));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-5"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		giantBody.stomping = true;
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-6"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-7"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-8"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-9"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		// The critic is flipped horizontally while the giant resumes walking, and faces back again
		// after the next line.
		critic.transform.localScale = new Vector3(-1,1,1);

		giantBody.wait = false;

		yield return new WaitForSeconds(0.5f);


		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["final-10"],false));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
		critic.transform.localScale = Vector3.one;

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-11"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-12"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
		critic.transform.localScale = Vector3.one;

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["final-13"],false));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-14"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-15"]));
		// The second line is queued behind the first; the WaitForText(true) waits below differ from
		// the earlier false ones.
		DialogueScript.instance.AddText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-16"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(true));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["final-17"],false));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(true));

		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["name_fred"], Colors.SlateGray, Colors.DarkSlateGray, LocalizedText.strings["final-18"]));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(true));

		// The music stops for the critic's explosion. The effects spawn one unit above the
		// critic's position, and the music restarts only after the final line.
		MusicPlayer.instance.music.Stop();

		Vector3 explodePos = critic.transform.position;
		explodePos.y += 1;
		foreach(GameObject exp in criticExplosion)
		{
			Instantiate(exp, explodePos, Quaternion.identity);
		}
		SoundEffectPlayer.instance.Play(criticExplodeSound, true);

		Destroy(critic);

		yield return new WaitForSeconds(3);


		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["final-19"],false));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));

		MusicPlayer.instance.music.Play();

			PlayerScript.instance.state = PlayerScript.State.Normal;

			// Clearing this flag releases Phases and lets GiantBody start the hands' tracking.
			playingCutscene = false;
	}

	IEnumerator Death()
	{
		float timeStarted = Time.time;
		dying = true;
		magnet.transform.parent = transform;
		spawnerTube.parent = transform;

		foreach(Collider2D col in GetComponentsInChildren<Collider2D>())
		{
			col.isTrigger = true;
		}

		// Every child script except this one and EnemyScript instances has its coroutines stopped
		// and is disabled. That includes GiantBody and the hands' TrackPlayer loops, which freezes
		// the body in place.
		foreach(MonoBehaviour script in GetComponentsInChildren<MonoBehaviour>())
		{
			if(script != this && !(script is EnemyScript))
			{
				script.StopAllCoroutines();
				script.enabled = false;
			}
		}

		foreach(Spawner spawner in GetComponentsInChildren<Spawner>())
			spawner.active = false;

		foreach(Animator anim in GetComponentsInChildren<Animator>())
			anim.enabled = false;

		foreach(Transform obj in GetComponentsInChildren<Transform>())
			obj.gameObject.layer = LayerMask.NameToLayer("Ignore All");

		foreach(GiantHand hand in GetComponentsInChildren<GiantHand>())
		{
			foreach(Renderer rend in hand.GetComponentsInChildren<Renderer>())
			{
				rend.sortingLayerName = "Background";
				rend.sortingOrder = 50;
			}
		}

		// Spawned enemies elsewhere in the scene are killed through a message, so objects without
		// KillEnemy are ignored rather than raising an error.
		foreach(GameObject g in GameObject.FindGameObjectsWithTag("Spawned"))
		{
			g.SendMessage("KillEnemy", SendMessageOptions.DontRequireReceiver);
		}

		GetComponent<AudioSource>().PlayOneShot(killSound);
		CameraScript.mainCamera.ScreenShake(1f, 30f, 1.5f);
			
		yield return new WaitForSeconds(1.25f);

		StartCoroutine(BossExplosions());

		// Sinking runs until 14 s after Death began. After the 1.25 s pause, that is 12.75 s at
		// 0.9 units/s, about 11.5 units downward.
		while(Time.time < timeStarted + 14)
		{
			transform.Translate(Vector3.down * 0.9f * Time.deltaTime);
			yield return null;
		}
		
		// Deactivating the object stops BossExplosions. Nothing after this line yields, so the
		// save and scene change below still run in this same step.
		gameObject.SetActive(false);
		SoundEffectPlayer.instance.Play(explodeSound, false);

		GameControl.levelsCompleted[(int)GameControl.currentLevel.x,(int)GameControl.currentLevel.y] = true;
		float time = GameControl.totalSceneTime;
		float bestTime = GameControl.bestTimes[(int)GameControl.currentLevel.x,(int)GameControl.currentLevel.y];
		// A stored best time of 0 counts as none recorded. For example, a time of 180 replaces a
		// best of 200 or of 0, but leaves a best of 150 alone.
		if(time < bestTime || bestTime == 0)
			GameControl.bestTimes[(int)GameControl.currentLevel.x,(int)GameControl.currentLevel.y] = time;

		if(GameControl.levelDeaths == 0)
		{
			GameControl.perfectLevels[(int)GameControl.currentLevel.x,(int)GameControl.currentLevel.y] = true;
			Achievements.instance.UnlockAchievement("PERFECT1");
		}

		Achievements.instance.PerfectAchievement();

		GameControl.avgn2Beaten = true;
	
		GameControl.Save();

		GameControl.GoToScene("Ending", GameControl.Transition.pixelate);
	}

	/// <summary>
	/// Every 0.1 s, this picks four random points inside the collider's bounds and spawns each
	/// death effect at every point, scaled 1 to 3 times, on the Background layer. It loops until
	/// the object is deactivated.
	/// </summary>
	IEnumerator BossExplosions()
	{
		Collider2D thisCollider = GetComponent<Collider2D>();
		while(true)
		{
			for (int i = 0; i < 4; i++) 
			{
				Vector3 spawnPos = transform.position;
				spawnPos.x = Random.Range(thisCollider.bounds.min.x, thisCollider.bounds.max.x);
				spawnPos.y = Random.Range(thisCollider.bounds.min.y, thisCollider.bounds.max.y);
				foreach(GameObject deathEffect in deathEffects)
				{
					GameObject explosion = Instantiate(deathEffect, spawnPos , Quaternion.identity) as GameObject;
					explosion.transform.localScale *= Random.Range(1f, 3f);
					explosion.GetComponentInChildren<Renderer>().sortingLayerName = "Background";
				}
			}
			GetComponent<AudioSource>().PlayOneShot(explodeSound);
			CameraScript.mainCamera.ScreenShake(0.3f, 30f, 0.2f);
			yield return new WaitForSeconds(0.1f);
		}
	}
}
