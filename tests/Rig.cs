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

	protected Rig()
	{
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

	public void Dispose()
	{
		EngineHost.Reset();
		Time.timeScale = 1f;
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
