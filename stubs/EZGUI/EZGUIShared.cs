// Part of the EZGUI stand-in (see SpriteRoot.cs): helpers the sprite and text components share.
// A sprite or text is drawn by the Renderer on its GameObject; its width/height (local units) become the
// Renderer's size, so Renderer.bounds/isVisible describe where it is on screen.
using UnityEngine;

internal static class EZGUIShared
{
	internal static void EnsureRenderer(Component component)
	{
		if (component.renderer == null)
			component.gameObject.AddComponent<Renderer>();
	}

	internal static void SyncRendererSize(Component component, float width, float height)
	{
		Renderer renderer = component.renderer;
		if (renderer == null)
			return;
		Vector3 size = renderer.size;
		if (size.x != width || size.y != height)
			renderer.size = new Vector3(width, height, size.z);
	}

	// A corner of a width x height rectangle centred on the object: its offset from transform.position in world
	// units (the local offset times the scale of the object and its parents).
	internal static Vector3 Corner(Transform transform, float x, float y)
	{
		Vector3 scale = LossyScale(transform);
		return new Vector3(x * scale.x, y * scale.y, 0);
	}

	internal static Vector3 LossyScale(Transform transform)
	{
		Vector3 scale = new Vector3(1, 1, 1);
		for (Transform t = transform; t != null; t = t.parent)
		{
			Vector3 s = t.localScale;
			scale = new Vector3(scale.x * s.x, scale.y * s.y, scale.z * s.z);
		}
		return scale;
	}
}
