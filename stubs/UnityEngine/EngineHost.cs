// Part of the stand-in for Unity 4's UnityEngine: the host API of the headless engine (not a Unity class).
// Instead of Unity's player, the host (example program, tests) registers scene builders, feeds input and
// runs frames; see /work/contract.md "The engine host API" for the frame order and the life cycle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static List<Action> s_Posted = new List<Action>();
		static string s_PendingScene;
		static AsyncOperation s_PendingOperation;
		static string s_PrefsPath;

		public static Action<string> Log = DefaultLog;
		public static Vector3 MousePosition;
		public static bool MouseButton;

		public static int ScreenWidth { get; set; } = 800;
		public static int ScreenHeight { get; set; } = 480;
		public static string CurrentScene { get; private set; }
		public static bool QuitRequested { get; internal set; }

		static void DefaultLog(string line) { Console.Out.WriteLine(line); }

		// Fresh engine: objects, prefabs, scenes, time, input, prefs in memory and the host settings back to defaults.
		public static void Reset()
		{
			World.Clear();
			s_Scenes.Clear();
			s_Posted = new List<Action>();
			s_PendingScene = null;
			s_PendingOperation = null;
			CurrentScene = null;
			QuitRequested = false;
			Log = DefaultLog;
			ScreenWidth = 800;
			ScreenHeight = 480;
			MousePosition = new Vector3(0, 0, 0);
			MouseButton = false;
			PrefsPath = null;
			Time.Reset();
			Input.Reset();
			// Unity seeds its Random differently on each start; here every reset begins the same
			// sequence (seed 0) until Seed is called.
			Random.Seed(0);
		}

		public static string PrefsPath
		{
			get { return s_PrefsPath; }
			set { s_PrefsPath = value; PlayerPrefs.Unload(); }
		}

		public static void Seed(int seed) { Random.Seed(seed); }

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

		public static void LoadScene(string name)
		{
			Action build;
			if (!s_Scenes.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' is not registered.");
			foreach (GameObject go in World.s_Objects.ToArray())
				if (go.m_InWorld && go.transform.parent == null && !go.m_DontDestroyOnLoad) World.DestroyNow(go);
			CurrentScene = name;
			Log("Scene: " + name);
			World.s_Building = true;
			try { build(); }
			finally { World.s_Building = false; }
			// Awake + OnEnable of everything built (in creation order), now that the whole scene exists.
			foreach (Component c in World.Components())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				World.Refresh(mb);
				if (mb.IsAlive && !mb.gameObject.activeInHierarchy) World.StopCoroutines(mb);
			}
		}

		// Application.LoadLevel / LoadLevelAsync: switch at the end of the frame (async: after a few frames).
		internal static void RequestLoad(string name, AsyncOperation operation)
		{
			if (name == null || !s_Scenes.ContainsKey(name))
			{
				Log("Level '" + name + "' couldn't be loaded because it has not been registered (EngineHost.RegisterScene).");
				if (operation != null) { operation.m_IsDone = true; operation.progress = 1; }
				return;
			}
			s_PendingScene = name;
			s_PendingOperation = operation;
		}

		public static void Quit()
		{
			foreach (Component c in World.Components())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.IsAlive && mb.m_Awoken && mb.gameObject.activeInHierarchy) World.Call(mb, "OnApplicationQuit");
			}
			PlayerPrefs.Save();
		}

		public static void PressKey(KeyCode key) { Input.Press(Input.KeyName(key)); }
		public static void PressKey(string name) { Input.Press(name); }

		internal static void Post(Action a) { s_Posted.Add(a); }

		public static IEnumerable<GameObject> SceneObjects { get { return World.s_Objects.ToArray(); } }

		// The fields Unity serializes on a script type: what Instantiate copies and a scene sets.
		public static IEnumerable<System.Reflection.FieldInfo> SerializedFields(Type type) { return Cloner.SerializedFields(type); }

		// Marks the object's GameObject tree as a prefab template (out of the scene, never updated).
		public static T Prefab<T>(T obj) where T : Object
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			World.MakePrefab(go);
			go.transform.SetParent(null, false);
			return obj;
		}

		public static void Frame(float dt)
		{
			Time.Advance(dt);
			Input.NextFrame();

			List<Action> posted = s_Posted;
			s_Posted = new List<Action>();
			foreach (Action a in posted)
			{
				try { a(); }
				catch (Exception e) { World.LogException(e, "posted action"); }
			}

			foreach (Component c in World.Components())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Started && Runs(mb, false))
				{
					mb.m_Started = true;
					World.Call(mb, "Start");
				}
			}
			foreach (Component c in World.Components())
				if (c is MonoBehaviour && Runs((MonoBehaviour)c, true)) World.Call((MonoBehaviour)c, "Update");

			World.StepCoroutines();

			List<Component> all = World.Components();
			foreach (Component c in all)
				if (c is Animation && c.IsAlive) ((Animation)c).Advance(Time.deltaTime);
			foreach (Component c in all)
				if (c is AudioSource && c.IsAlive) ((AudioSource)c).Advance(dt);

			foreach (Component c in World.Components())
				if (c is MonoBehaviour && Runs((MonoBehaviour)c, true)) World.Call((MonoBehaviour)c, "LateUpdate");

			World.ProcessDestroyQueue();

			if (s_PendingScene != null)
			{
				AsyncOperation op = s_PendingOperation;
				if (op != null && op.progress < 0.9f)
					op.progress = Math.Min(0.9f, op.progress + 0.25f);
				else
				{
					string scene = s_PendingScene;
					s_PendingScene = null;
					s_PendingOperation = null;
					LoadScene(scene);
					if (op != null) { op.progress = 1; op.m_IsDone = true; }
				}
			}
		}

		static bool Runs(MonoBehaviour mb, bool mustBeStarted)
		{
			return mb.IsAlive && mb.m_Awoken && mb.m_Enabled && (mb.m_Started || !mustBeStarted) && mb.gameObject.activeInHierarchy;
		}
	}
}
