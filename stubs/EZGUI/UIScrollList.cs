// Stand-in for EZGUI's UIScrollList (a vertical scrolling list of items).
// Works like EZGUI's in a smaller way, without touch scrolling: AddItem parents the item under the list; items are
// stacked top to bottom (x = 0, itemSpacing between them) starting at the top edge of viewableArea (a rectangle in
// the list's local units centred on the list); ScrollPosition 0..1 scrolls the stack through that area. An item's
// height is measured from the SpriteRoot/SpriteText rectangles of the item and its active children. Items wholly
// outside the viewable area are clipped: their Renderers are disabled until they come back into view or leave the
// list. sceneItems (objects with a UIListItemContainer or UIListItem) are added on Start.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	// Inspector: size of the visible area in local units, gap between items, items already in the scene.
	public Vector2 viewableArea;
	public float itemSpacing;
	public GameObject[] sceneItems = new GameObject[0];

	readonly List<IUIListObject> m_Items = new List<IUIListObject>();
	readonly List<Renderer> m_Clipped = new List<Renderer>();
	float m_ScrollPosition;

	public int Count
	{
		get { return m_Items.Count; }
	}

	public float ScrollPosition
	{
		get { return m_ScrollPosition; }
		set
		{
			m_ScrollPosition = Mathf.Clamp(value, 0, 1);
			RepositionItems();
		}
	}

	protected virtual void Start()
	{
		foreach (GameObject sceneItem in sceneItems)
		{
			if (sceneItem == null)
				continue;
			IUIListObject item = sceneItem.GetComponent(typeof(UIListItemContainer)) as IUIListObject
				?? sceneItem.GetComponent(typeof(UIListItem)) as IUIListObject;
			if (item != null)
				AddItem(item);
		}
	}

	public void AddItem(IUIListObject item)
	{
		item.gameObject.transform.parent = transform;
		m_Items.Add(item);
		RepositionItems();
	}

	public IUIListObject GetItem(int index)
	{
		return m_Items[index];
	}

	public void RemoveItem(IUIListObject item, bool destroy)
	{
		if (!m_Items.Remove(item))
			return;
		Unclip(item.gameObject.transform);
		if (destroy)
			Destroy(item.gameObject);
		RepositionItems();
	}

	public void ClearList(bool destroy)
	{
		foreach (IUIListObject item in m_Items)
		{
			if (IsGone(item))
				continue;
			Unclip(item.gameObject.transform);
			if (destroy)
				Destroy(item.gameObject);
		}
		m_Items.Clear();
		m_ScrollPosition = 0;
	}

	public void ScrollListTo(float pos)
	{
		ScrollPosition = pos;
	}

	// Sets viewableArea to width x height screen pixels of the camera at the list's depth.
	public void SetViewableAreaPixelDimensions(Camera cam, int width, int height)
	{
		float depth = cam.WorldToScreenPoint(transform.position).z;
		Vector3 origin = cam.ScreenToWorldPoint(new Vector3(0, 0, depth));
		Vector3 onePixelUp = cam.ScreenToWorldPoint(new Vector3(0, 1, depth));
		float unitsPerPixel = Vector3.Distance(origin, onePixelUp);
		viewableArea = new Vector2(width * unitsPerPixel, height * unitsPerPixel);
		RepositionItems();
	}

	public void RepositionItems()
	{
		m_Items.RemoveAll(IsGone);

		float[] tops = new float[m_Items.Count];
		float[] bottoms = new float[m_Items.Count];
		float contentHeight = 0;
		for (int i = 0; i < m_Items.Count; i++)
		{
			Measure(m_Items[i].gameObject.transform, out tops[i], out bottoms[i]);
			contentHeight += tops[i] - bottoms[i] + (i > 0 ? itemSpacing : 0);
		}

		float viewTop = viewableArea.y / 2;
		float viewBottom = -viewableArea.y / 2;
		float cursor = viewTop + m_ScrollPosition * Mathf.Max(0, contentHeight - viewableArea.y);
		for (int i = 0; i < m_Items.Count; i++)
		{
			Transform itemTransform = m_Items[i].gameObject.transform;
			float y = cursor - tops[i];
			itemTransform.localPosition = new Vector3(0, y, itemTransform.localPosition.z);
			cursor -= tops[i] - bottoms[i] + itemSpacing;

			bool inView = y + bottoms[i] < viewTop && y + tops[i] > viewBottom;
			if (inView)
				Unclip(itemTransform);
			else
				Clip(itemTransform);
		}
	}

	static bool IsGone(IUIListObject item)
	{
		return (item as UnityEngine.Object) == null;
	}

	// Top and bottom of an item (local units of the list) relative to the item's pivot.
	static void Measure(Transform item, out float top, out float bottom)
	{
		top = float.MinValue;
		bottom = float.MaxValue;
		Measure(item, 0, item.localScale.y, ref top, ref bottom);
		if (top < bottom)
			top = bottom = 0;
	}

	static void Measure(Transform t, float offsetY, float scaleY, ref float top, ref float bottom)
	{
		float halfHeight = -1;
		SpriteRoot sprite = t.GetComponent(typeof(SpriteRoot)) as SpriteRoot;
		if (sprite != null)
			halfHeight = sprite.height / 2;
		SpriteText text = t.GetComponent(typeof(SpriteText)) as SpriteText;
		if (text != null)
			halfHeight = Mathf.Max(halfHeight, text.height / 2);
		if (halfHeight >= 0)
		{
			float extent = halfHeight * Mathf.Abs(scaleY);
			top = Mathf.Max(top, offsetY + extent);
			bottom = Mathf.Min(bottom, offsetY - extent);
		}
		foreach (Transform child in t)
		{
			if (!child.gameObject.activeSelf)
				continue;
			Measure(child, offsetY + child.localPosition.y * scaleY, scaleY * child.localScale.y, ref top, ref bottom);
		}
	}

	void Clip(Transform t)
	{
		Renderer renderer = t.GetComponent(typeof(Renderer)) as Renderer;
		if (renderer != null && renderer.enabled)
		{
			renderer.enabled = false;
			m_Clipped.Add(renderer);
		}
		foreach (Transform child in t)
			Clip(child);
	}

	void Unclip(Transform t)
	{
		Renderer renderer = t.GetComponent(typeof(Renderer)) as Renderer;
		if (renderer != null && m_Clipped.Remove(renderer))
			renderer.enabled = true;
		foreach (Transform child in t)
			Unclip(child);
	}
}
