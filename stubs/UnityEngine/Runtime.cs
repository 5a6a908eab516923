// Stand-in of the Unity engine: time, input, screen, application, saved prefs, resources and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow }
	public enum SystemLanguage { English, Korean }
	public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }

	// A fixed step of 1/60 s a frame, so that runs repeat.
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime => 1f / 60f;
		public static int frameCount { get; private set; }
		internal static void Advance() { frameCount++; time = frameCount * deltaTime; }
		internal static void Reset() { frameCount = 0; time = 0; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		internal static void EndFrame() => keysUp.Clear();
	}

	public static class Screen
	{
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// Fixed here; Unity gives the version set in the player settings.
		/// </summary>
		public static string version => "1.0";

		// BANACAT_DATA points the data folder elsewhere, for tests and tries.
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("BANACAT_DATA");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TheLastBanacat");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				var lang = new[] { "LANGUAGE", "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "";
				return lang.StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English;
			}
		}

		/// <summary>
		/// Only logs the URL here; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		/// <summary>
		/// Only sets the flag that stops Engine.Run here; Unity closes the player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Engine.quitRequested = true; }
	}

	// Kept in a file under persistentDataPath, so that progress survives a restart.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						var p = line.Split('\t', 3);
						if (p.Length == 3) prefs[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[2];
					}
				return prefs;
			}
		}

		internal static void Reset() => prefs = null;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static int GetInt(string key) => Prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static string GetString(string key) => Prefs.TryGetValue(key, out var v) && v is string s ? s : "";
		/// <summary>
		/// Values reach the file only through Save here; Unity also writes them when the
		/// application quits.
		/// </summary>
		public static void Save() => File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	// Text files of the game's Assets/Resources, assets the host registers, and blank placeholders for missing art.
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go) Engine.RemoveFromScene(go);
			assets[path] = asset;
		}

		internal static void Reset() => assets.Clear();

		public static Object Load(string path) => Load(path, null);
		public static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out var asset)) return type == null || type.IsInstanceOfType(asset) ? asset : null;
			if (type == null || type == typeof(TextAsset))
				foreach (var ext in new[] { ".csv", ".txt" })
					if (File.Exists(Path.Combine(root, path + ext)))
						return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(Path.Combine(root, path + ext)) };
			if (type != null && typeof(Texture).IsAssignableFrom(type)) return assets[path] = new Texture { name = path };
			return null;
		}
	}
}
