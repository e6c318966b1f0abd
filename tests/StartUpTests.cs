using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests : Rig
{
	// Start-up writes the save file with default options and localized difficulty names,
	// goes on to Title, and F2 resets to StartUp.
	[Fact]
	public void StartUpWritesTheSaveFileThenF2ResetsToStartUp()
	{
		StartUp.Load();
		EngineHost.Step(3);
		Assert.True(File.Exists(Path.Combine(dataDir, "playerInfo.dat")));
		Assert.True(GameControl.options.optionsSet);
		Assert.Equal(LocalizedText.strings["diff_2"], GameControl.difficultyNames[2]);
		Assert.NotNull(GameObject.Find("Achievements Controller"));
		Assert.Equal("Title", Scene);

		GameControl.upgrade_Cape = true;
		Press(KeyCode.F2);
		Assert.False(GameControl.upgrade_Cape);
		Assert.Equal(9, GameControl.futureNerds.Length);
		Assert.Equal("StartUp", Scene);
		EngineHost.Step(3);
		Assert.Equal("Title", Scene);
	}

	// Going to a scene by its build index loads that scene.
	[Fact]
	public void GoToSceneByBuildIndexLoadsIt()
	{
		StartUp.Load();
		EngineHost.Step(3);
		GameControl.GoToScene(3);
		EngineHost.Step();
		Assert.Equal("Game Select", Scene);
	}

	[Fact]
	public void HoldingEscapeQuits()
	{
		StartUp.Load();
		EngineHost.Hold(KeyCode.Escape);
		EngineHost.Step(79);
		Assert.False(EngineHost.quitRequested);
		EngineHost.Step(2);
		Assert.True(EngineHost.quitRequested);
	}
}
