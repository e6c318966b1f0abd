/*
 * Keeps the game-wide state in static fields, through a singleton that survives scene loads:
 * difficulty, health, lives, upgrades, per-level progress arrays, play timers and options. Awake
 * keeps only the first instance, loads the save file and options once, and sets the resolution.
 * Update then runs debug keys, demo idle resets, hold-Escape-to-quit and the timers, and it
 * reapplies difficulty settings every frame. Scene changes go through GoToScene, which clears
 * per-scene state before a direct load or a pixelate transition. Save, LoadData and DeleteGame
 * write or read one binary file holding options plus the saveGames array, and LoadGame copies one
 * slot into the static fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Audio;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class GameControl : MonoBehaviour {

	/// <summary>
	/// Gates the three play-time counters in Update; Unload clears it.
	/// </summary>
	public static bool timerIsActive;

	public enum Death
	{
		none,
		unspecified,
		enemy,
		pit,
		deathBlock,
		crushed,
	}

	//0 = ???, 1 = Easy, 2 = Normal, Old School = 3, Hard as Balls = 4, Fucking Insane = 5, One Credit Champ = 6
	public static int difficulty = 2;
	/// <summary>
	/// Update clamps this to 0..maxHealth every frame.
	/// </summary>
	public static int playerHealth = 3;
	public static int maxHealth = 3;
	public static int playerLives = 20;
	/// <summary>
	/// SetDifficulty sets this each frame, and Save stores it as the slot's lives. RestartStage
	/// restores playerLives to it on game over.
	/// </summary>
	public static int startLives = 20;
	public static float bulletStrength = 1;
	public static int deaths;
	public static int levelDeaths;
	/// <summary>
	/// Update adds frame time to exactly one of these three counters while the timer is active.
	/// </summary>
	public static float totalPlayTime;
	public static float avgn1TotalPlayTime;
	public static float towerTotalPlayTime;
	/// <summary>
	/// Counts every frame except cutscene frames; StartNewLevel zeroes it.
	/// </summary>
	public static float totalSceneTime;

	public static int saveSlot;
	/// <summary>
	/// Slots are indexed by saveSlot, and every save writes the whole array.
	/// </summary>
	public static SaveData.SaveGame[] saveGames = new SaveData.SaveGame[9];
	public static SaveData.Options options;

	public static float pixelSize = 0.0625f;
	public static float floorHeight = 12f;

	public static bool upgrade_PowerGlove;
	public static bool upgrade_ProPad;
	public static bool upgrade_Cape;
	public static bool upgrade_LaserScope;
	public static bool upgrade_SuperScope;
	public static bool upgrade_Loafers;
	public static Vector2 currentLevel;
	public static bool[,] levelsCompleted = new bool[10, 7];
	public static bool cloudMoved;
	public static float[,] bestTimes = new float[10, 7];
	public static bool[,] perfectLevels = new bool[10, 7];
	/// <summary>
	/// 10 × 7 × 4 = 280 elements, which is the count passed to Array.Copy between this array and
	/// tempNerdCarts.
	/// </summary>
	public static bool[,,] nerdCarts = new bool[10, 7, 4];
	/// <summary>
	/// LoadGame fills this from nerdCarts. Each non-pixelate scene change outside demo mode copies
	/// it back into nerdCarts.
	/// </summary>
	public static bool[,,] tempNerdCarts = new bool[10, 7, 4];
	public static int totalBeers;
	public static int total1ups;

    public static int avgn1totalDeaths;
    public static int towerTotalDeaths;
	public static bool[] avgn2Characters = new bool[4];
	public static bool[] shitPickles = new bool[8];
	public static bool[] futureNerds = new bool[9];
	public static bool[] avgn1Characters = new bool[4];

	/// <summary>
	/// SetDifficultyNames replaces entries 1 to 6 with localized text, and entry 0 keeps its
	/// literal.
	/// </summary>
	public static string[] difficultyNames = new string[7] { "???", "Easy", "Normal", "Old School", "Hard as Balls", "Fucking Insane", "One Credit Champ" };
	public static Death lastDeath = Death.none;
	public static bool gamePaused;
	public static bool justResumed;
	public static RespawnPoint respawnPoint;
	public static Vector2 mapPosition;
	public static Vector2 mapDirection;
	public static GameControl instance;
	public static int screenshotNumber;
	public AudioMixer masterMixer;
	public static bool cheat;
	public static bool debugMode;
	public static bool invincible;
    public static bool transitioning;
	public static int previousScene;
	public static int currentScene;
	/// <summary>
	/// Grows by 0.0125 per frame while Escape is held, so 80 consecutive frames reach 1 and quit.
	/// </summary>
	float escapeHeld;
	public static bool ignorePause;
	public static bool demoMode;
	/// <summary>
	/// Seconds of demo idling or pausing before Reset; OnGUI shows a countdown for the last 20.
	/// </summary>
	private float idleResetTime = 40f;
	private static float heldQ;
	public static int fBombsThrown;
	public static float timePaused;
	public static bool metFutureNerd;
	public static int windowX = 1280;
	public static int windowY = 720;
	public static bool avgn1Beaten;
	public static bool avgn2Beaten;
	public static bool unlockedTower;
	public static bool hasStarted;
	public static string language = "english";
	public GUIStyle messageStyle;
	public static bool[] skinsUnlocked = new bool[3];
    /// <summary>
    /// Time of the last forced resize, so SetWindowRatio acts at most once per 0.5 seconds.
    /// </summary>
    float lastRatioSet;
	/// <summary>
	/// PrepareToChangeScene sets this, and OnLevelWasLoaded clears it.
	/// </summary>
	public static bool sceneChanging;

	public delegate void OnResetDelegate();
	/// <summary>
	/// Reset fires this after progress is reloaded and before the controller is destroyed.
	/// </summary>
	public static event OnResetDelegate resetEvent;

    void Awake()
	{
		//singleton pattern
		if (instance != null && instance != this) 
		{
			// Destroy is deferred, so the camera check at the end of Awake still runs for this
			// duplicate.
			Destroy (gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
			// hasStarted is static and set in Start, so a controller created after Reset skips the
			// file load and resolution setup.
			if (hasStarted) return;
			//startup
			InitialLoad ();
			if (options.fullScreen)
				Screen.SetResolution (Screen.currentResolution.width, Mathf.FloorToInt((float)(Screen.currentResolution.width * 9 / 16)), true);
			else 
				Screen.SetResolution (windowX, windowY, false);
			// The first character stays unlocked; LoadGame and a difficulty 6 Save set it as well.
			avgn1Characters [0] = true;

			if (Achievements.instance == null)
			{
				var obj = new GameObject ("Achievements Controller");
				obj.AddComponent<Achievements> ();
				Achievements.instance = obj.GetComponent<Achievements> ();
			}
		}
		// Applies the saved no-chromatic-aberration option to the main camera's effect, when it
		// has one.
		if (Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration> () != null && options.noChromaticAberration)
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration> ().chromaticAberration = 0f;
	}

	public void InitialLoad()
	{
		LoadData ();
		// StartCoroutine runs the body up to its first yield at once, so language and volume are
		// applied during Awake.
		StartCoroutine (LoadCoroutine ());
	}

	IEnumerator LoadCoroutine()
	{
		// A missing or empty save leaves options at default values with optionsSet false. This
		// branch then writes the first-run defaults to disk.
		if (!options.optionsSet)
		{
			options.soundVolume = 0;
			options.musicVolume = 1.0f;
			options.fullScreen = Application.platform != RuntimePlatform.LinuxPlayer;
			options.noFlicker = false;
			options.noScreenShake = false;
			options.noChromaticAberration = false;
			options.autofire = false;
			GetLanguage ();
			options.textLanguage = LocalizedText.languages.IndexOf (language);
			LocalizedText.LoadLanguageFile (language);
			options.optionsSet = true;
			SaveOptions ();
			SetDifficultyNames ();
		}
		else if (options.languageChanged)
		{
			language = LocalizedText.languages [options.textLanguage];
			LocalizedText.LoadLanguageFile (LocalizedText.languages [options.textLanguage]);
			SetDifficultyNames ();
		}
		else 
		{
			// Otherwise the language is read from the system on each launch and the stored index
			// is refreshed to match.
			GetLanguage ();
			options.textLanguage = LocalizedText.languages.IndexOf (language);
			LocalizedText.LoadLanguageFile (language);
			SetDifficultyNames ();
		}

		Debug.Log ("Language: " + language);
		SetSoundVolume ();

		yield return null;
	}

    private void GetLanguage()
    {
        language = LocalizedText.GetSystemLanguage();
    }

    /// <summary>
    /// Needs a loaded language file, since it looks up the keys "diff_1" through "diff_6".
    /// </summary>
    public void SetDifficultyNames()
	{
		for (int i = 1; i < difficultyNames.Length; i++)
		{
			difficultyNames [i] = LocalizedText.strings ["diff_" + i.ToString ()];
		}
	}

	void Start()
	{
		// Only the first controller's Start applies the volume here; later instances return at
		// once.
		if (hasStarted) return;
		hasStarted = true;
		SetSoundVolume ();
	}

	public void SetSoundVolume()
	{
		// A sound setting of -50 is sent as -80; any other value goes to the mixer unchanged.
		masterMixer.SetFloat ("SoundVolume", options.soundVolume == -50 ? -80f : options.soundVolume);
		// Music maps v to (v + 50) × 1.025 − 50, so -10 becomes 40 × 1.025 − 50 = -9; -50 is sent
		// as -80.
		masterMixer.SetFloat ("MusicVolume", options.musicVolume == -50 ? -80f : (options.musicVolume + 50f) * 1.025f - 50f);
	}
		
	void Update () 
	{
		// Outside the editor, the cursor shows only in windowed mode.
		if (!Application.isEditor)
			Cursor.visible = !Screen.fullScreen;

		// Loafers are forced on in the final tower, in demo mode, and in the editor for every
		// build index except 24.
		if ((PlayerScript.instance != null && PlayerScript.instance.finalTower) || ((Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) && SceneManager.GetActiveScene().buildIndex != 24 ) || demoMode)
			upgrade_Loafers = true;

		// Debug keys toggle upgrades, cheat and invincibility, and P saves a desktop screenshot.
		if (debugMode)
		{
			if (Input.GetKeyDown (KeyCode.Alpha1))
				upgrade_PowerGlove = !upgrade_PowerGlove;
			if (Input.GetKeyDown (KeyCode.Alpha2))
				upgrade_ProPad = !upgrade_ProPad;
			if (Input.GetKeyDown (KeyCode.Alpha3))
				upgrade_Cape = !upgrade_Cape;
			if (Input.GetKeyDown (KeyCode.Alpha4))
				upgrade_LaserScope = !upgrade_LaserScope;
			if (Input.GetKeyDown (KeyCode.Alpha5))
				upgrade_SuperScope = !upgrade_SuperScope;
			if (Input.GetKeyDown (KeyCode.Alpha6))
			{
				// Cycles the weapon upgrade through 0, 1, 2 and back to 0.
				PlayerScript.instance.weaponUpgrade += 1;
				if (PlayerScript.instance.weaponUpgrade > 2)
					PlayerScript.instance.weaponUpgrade = 0;
			}
			if (Input.GetKeyDown (KeyCode.P))
			{
				screenshotNumber++;
				// The number is zero-padded, so the seventh shot is Screenshot007.png.
				ScreenCapture.CaptureScreenshot (Environment.GetFolderPath (Environment.SpecialFolder.Desktop) + "/Screenshot" + screenshotNumber.ToString ("000") + ".png");
			}
			if (Input.GetKeyDown (KeyCode.U))
			{
				cheat = !cheat;
			}
			if (Input.GetKeyDown (KeyCode.I))
			{
				invincible = !invincible;
			}
		}

		if (demoMode)
		{
			// Both shoulder buttons, both triggers and Start reset the demo; also holding A quits.
			if (ReadControls.leftBumper && ReadControls.rightBumper && ReadControls.leftTrigger && ReadControls.rightTrigger && ReadControls.start)
			{
				Reset ();
			}

			if (ReadControls.leftBumper && ReadControls.rightBumper && ReadControls.leftTrigger && ReadControls.rightTrigger && ReadControls.a && ReadControls.start)
			{
				Application.Quit ();
			}

			if (gamePaused)
			{
				// Unscaled time keeps counting even if the time scale is 0.
				timePaused += Time.unscaledDeltaTime;
				if (timePaused >= idleResetTime)
				{
					timePaused = 0f;
					Reset ();
				}
			}
			else
			{
				// Leaving pause restarts the paused count, and the player's own idle time takes
				// over.
				timePaused = 0f;
				if (PlayerScript.instance != null && PlayerScript.instance.fullIdleTime >= idleResetTime)
				{
					PlayerScript.instance.fullIdleTime = 0f;
					Reset ();
				}
			}
		}

		if (Input.GetKey (KeyCode.Escape))
			escapeHeld += 0.0125f;
		else
			escapeHeld = 0f;

		if (escapeHeld >= 1f)
		{
			Debug.Log ("Quit with Escape");
			Application.Quit ();
		}
		if (Input.GetKeyDown (KeyCode.F2))
			Reset ();
		// Uses the maxHealth that SetDifficulty set on the previous frame.
		playerHealth = Mathf.Clamp (playerHealth, 0, maxHealth);
		justResumed = false;
		// Runs every frame, so a new difficulty applies its lives, health cap and bullet strength
		// on the next frame.
		SetDifficulty ();


		if (PlayerScript.instance == null || PlayerScript.instance.state != PlayerScript.State.CutScene)
			totalSceneTime += Time.deltaTime;

        // Time goes to the first game's counter, else the tower counter, else the main counter.
        if (timerIsActive && PlayerScript.instance != null)
        {
	        if (PlayerScript.instance.avgn1)
	        {
		        avgn1TotalPlayTime += Time.deltaTime;
	        }
	        else if (PlayerScript.instance.finalTower)
	        {
		        towerTotalPlayTime += Time.deltaTime;
	        }
	        else totalPlayTime += Time.deltaTime;
        }
    }

	void LateUpdate()
	{
        if (!Screen.fullScreen)
        {
			windowX = Screen.width;
			windowY = Screen.height;
			// Integer division: 1280 / 16 × 9 = 720 matches, but 1000 × 600 gives 62 × 9 = 558,
			// which is off by 42 and triggers a resize.
			if (Mathf.Abs(windowX / 16 * 9 - windowY) > 2)
				SetWindowRatio();
        }
    }

    public void SetWindowRatio()
    {
        if (Time.time - lastRatioSet > 0.5f)
        {
            // A window that is too tall loses height: 1000 × 600 becomes 1000 × 558. A window that
            // is too wide loses width: 1600 × 800 gives 800 / 9 × 16 = 88 × 16 = 1408.
            if (Screen.height > Mathf.FloorToInt((float)(Screen.width / 16 * 9)))
            {
                Screen.SetResolution(Screen.width, Mathf.FloorToInt((float)(Screen.width / 16 * 9)), false);
            }
            else if (Screen.width > Mathf.CeilToInt((float)(Screen.height / 9 * 16)))
            {
                Screen.SetResolution(Mathf.CeilToInt((float)(Screen.height / 9 * 16)), Screen.height, false);
            }
            lastRatioSet = Time.time;
        }
    }

	void OnGUI()
	{
		if (demoMode)
		{
			// With timePaused at 25.3, Ceil(14.7) shows 15 SECONDS; the S is dropped within the
			// last second.
			if (gamePaused && timePaused >= idleResetTime - 20)
				GUI.Label (new Rect (Screen.width * 0.5f - 600, Screen.height * 0.334f, 1200, 200), "RESTARTING DEMO IN " + Mathf.CeilToInt(idleResetTime - timePaused).ToString("0") + " SECOND" + (timePaused < idleResetTime - 1f ? "S" : ""), messageStyle);
			else if (PlayerScript.instance != null && PlayerScript.instance.fullIdleTime >= idleResetTime - 20)
				GUI.Label (new Rect (Screen.width * 0.5f - 600, Screen.height * 0.334f, 1200, 200), "RESTARTING DEMO IN " + Mathf.CeilToInt(idleResetTime - PlayerScript.instance.fullIdleTime).ToString("0") + " SECOND" + (PlayerScript.instance.fullIdleTime < idleResetTime - 1f ? "S" : ""), messageStyle);
		}
	}

	/// <summary>
	/// Difficulty 0 or any unlisted value leaves the previous lives, health cap and bullet strength
	/// in place.
	/// </summary>
	public void SetDifficulty()
	{
		switch (difficulty)
		{
		case 0:
		default:
			break;
		case 1:
			startLives = 999;
			maxHealth = 6;
			bulletStrength = 1.5f;
			break;
		case 2:
			startLives = 999;
			maxHealth = 3;
			bulletStrength = 1.25f;
			break;
		case 3:
			startLives = 20;
			maxHealth = 3;
			bulletStrength = 0.9f;
			break;
		case 4:
			startLives = 10;
			maxHealth = 2;
			bulletStrength = 0.7f;
			break;
		case 5:
			startLives = 5;
			maxHealth = 2;
			bulletStrength = 0.5f;
			break;
		case 6:
			startLives = 0;
			maxHealth = 1;
			bulletStrength = 0.5f;
			break;
		}
	}

	public void AddLives(int numberToAdd = 1)
	{
		playerLives += numberToAdd;
		// Refreshes the on-screen counter only if one exists.
		if (LivesCounterScript.instance != null)
			LivesCounterScript.instance.UpdateCounter ();
	}

	IEnumerator RestartStage(float time = 0)
	{
		yield return new WaitForSeconds (time);
		// Difficulty 2 or lower always retries, and higher levels retry while lives are still 0 or
		// more. Retrying saves and reloads the current scene; otherwise lives are restored and the
		// game goes to Game Over.
		if (difficulty <= 2 || playerLives >= 0)
		{
			Save ();
			// Music is dropped on retry only when the player asks for it; game over always drops
			// it.
			if (MusicPlayer.instance != null && MusicPlayer.instance.resetOnDeath)
				Destroy (MusicPlayer.instance.gameObject);
			previousScene = SceneManager.GetActiveScene ().buildIndex;
			SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);
		}
		else 
		{
			playerLives = startLives;
			Save ();
			if (MusicPlayer.instance != null)
				Destroy (MusicPlayer.instance.gameObject);
			previousScene = 0;
			SceneManager.LoadScene ("Game Over");
		}
        GC.Collect();
	}

	void OnLevelWasLoaded()
	{
		// Clears the pause and scene-change flags after each scene load.
		StopCoroutine ("RestartStage");
		gamePaused = false;
		ignorePause = false;
		sceneChanging = false;
	}

	public static void StartNewLevel()
	{
		// Resets the per-level death count, scene timer and dialogue flag.
		levelDeaths = 0;
		totalSceneTime = 0f;
		Rabbit.seenDialogue = false;
	}

	public static void Reset()
	{
		mapPosition = Vector2.zero;
		mapDirection = Vector2.zero;
		AudioListener.pause = false;

		// LoadScene takes effect on the next frame, so the resets below still run before StartUp
		// appears.
		GoToScene ("StartUp");

		Tutorial.firstTimeEver = false;
		Plunger.levelJustBeaten = false;
		SexforceGate.worldJustBeaten = 0;
		Rabbit.seenDialogue = false;
		mapPosition = Vector2.zero;
		Time.timeScale = 1;
		gamePaused = false;
		// Wipes in-memory progress and then rereads the save file, so only saved data survives a
		// reset.
		Unload ();
		LoadData ();
		if (resetEvent != null)
			resetEvent ();
		// Removes this controller; the one in StartUp becomes the new instance but skips startup
		// because hasStarted is already set.
		Destroy (instance.gameObject);
	}

	public enum Transition
	{
		none,
		pixelate,
		mosaic,
	}

	public static void LevelComplete(bool avgn1 = false)
	{
		// Goes to Stage Clear with a pixelate transition.
		GoToScene ("Stage Clear", Transition.pixelate);
	}

	public static void GoToScene(string sceneName, Transition transition = Transition.none)
	{
		PrepareToChangeScene ();
		// A scene index of -1 tells TransitionToScene to load by name.
		TransitionToScene (-1, sceneName, transition);
	}

	public static void GoToScene(int scene, Transition transition = Transition.none)
	{
		PrepareToChangeScene ();
		TransitionToScene (scene, null, transition);
	}

	static void PrepareToChangeScene()
	{
		// The music player, respawn point, last death, pause and audio pause are cleared before
		// any scene change.
		sceneChanging = true;
		if (MusicPlayer.instance != null)
			Destroy (MusicPlayer.instance.gameObject);
		respawnPoint = null;
		lastDeath = Death.none;
		gamePaused = false;
		AudioListener.pause = false;
		FredFucks.skipIntro = false;
	}

	static void TransitionToScene(int scene, string sceneName, Transition transition = Transition.none)
	{
		// Records the current scene, checks achievements and skins, then loads the new scene.
		previousScene = SceneManager.GetActiveScene ().buildIndex;
		if (Achievements.instance != null)
			Achievements.instance.CheckMajorAchievements ();
		UnlockSkins ();
		if (transition == Transition.pixelate)
		{
			var pixelate = new Prime31.TransitionKit.PixelateTransition
			{
				nextScene = scene,
				nextSceneName = sceneName,
				duration = 0.6f,
			};
			// The transition library loads the scene, so this path returns before the nerdCarts
			// commit and the garbage collection.
			Prime31.TransitionKit.TransitionKit.instance.transitionWithDelegate (pixelate);
			return;
		}
		else 
		{
			if (!demoMode)
				Array.Copy (tempNerdCarts, nerdCarts, 280);
			if (scene >= 0)
				SceneManager.LoadScene (scene);
			else if (sceneName != null)
				SceneManager.LoadScene (sceneName);
		}
		GC.Collect();
	}

	public static void UnlockSkins()
	{
		// Skin 0 unlocks once level [1, 2] is completed with all four nerdCarts flags set, and it
		// also raises its notification.
		if (!skinsUnlocked[0] && levelsCompleted[1, 2])
		{
			bool unlock = true;
			for (int i = 0; i < 4; i++)
			{
				if (!nerdCarts [1, 2, i])
					unlock = false;
			}
			if (unlock)
			{
				Notification.skinUnlockNotifications[0] = true;
				skinsUnlocked [0] = true;
			}
		}
		// Skin 1 uses the same rule for level [9, 2]; index 2 is never set here.
		if (!skinsUnlocked[1] && levelsCompleted[9, 2])
		{
			bool unlock = true;
			for (int i = 0; i < 4; i++)
			{
				if (!nerdCarts [9, 2, i])
					unlock = false;
			}
			if (unlock)
			{
				Notification.skinUnlockNotifications[1] = true;
				skinsUnlocked [1] = true;
			}
		}
	}

	/// <summary>
	/// Resets progress, upgrades, counters and arrays to fresh values. Difficulty, lives, options
	/// and the loaded saveGames are left as they are.
	/// </summary>
	public static void Unload ()
	{
		timerIsActive = false;
		totalPlayTime = 0;
		upgrade_Cape = false;
		upgrade_LaserScope = false;
		upgrade_Loafers = false;
		upgrade_PowerGlove = false;
		upgrade_ProPad = false;
		upgrade_SuperScope = false;
		currentLevel = Vector2.zero;
		levelsCompleted = new bool[10, 7];
		cloudMoved = false;
		bestTimes = new float[10, 7];
		perfectLevels = new bool[10, 7];
		nerdCarts = new bool[10, 7, 4];
		tempNerdCarts = new bool[10, 7, 4];
		gamePaused = false;
		justResumed = false;
		respawnPoint = null;
		mapPosition = Vector2.zero;
		mapDirection = Vector2.zero;
		ignorePause = false;
		deaths = 0;
		fBombsThrown = 0;
		avgn2Characters = new bool[4];
		totalBeers = 0;
		total1ups = 0;

	    avgn1totalDeaths = 0;
		shitPickles = new bool[8];
		futureNerds = new bool[9];
		avgn1Characters = new bool[4];
		avgn1TotalPlayTime = 0;
		towerTotalPlayTime = 0;
		towerTotalDeaths = 0;
		skinsUnlocked = new bool[3];
	}
	public static void Save(int slot)
	{
		Debug.Log("Save slot: " + slot);
		// Demo mode and difficulty 6 never write the file.
		if (!demoMode && difficulty < 6)
		{
			BinaryFormatter bf = new BinaryFormatter();
			// File.Create truncates the file, so every save rewrites all slots and the options.
			FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");
			// A slot of -1 skips the slot update and writes only options and the existing slots.
			if (slot > -1)
			{
				SaveData.SaveGame game = new SaveData.SaveGame();
				game.saved = true;
				game.difficulty = difficulty;
				// Stores startLives rather than playerLives, so a loaded slot begins with the
				// difficulty's starting lives.
				game.lives = startLives;
				game.upgrade_PowerGlove = upgrade_PowerGlove;
				game.upgrade_ProPad = upgrade_ProPad;
				game.upgrade_Cape = upgrade_Cape;
				game.upgrade_LaserScope = upgrade_LaserScope;
				game.upgrade_SuperScope = upgrade_SuperScope;
				game.upgrade_Loafers = upgrade_Loafers;
				// Arrays are assigned, not copied, so saveGames[slot] and the static fields share
				// the same arrays afterwards.
				game.levelsCompleted = levelsCompleted;
				game.bestTimes = bestTimes;
				game.perfectLevels = perfectLevels;
				game.nerdCarts = nerdCarts;
				game.cloudMoved = cloudMoved;
				game.totalPlayTime = totalPlayTime;
				game.fBombsThrown = fBombsThrown;
				game.totalDeaths = deaths;

				game.avgn1totalDeaths = avgn1totalDeaths;
				game.avgn1TotalPlayTime = avgn1TotalPlayTime;
				
				game.shitPickles = shitPickles;
				game.futureNerds = futureNerds;
				game.avgn1Characters = avgn1Characters;
				game.metFutureNerd = metFutureNerd;

                game.towerTotalDeaths = towerTotalDeaths;
                game.towerTotalPlayTime = towerTotalPlayTime;

				game.avgn1Beaten = avgn1Beaten;
				game.avgn2Beaten = avgn2Beaten;
				game.unlockedtower = unlockedTower;
				game.skinsUnlocked = skinsUnlocked;

				saveGames [slot] = game;
			}
			SaveData data = new SaveData ();
			data.saveGames = saveGames;
			data.options = options;
			bf.Serialize(file, data);
			file.Close();
		}
		else if (difficulty == 6)
		{
            avgn1Characters[0] = true;
        }
    }

	public static void Save()
	{
		Save (saveSlot);
	}

	public static void SaveOptions()
	{
		Save (-1);
	}

	public static void SwitchSave(byte[] data)
	{
	}

	public static void LoadData()
	{
		BinaryFormatter bf = new BinaryFormatter();
		// In demo mode or with no file, options and saveGames keep their current values.
		if (!demoMode && File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
		{
			FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
			SaveData data = new SaveData();
			try
			{
				// An empty file leaves data at defaults: saveGames becomes nine new slots and
				// options has optionsSet false, which triggers the first-run path.
				if (file.Length > 0)
					data = (SaveData)bf.Deserialize(file);
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				// A save that cannot be read starts the game as a first run.
				Debug.LogError ("The save file could not be read: " + e.Message);
			}
			file.Close();
			if (data.saveGames != null)
				saveGames = data.saveGames;
			else
				saveGames = new SaveData.SaveGame[9];
			// Options are replaced even when the file could not be read, which resets them to
			// defaults.
			options = data.options;
		}
	}

	public static bool SwitchLoad(ref byte[] saveData, string filename)
	{
		return true;
	}

	public static void LoadGame(int slot)
	{
		// Expects a slot that Save has filled, since the arrays of an empty slot are null.
		Debug.Log("Loading slot: " + slot);
		saveSlot = slot;
		difficulty = saveGames [slot].difficulty;
		playerLives = saveGames [slot].lives;
			upgrade_PowerGlove = saveGames [slot].upgrade_PowerGlove;
			upgrade_ProPad = saveGames [slot].upgrade_ProPad;
			upgrade_Cape = saveGames [slot].upgrade_Cape;
			upgrade_LaserScope = saveGames [slot].upgrade_LaserScope;
			upgrade_SuperScope = saveGames [slot].upgrade_SuperScope;
			upgrade_Loafers = saveGames [slot].upgrade_Loafers;
			levelsCompleted = saveGames [slot].levelsCompleted;
			bestTimes = saveGames [slot].bestTimes;
			perfectLevels = saveGames [slot].perfectLevels;
			nerdCarts = saveGames [slot].nerdCarts;
			// tempNerdCarts starts equal to the loaded flags, and scene changes copy it back.
			Array.Copy (nerdCarts, tempNerdCarts, 280);
			cloudMoved = saveGames [slot].cloudMoved;
			totalPlayTime = saveGames [slot].totalPlayTime;
			fBombsThrown = saveGames [slot].fBombsThrown;
			deaths = saveGames [slot].totalDeaths;

			avgn1totalDeaths = saveGames [slot].avgn1totalDeaths;
			shitPickles = saveGames [slot].shitPickles;
			futureNerds = saveGames [slot].futureNerds;
			avgn1Characters = saveGames [slot].avgn1Characters;
			avgn1Characters [0] = true;
			avgn1TotalPlayTime = saveGames [slot].avgn1TotalPlayTime;
			metFutureNerd = saveGames [slot].metFutureNerd;

            towerTotalDeaths = saveGames[slot].towerTotalDeaths;
            towerTotalPlayTime = saveGames[slot].towerTotalPlayTime;
			avgn1Beaten = saveGames [slot].avgn1Beaten;
			avgn2Beaten = saveGames [slot].avgn2Beaten;
			unlockedTower = saveGames [slot].unlockedtower;
			// A slot whose skinsUnlocked is null gets a fresh three-entry array.
			skinsUnlocked = saveGames [slot].skinsUnlocked != null ? saveGames [slot].skinsUnlocked : new bool[3];
	}

	public static void DeleteGame(int slot)
	{
		// Clears one slot and rewrites the file at once, without the demo-mode or difficulty
		// checks that Save uses.
		saveGames [slot] = new SaveData.SaveGame();
		SaveData data = new SaveData ();
		data.saveGames = saveGames;
		data.options = options;
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");
		bf.Serialize(file, data);
		file.Close();
	}

	public static void DeleteAllData()
	{
		// Removes only the file; the data already in memory stays.
		File.Delete(Application.persistentDataPath + "/playerInfo.dat");
	}
}

/// <summary>
/// BinaryFormatter writes these fields by name, so this type's field set is the layout of
/// playerInfo.dat.
/// </summary>
[Serializable]
public class SaveData
{
	public Options options;
	public SaveGame[] saveGames;

	/// <summary>
	/// A default Options value has optionsSet false, which LoadCoroutine treats as a first run.
	/// </summary>
	[Serializable]
	public struct Options
	{
		public float soundVolume;
		public float musicVolume;
		public bool fullScreen;
		public bool noFlicker;
		public bool noScreenShake;
		public bool noChromaticAberration;
		public bool autofire;
		public bool optionsSet;
		public int textLanguage;
		public bool languageChanged;
	}

	[Serializable]
	public struct SaveGame
	{
		/// <summary>
		/// Save sets this to true for a used slot; DeleteGame replaces the slot with a default
		/// where it is false.
		/// </summary>
		public bool saved;
		public int difficulty;
		public int lives;
		public bool upgrade_PowerGlove;
		public bool upgrade_ProPad;
		public bool upgrade_Cape;
		public bool upgrade_LaserScope;
		public bool upgrade_SuperScope;
		public bool upgrade_Loafers;
		public float mapX;
		public float mapY;
		public float mapDirX;
		public float mapDirY;
		public bool[,] levelsCompleted;
		public float[,] bestTimes;
		public bool[,] perfectLevels;
        public bool[,,] nerdCarts;
		public bool cloudMoved;
		public float totalPlayTime;
		public string playerName;
		public int fBombsThrown;
		public int totalDeaths;
		public bool[] totalBeers;
		public bool[] total1ups;

		public int avgn1totalDeaths;
		public bool[] shitPickles;
		public bool[] futureNerds;
		public bool[] avgn1Characters;
		public float avgn1TotalPlayTime;
		public bool metFutureNerd;

        public int towerTotalDeaths;
        public float towerTotalPlayTime;
		public bool avgn1Beaten;
		public bool avgn2Beaten;
		public bool unlockedtower;
		public bool[] skinsUnlocked;
	}
}
