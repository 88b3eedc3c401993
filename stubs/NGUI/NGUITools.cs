// Stands in for NGUI's NGUITools and NGUIMath helpers.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null)
		{
			go.name = prefab.name;
			Attach(parent, go);
		}
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.SetParent(parent.transform);
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.SetParent(null);
		Object.Destroy(obj);
	}

	// Widgets here cache no panel, so there is nothing to refresh.
	public static void MarkParentAsChanged(GameObject go) { }
}

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	// Bounds of the active widgets under content, in relativeTo's space (centre pivots, no rotation).
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool found = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			for (int i = 0; i < 4; ++i)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f * w.width : 0.5f * w.width, (i & 2) == 0 ? -0.5f * w.height : 0.5f * w.height, 0f);
				Vector3 p = RelativePosition(relativeTo, w.transform, corner);
				if (!found) { min = max = p; found = true; }
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
		return found ? new Bounds((min + max) * 0.5f, max - min) : new Bounds(Vector3.zero, Vector3.zero);
	}

	public static Vector3 RelativePosition(Transform relativeTo, Transform t)
	{
		return RelativePosition(relativeTo, t, Vector3.zero);
	}

	// A point in t's local space, carried up through local scales and positions to relativeTo.
	public static Vector3 RelativePosition(Transform relativeTo, Transform t, Vector3 point)
	{
		for (; t != null && t != relativeTo; t = t.parent)
		{
			Vector3 s = t.localScale, l = t.localPosition;
			point = new Vector3(point.x * s.x + l.x, point.y * s.y + l.y, point.z * s.z + l.z);
		}
		return point;
	}

	// Offset that brings the rectangle inside the area (or the area inside a larger rectangle).
	public static Vector3 ConstrainRect(Vector3 minRect, Vector3 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector3 offset = Vector3.zero;
		float contentX = maxRect.x - minRect.x, contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x, areaY = maxArea.y - minArea.y;
		if (contentX > areaX) { float diff = contentX - areaX; minArea.x -= diff; maxArea.x += diff; }
		if (contentY > areaY) { float diff = contentY - areaY; minArea.y -= diff; maxArea.y += diff; }
		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}
}
