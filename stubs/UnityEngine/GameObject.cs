// Stand-in for Unity 4's UnityEngine.GameObject and Component.
// Instead of native scene objects: a GameObject is a name, a layer, an active flag and a list of C# components
// (always a Transform first); components are found by type or by type name; SetActive and AddComponent drive the
// stand-in engine's life cycle (Awake/OnEnable/OnDisable, see World.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsPrefab;
		internal bool m_DontDestroyOnLoad;
		internal bool m_InWorld; // in the scene list (not a prefab template, not destroyed)
		readonly Transform m_Transform;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool addToScene)
		{
			this.name = name;
			m_Transform = new Transform();
			Attach(m_Transform);
			if (addToScene) World.Add(this);
		}

		public Transform transform { get { return m_Transform; } }

		public int layer { get; set; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		// Active in the scene: alive, not a prefab template, and active with all its parents.
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parent)
				{
					GameObject go = t.gameObject;
					if (!go.m_ActiveSelf || go.m_Destroyed || go.m_IsPrefab) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			World.RefreshTree(this);
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		// Matched on the class name (or a base class name), like Unity's GetComponent("Name").
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (c.m_Destroyed) continue;
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type) return c;
			}
			return null;
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			World.ComponentAdded(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is Camera) World.s_Cameras.Add((Camera)c);
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }

		public override string name
		{
			get { return m_GameObject == null ? base.name : m_GameObject.name; }
			set { if (m_GameObject == null) base.name = value; else m_GameObject.name = value; }
		}

		internal override bool IsAlive { get { return !m_Destroyed && m_GameObject != null && !m_GameObject.m_Destroyed; } }

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
	}
}
