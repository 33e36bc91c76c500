// Test helper: a fresh engine, an empty save folder and a scene loaded as the host loads it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestScene
{
	/// <summary>Exceptions the scripts threw during the frames run so far.</summary>
	public static readonly List<Exception> errors = new List<Exception>();

	/// <summary>
	/// Resets the engine, points persistentDataPath at a new empty folder and returns that folder.
	/// </summary>
	public static string Fresh(bool keyboard = true)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		PlayerLoop.Reset();
		errors.Clear();
		PlayerLoop.onException = errors.Add;
		GlobalVar.forceKeyboardControlls = keyboard;
		GameScene.tilt = false;
		string dir = Path.Combine(Path.GetTempPath(), "bike-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		return dir;
	}

	/// <summary>Loads a scene in a fresh engine and runs a few frames.</summary>
	public static string Load(string scene, bool keyboard = true, int frames = 3)
	{
		string dir = Fresh(keyboard);
		PlayerLoop.LoadScene(scene);
		Run(frames);
		return dir;
	}

	/// <summary>Runs host commands, one a line, then checks the scripts threw nothing.</summary>
	public static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Program.Run(line);
		Assert.Empty(errors);
	}

	public static void Run(int frames)
	{
		Run("frames " + frames);
	}

	public static string Text(string name)
	{
		return Get<UILabel>(name).text;
	}

	public static bool Active(string name)
	{
		return Program.Find(name).activeInHierarchy;
	}

	public static T Get<T>(string name) where T : Component
	{
		return Program.Find(name).GetComponent<T>();
	}
}
