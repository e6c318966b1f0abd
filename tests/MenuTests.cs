using UnityEngine;
using Xunit;

public class MenuTests : Rig
{
	// An action is rebound to the next key pressed, Save and Exit keeps the bindings, and a
	// ReadControls started later uses them.
	[Fact]
	public void RebindingIsSavedAndUsedByTheNextReadControls()
	{
		Core();
		var options = Inactive("Options").AddComponent<MainOptions>();
		var config = Menu<ControlConfigMenu>("Control Config", options.transform);
		config.controlObject = Object.FindObjectsOfType<ReadControls>()[0];
		options.menus.Add(Inactive("Main", options.transform));
		options.menus.Add(config.gameObject);
		options.gameObject.SetActive(true);
		options.GoToMenu(1);
		EngineHost.Step(40);

		Press(KeyCode.Return, 2);
		Press(KeyCode.K, 2);
		Assert.Contains("K", config.menuItems[0].GetComponent<tk2dTextMesh>().text);
		Assert.Equal("K", config.controlObject.characterActions.jump.Bindings[2].Name);

		EngineHost.Step(20);
		for (int i = 0; i < 15; i++) Press(KeyCode.DownArrow, 6);
		Assert.Equal(15, config.currentSelection);
		Press(KeyCode.Return, 2);
		Assert.True(PlayerPrefs.HasKey("Bindings"));
		Assert.True(options.menus[0].activeSelf);

		EngineHost.Reset();
		ReadControls.instance = null;
		Core();
		EngineHost.Hold(KeyCode.K);
		EngineHost.Step();
		Assert.True(ReadControls.aPress);
	}

	// Escape cancels listening, is never bound and leaves the row showing its keys; a key taken
	// from another action leaves it.
	[Fact]
	public void EscapeCancelsListeningAndADuplicateMoves()
	{
		Core();
		var config = Menu<ControlConfigMenu>("Control Config");
		config.controlObject = Object.FindObjectsOfType<ReadControls>()[0];
		config.gameObject.SetActive(true);
		EngineHost.Step(40);
		Press(KeyCode.Return, 2);
		Press(KeyCode.Escape, 40);
		Press(KeyCode.K, 2);
		var actions = config.controlObject.characterActions;
		Assert.Equal(2, actions.jump.Bindings.Count);
		Assert.EndsWith(actions.jump.Bindings[1].Name, config.menuItems[0].GetComponent<tk2dTextMesh>().text);
		Press(KeyCode.Return, 20);
		Press(KeyCode.X, 2);
		Assert.Equal("X", actions.jump.Bindings[2].Name);
		Assert.Empty(actions.shoot.Bindings);
	}

	// Left and right on Language load the next language's table, and a label whose
	// Update runs before the menu's shows it by the next frame.
	[Fact]
	public void OptionsMenuLoadsTheNextLanguage()
	{
		GameObject label = null;
		OptionsMenu(() =>
		{
			label = Inactive("Label");
			label.AddComponent<tk2dTextMesh>();
			label.AddComponent<StaticText>().textId = "options_language";
			label.SetActive(true);
		});
		Press(KeyCode.RightArrow, 1);
		Assert.Equal("french", GameControl.language);
		Assert.Equal("Facile", GameControl.difficultyNames[1]);
		Assert.True(GameControl.options.languageChanged);
		Assert.Equal(LocalizedText.strings["options_language"], label.GetComponent<tk2dTextMesh>().text);
	}

	/// <summary>
	/// StartUp's objects, what the scene holds before the menu, and the options menu under its
	/// parent, opened half a second ago.
	/// </summary>
	internal static OptionsMenu OptionsMenu(System.Action beforeMenu = null)
	{
		Core();
		beforeMenu?.Invoke();
		var menu = Menu<OptionsMenu>("Options Menu", new GameObject("Options").transform);
		menu.masterMixer = GameControl.instance.masterMixer;
		menu.descriptionText = Child(menu.gameObject, "Description").AddComponent<tk2dTextMesh>();
		menu.volumeChangeIncrement = 5;
		menu.gameObject.SetActive(true);
		EngineHost.Step(40);
		return menu;
	}
}
