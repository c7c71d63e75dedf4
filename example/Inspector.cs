// Unity's part of loading a scene: objects with components, the inspector values set by hand, and then, for every
// serialized field still unset, what Unity's scene/prefab deserializer gives it. Finish() does that once per scene
// build, before Awake (EngineHost.LoadScene defers Awake until the builder returns):
//   null string -> "", null array -> empty array, null List<T> -> empty list, null [Serializable] class -> a new
//   instance filled the same way, null object reference -> a plain new object named after the field (a GameObject,
//   or a new GameObject under the owner carrying the component; a template outside the scene for "...Prefab"
//   fields), except the shared objects declared with Share() (every field of that type gets the one instance),
//   [HideInInspector] references (nobody could have set them in the editor) and fields marked KeepNull().
// Placeholder objects sit on a layer no camera draws, so only the objects built on purpose are seen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
	public class Inspector
	{
		public const int WorldLayer = 0;
		public const int UILayer = 8;
		public const int HiddenLayer = 31;

		public Camera Camera3D;
		public Camera Camera2D;

		readonly List<Component> m_Components = new List<Component>();
		readonly List<GameObject> m_Prefabs = new List<GameObject>();
		readonly Dictionary<Type, Object> m_Shared = new Dictionary<Type, Object>();
		readonly HashSet<string> m_KeepNull = new HashSet<string>();
		readonly Dictionary<Component, int> m_PlaceholderDepth = new Dictionary<Component, int>();
		Material m_BaseMaterial;

		// ---------------------------------------------------------------- objects

		public GameObject Make(string name, Transform parent, float x, float y, float z = 0, int layer = -1)
		{
			GameObject go = new GameObject(name);
			go.layer = layer >= 0 ? layer : parent != null ? parent.gameObject.layer : WorldLayer;
			if (parent != null)
				go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public GameObject Make(string name, Transform parent)
		{
			return Make(name, parent, 0, 0);
		}

		public T Add<T>(GameObject go) where T : Component
		{
			return (T)Add(go, typeof(T));
		}

		public Component Add(GameObject go, Type type)
		{
			Component c = go.GetComponent(type);
			if (c == null || c.GetType() != type)
				c = go.AddComponent(type);
			m_Components.Add(c);
			// EZGUI sprites and texts draw with the object's Renderer (made now, so that even objects that start
			// switched off have their bounds)
			if ((c is SpriteRoot || c is SpriteText) && go.GetComponent<Renderer>() == null)
				Renderer(go, 1, 1);
			return c;
		}

		public T Add<T>(string name, Transform parent, float x, float y, float z = 0) where T : Component
		{
			return Add<T>(Make(name, parent, x, y, z));
		}

		// The object's Renderer (added when missing) with its local size.
		public Renderer Renderer(GameObject go, float width, float height, float depth = 1)
		{
			Renderer r = go.GetComponent<Renderer>();
			if (r == null)
			{
				r = go.AddComponent<Renderer>();
				m_Components.Add(r);
			}
			r.size = new Vector3(width, height, depth);
			return r;
		}

		// EZGUI text: a SpriteText of width x height with its text.
		public SpriteText Text(string name, Transform parent, float x, float y, string text, float width = 4, float height = 1)
		{
			SpriteText t = Add<SpriteText>(name, parent, x, y);
			t.Text = text;
			Size(t, width, height);
			return t;
		}

		public T Sprite<T>(string name, Transform parent, float x, float y, float width, float height) where T : SpriteRoot
		{
			T s = Add<T>(name, parent, x, y);
			Size(s, width, height);
			return s;
		}

		// A button with its label as a child text, calling click (when null, the caller wires it).
		public UIButton Button(string name, Transform parent, float x, float y, string label, Delegate click, float width = 4, float height = 1.2f)
		{
			UIButton b = Sprite<UIButton>(name, parent, x, y, width, height);
			if (click != null)
				Calls(b, click);
			if (label != null)
				Text(name + " label", b.transform, 0, 0, label, width, height * 0.8f);
			return b;
		}

		// A control's wiring (EZGUI's scriptWithMethodToInvoke and methodToInvoke): the method's script and its name.
		public T Calls<T>(T control, Delegate method) where T : AutoSpriteControlBase
		{
			control.scriptWithMethodToInvoke = (MonoBehaviour)method.Target;
			control.methodToInvoke = method.Method.Name;
			return control;
		}

		public void Size(Component c, float width, float height)
		{
			if (c is SpriteRoot)
			{
				((SpriteRoot)c).width = width;
				((SpriteRoot)c).height = height;
			}
			else if (c is SpriteText)
			{
				((SpriteText)c).width = width;
				((SpriteText)c).height = height;
			}
			Renderer(c.gameObject, width, height);
		}

		// A sprite animation (EZGUI UVAnimation) of frameCount frames.
		public UVAnimation_Auto Anim(string name, int frameCount, float framerate, UVAnimation.ANIM_END_ACTION onEnd)
		{
			UVAnimation_Auto a = new UVAnimation_Auto();
			a.name = name;
			a.frameCount = frameCount;
			a.framerate = framerate;
			a.onAnimEnd = onEnd;
			return a;
		}

		// A new material (the plain default one, renamed) for renderers and the rain/lightning colour lists.
		public Material Material(string name)
		{
			if (m_BaseMaterial == null)
			{
				GameObject holder = Make("materials", null, 0, 0, 0, HiddenLayer);
				m_BaseMaterial = Renderer(holder, 0, 0).material;
			}
			Material m = new Material(m_BaseMaterial);
			m.name = name;
			return m;
		}

		// ---------------------------------------------------------------- assets

		public static AudioClip Clip(string name, float seconds)
		{
			return AudioClip.Create(name, Mathf.RoundToInt(seconds * 22050), 1, 22050, false);
		}

		public static AudioClip[] Clips(string name, int count, float seconds)
		{
			AudioClip[] clips = new AudioClip[count];
			for (int i = 0; i < count; i++)
				clips[i] = Clip(name + (i + 1), seconds);
			return clips;
		}

		public static AnimationClip AnimClip(Animation animation, string name, float length, WrapMode wrap, params string[] events)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = length;
			clip.wrapMode = wrap;
			// events: "Function@time" (time in seconds)
			foreach (string e in events)
			{
				int at = e.IndexOf('@');
				AnimationEvent evt = new AnimationEvent();
				evt.functionName = e.Substring(0, at);
				evt.time = float.Parse(e.Substring(at + 1), System.Globalization.CultureInfo.InvariantCulture);
				clip.AddEvent(evt);
			}
			animation.AddClip(clip, name);
			return clip;
		}

		// ---------------------------------------------------------------- wiring

		// The one instance of its type: every unset field of that type is wired to it.
		public T Share<T>(T obj) where T : Object
		{
			m_Shared[obj.GetType()] = obj;
			return obj;
		}

		// A field that stays empty (the code tests it for null).
		public void KeepNull(Object owner, string field)
		{
			m_KeepNull.Add(owner.GetInstanceID() + "." + field);
		}

		// A template outside the scene (made one when the scene is finished).
		public T Prefab<T>(T obj) where T : Object
		{
			GameObject go = obj as GameObject ?? ((Component)(object)obj).gameObject;
			m_Prefabs.Add(go);
			return obj;
		}

		// Fills every unset serialized field of the scripts built (placeholders included), then makes the templates.
		public void Finish()
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (c is MonoBehaviour)
					Fill(c, c.GetType(), c, 0);
			}
			foreach (GameObject go in m_Prefabs)
				EngineHost.Prefab(go);
		}

		void Fill(object target, Type type, Component owner, int depth)
		{
			foreach (FieldInfo f in EngineHost.SerializedFields(type))
			{
				object value = f.GetValue(target);
				Type ft = f.FieldType;
				if (ft == typeof(string))
				{
					if (value == null) f.SetValue(target, "");
				}
				else if (typeof(Object).IsAssignableFrom(ft))
				{
					if (ReferenceEquals(value, null) && !f.IsDefined(typeof(HideInInspector), true)
						&& !(target is Object && m_KeepNull.Contains(((Object)target).GetInstanceID() + "." + f.Name)))
						f.SetValue(target, Create(ft, f.Name, owner));
				}
				else if (ft.IsArray)
				{
					if (value == null) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else FillElements((IList)value, ft.GetElementType(), owner, depth);
				}
				else if (IsList(ft))
				{
					if (value == null) f.SetValue(target, Activator.CreateInstance(ft));
					else FillElements((IList)value, ft.GetGenericArguments()[0], owner, depth);
				}
				else if (ft.IsClass && depth < 7)
				{
					if (value == null) f.SetValue(target, value = Activator.CreateInstance(ft, true));
					Fill(value, ft, owner, depth + 1);
				}
			}
		}

		void FillElements(IList list, Type element, Component owner, int depth)
		{
			if (element.IsClass && element != typeof(string) && !typeof(Object).IsAssignableFrom(element) && depth < 7)
				foreach (object item in list)
					if (item != null) Fill(item, element, owner, depth + 1);
		}

		// What the scene would have had in an unset reference field.
		Object Create(Type type, string field, Component owner)
		{
			Object shared;
			if (m_Shared.TryGetValue(type, out shared))
				return shared;
			if (type == typeof(Camera))
				return field.Contains("2D") ? Camera2D : Camera3D;
			if (type == typeof(AudioClip))
				return Clip(field, 1);
			if (type == typeof(Material))
				return Material(field);
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				Object so = ScriptableObject.CreateInstance(type);
				so.name = field;
				return so;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				// a placeholder's own placeholders, a few levels deep at most (no endless chains)
				int depth;
				m_PlaceholderDepth.TryGetValue(owner, out depth);
				// (a control's script, a bare MonoBehaviour, stays unset: that control calls nothing)
				if (type.IsAbstract || type == typeof(MonoBehaviour) || depth >= 4) return null;
				bool template = field.Contains("Prefab");
				GameObject go = Make(field, template ? null : owner.transform, 0, 0, 0, HiddenLayer);
				if (template) m_Prefabs.Add(go);
				if (type == typeof(GameObject))
				{
					Renderer(go, 1, 1);
					return go;
				}
				if (type == typeof(Transform))
					return go.transform;
				Component c = Add(go, type);
				m_PlaceholderDepth[c] = depth + 1;
				if (c is Collider || c is Renderer) return c;
				if (!(c is Camera || c is AudioSource || c is Animation || c is ParticleSystem))
					Renderer(go, 1, 1);
				return c;
			}
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = field;
			return o;
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}
	}
}
