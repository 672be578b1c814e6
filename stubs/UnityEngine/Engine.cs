// A plain stand-in of the Unity player: frames and messages, time, input, screen, the recorded GUI,
// PlayerPrefs in memory, and what the device would show (logs, URLs, the leaderboard) printed.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		// A new run: no objects, no saved values, time at 0, a desktop platform.
		public static void Reset()
		{
			GameObject.all.Clear();
			PlayerPrefs.values.Clear();
			Physics.Reset();
			Time.time = 0;
			Time.timeScale = 1;
			Input.mousePosition = Vector3.zero;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.quit = false;
		}

		// Start once, then FixedUpdate and a physics step unless paused, then Update, then OnGUI.
		public static void Frame()
		{
			var behaviours = GameObject.Every<MonoBehaviour>();
			foreach (var b in behaviours) if (!b.started) { b.started = true; Call(b, "Start", null); }
			if (Time.timeScale > 0)
			{
				foreach (var b in behaviours) Call(b, "FixedUpdate", null);
				Physics.Step();
			}
			Time.time += Physics.step * Time.timeScale;
			foreach (var b in behaviours) Call(b, "Update", null);
			GUI.drawn.Clear();
			foreach (var b in behaviours) Call(b, "OnGUI", null);
			Input.down = Input.up = false;
			Input.moveY = 0;
			Input.released = null;
		}

		// A message goes to each script on the object that has a method of that name.
		internal static void Send(GameObject gameObject, string message, object argument)
		{
			foreach (var component in gameObject.components) if (component is MonoBehaviour b) Call(b, message, argument);
		}

		static void Call(MonoBehaviour behaviour, string message, object argument)
		{
			var method = behaviour.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape, Menu }

	public static class Input
	{
		internal static bool down, up;
		internal static float moveY;
		internal static KeyCode? released;
		public static Vector3 mousePosition { get; internal set; }

		// The pointer, in pixels from the bottom-left, pressed, moved or released in this frame.
		internal static void Pointer(string action, float x, float y)
		{
			moveY = y - mousePosition.y;
			mousePosition = new Vector3(x, y, 0);
			down = action == "down";
			up = action == "up";
		}

		internal static void KeyUp(KeyCode key) => released = key;
		public static bool GetMouseButtonDown(int button) => down;
		public static bool GetMouseButtonUp(int button) => up;
		public static bool GetKeyUp(KeyCode key) => released == key;
		public static float GetAxis(string axis) => axis == "Mouse Y" ? moveY : 0;
	}

	public static class Screen
	{
		public static int width => 640;
		public static int height => 960;
	}

	// Each call of the frame is recorded; a button is pressed when the pointer is let go inside it.
	public static class GUI
	{
		internal static readonly List<string> drawn = new List<string>();
		public static GUISkin skin;

		static bool Draw(string kind, Rect rect, object content)
		{
			drawn.Add($"{kind} {content} {rect}");
			return Input.up && rect.Contains(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}

		public static void Box(Rect rect, string text) => Draw("Box", rect, text);
		public static void Label(Rect rect, string text) => Draw("Label", rect, text);
		public static void Label(Rect rect, Texture image) => Draw("Label", rect, image);
		public static void DrawTexture(Rect rect, Texture image) => Draw("DrawTexture", rect, image);
		public static bool Button(Rect rect, string text) => Draw("Button", rect, text);
		public static bool Button(Rect rect, Texture image) => Draw("Button", rect, image);
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, WP8Player }

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; }
		internal static bool quit;
		public static void OpenURL(string url) => Debug.Log("open " + url);
		public static void Quit() { Debug.Log("quit"); quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
	}

	// Sign-in is a stand-in that is never signed in.
	public static class Social
	{
		public class LocalUser
		{
			public string userName, id;
			public bool underage;
			public void Authenticate(Action<bool> callback) => callback(false);
		}

		public static readonly LocalUser localUser = new LocalUser();
		public static void ReportScore(long score, string board, Action<bool> callback) => Debug.Log($"report score {score} to {board}");
		public static void ShowLeaderboardUI() => Debug.Log("leaderboard");
	}
}
