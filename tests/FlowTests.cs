using UnityEngine;
using Xunit;

public class FlowTests : LevelRig
{
	// On the title menu down moves the cursor to the options, which open in its place, and
	// releasing jump after half a second on start goes to Save Select.
	[Fact]
	public void TitleMenuOpensTheOptionsAndStartsTheGame()
	{
		Core();
		var menu = Menu<TitleMenu>("Title Menu");
		menu.mainOptions = Inactive("Options");
		menu.gameObject.SetActive(true);
		EngineHost.Step();
		Assert.Equal(LocalizedText.strings["menu_start"], menu.menuItems[0].GetComponent<tk2dTextMesh>().text);
		Press(KeyCode.Z);
		Assert.Equal("StartUp", Scene);
		Press(KeyCode.DownArrow, 6);
		Assert.Equal(1, menu.currentSelection);
		EngineHost.Step(30);
		Press(KeyCode.Z);
		Assert.True(menu.mainOptions.activeSelf);
		Assert.False(menu.gameObject.activeSelf);

		menu.gameObject.SetActive(true);
		Press(KeyCode.UpArrow, 40);
		Press(KeyCode.Z, 2);
		Assert.Equal("Save Select", Scene);
	}

	// Left on Sound Volume lowers it by the increment, on the mixer too, and Exit saves.
	[Fact]
	public void OptionsLowerTheSoundVolume()
	{
		var menu = MenuTests.OptionsMenu();
		Press(KeyCode.DownArrow, 6);
		Press(KeyCode.LeftArrow, 6);
		Assert.Equal(-5, GameControl.options.soundVolume);
		menu.masterMixer.GetFloat("SoundVolume", out float volume);
		Assert.Equal(-5, volume);
		Press(KeyCode.Escape);
		Assert.Equal("Title", Scene);
	}

	// The first campaign's play time shows in whole seconds, and confirming it with no
	// progress starts its intro.
	[Fact]
	public void GameSelectStartsTheSecondCampaignIntro()
	{
		Core();
		GameControl.avgn1TotalPlayTime = 3599.7f;
		var go = Inactive("Game Select");
		var select = go.AddComponent<GameSelect>();
		select.selections = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			var item = Child(go, "Selection " + i);
			item.transform.position = new Vector3(i * 20, 0, 0);
			item.AddComponent<tk2dSprite>();
			item.AddComponent<LocalMovingScript>();
			select.selections[i] = item.transform;
		}
		select.sounds = go.AddComponent<AudioSource>();
		select.scrollSpeed = 40;
		select.wiggleAmount = 0.25f;
		foreach (var name in new[] { "arrows", "leftArrow", "rightArrow", "unlockText", "avgn1Only", "avgn2Only" })
			typeof(GameSelect).GetField(name).SetValue(select, Child(go, name));
		foreach (var name in new[] { "timeText", "cartsText", "percentageText", "shitpicklesText" })
			typeof(GameSelect).GetField(name).SetValue(select, Child(go, name).AddComponent<tk2dTextMesh>());
		foreach (var name in new[] { "nerdsprite", "gguy", "mike", "bsman", "loafers", "glove", "proPad", "cape", "scouter", "superScope" })
		{
			var sprite = Child(go, name).AddComponent<tk2dSprite>();
			Child(sprite.gameObject, "Text").AddComponent<tk2dTextMesh>();
			typeof(GameSelect).GetField(name).SetValue(select, sprite);
		}
		go.SetActive(true);
		EngineHost.Step(10);
		Assert.Equal(Color.black, select.selections[2].GetComponent<tk2dSprite>().color);
		Assert.Equal("00:59:59", select.timeText.text);
		Press(KeyCode.Return);
		Assert.Equal(new Vector2(7, 0), GameControl.currentLevel);
		EngineHost.Step(40);
		Assert.Equal("Intro AVGN1", Scene);
	}

	// Start skips the intro to the first level.
	[Fact]
	public void StartSkipsTheIntro()
	{
		Core();
		Dialogue();
		var go = Inactive("Intro");
		var intro = go.AddComponent<Intro>();
		intro.slideSprite = Child(go, "Slide").AddComponent<tk2dSprite>();
		intro.musicPlayer = go.AddComponent<AudioSource>();
		intro.fadeOutSpeed = 1;
		go.SetActive(true);
		EngineHost.Step(12);
		Press(KeyCode.Return);
		EngineHost.Step(40);
		Assert.Equal("0 - 0", Scene);
	}

	// Start pauses the level; quitting from the pause menu goes back to the world's map.
	[Fact]
	public void PauseAndQuitToTheMap()
	{
		Level();
		PauseAndQuit(new Vector2(3, 2), () =>
		{
			Assert.True(GameControl.gamePaused);
			Assert.Equal(0, Time.timeScale);
			Assert.True(cameraScript.pauseScreen.activeSelf);
		});
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Map", Scene);
	}

	// A line is typed letter by letter into the dialogue box.
	[Fact]
	public void DialogueTypesTheLine()
	{
		Core();
		var dialogue = Dialogue();
		dialogue.DisplayText(new Dialogue("hi there"));
		EngineHost.Step(2);
		Assert.True(dialogue.isWriting);
		EngineHost.Step(30);
		Assert.EndsWith("hi there", dialogue.GetComponent<tk2dTextMesh>().text.TrimEnd());
	}

	// The second campaign's credits unlock the tower the first time both are beaten.
	[Fact]
	public void CreditsUnlockTheTower()
	{
		Core();
		var music = Inactive("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicPlayer>();
		music.SetActive(true);
		GameControl.avgn2Beaten = true;
		GameControl.avgn1TotalPlayTime = 3725.5f;
		var go = Inactive("Credits");
		var credits = go.AddComponent<Credits>();
		credits.avgn1 = true;
		credits.scrollSpeed = 20;
		credits.youAreAwesome = Child(go, "Marker").transform;
		credits.youAreAwesome.localPosition = new Vector3(0, -10, 0);
		credits.time = Child(go, "Time").AddComponent<tk2dTextMesh>();
		credits.deaths = Child(go, "Deaths").AddComponent<tk2dTextMesh>();
		go.SetActive(true);
		EngineHost.Step();
		Assert.Equal("1:02:05.50", credits.time.text);
		EngineHost.Step(60 * 8);
		Assert.True(GameControl.unlockedTower);
		Assert.Equal("Tower Unlocked", Scene);
	}
}
