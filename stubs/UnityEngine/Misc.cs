// Stand-in for the Unity engine's UnityEngine API (not the engine): Application, Screen, Resources, Debug,
// SystemInfo, attributes and small enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public class AsyncOperation { }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static string persistentDataPath
		{
			get
			{
				// The folder comes from an environment variable or from a save folder in the
				// working directory, not from Unity's location for each platform and product.
				var p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "save");
				if (p.Length > 1) p = p.TrimEnd('/', '\\');
				Directory.CreateDirectory(p);
				return p;
			}
		}

		// Carried out by the player loop at the end of the frame.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			int i = PlayerLoop.SceneIndex(name);
			if (i < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return LoadLevelAsync(i);
		}
		public static AsyncOperation LoadLevelAsync(int index)
		{
			if (index >= 0) PlayerLoop.pending = index;
			return new AsyncOperation();
		}

		/// <summary>
		/// OpenURL only prints the address here, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		// Resources/<path>.* next to the binaries: a TextAsset gets the file's text, a Component type is made
		// on a new prefab-like GameObject kept out of the scene, any other type is a new instance; missing: null.
		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out var o) && o != null) return o;
			string file = Find(path);
			if (file == null) return null;
			string name = Path.GetFileNameWithoutExtension(file);
			if (type == typeof(TextAsset) || type == typeof(Object) && IsText(file))
				o = new TextAsset { name = name, text = File.ReadAllText(file) };
			else if (type == typeof(GameObject) || type == typeof(Object))
				o = Asset(name);
			else if (typeof(Component).IsAssignableFrom(type))
				o = Asset(name).AddComponent(type);
			else
			{
				o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
			}
			return cache[(path, type)] = o;
		}

		static GameObject Asset(string name)
		{
			var g = PlayerLoop.Prefab(new GameObject(name));
			g.ddol = true;
			return g;
		}

		static bool IsText(string f)
		{
			var e = Path.GetExtension(f).ToLowerInvariant();
			return e == ".txt" || e == ".xml" || e == ".json" || e == ".bytes" || e == ".csv";
		}

		static string Find(string path)
		{
			try
			{
				var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
				if (stem == "" || !Directory.Exists(dir)) return null;
				var files = Directory.GetFiles(dir, stem + ".*");
				Array.Sort(files, StringComparer.Ordinal);
				return Array.Find(files, f => Path.GetFileNameWithoutExtension(f) == stem);
			}
			catch (Exception) { return null; }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class SystemInfo
	{
		public static string deviceName = Environment.MachineName;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
