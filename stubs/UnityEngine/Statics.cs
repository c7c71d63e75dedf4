// Stand-in for Unity 4's UnityEngine static services: Time, Input (and Touch), Screen, Application, Debug,
// Random, plus the enums and attributes the game uses.
// Instead of the device: time is simulated (EngineHost.Frame's dt), input comes from the host (mouse position and
// left button, key presses), the screen size is EngineHost's, Application runs on "Android" and forwards level
// loads, URLs and quitting to the host, Debug writes to EngineHost.Log, Random is seeded by EngineHost.Seed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time, s_DeltaTime, s_Realtime, s_TimeScale = 1;
		internal static int s_FrameCount;

		public static float deltaTime { get { return s_DeltaTime; } }
		public static float time { get { return s_Time; } }
		public static float realtimeSinceStartup { get { return s_Realtime; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }

		internal static void Advance(float dt)
		{
			s_FrameCount++;
			s_Realtime += dt;
			s_DeltaTime = dt * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_Time = s_DeltaTime = s_Realtime = 0;
			s_TimeScale = 1;
			s_FrameCount = 0;
		}
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
	}

	public static class Input
	{
		static bool s_Button, s_Down, s_Up;
		static HashSet<string> s_Pressed = new HashSet<string>(), s_KeysThisFrame = new HashSet<string>();

		public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }

		public static bool GetMouseButton(int button) { return button == 0 && s_Button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }

		// One touch at the mouse position while the button is held.
		public static int touchCount { get { return s_Button ? 1 : 0; } }
		public static Touch[] touches
		{
			get { return s_Button ? new[] { new Touch { position = EngineHost.MousePosition } } : new Touch[0]; }
		}

		public static bool GetKeyDown(KeyCode key) { return s_KeysThisFrame.Contains(KeyName(key)); }
		public static bool GetKeyDown(string name) { return s_KeysThisFrame.Contains(name.ToLowerInvariant()); }

		internal static string KeyName(KeyCode key) { return key.ToString().ToLowerInvariant(); }
		internal static void Press(string name) { s_Pressed.Add(name.ToLowerInvariant()); }

		// Edges against the previous frame; keys pressed since the last frame are down during this one.
		internal static void NextFrame()
		{
			bool now = EngineHost.MouseButton;
			s_Down = now && !s_Button;
			s_Up = !now && s_Button;
			s_Button = now;
			s_KeysThisFrame = s_Pressed;
			s_Pressed = new HashSet<string>();
		}

		internal static void Reset()
		{
			s_Button = s_Down = s_Up = false;
			s_Pressed = new HashSet<string>();
			s_KeysThisFrame = new HashSet<string>();
		}
	}

	public static class Screen
	{
		public static int width { get { return EngineHost.ScreenWidth; } }
		public static int height { get { return EngineHost.ScreenHeight; } }
		public static float dpi { get { return 160f; } }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, null); }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			EngineHost.RequestLoad(levelName, op);
			return op;
		}

		public static void OpenURL(string url) { EngineHost.Log("OpenURL: " + url); }

		public static void Quit()
		{
			EngineHost.Log("Quit");
			EngineHost.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}

	public static class Random
	{
		static System.Random s_Random = new System.Random(0);

		internal static void Seed(int seed) { s_Random = new System.Random(seed); }

		// [0, 1], both ends included like Unity's.
		public static float value { get { return (float)(s_Random.Next(0x1000001) / (double)0x1000000); } }

		// min included, max excluded (min when max <= min).
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }

		// both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		Android = 11,
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	// Makes a non-public field part of what Instantiate copies.
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.Events
{
	// The game imports this namespace without using anything from it.
	internal static class NamespacePlaceholder { }
}
