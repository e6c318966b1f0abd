/*
 * A skeleton menu with three placeholder items whose handlers are keyed by item name and do
 * nothing yet.
 */
using UnityEngine;

public class MenuTemplate : MenuScript
{
	void Start ()
	{
		AddMenuItem ("Menu Item 0", "id");
		AddMenuItem ("Menu Item 1", "id");
		AddMenuItem ("Menu Item 2", "id");
	}
	void OnItemSelected (int selection)
	{
		switch (menuItems[selection].name)
		{
		case "Menu Item 0":
			break;
		case "Menu Item 1":
			break;
		case "Menu Item 2":
			break;
		}
	}
    void OnSwitch(int direction)
    {
        // OnSwitch accepts only "Menu Item 1"; every other item plays the error sound.
        switch (menuItems[currentSelection].name)
        {
        case "Menu Item 1":
            break;
        default:
            sounds.PlayOneShot(errorSound);
            break;
        }
    }
}
