/*
 * Two-item pause menu. Continue unpauses the game. The second item saves progress outside demo
 * mode, unpauses, restores Time.timeScale, destroys the music player, and leaves for a scene
 * chosen from the active scene and GameControl.currentLevel. Left and right only play the error
 * sound.
 */
using UnityEngine;

public class PauseMenu : MenuScript
{
    void Start()
    {
        AddMenuItem("Continue", "pause_cont");
		// The text id depends on demo mode, while the name used for matching stays the same.
		AddMenuItem("Fuck It", GameControl.demoMode ? "menu_quit" : "pause_quit");
    }

    void OnItemSelected(int selection)
    {
        switch (menuItems[selection].name)
        {
        case "Continue":
            GameControl.gamePaused = false;
			// justResumed is set only when ReadControls.ok is true, and the player's idle timer
			// restarts.
			if (ReadControls.ok)
			{
				GameControl.justResumed = true;
			}
			PlayerScript.instance.fullIdleTime = 0f;
            break;
        case "Quit":
        case "Fuck It":
				EnemyScript.glitching = false;
			// This guard stops a second scene change while one is under way; the glitch flag above
			// is cleared either way.
			if (!GameControl.sceneChanging && !GameControl.transitioning) {
				if (!GameControl.demoMode) {
					GameControl.Save ();
				}
				GameControl.gamePaused = false;
				Time.timeScale = 1;
				Destroy (MusicPlayer.instance.gameObject);
				if (GameControl.demoMode) {
					GameControl.Reset ();
				} else {
					// Level (0,0) without Tutorial.allowQuit, level (7,0), and the Map, Game Land
					// and Tower Map scenes all go to Game Select. Otherwise level x up to 6 goes
					// to Map, 7 to 8 to Game Land, and 9 to Tower Map, so level (3,2) returns to
					// Map.
					if ((GameControl.currentLevel == Vector2.zero && !Tutorial.allowQuit) || UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "Map") {
						GameControl.StartNewLevel ();
						GameControl.GoToScene ("Game Select", GameControl.Transition.none);
					} else if (GameControl.currentLevel == new Vector2 (7, 0) || UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "Game Land") {
						GameControl.StartNewLevel ();
						GameControl.GoToScene ("Game Select", GameControl.Transition.none);
					} else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "Tower Map") {
						GameControl.StartNewLevel ();
						GameControl.GoToScene ("Game Select", GameControl.Transition.none);
					} else {
						if (!GameControl.demoMode) {
							if (GameControl.currentLevel.x <= 6.0f) {
								GameControl.StartNewLevel ();
								GameControl.GoToScene ("Map", GameControl.Transition.none);
							} else if (GameControl.currentLevel.x >= 7.0f && GameControl.currentLevel.x <= 8.0f) {
								GameControl.StartNewLevel ();
								GameControl.GoToScene ("Game Land", GameControl.Transition.none);
							} else if (GameControl.currentLevel.x == 9.0f) {
								GameControl.StartNewLevel ();
								GameControl.GoToScene ("Tower Map", GameControl.Transition.none);
							}
						} else {
							GameControl.StartNewLevel ();
							GameControl.GoToScene ("Game Select", GameControl.Transition.none);
						}
					}
				}
			}
            break;
        }
    }
    void OnSwitch(int direction)
    {
        GetComponent<AudioSource>().PlayOneShot(errorSound);
    }
}
