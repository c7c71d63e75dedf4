// Stand-in for EZGUI's SpriteText (bitmap-font text).
// Instead of building a text mesh it keeps the text and colour; the text block is a width x height rectangle
// centred on its object, drawn by the object's Renderer (added on Awake when missing, its size set from
// width/height), so Renderer.isVisible tells whether the text is on screen.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	// Inspector: the size of the text block in local units.
	public float width = 1;
	public float height = 1;

	[SerializeField] string m_Text = "";
	[SerializeField] Color m_Color = new Color(1, 1, 1, 1);

	public string Text
	{
		get { return m_Text; }
		set { m_Text = value; }
	}

	public Color Color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}

	// Offsets of the corners from transform.position (world units).
	public Vector3 TopLeft
	{
		get { return EZGUIShared.Corner(transform, -width / 2, height / 2); }
	}

	public Vector3 BottomRight
	{
		get { return EZGUIShared.Corner(transform, width / 2, -height / 2); }
	}

	protected virtual void Awake()
	{
		EZGUIShared.EnsureRenderer(this);
		EZGUIShared.SyncRendererSize(this, width, height);
	}

	protected virtual void OnEnable()
	{
		EZGUIShared.SyncRendererSize(this, width, height);
	}

	protected virtual void LateUpdate()
	{
		EZGUIShared.SyncRendererSize(this, width, height);
	}
}
