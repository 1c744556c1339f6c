// Stand-in for the game engine: Time, Input, Debug, Screen, Application and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		// Each frame lasts a fixed 1/30 s of real time; the physics steps (FixedUpdate) last 0.02 s of game time.
		const float FrameSeconds = 1f / 30f, FixedSeconds = 0.02f;
		static float s_deltaTime, s_time, s_fixedTime;
		static bool s_inFixedStep;
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return s_inFixedStep ? FixedSeconds : s_deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get { return s_inFixedStep ? s_fixedTime : s_time; } }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			unscaledDeltaTime = FrameSeconds;
			s_deltaTime = FrameSeconds * timeScale;
			realtimeSinceStartup += unscaledDeltaTime;
			s_time += s_deltaTime;
			frameCount++;
		}
		// Starts the next physics step if game time has reached it; false ends the steps of this frame.
		internal static bool NextFixedStep()
		{
			s_inFixedStep = s_fixedTime + FixedSeconds <= s_time;
			if (s_inFixedStep) s_fixedTime += FixedSeconds;
			return s_inFixedStep;
		}
	}

	public enum KeyCode { None = 0, Escape = 27, Delete = 127, PageUp = 280, PageDown = 281 }

	// The player's finger is what the host taps, and a key what it presses: down for that one frame. No axis is ever moved.
	public static class Input
	{
		static bool s_buttonDown;
		static KeyCode s_keyDown;
		public static Vector3 mousePosition { get; set; }
		public static bool GetMouseButton(int button) { return button == 0 && s_buttonDown; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_buttonDown; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == s_keyDown; }
		public static float GetAxis(string axisName) { return 0f; }
		public static void PressMouseButton() { s_buttonDown = true; }
		public static void PressKey(KeyCode key) { s_keyDown = key; }
		internal static void EndFrame() { s_buttonDown = false; s_keyDown = KeyCode.None; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
		public static void Break() { Console.WriteLine("Debug.Break"); }
	}

	public static class Screen
	{
		// The game is laid out for a 600 x 1024 portrait phone screen.
		public static int width { get { return 600; } }
		public static int height { get { return 1024; } }
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get { string p = Path.Combine(Directory.GetCurrentDirectory(), "Saves"); Directory.CreateDirectory(p); return p; }
		}
		public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
		public static void Quit() { Console.WriteLine("[Application] Quit"); Engine.QuitRequested = true; }
		// The load happens at the end of the frame.
		public static void LoadLevel(string name) { SceneBuilder.Request(name); }
	}

	// Kept as "key<TAB>value" lines (escaped) in Saves/PlayerPrefs.txt, so a second start finds them.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
					s_values = !File.Exists(FilePath) ? new Dictionary<string, string>() : File.ReadAllLines(FilePath).Select(l => l.Split('\t'))
						.Where(p => p.Length == 2).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]));
				return s_values;
			}
		}
		static void Save() { File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value))); }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}
}
