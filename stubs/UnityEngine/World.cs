// Part of the stand-in for Unity 4's UnityEngine: the headless engine's object registry and life cycle.
// Instead of Unity's native player loop it keeps the live scene objects in a list and calls the scripts'
// callbacks by name (any visibility, most-derived declaration only), with Unity 4's activation rules:
// Awake once when first active, OnEnable/OnDisable when "enabled and active in hierarchy" changes, Start before
// the first Update, Destroy at the end of the frame. Exceptions in scripts are logged and the engine goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Camera> s_Cameras = new List<Camera>(); // every camera made (for isVisible)
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static bool s_Building; // a scene builder is running: Awake/OnEnable wait until it is done

		internal static void Clear()
		{
			// The end of play: OnDisable on every enabled script (it ends their subscriptions to static events).
			foreach (GameObject go in s_Objects.ToArray())
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour && !c.m_Destroyed) Disable((MonoBehaviour)c);
			foreach (GameObject go in s_Objects)
			{
				go.m_InWorld = false;
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_Cameras.Clear();
			s_DestroyQueue.Clear();
			s_Building = false;
		}

		internal static void Add(GameObject go)
		{
			go.m_InWorld = true;
			s_Objects.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
		}

		// Every component of the live scene objects, as a snapshot (scripts may add or destroy while we iterate).
		internal static List<Component> Components()
		{
			List<Component> all = new List<Component>();
			foreach (GameObject go in s_Objects.ToArray())
				all.AddRange(go.m_Components);
			return all;
		}

		// Brings a script's Awake/OnEnable/OnDisable state in line with its enabled flag and its object's activity.
		internal static void Refresh(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.IsAlive || !mb.gameObject.m_InWorld || s_Building) return;
			if (!mb.m_Awoken && mb.gameObject.activeInHierarchy)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
			}
			bool on = mb.IsAlive && mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy;
			if (on && !mb.m_EnableCalled)
			{
				mb.m_EnableCalled = true;
				Call(mb, "OnEnable");
			}
			else if (!on && mb.m_EnableCalled)
			{
				mb.m_EnableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		// After SetActive or a parent change: every script of the tree; inactive ones lose their coroutines.
		internal static void RefreshTree(GameObject root)
		{
			if (!root.m_InWorld || s_Building) return;
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			CollectScripts(root.transform, scripts);
			foreach (MonoBehaviour mb in scripts)
			{
				Refresh(mb);
				if (!mb.gameObject.activeInHierarchy) StopCoroutines(mb);
			}
		}

		static void CollectScripts(Transform t, List<MonoBehaviour> into)
		{
			foreach (Component c in t.gameObject.m_Components)
				if (c is MonoBehaviour && !c.m_Destroyed) into.Add((MonoBehaviour)c);
			foreach (Transform child in t.m_Children.ToArray())
				CollectScripts(child, into);
		}

		static void CollectTree(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t.m_Children)
				CollectTree(child, into);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in s_Coroutines)
				if (ReferenceEquals(c.m_Owner, mb)) c.Stop();
		}

		// Runs the coroutines that are due (the coroutine phase of a frame).
		internal static void StepCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (!c.m_Owner.IsAlive || !c.m_Owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
				if (c.Ready) c.Step();
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (IndexOf(s_DestroyQueue, obj) < 0) s_DestroyQueue.Add(obj);
		}

		// Collections of engine objects are searched by reference (Object.Equals treats all dead objects as null).
		internal static int IndexOf<T>(List<T> list, T item) where T : class
		{
			for (int i = 0; i < list.Count; i++)
				if (ReferenceEquals(list[i], item)) return i;
			return -1;
		}

		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = IndexOf(list, item);
			if (i >= 0) list.RemoveAt(i);
		}

		internal static void ProcessDestroyQueue()
		{
			Object[] queue = s_DestroyQueue.ToArray();
			s_DestroyQueue.Clear();
			foreach (Object o in queue) DestroyNow(o);
		}

		/// <summary>
		/// Unity also calls OnDestroy on a destroyed script it has awoken; this method only calls
		/// OnDisable and stops coroutines.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go.transform, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour) Disable((MonoBehaviour)c);
				Transform parent = go.transform.parent;
				if (!ReferenceEquals(parent, null)) RemoveRef(parent.m_Children, go.transform);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components) c.m_Destroyed = true;
					g.m_Destroyed = true;
					g.m_InWorld = false;
				}
				s_Objects.RemoveAll(g => !g.m_InWorld);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { EngineHost.Log("Can't destroy Transform component of '" + comp.name + "'."); return; }
			if (comp is MonoBehaviour) Disable((MonoBehaviour)comp);
			if (comp != null && comp.m_GameObject != null) RemoveRef(comp.m_GameObject.m_Components, comp);
			obj.m_Destroyed = true;
		}

		static void Disable(MonoBehaviour mb)
		{
			if (mb.m_EnableCalled)
			{
				mb.m_EnableCalled = false;
				Call(mb, "OnDisable");
			}
			StopCoroutines(mb);
		}

		// Takes a tree out of the scene as a prefab template (also a tree parented under a template).
		internal static void MakePrefab(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go.transform, tree);
			foreach (GameObject g in tree)
			{
				g.m_IsPrefab = true;
				g.m_InWorld = false;
				foreach (Component c in g.m_Components)
					if (c is MonoBehaviour) { ((MonoBehaviour)c).m_EnableCalled = false; StopCoroutines((MonoBehaviour)c); }
			}
			s_Objects.RemoveAll(g => !g.m_InWorld);
		}

		// Calls a parameterless method by name on a script; Start may return IEnumerator (then it runs as a coroutine).
		internal static void Call(MonoBehaviour mb, string method)
		{
			MethodInfo m = Find(mb.GetType(), method);
			if (m == null) return;
			object result = null;
			try { result = m.Invoke(mb, null); }
			catch (TargetInvocationException e) { LogException(e.InnerException, mb.GetType().Name + "." + method); }
			if (result is IEnumerator && mb.IsAlive && mb.gameObject.activeInHierarchy) mb.StartCoroutine((IEnumerator)result);
		}

		internal static bool Has(MonoBehaviour mb, string method)
		{
			return Find(mb.GetType(), method) != null;
		}

		// The most-derived parameterless declaration (any visibility) below the UnityEngine base classes.
		static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
					null, Type.EmptyTypes, null);
			byName[name] = found;
			return found;
		}

		// SendMessage-like call used by animation events: every script of the object that has the method
		// (parameterless, or taking the AnimationEvent), whether enabled or not.
		internal static void SendMessage(GameObject go, string method, AnimationEvent evt)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
				for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = null;
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (candidate.Name != method) continue;
						ParameterInfo[] ps = candidate.GetParameters();
						// Unity also delivers an event to a method that takes the event's float,
						// int, string or object parameter; here only a parameterless method or one
						// taking the AnimationEvent receives it.
						if (ps.Length == 0 || (ps.Length == 1 && ps[0].ParameterType == typeof(AnimationEvent))) { m = candidate; break; }
					}
					if (m == null) continue;
					received = true;
					try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { evt }); }
					catch (TargetInvocationException e) { LogException(e.InnerException, c.GetType().Name + "." + method); }
					break;
				}
			}
			if (!received) EngineHost.Log("AnimationEvent '" + method + "' on '" + go.name + "' has no receiver!");
		}

		internal static void LogException(Exception e, string where)
		{
			EngineHost.Log("Exception in " + where + ": " + e);
		}
	}
}
