using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The title screen's menu: start goes to Save Select, options shows the scene's options (whose
/// exit loads Title again) in place of this menu, and quit closes the game.
/// </summary>
public class TitleMenu : MenuScript
{
	public GameObject mainOptions;

	void Start ()
	{
		AddMenuItem ("Start", "menu_start");
		AddMenuItem ("Options", "menu_options");
		AddMenuItem ("Quit", "menu_quit");
	}
	void OnItemSelected (int selection)
	{
		switch (menuItems[selection].name)
		{
		case "Start":
			SceneManager.LoadScene ("Save Select");
			break;
		case "Options":
			mainOptions.SetActive (true);
			gameObject.SetActive (false);
			break;
		case "Quit":
			Application.Quit ();
			break;
		}
	}
    void OnSwitch(int direction)
    {
        // No item accepts left/right.
        sounds.PlayOneShot(errorSound);
    }
}
