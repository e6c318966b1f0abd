/*
 * Builds a key-rebinding menu from the InControl action set held by controlObject. Awake appends
 * one row per action, plus a reset row and a save row, and SetMenuText rewrites each action row as
 * a padded label followed by that action's current bindings. Selecting an action row plays a
 * sound, starts the FlashSelection blink and puts that action into listen mode. InControl then
 * calls the OnBindingFound and OnBindingAdded callbacks set in Awake, and both redraw the rows.
 * The reset and save rows are recognised by item name, and the save row stores the serialized
 * bindings in PlayerPrefs before returning to the previous options menu.
 */
using System.Collections;
using UnityEngine;
using InControl;

public class ControlConfigMenu : MenuScript
{
    public AudioClip selectKeySound;
    public AudioClip changeKeySound;

    public int tabWidth;
    public int controlType = 1;

    /// <summary>
    /// Index of the first action row in menuItems; rows before it come from the base menu, so
    /// action i lives at menuItems[i + controlsStartPosition].
    /// </summary>
    private int controlsStartPosition;

    public int gamepadType;

    public ReadControls controlObject;

    void Awake()
    {
        // Recorded before any rows are added: if the base already has 2 items, 3 actions land at
        // indexes 2, 3 and 4, and the reset and save rows land at 5 and 6.
        controlsStartPosition = menuItems.Count;
        for (int i = controlsStartPosition; i < controlObject.characterActions.Actions.Count + controlsStartPosition; i++)
        {
            AddMenuItem(controlObject.characterActions.Actions[i - controlsStartPosition].Name, "action_" + controlObject.characterActions.Actions[i - controlsStartPosition].Name);
        }
        AddMenuItem("Reset Defaults", "controls_reset");
        AddMenuItem("Save and Exit", "controls_save");

        SetMenuText();

        controlObject.characterActions.ListenOptions.IncludeUnknownControllers = true;
        // Each action keeps up to four bindings, and setting a binding that another action already
        // uses unsets the duplicate there.
        controlObject.characterActions.ListenOptions.MaxAllowedBindings = 4;
        controlObject.characterActions.ListenOptions.UnsetDuplicateBindingsOnSet = true;
        // Returning false drops the found binding; returning true lets it be added, which then
        // fires OnBindingAdded.
        controlObject.characterActions.ListenOptions.OnBindingFound = (action, binding) =>
        {
            // Escape cancels listening and is never bound; the row shows its bindings again.
            if (binding == new KeyBindingSource(InControl.Key.Escape))
            {
                action.StopListeningForBinding();
                SetMenuText();
                return false;
            }
            return true;
        };
        controlObject.characterActions.ListenOptions.OnBindingAdded = (action, binding) =>
        {
            KeyHasChanged();
        };
    }

    void OnItemSelected(int selection)
    {
        // A selection inside the action-row range starts listening on the matching action; any
        // other row is told apart by its item name.
        if (selection >= controlsStartPosition && selection < controlsStartPosition + controlObject.characterActions.Actions.Count)
        {
            sounds.PlayOneShot(selectKeySound);
            // Started by name so that SetMenuText can stop it with StopCoroutine("FlashSelection")
            // once a binding arrives or listening is cancelled.
            StartCoroutine("FlashSelection", selection);
            controlObject.characterActions.Actions[selection - controlsStartPosition].ListenForBinding();
        }
        else
        {
            if (menuItems[selection].name == "Reset Defaults")
            {
                // Reset puts the whole action set back to its default bindings, so every row is
                // redrawn.
                controlObject.characterActions.Reset();
                SetMenuText();
            }
            else if (menuItems[selection].name == "Save and Exit")
            {
                SaveBindings();
                MainOptions.instance.GoBack();
            }
        }
    }

    void OnSwitch(int direction)
    {
        string menuText = menuItems[currentSelection].name;

        GetComponent<AudioSource>().PlayOneShot(errorSound);
    }

    void SetMenuText()
    {
        for (int i = 0; i < controlObject.characterActions.Actions.Count; i++)
        {
            tk2dTextMesh newText = menuItems[i + controlsStartPosition].GetComponent<tk2dTextMesh>();

            // The label is the localized action name in upper case plus a colon, padded with
            // spaces up to tabWidth characters so the binding lists line up; with tabWidth 12, a
            // 5-character label gets 7 spaces.
            newText.text = LocalizedText.strings["action_" + controlObject.characterActions.Actions[i].Name].ToUpper() + ":";
            for (int j = newText.text.Length; j < tabWidth; j++)
            {
                newText.text += " ";
            }
            newText.text += " ^gf90fc00f";
            for (int j = 0; j < controlObject.characterActions.Actions[i].Bindings.Count; j++)
            {
                // The separator markup goes before every binding except the first, so bindings A
                // and B read as A, separator, B.
                if (j > 0 && j < controlObject.characterActions.Actions[i].Bindings.Count)
                {
                    newText.text += "^gffffffaf/^gf90fc00f";
                }
                newText.text += controlObject.characterActions.Actions[i].Bindings[j].Name;
            }
        }

        // Input is ignored for 0.2 seconds after each redraw, and the blinking row is stopped so
        // the text just written stays on screen.
        StartCoroutine(IgnoreInput(0.2f));
        StopCoroutine("FlashSelection");
    }

    void KeyHasChanged()
    {
        sounds.PlayOneShot(changeKeySound);
        // Shakes the currently selected row, which is the action that just received the binding.
        StartCoroutine(ShakeMenuItem(menuItems[currentSelection], 0.15f));
        SetMenuText();
    }

    IEnumerator FlashSelection(int selection)
    {
        // Alternates every 0.25 real-time seconds between the bare label and the label followed by
        // the localized prompt, with no end until it is stopped. Real time keeps it blinking even
        // while the time scale is zero.
        tk2dTextMesh textMesh = menuItems[selection].GetComponent<tk2dTextMesh>();
        while (true)
        {
            textMesh.text = LocalizedText.strings["action_" + controlObject.characterActions.Actions[selection - controlsStartPosition].Name].ToUpper() + ":";
            yield return StartCoroutine(MenuControl.WaitForRealSeconds(0.25f));
            for (int j = textMesh.text.Length; j < tabWidth; j++)
            {
                textMesh.text += " ";
            }
            textMesh.text += "^gf90fc00f";
            textMesh.text += LocalizedText.strings["press_btn"];
            yield return StartCoroutine(MenuControl.WaitForRealSeconds(0.25f));
        }
    }

    void SaveBindings()
    {
        // Save returns the whole action set as one string, stored under the single key "Bindings".
        string bindings = controlObject.characterActions.Save();
        PlayerPrefs.SetString("Bindings", bindings);
    }

    void LoadBindings()
    {
        // With no saved key, the action set keeps its current bindings.
        if (PlayerPrefs.HasKey("Bindings"))
        {
            string bindings = PlayerPrefs.GetString("Bindings");
            controlObject.characterActions.Load(bindings);
        }
    }
}
