/*
 * Fills one save slot's display from GameControl.saveGames[saveSlot] when it starts: upgrades, gun
 * sprite, difficulty, play time, collected pieces and character heads. Each frame Update reads
 * saveSelect.currentSelection, where y picks the slot and x picks play, copy or delete. It then
 * shows or hides this slot's options and paste prompt and highlights the chosen option.
 */
using UnityEngine;
using static SaveData;

public class SaveMenuSlot : MonoBehaviour
{
	public int saveSlot;
    public bool empty;
	public tk2dSprite gunSprite;
	public GameObject gloveSprite;
	public GameObject proPadSprite;
	public GameObject capeSprite;
	public GameObject laserScopeSprite;
	public tk2dTextMesh slotNumber;
	public tk2dTextMesh difficulty;
	public tk2dTextMesh time;
	public tk2dTextMesh lives;
    public GameObject usedSlotGroup;
    public GameObject emptySlotGroup;
	public GameObject options;
	public tk2dTextMesh playOption;
	public tk2dTextMesh copyOption;
	public tk2dTextMesh deleteOption;
	public GameObject pasteOption;
	public SaveSelect saveSelect;
	public GameObject[] sexforcePieces;
	public tk2dSprite[] charHeads;
	// Use this for initialization
	void Start ()
	{
		// Loads save data if none is loaded, since saveSlot indexes saveGames directly.
		if (GameControl.saveGames.Length <= 0)
		{
			GameControl.LoadData ();
		}
		SaveData.SaveGame thisSave = new SaveGame ();
		thisSave = GameControl.saveGames [saveSlot];
        empty = !thisSave.saved;
        usedSlotGroup.SetActive(!empty);
        emptySlotGroup.SetActive(empty);
		slotNumber.text = (saveSlot + 1).ToString();
		if (!empty)
		{
			gloveSprite.SetActive(thisSave.upgrade_PowerGlove);
			proPadSprite.SetActive(thisSave.upgrade_ProPad);
			capeSprite.SetActive(thisSave.upgrade_Cape);
			laserScopeSprite.SetActive(thisSave.upgrade_LaserScope);
			if (thisSave.upgrade_SuperScope)
			{
				gunSprite.SetSprite("avgn-superscope");
			}
			difficulty.text = GameControl.difficultyNames [thisSave.difficulty];
			float totalTime = thisSave.totalPlayTime + thisSave.avgn1TotalPlayTime + thisSave.towerTotalPlayTime;
			// The three play-time counters are summed and shown as hh:mm:ss, so 3725 seconds gives
			// 01:02:05.
			time.text = Mathf.FloorToInt (totalTime / 3600f).ToString ("00") + ":" + (Mathf.FloorToInt (totalTime / 60.0f) % 60).ToString("00") + ":" + Mathf.FloorToInt (totalTime % 60.0f).ToString("00");
			// Pieces 1 to 5 light from levelsCompleted[i, 4] and piece 0 from [0, 0], so
			// sexforcePieces needs six entries.
			for (int i = 1; i < 6; ++i)
			{
				if (thisSave.levelsCompleted [i, 4])
				{
					sexforcePieces [i].SetActive (true);
				}
			}
			if (thisSave.levelsCompleted [0, 0])
			{
				sexforcePieces [0].SetActive (true);
			}
			for (int j = 0; j < 3; j++)
			{
				// Heads 0 to 2 follow avgn1Characters entries 1 to 3: white when set, black
				// otherwise.
				charHeads [j].color = thisSave.avgn1Characters [j + 1] ? Color.white : Color.black;
			}
		}
	}

	void Update ()
	{
		// Options show only on a filled slot outside copy mode; paste shows on the selected slot
		// in copy mode, even when empty. Unselected options are tinted orange-red.
		options.SetActive (saveSelect.currentSelection.y == saveSlot && !empty && !saveSelect.copyMode);
		pasteOption.SetActive (saveSelect.currentSelection.y == saveSlot && saveSelect.copyMode);
		playOption.color = (saveSelect.currentSelection.x == 0) ? Color.white : ((Color) new Color32 (255, 69, 0, 255));
		copyOption.color = (saveSelect.currentSelection.x == 1) ? Color.white : ((Color) new Color32 (255, 69, 0, 255));
		deleteOption.color = (saveSelect.currentSelection.x == 2) ? Color.white : ((Color) new Color32 (255, 69, 0, 255));
	}
}
