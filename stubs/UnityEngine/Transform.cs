// Stand-in for Unity 4's UnityEngine.Transform.
// Instead of the native transform hierarchy: local position/rotation/scale with the world values computed
// through the parent chain (Quaternion math, non-uniform scale applied per axis); children kept in order.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = new Vector3(1, 1, 1);
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		/// <summary>
		/// lossyScale multiplies the local scales axis by axis up the parent chain and ignores any
		/// rotation between levels. Unity's lossyScale is public and is taken from the world
		/// matrix. So under a rotated parent with non-uniform scale, the two values can differ.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		internal Transform root
		{
			get { Transform t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; }
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return (object)m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if ((object)m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		// Like Unity's `parent =`: the world position, rotation and scale stay as they were.
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, m_Parent)) return;
			for (Transform t = newParent; !ReferenceEquals(t, null); t = t.m_Parent)
				if (ReferenceEquals(t, this)) return; // would make a cycle
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (!ReferenceEquals(m_Parent, null)) World.RemoveRef(m_Parent.m_Children, this);
			m_Parent = newParent;
			if (!ReferenceEquals(newParent, null)) newParent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? new Vector3(1, 1, 1) : newParent.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (!ReferenceEquals(newParent, null) && newParent.gameObject.m_IsPrefab && !gameObject.m_IsPrefab) World.MakePrefab(gameObject);
			else if (wasActive != gameObject.activeInHierarchy) World.RefreshTree(gameObject);
		}

		// A child by name; "a/b" goes down several levels.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_Children)
					if (child.IsAlive && child.name == part) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator()
		{
			List<Transform> alive = new List<Transform>();
			foreach (Transform child in m_Children)
				if (child.IsAlive) alive.Add(child);
			return alive.GetEnumerator();
		}

		internal override void CopyFrom(Object source, Cloner cloner)
		{
			Transform s = (Transform)source;
			m_LocalPosition = s.m_LocalPosition;
			m_LocalRotation = s.m_LocalRotation;
			m_LocalScale = s.m_LocalScale;
		}
	}
}
