/*
 * Builds the Save Select screen from plain GameObjects, drives it with key presses, and checks
 * both the slots on screen and what was written to the save file. Saves are put straight into
 * GameControl.saveGames. FromFile loads the file into a fresh array, so the asserts see what was
 * written and not what is in memory. Each test calls Core first, before the screen is built.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : Rig
{
	SaveSelect select;
	/// <summary>
	/// SaveSelectScene fills this array, and SaveSelect holds the same array as its slots.
	/// </summary>
	SaveMenuSlot[] slots = new SaveMenuSlot[3];

	// The Save Select scene: three slots drawn by SaveMenuSlot, the cursor of SaveSelect, the
	// difficulty menu hidden.
	void SaveSelectScene()
	{
		var go = Inactive("Save Select");
		select = go.AddComponent<SaveSelect>();
		select.slots = slots;
		var difficulty = Menu<DifficultyMenu>("Difficulty Menu");
		select.difficultyMenu = difficulty.gameObject;
		for (int i = 0; i < slots.Length; i++)
		{
			var slot = Inactive("Slot " + i, go.transform).AddComponent<SaveMenuSlot>();
			slot.saveSlot = i;
			slot.saveSelect = select;
			slot.gunSprite = Child(slot.gameObject, "Gun").AddComponent<tk2dSprite>();
			slot.gloveSprite = Child(slot.gameObject, "Glove");
			slot.proPadSprite = Child(slot.gameObject, "Pro Pad");
			slot.capeSprite = Child(slot.gameObject, "Cape");
			slot.laserScopeSprite = Child(slot.gameObject, "Laser Scope");
			slot.slotNumber = Child(slot.gameObject, "Number").AddComponent<tk2dTextMesh>();
			slot.difficulty = Child(slot.gameObject, "Difficulty").AddComponent<tk2dTextMesh>();
			slot.time = Child(slot.gameObject, "Time").AddComponent<tk2dTextMesh>();
			slot.lives = Child(slot.gameObject, "Lives").AddComponent<tk2dTextMesh>();
			slot.usedSlotGroup = Child(slot.gameObject, "Used");
			slot.emptySlotGroup = Child(slot.gameObject, "Empty");
			slot.options = Child(slot.gameObject, "Options");
			slot.playOption = Child(slot.options, "Play").AddComponent<tk2dTextMesh>();
			slot.copyOption = Child(slot.options, "Copy").AddComponent<tk2dTextMesh>();
			slot.deleteOption = Child(slot.options, "Delete").AddComponent<tk2dTextMesh>();
			slot.pasteOption = Child(slot.gameObject, "Paste");
			slot.sexforcePieces = new GameObject[6];
			for (int p = 0; p < 6; p++) slot.sexforcePieces[p] = Child(slot.gameObject, "Piece " + p);
			slot.charHeads = new tk2dSprite[3];
			for (int h = 0; h < 3; h++) slot.charHeads[h] = Child(slot.gameObject, "Head " + h).AddComponent<tk2dSprite>();
			// The parent screen is still inactive, so this only marks the slot active. All three
			// slots wake together when the screen is activated below.
			slot.gameObject.SetActive(true);
			slots[i] = slot;
		}
		go.SetActive(true);
		EngineHost.Step();
	}

	internal static SaveData.SaveGame Saved(int difficulty, float playTime)
	{
		// Every array the slot screen and loading read is given; levels are 10 by 7, with 4 carts
		// each, and saved marks the slot as used.
		return new SaveData.SaveGame { saved = true, difficulty = difficulty, totalPlayTime = playTime, levelsCompleted = new bool[10, 7], bestTimes = new float[10, 7], perfectLevels = new bool[10, 7], nerdCarts = new bool[10, 7, 4], avgn1Characters = new bool[4], futureNerds = new bool[9], shitPickles = new bool[8] };
	}

	static SaveData.SaveGame[] FromFile()
	{
		// This replaces the in-memory saves, so LoadData's result comes only from the file in this
		// test's data directory.
		GameControl.saveGames = new SaveData.SaveGame[9];
		GameControl.LoadData();
		return GameControl.saveGames;
	}

	// A used slot shows its save; copy pastes it into another slot, delete empties it, and
	// play loads it and goes to Game Select.
	[Fact]
	public void SlotsCopyDeleteAndPlay()
	{
		Core();
		GameControl.saveGames[0] = Saved(2, 3725);
		SaveSelectScene();
		// 3725 seconds is 1 hour, 2 minutes and 5 seconds.
		Assert.Equal("01:02:05", slots[0].time.text);
		Assert.Equal(GameControl.difficultyNames[2], slots[0].difficulty.text);
		Assert.True(slots[1].empty);

		// Right then Return on slot 0 enters copy mode; Down picks slot 1 and Return pastes into
		// it.
		Press(KeyCode.RightArrow);
		Press(KeyCode.Return);
		Assert.True(select.copyMode);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Assert.False(select.copyMode);
		Assert.False(slots[1].empty);
		Assert.Equal(3725, FromFile()[1].totalPlayTime);

		// The same Right and Return, now on the filled slot 1, empty it both on screen and in the
		// file.
		Press(KeyCode.RightArrow);
		Press(KeyCode.Return);
		Assert.True(slots[1].empty);
		Assert.False(FromFile()[1].saved);

		// Up goes back to slot 0, and two Lefts reach the option whose Return loads it.
		Press(KeyCode.UpArrow);
		Press(KeyCode.LeftArrow);
		Press(KeyCode.LeftArrow);
		// Set to 5 so the assert proves that loading slot 0 restored its difficulty of 2.
		GameControl.difficulty = 5;
		Press(KeyCode.Return);
		Assert.Equal(2, GameControl.difficulty);
		Assert.Equal("Game Select", Scene);
	}

	// An empty slot starts a new game through the difficulty menu, which saves it.
	[Fact]
	public void EmptySlotStartsANewGameAtTheChosenDifficulty()
	{
		Core();
		GameControl.upgrade_Cape = true;
		SaveSelectScene();
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Assert.True(select.difficultyMenu.activeSelf);
		// Choosing the empty slot has already reset progress, so the cape set above is gone.
		Assert.False(GameControl.upgrade_Cape);
		EngineHost.Step(40);
		// Each Down is followed by 6 frames, and three of them land on the choice that gives
		// difficulty 4.
		for (int i = 0; i < 3; i++) Press(KeyCode.DownArrow, 6);
		Press(KeyCode.Return);
		Assert.Equal(4, GameControl.difficulty);
		// 10 lives and 2 health are what difficulty 4 sets in the per-frame difficulty rules.
		Assert.Equal(10, GameControl.playerLives);
		Assert.Equal(2, GameControl.maxHealth);
		Assert.Equal(4, FromFile()[1].difficulty);
		Assert.Equal("Game Select", Scene);
	}

	[Fact]
	public void OneCreditChampIsNeverSaved()
	{
		Core();
		// Any file already in the data directory is removed first, so only this Save call could
		// create one.
		File.Delete(Path.Combine(dataDir, "playerInfo.dat"));
		GameControl.difficulty = 6;
		GameControl.Save();
		Assert.False(File.Exists(Path.Combine(dataDir, "playerInfo.dat")));
	}
}
