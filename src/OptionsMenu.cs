/*
 * Builds the options screen and writes GameControl.options straight into the game. Left or right
 * in OnSwitch changes the focused value and applies it to the audio mixer, screen resolution or
 * camera effect. Selection only opens control config or exits. SetMenuText rebuilds every label
 * from the stored options after each change. Update also shows a per-item description, and cancel
 * or Escape saves and loads the Title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityStandardAssets.ImageEffects;

public class OptionsMenu : MenuScript
{
	public AudioClip changeOptionSound;
	public float volumeChangeIncrement;
	public AudioMixer masterMixer;
	VignetteAndChromaticAberration chromaticAberration;
	float defaultAberration;
	public tk2dTextMesh descriptionText;
	/// <summary>
	/// Unity calls this Awake in place of MenuScript's, so here the cursor comes from the inherited
	/// OnEnable. The starting aberration is stored so turning effects back on restores it.
	/// </summary>
	void Awake ()
	{
        chromaticAberration = Camera.main.GetComponent<VignetteAndChromaticAberration>();
        defaultAberration = chromaticAberration.chromaticAberration;
	}
	void Start ()
	{
		// consoleVersion is fixed at 1, so Full Screen and Control Config are added and the layout
		// shift below runs.
		int consoleVersion = 1;
        AddMenuItem("Language", "options_language");
		AddMenuItem ("Sound Volume", "options_sndvol");
		AddMenuItem ("Music Volume", "options_musvol"); 
		if (consoleVersion != 0) AddMenuItem ("Full Screen", "options_full");
		AddMenuItem ("Photosensitive Mode", "options_photo");
		AddMenuItem ("Disable Screen Shake", "options_noshake");
		AddMenuItem ("Post-Processing FX", "options_fx");
		AddMenuItem ("Auto-Fire", "options_autofire");
		if (consoleVersion != 0) AddMenuItem ("Control Config", "options_controls");
		AddMenuItem ("Exit", "options_ext");

		SetMenuText ();
		if (consoleVersion == 1)
		{
			descriptionText.transform.localPosition = new Vector3(0, -7.25f, 0);
			transform.parent.localPosition = new Vector3(0, 5.125f, 0);
		}
		// Opening this screen marks the options as set and saves them at once.
		GameControl.options.optionsSet = true;
		GameControl.SaveOptions ();
	}
	public override void Update ()
	{
		base.Update ();
		// Base navigation runs first. Leaving saves the options first, and holding Return blocks
		// the exit.
		if (ReadControls.cancelPress || Input.GetKeyDown (KeyCode.Escape))
		{
			if (!Input.GetKey (KeyCode.Return))
			{
                GameControl.SaveOptions();
                SceneManager.LoadScene ("Title");
			}
		}
		SetDescription ();
	}
	void OnItemSelected (int selection)
	{
		switch (menuItems[selection].name)
		{
		case "Language":
			
			break;
		case "Sound Volume":
			
			break;
		case "Music Volume":
		
			break;
		case "Full Screen":

			break;
		case "Photosensitive Mode":

			break;
		case "Disable Screen Shake":

			break;
		case "Post-Processing FX":

			break;
		case "Control Config":
			MainOptions.instance.GoToMenu (1);
			break;
		case "Exit":
			GameControl.SaveOptions ();
            SceneManager.LoadScene ("Title");
			break;
		}
		// Labels are rebuilt after any selection, even when the case does nothing.
		SetMenuText ();
	}
	void OnSwitch (int direction)
	{
		switch (menuItems[currentSelection].name)
		{
		case "Sound Volume":
			// Down
			if (direction == -1 && GameControl.options.soundVolume > -50)
			{
				GameControl.options.soundVolume -= volumeChangeIncrement;
				GetComponent<AudioSource>().PlayOneShot(changeOptionSound);
			}
			// Up
			else if (direction == 1 && GameControl.options.soundVolume < 0)
			{
				GameControl.options.soundVolume += volumeChangeIncrement;
				GetComponent<AudioSource> ().PlayOneShot (changeOptionSound);
			}
			else
			{
				GetComponent<AudioSource> ().PlayOneShot (errorSound);
			}
			// The clamp catches overshoot when the increment does not divide 50: going down by 15
			// from -45 gives -60, which becomes -50. The bottom value goes to the mixer as -80.
			GameControl.options.soundVolume = Mathf.Clamp (GameControl.options.soundVolume, -50, 0);
			masterMixer.SetFloat ("SoundVolume", (GameControl.options.soundVolume == -50) ? -80f : GameControl.options.soundVolume);
			break;
		case "Music Volume":
			// Down
			if (direction == -1 && GameControl.options.musicVolume > -50)
			{
				GameControl.options.musicVolume -= volumeChangeIncrement;
				GetComponent<AudioSource>().PlayOneShot(changeOptionSound);
			}
			// Up
			else if (direction == 1 && GameControl.options.musicVolume < 0)
			{
				GameControl.options.musicVolume += volumeChangeIncrement;
				GetComponent<AudioSource>().PlayOneShot(changeOptionSound);
			}
			else
			{
				GetComponent<AudioSource>().PlayOneShot(errorSound);
			}
			GameControl.options.musicVolume = Mathf.Clamp (GameControl.options.musicVolume, -50, 0);
            // Music is stretched before reaching the exposed "MusicVolume" parameter: -10 becomes
            // 40 * 1.025 - 50 = -9, and 0 becomes 1.25. The bottom value is again sent as -80.
            masterMixer.SetFloat("MusicVolume", (GameControl.options.musicVolume == -50) ? -80f : ((GameControl.options.musicVolume + 50f) * 1.025f) - 50f);
			break;
		case "Full Screen":
			// Toggles, then applies: full screen uses the monitor width with a 16:9 height, so
			// 1920 gives 1080; windowed mode uses 1280x720.
			GameControl.options.fullScreen = !GameControl.options.fullScreen;
			GetComponent<AudioSource> ().PlayOneShot (changeOptionSound);
			if (Application.platform == RuntimePlatform.LinuxPlayer)
			{
				if (GameControl.options.fullScreen)
				{
					// Multiplied before the division, so a width of 1366 gives 768.
					Screen.SetResolution(Screen.currentResolution.width, Mathf.FloorToInt(Screen.currentResolution.width * 9 / 16), true);
				}
				else
				{
					Screen.SetResolution(1280, 720, false);
				}
			}
			else
			{
				if (GameControl.options.fullScreen)
				{
					Screen.SetResolution(Screen.currentResolution.width, Mathf.FloorToInt(Screen.currentResolution.width * 9 / 16), true);
				}
				else
				{
					Screen.SetResolution(1280, 720, false);
				}
			}
			break;
		case "Photosensitive Mode":
			GameControl.options.noFlicker = !GameControl.options.noFlicker;
			GetComponent<AudioSource> ().PlayOneShot (changeOptionSound);
			break;
		case "Disable Screen Shake":
			GameControl.options.noScreenShake = !GameControl.options.noScreenShake;
			GetComponent<AudioSource> ().PlayOneShot (changeOptionSound);
			break;
		case "Post-Processing FX":
			GameControl.options.noChromaticAberration = !GameControl.options.noChromaticAberration;
			GetComponent<AudioSource> ().PlayOneShot (changeOptionSound);
			// A true noChromaticAberration means effects off, so strength drops to 0; otherwise it
			// returns to the value saved in Awake.
			if (GameControl.options.noChromaticAberration)
			{
				chromaticAberration.chromaticAberration = 0f;
			}
			else
			{
				chromaticAberration.chromaticAberration = defaultAberration;
			}
			break;
		case "Auto-Fire":
			GameControl.options.autofire = !GameControl.options.autofire;
			GetComponent<AudioSource> ().PlayOneShot (changeOptionSound);
			break;
		case "Language":
			// The index wraps both ways: with three languages, 2 + 1 becomes 0 and 0 - 1 becomes
			// 2. The choice is stored as index and name, its file is reloaded, and labels and
			// difficulty names are rebuilt.
			int index = LocalizedText.languages.IndexOf (GameControl.language);
			index += direction;
			index = (int)Mathf.Repeat (index, LocalizedText.languages.Count);
			GameControl.options.textLanguage = index;
			GameControl.language = LocalizedText.languages[index];
			GameControl.options.languageChanged = true;
			LocalizedText.LoadLanguageFile (GameControl.language);
			GetComponent<AudioSource> ().PlayOneShot (changeOptionSound);
			SetMenuText ();
			GameControl.instance.SetDifficultyNames ();
			break;
		default:
			GetComponent<AudioSource> ().PlayOneShot (errorSound);
			break;
		}
		SetMenuText ();
	}
	void SetMenuText ()
	{
		// Labels are matched by item name, so an item with an unlisted name keeps its text. The
		// markup prefixes are passed through as written.
		for (int i = 0; i < menuItems.Count; i++)
		{
			int vol;
			switch (menuItems[i].name)
			{
			case "Sound Volume":
				// Maps -50..0 to 0..100 in steps of 10: -25 gives 5, so 50%; -47 gives 0.6,
				// rounded to 1, so 10%.
				vol = Mathf.RoundToInt ((GameControl.options.soundVolume + 50f) / 50f * 10f) * 10;
				SetItemText (i, LocalizedText.strings["options_sndvol"] + ": ^gfe0ffa0f" + Mathf.Clamp (vol, 0, 100).ToString ("0") + "%");
				break;
			case "Music Volume":
				int volume = Mathf.RoundToInt ((GameControl.options.musicVolume + 50f) / 50f * 10f) * 10;
				SetItemText (i, LocalizedText.strings["options_musvol"] + ": ^gfe0ffa0f" + Mathf.Clamp (volume, 0, 100).ToString ("0") + "%");
				break;
			case "Full Screen":
				SetItemText (i, LocalizedText.strings["options_full"] + ": " + (GameControl.options.fullScreen ? "^gefcf3f1f" + LocalizedText.strings["yes"] : "^gf60ff00f" + LocalizedText.strings["no"]));
				break;
			case "Photosensitive Mode":
				SetItemText (i, LocalizedText.strings["options_photo"] + ": " + (GameControl.options.noFlicker ? "^gefcf3f1f" + LocalizedText.strings["yes"] : "^gf60ff00f" + LocalizedText.strings["no"]));
				break;
			case "Disable Screen Shake":
				SetItemText (i, LocalizedText.strings["options_noshake"] + ": " + (GameControl.options.noScreenShake ? "^gefcf3f1f" + LocalizedText.strings["yes"] : "^gf60ff00f" + LocalizedText.strings["no"]));
				break;
			case "Post-Processing FX":
				SetItemText (i, LocalizedText.strings["options_fx"] + ": " + (!GameControl.options.noChromaticAberration ? "^gefcf3f1f" + LocalizedText.strings["on"] : "^gf60ff00f" + LocalizedText.strings["off"]));
				break;
			case "Auto-Fire":
				SetItemText (i, LocalizedText.strings["options_autofire"] + ": " + (!GameControl.options.autofire ? "^gf60ff00f" + LocalizedText.strings["off"] : "^gefcf3f1f" + LocalizedText.strings["on"]));
				break;
			case "Control Config":
				SetItemText (i, LocalizedText.strings["options_controls"]);
				break;
			case "Language":
				SetItemText (i, LocalizedText.strings["options_language"] + ": ^gfe0ffa0f" + LocalizedText.languageNames[GameControl.language]);
				break;
			case "Exit":
				SetItemText (i, LocalizedText.strings["options_ext"]);
				break;
			}
		}
	}
	void SetDescription ()
	{
		// Items without help text clear the description, so the previous one never lingers.
		switch (menuItems[currentSelection].name)
		{
		case "Sound Volume":
			descriptionText.text = "";
			break;
		case "Music Volume":
			descriptionText.text = "";
			break;
		case "Full Screen":
			descriptionText.text = "";
			break;
		case "Photosensitive Mode":
			descriptionText.text = LocalizedText.strings["desc_photo"];
			break;
		case "Disable Screen Shake":
			descriptionText.text = LocalizedText.strings["desc_noshake"];
			break;
		case "Post-Processing FX":
			descriptionText.text = LocalizedText.strings["desc_fx"];
			break;
		case "Control Config":
			descriptionText.text = LocalizedText.strings["desc_controls"];
			break;
		case "Auto-Fire":
			descriptionText.text = LocalizedText.strings["desc_autofire"];
			break;
		case "Language":
			descriptionText.text = "";
			break;
		case "Exit":
			descriptionText.text = "";
			break;
		}
	}
}
