// Stand-in for Unity 4's UnityEngine rendering-side components: Camera, Renderer, TrailRenderer, Material,
// Texture, MeshFilter, Collider, ParticleSystem.
// Nothing is drawn: a camera only maps between world and screen points (orthographic or perspective, looking along
// its local +z, screen origin bottom left); a renderer is an axis-aligned box of a settable local `size` whose
// isVisible tests that box against the view of the enabled cameras; materials hold their colour, texture and
// properties; particle systems only keep their playing state.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;

		float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		// Half the view's width and height at distance z along the view direction.
		void HalfExtents(float z, out float halfWidth, out float halfHeight)
		{
			halfHeight = orthographic ? orthographicSize : z * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
			halfWidth = halfHeight * aspect;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hw, hh;
			HalfExtents(local.z, out hw, out hh);
			float nx = hw == 0 ? 0 : local.x / hw, ny = hh == 0 ? 0 : local.y / hh;
			return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float hw, hh;
			HalfExtents(position.z, out hw, out hh);
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * hw, (position.y / Screen.height * 2 - 1) * hh, position.z);
			return transform.position + transform.rotation * local;
		}

		// Whether any part of a world-space box is inside this camera's view (frustum or ortho box).
		internal bool Sees(Bounds b)
		{
			Vector3 c = b.center, e = b.extents;
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3[] corners = new Vector3[8];
			for (int i = 0; i < 8; i++)
			{
				Vector3 world = new Vector3(c.x + ((i & 1) == 0 ? -e.x : e.x), c.y + ((i & 2) == 0 ? -e.y : e.y), c.z + ((i & 4) == 0 ? -e.z : e.z));
				corners[i] = inverse * (world - transform.position);
			}
			// the box is outside when all its corners are outside one plane of the view volume
			for (int plane = 0; plane < 6; plane++)
			{
				bool allOut = true;
				foreach (Vector3 p in corners)
				{
					float hw, hh;
					HalfExtents(p.z, out hw, out hh);
					bool inside = plane == 0 ? p.z >= nearClipPlane : plane == 1 ? p.z <= farClipPlane
						: plane == 2 ? p.x >= -hw : plane == 3 ? p.x <= hw : plane == 4 ? p.y >= -hh : p.y <= hh;
					if (inside) { allOut = false; break; }
				}
				if (allOut) return false;
			}
			return true;
		}

		internal override void CopyFrom(Object source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			Camera s = (Camera)source;
			orthographic = s.orthographic;
			orthographicSize = s.orthographicSize;
			fieldOfView = s.fieldOfView;
			nearClipPlane = s.nearClipPlane;
			farClipPlane = s.farClipPlane;
			cullingMask = s.cullingMask;
		}
	}

	public class Renderer : Component
	{
		Material m_SharedMaterial;
		bool m_Instanced;

		public bool enabled { get; set; } = true;

		// Local extent of the drawn box (host-facing; Unity would take it from the mesh or sprite).
		public Vector3 size { get; set; } = new Vector3(1, 1, 1);

		public Bounds bounds { get { return BoxOf(transform, size); } }

		internal static Bounds BoxOf(Transform t, Vector3 size)
		{
			Vector3 s = t.lossyScale;
			return new Bounds(t.position, new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), size.z * Mathf.Abs(s.z)));
		}

		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy) return false;
				Bounds b = bounds;
				World.s_Cameras.RemoveAll(cam => !cam.IsAlive);
				foreach (Camera cam in World.s_Cameras)
					if (cam.enabled && cam.gameObject.activeInHierarchy && (cam.cullingMask & (1 << gameObject.layer)) != 0 && cam.Sees(b))
						return true;
				return false;
			}
		}

		// This renderer's own copy of its material, made on first access (a default one if none was set).
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					m_SharedMaterial = m_SharedMaterial == null ? new Material() : new Material(m_SharedMaterial);
					m_Instanced = true;
				}
				return m_SharedMaterial;
			}
			set { m_SharedMaterial = value; m_Instanced = true; }
		}

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set { m_SharedMaterial = value; m_Instanced = false; }
		}

		internal override void CopyFrom(Object source, Cloner cloner)
		{
			Renderer s = (Renderer)source;
			enabled = s.enabled;
			size = s.size;
			m_SharedMaterial = s.m_SharedMaterial;
		}
	}

	public sealed class TrailRenderer : Renderer
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		internal Material() { name = "Default-Material"; color = Color.white; }

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			CopyFrom(source, null);
		}

		public Color color { get { return (Color)m_Properties["_Color"]; } set { m_Properties["_Color"] = value; } }

		public Texture mainTexture
		{
			get { object t; return m_Properties.TryGetValue("_MainTex", out t) ? (Texture)t : null; }
			set { m_Properties["_MainTex"] = value; }
		}

		public void SetColor(string propertyName, Color color) { m_Properties[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }

		internal override void CopyFrom(Object source, Cloner cloner)
		{
			m_Properties.Clear();
			foreach (KeyValuePair<string, object> kv in ((Material)source).m_Properties)
				m_Properties[kv.Key] = kv.Value;
		}
	}

	public class Texture : Object
	{
	}

	public sealed class MeshFilter : Component
	{
	}

	public class Collider : Component
	{
		// Local extent of the collision box (host-facing).
		public Vector3 size { get; set; } = new Vector3(1, 1, 1);

		public Bounds bounds { get { return Renderer.BoxOf(transform, size); } }

		internal override void CopyFrom(Object source, Cloner cloner) { size = ((Collider)source).size; }
	}

	public sealed class ParticleSystem : Component
	{
		public float emissionRate { get; set; } = 10f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }

		internal override void CopyFrom(Object source, Cloner cloner)
		{
			ParticleSystem s = (ParticleSystem)source;
			emissionRate = s.emissionRate;
			isPlaying = s.isPlaying;
		}
	}
}
