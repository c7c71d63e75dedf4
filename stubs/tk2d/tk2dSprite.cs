// Stand-in for 2D Toolkit's sprite components (tk2dBaseSprite, tk2dSprite).
// Instead of building a sprite mesh it keeps the tint colour the game sets, and makes sure the object has a
// Renderer (added on Awake when missing) like a real tk2d sprite's mesh renderer.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] Color m_Color = new Color(1, 1, 1, 1);

	public Color color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}

	protected virtual void Awake()
	{
		if (renderer == null)
			gameObject.AddComponent<Renderer>();
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
