// Stand-in for Unity 4's UnityEngine.Object and ScriptableObject.
// Instead of native engine objects: plain C# objects with a name and an instance id; Destroy marks them dead
// (deferred to the end of the frame) so that they then compare equal to null; Instantiate clones a GameObject tree
// in memory, copying what Unity would serialize and remapping references that point inside the cloned tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		readonly int m_InstanceId = ++s_NextId;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public int GetInstanceID() { return m_InstanceId; }

		internal virtual bool IsAlive { get { return !m_Destroyed; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.IsAlive; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = ReferenceEquals(x, null) || !x.IsAlive, yNull = ReferenceEquals(y, null) || !y.IsAlive;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Destroyed at the end of the current frame (GameObjects with their whole tree, components alone).
		public static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null)) World.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		// Clone support: copy the state of `source` (same type) into this fresh object. The default copies the fields
		// Unity serializes (scripts, ScriptableObjects); stand-in components override it with their own state.
		internal virtual void CopyFrom(Object source, Cloner cloner)
		{
			cloner.CopySerializedFields(source, this, GetType(), 0);
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}
	}

	// Copies an object (a GameObject tree when given a GameObject or a Component) like Unity's Instantiate.
	internal sealed class Cloner
	{
		readonly Dictionary<Object, Object> m_Map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			Cloner c = new Cloner();
			if (root == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				copy.name = original.name + "(Clone)";
				copy.CopyFrom(original, c);
				return copy;
			}
			// 1. the objects and components, 2. the hierarchy, 3. the state, 4. into the scene (Awake/OnEnable).
			List<GameObject> created = new List<GameObject>();
			GameObject rootCopy = c.CreateTree(root, null, created);
			rootCopy.name = root.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(c.m_Map))
				if (!(pair.Key is GameObject)) pair.Value.CopyFrom(pair.Key, c);
			Transform t = rootCopy.transform;
			t.localPosition = position ?? root.transform.position;
			t.localRotation = rotation ?? root.transform.rotation;
			t.localScale = root.transform.localScale;
			foreach (GameObject go in created)
				World.Add(go);
			foreach (GameObject go in created)
				foreach (Component comp in go.m_Components.ToArray())
					World.ComponentAdded(comp);
			return c.m_Map[original];
		}

		GameObject CreateTree(GameObject source, Transform parent, List<GameObject> created)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.layer = source.layer;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			m_Map[source] = copy;
			m_Map[source.transform] = copy.transform;
			foreach (Component comp in source.m_Components)
			{
				if (comp is Transform || comp.m_Destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(comp.GetType(), true);
				copy.Attach(cc);
				m_Map[comp] = cc;
			}
			if (parent != null) copy.transform.SetParent(parent, false);
			created.Add(copy);
			foreach (Transform child in source.transform.m_Children)
				if (child.IsAlive) CreateTree(child.gameObject, copy.transform, created);
			return copy;
		}

		// A reference into the cloned tree becomes the matching clone; anything else stays as it is.
		internal Object Map(Object o)
		{
			Object mapped;
			return !ReferenceEquals(o, null) && m_Map.TryGetValue(o, out mapped) ? mapped : o;
		}

		// The fields Unity serializes: public or [SerializeField], not static/readonly/[NonSerialized], declared by
		// script classes (the UnityEngine base classes are skipped), of a type Unity can serialize.
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t.Namespace != "UnityEngine"; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (IsSerializable(f.FieldType)) yield return f;
				}
			}
		}

		internal void CopySerializedFields(object source, object target, Type type, int depth)
		{
			foreach (FieldInfo f in SerializedFields(type))
				f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, depth));
		}

		object CopyValue(object value, Type type, int depth)
		{
			if (value == null) return null;
			if (value is Object) return Map((Object)value);
			if (type.IsValueType || type == typeof(string)) return value;
			if (depth > 7) return null; // Unity's serialization depth limit
			if (type.IsArray)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
					dst.SetValue(CopyValue(src.GetValue(i), type.GetElementType(), depth + 1), i);
				return dst;
			}
			if (IsList(type))
			{
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(type);
				Type element = type.GetGenericArguments()[0];
				foreach (object item in src)
					dst.Add(CopyValue(item, element, depth + 1));
				return dst;
			}
			object copy = Activator.CreateInstance(value.GetType(), true);
			CopySerializedFields(value, copy, value.GetType(), depth + 1);
			return copy;
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && IsSerializable(t.GetElementType());
			if (IsList(t))
			{
				Type e = t.GetGenericArguments()[0];
				return !e.IsArray && !IsList(e) && IsSerializable(e);
			}
			if (t.IsValueType) return t.Namespace == "UnityEngine" || (IsMarkedSerializable(t) && !IsSystemType(t));
			// a user class marked [Serializable] (not a BCL collection such as Hashtable, not a delegate)
			return t.IsClass && IsMarkedSerializable(t) && !t.IsAbstract && !t.IsGenericType && !IsSystemType(t)
				&& !typeof(Delegate).IsAssignableFrom(t);
		}

		static bool IsMarkedSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsSystemType(Type t)
		{
			return t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"));
		}
	}
}
