using UnityEngine;
using Xunit;

public class RuleTests : LevelRig
{
	// GameControl applies the difficulty every frame: lives, health and bullet strength per level.
	[Fact]
	public void DifficultySettingsPerLevel()
	{
		Core();
		var expected = new[] { (999, 6, 1.5f), (999, 3, 1.25f), (20, 3, 0.9f), (10, 2, 0.7f), (5, 2, 0.5f), (0, 1, 0.5f) };
		for (int difficulty = 1; difficulty <= 6; difficulty++)
		{
			GameControl.difficulty = difficulty;
			EngineHost.Step();
			Assert.Equal(expected[difficulty - 1], (GameControl.startLives, GameControl.maxHealth, GameControl.bulletStrength));
		}
	}

	// Quitting from the pause menu goes to the hub of the level's campaign.
	[Theory]
	[InlineData(7, 3, "Game Land")]
	[InlineData(9, 1, "Tower Map")]
	[InlineData(0, 0, "Game Select")]
	public void PauseQuitGoesToTheCampaignsHub(int world, int stage, string hub)
	{
		Level();
		Tutorial.allowQuit = false;
		PauseAndQuit(new Vector2(world, stage));
		Assert.Equal(hub, Scene);
	}

	// Held flags last while the key is down, press and release flags one frame, taps only the
	// first frame of a direction; and they keep changing while the game is paused.
	[Fact]
	public void ReadControlsFlagsLastTheirFrames()
	{
		Core();
		Time.timeScale = 0;
		EngineHost.Hold(KeyCode.Z, KeyCode.RightArrow, KeyCode.Return);
		EngineHost.Step();
		Assert.True(ReadControls.a && ReadControls.aPress && ReadControls.ok && ReadControls.okPress && ReadControls.start && ReadControls.anyButtonPress);
		Assert.Equal(new Vector2(1, 0), ReadControls.control);
		Assert.Equal(new Vector2(1, 0), ReadControls.controlTap);
		EngineHost.Step();
		Assert.True(ReadControls.a && ReadControls.ok);
		Assert.False(ReadControls.aPress || ReadControls.okPress || ReadControls.start || ReadControls.anyButtonPress);
		Assert.Equal(new Vector2(1, 0), ReadControls.control);
		Assert.Equal(Vector2.zero, ReadControls.controlTap);
		EngineHost.Hold(KeyCode.LeftArrow, KeyCode.RightArrow);
		EngineHost.Step();
		Assert.True(ReadControls.aUp && ReadControls.startUp);
		Assert.False(ReadControls.a);
		Assert.Equal(Vector2.zero, ReadControls.control);
		EngineHost.Step();
		Assert.False(ReadControls.aUp || ReadControls.startUp);
	}

	// The music goes on through a restart of the stage, restarts when resetOnDeath is set, and
	// stops on a change of scene.
	[Fact]
	public void MusicKeepsPlayingThroughARestartUnlessReset()
	{
		Level();
		var music = MusicPlayer.instance;
		player.KillPlayer();
		EngineHost.Step(70);
		Assert.Same(music, MusicPlayer.instance);
		Assert.True(music.music.isPlaying);

		music.resetOnDeath = true;
		PlayerScript.instance.KillPlayer();
		EngineHost.Step(70);
		Assert.True(music == null);
		Assert.NotNull(MusicPlayer.instance);

		GameControl.GoToScene("Map");
		EngineHost.Step();
		Assert.True(MusicPlayer.instance == null);
	}

	// A spawner makes tagged copies at its interval while active and enabled.
	[Fact]
	public void SpawnerSpawnsOnlyWhileActiveAndEnabled()
	{
		Core();
		var spawner = new GameObject("Spawner").AddComponent<Spawner>();
		spawner.prefab = EngineHost.Prefab("Ball");
		spawner.interval = 0.5f;
		EngineHost.Step(61);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Spawned").Length);
		spawner.enabled = false;
		EngineHost.Step(60);
		spawner.enabled = true;
		spawner.active = false;
		EngineHost.Step(60);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Spawned").Length);
	}

	// A moving platform swings about its rest point, from rest when its speed starts at 0; the
	// local kind swings in its parent's space and rests when its distance is 0.
	[Fact]
	public void MovingPlatformsSwingAboutTheirRestPoint()
	{
		Core();
		var platform = new GameObject("Platform").AddComponent<MovingPlatformScript>();
		platform.transform.position = new Vector3(3, 4, 0);
		platform.yDistance = 2;
		EngineHost.Step(30);
		Assert.Equal(new Vector3(3, 4, 0), platform.transform.position);
		platform.ySpeed = Mathf.PI;
		EngineHost.Step(30);
		Assert.Equal(6, platform.transform.position.y, 2);
		Assert.Equal(4, platform.yOrigin, 3);

		var parent = new GameObject("Claw");
		parent.transform.position = new Vector3(10, 0, 0);
		var item = Child(parent, "Item");
		item.transform.localPosition = Vector3.zero;
		var local = item.AddComponent<LocalMovingScript>();
		local.ySpeed = 10;
		local.yDistance = 1;
		EngineHost.Step(7);
		Assert.NotEqual(0, local.transform.localPosition.y);
		local.yDistance = 0;
		EngineHost.Step();
		Assert.Equal(0, local.transform.localPosition.y, 4);
		Assert.Equal(10, local.transform.position.x, 4);
	}

	// A pasted save is a copy: playing it leaves the slot it came from as it was.
	[Fact]
	public void PastedSaveDoesNotShareProgress()
	{
		Core();
		GameControl.saveGames[0] = SaveTests.Saved(2, 0);
		var go = Inactive("Save Select");
		var select = go.AddComponent<SaveSelect>();
		select.slots = new SaveMenuSlot[2];
		for (int i = 0; i < 2; i++)
		{
			select.slots[i] = Child(go, "Slot").AddComponent<SaveMenuSlot>();
			select.slots[i].enabled = false;
		}
		go.SetActive(true);
		Press(KeyCode.RightArrow);
		Press(KeyCode.Return);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Assert.True(GameControl.saveGames[1].saved);
		GameControl.LoadGame(1);
		GameControl.levelsCompleted[1, 1] = true;
		Assert.False(GameControl.saveGames[0].levelsCompleted[1, 1]);
	}

	// Labels show the loaded table's text again after a language change.
	[Fact]
	public void StaticTextFollowsTheLanguage()
	{
		Core();
		var label = Inactive("Label");
		label.AddComponent<tk2dTextMesh>();
		label.AddComponent<StaticText>().textId = "options_language";
		label.SetActive(true);
		EngineHost.Step();
		Assert.Equal("Language", label.GetComponent<tk2dTextMesh>().text);
		LocalizedText.LoadLanguageFile("german");
		EngineHost.Step();
		Assert.Equal("Sprache", label.GetComponent<tk2dTextMesh>().text);
		EngineHost.Step();
		Assert.False(StaticText.changedLanguage);
	}

	// The map shows the pieces collected, and the piece just won flashes in once.
	[Fact]
	public void SexforceGateShowsThePiecesAndTheNewOne()
	{
		Core();
		for (int world = 1; world <= 5; world++) GameControl.levelsCompleted[world, 4] = true;
		GameControl.levelsCompleted[0, 0] = true;
		SexforceGate.worldJustBeaten = 3;
		var go = Inactive("Gate");
		var gate = go.AddComponent<SexforceGate>();
		gate.pieces = new GameObject[6];
		for (int i = 0; i < 6; i++) gate.pieces[i] = Child(go, "Piece " + i);
		gate.gate = Child(go, "Gate");
		go.SetActive(true);
		EngineHost.Step();
		Assert.False(gate.pieces[3].activeSelf);
		Assert.True(gate.pieces[2].activeSelf);
		Assert.False(gate.gate.activeSelf);
		Assert.Equal(0, SexforceGate.worldJustBeaten);
		EngineHost.Step(150);
		Assert.True(gate.pieces[3].activeSelf);
	}
}
