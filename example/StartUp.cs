using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The host's part: the build list of the scenes the game loads, and the first scene, "StartUp",
/// as the engine would load it. Other scenes are not written, so they load empty.
/// </summary>
public static class StartUp
{
	public static string[] Scenes()
	{
		var scenes = new List<string> { "StartUp", "Title", "Save Select", "Game Select", "Intro", "Intro AVGN1", "Final Tower Intro", "Tutorial", "Map", "Game Land", "Tower Map" };
		for (int world = 0; world < 10; world++)
			for (int stage = 0; stage < 7; stage++)
				scenes.Add(world + " - " + stage);
		scenes.AddRange(new[] { "Stage Clear", "Game Over", "Ending", "Ending AVGN1", "End Credits", "End Credits AVGN1", "Post Credits", "Tower Unlocked" });
		return scenes.ToArray();
	}

	/// <summary>
	/// Gives the engine the build list, how StartUp is built (its whole scene unless another build
	/// is given) and the project's settings, then loads it.
	/// </summary>
	public static void Load(System.Action build = null)
	{
		EngineHost.SetBuildScenes(Scenes());
		EngineHost.RegisterScene("StartUp", build ?? Build);
		// The project's 2D physics setting: raycasts do not start inside colliders.
		Physics2D.queriesStartInColliders = false;
		EngineHost.LoadFirstScene("StartUp");
	}

	static void Build()
	{
		BuildCore();
		var loading = new GameObject("Loading");
		loading.SetActive(false);
		var text = new GameObject("Loading Text");
		text.transform.parent = loading.transform;
		var script = loading.AddComponent<Loading>();
		script.textObject = text.AddComponent<tk2dTextMesh>();
		script.speed = 0.25f;
		loading.SetActive(true);
	}

	/// <summary>The camera, controls, GameControl and sound effects: what every scene relies on.</summary>
	public static void BuildCore()
	{
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<tk2dCamera>();
		camera.AddComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();

		// Made first, so the controls are read before any script reads them each frame.
		new GameObject("Controls").AddComponent<ReadControls>();

		var control = new GameObject("Game Control");
		control.SetActive(false);
		control.AddComponent<GameControl>().masterMixer = new AudioMixer { name = "Master" };
		control.SetActive(true);

		var sounds = new GameObject("Sound Effect Player");
		sounds.AddComponent<AudioSource>();
		sounds.AddComponent<SoundEffectPlayer>();
	}
}
