using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Save Select" menu over the save slots that SaveMenuSlot draws. currentSelection.y is the
/// slot row and currentSelection.x the option on a used slot: 0 play, 1 copy, 2 delete. An empty
/// slot starts a new game through the difficulty menu; in copy mode, confirming another row pastes
/// the copied slot there.
/// </summary>
public class SaveSelect : MonoBehaviour
{
	public Vector2 currentSelection;
	public bool copyMode;
	public SaveMenuSlot[] slots;
	public GameObject difficultyMenu;
	public AudioClip moveSound;
	public AudioClip selectSound;

	int copySource;

	void Update()
	{
		int row = (int)currentSelection.y;
		if (ReadControls.controlTap.y != 0)
		{
			// Rows run down the screen, so pushing down moves to the next slot.
			row = Mathf.Clamp (row - (int)ReadControls.controlTap.y, 0, slots.Length - 1);
			currentSelection = new Vector2 (currentSelection.x, row);
			PlaySound (moveSound);
		}
		else if (ReadControls.controlTap.x != 0 && !copyMode)
		{
			currentSelection.x = Mathf.Clamp (currentSelection.x + ReadControls.controlTap.x, 0, 2);
			PlaySound (moveSound);
		}
		else if (ReadControls.okPress || Input.GetKeyDown (KeyCode.Return))
		{
			PlaySound (selectSound);
			Select (row);
		}
		else if (ReadControls.cancelPress || Input.GetKeyDown (KeyCode.Escape))
		{
			if (copyMode)
				copyMode = false;
			else
				SceneManager.LoadScene ("Title");
		}
	}

	void Select(int row)
	{
		if (copyMode)
		{
			copyMode = false;
			if (row != copySource)
			{
				GameControl.saveGames [row] = CopyOf (GameControl.saveGames [copySource]);
				GameControl.SaveOptions ();
				RefreshSlots ();
			}
		}
		else if (slots [row].empty)
		{
			// A new game starts from no progress, whatever slot was played before.
			GameControl.Unload ();
			GameControl.saveSlot = row;
			difficultyMenu.SetActive (true);
			enabled = false;
		}
		else if (currentSelection.x == 0)
		{
			GameControl.LoadGame (row);
			SceneManager.LoadScene ("Game Select");
		}
		else if (currentSelection.x == 1)
		{
			copyMode = true;
			copySource = row;
		}
		else
		{
			GameControl.DeleteGame (row);
			RefreshSlots ();
		}
	}

	// The copy gets arrays of its own, so playing one slot does not change the other.
	static SaveData.SaveGame CopyOf(SaveData.SaveGame game)
	{
		object copy = game;
		foreach (var field in typeof(SaveData.SaveGame).GetFields ())
		{
			if (field.GetValue (copy) is System.Array array)
				field.SetValue (copy, array.Clone ());
		}
		return (SaveData.SaveGame)copy;
	}

	// A slot reads its save only in Start.
	void RefreshSlots()
	{
		foreach (SaveMenuSlot slot in slots)
			slot.SendMessage ("Start");
	}

	void PlaySound(AudioClip clip)
	{
		AudioSource sounds = GetComponent<AudioSource> ();
		if (sounds != null)
			sounds.PlayOneShot (clip);
	}
}
