using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, the game's statics as the program starts them, and its own
/// persistentDataPath.
/// </summary>
public abstract class Rig : IDisposable
{
	static Dictionary<FieldInfo, object> initialStatics;
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	static readonly TextWriter console = Console.Out;
	/// <summary>What the game logged with Debug.Log during the test.</summary>
	protected readonly StringWriter log = new StringWriter();

	protected Rig()
	{
		Console.SetOut(log);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		EngineHost.Reset();
		if (initialStatics == null)
		{
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (var f in Statics()) initialStatics[f] = Copy(f.GetValue(null));
		}
		else
			foreach (var pair in initialStatics) pair.Key.SetValue(null, Copy(pair.Value));
	}

	static IEnumerable<FieldInfo> Statics()
	{
		foreach (var t in Assembly.Load("Game").GetTypes())
		{
			if (t.ContainsGenericParameters) continue;
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) yield return f;
		}
	}

	static object Copy(object value)
	{
		if (value is Array a) return a.Clone();
		if (value is ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	/// <summary>The camera, controls, GameControl and sound effects of StartUp, with no scene load after.</summary>
	protected static void Core()
	{
		StartUp.Load(StartUp.BuildCore);
		EngineHost.Step();
	}

	/// <summary>An inactive object, so inspector values can be set before Awake; SetActive(true) wakes it.</summary>
	protected static GameObject Inactive(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

	/// <summary>Holds the keys for one frame, then releases them and steps the frames given.</summary>
	protected static void Press(KeyCode key, int after = 1)
	{
		EngineHost.Hold(key);
		EngineHost.Step();
		EngineHost.Hold();
		EngineHost.Step(after);
	}

	/// <summary>A menu as its scene holds it, inactive: its sounds, a text-mesh item prefab and a cursor prefab.</summary>
	protected static T Menu<T>(string name, Transform parent = null) where T : MenuScript
	{
		var go = Inactive(name, parent);
		var menu = go.AddComponent<T>();
		menu.sounds = go.AddComponent<AudioSource>();
		menu.menuItemPrefab = EngineHost.Prefab("Menu Item");
		menu.menuItemPrefab.AddComponent<tk2dTextMesh>();
		menu.cursorPrefab = EngineHost.Prefab("Cursor");
		return menu;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		EngineHost.Reset();
		Time.timeScale = 1f;
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
