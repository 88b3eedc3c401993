// Stands in for NGUI's UIPanel, UIRoot, UIStretch and UIDrawCall.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	// Clip rectangle: centre x, y and size z (width), w (height), in the panel's space.
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
	public Vector2 clipOffset;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public void Refresh() { }

	public void SetRect(float x, float y, float width, float height)
	{
		baseClipRegion = new Vector4(x, y, width, height);
	}

	public bool ConstrainTargetToBounds(Transform target, ref Bounds targetBounds, bool immediate)
	{
		Vector3 offset = NGUIMath.ConstrainRect(targetBounds.min, targetBounds.max,
			new Vector2(baseClipRegion.x + clipOffset.x - baseClipRegion.z * 0.5f, baseClipRegion.y + clipOffset.y - baseClipRegion.w * 0.5f),
			new Vector2(baseClipRegion.x + clipOffset.x + baseClipRegion.z * 0.5f, baseClipRegion.y + clipOffset.y + baseClipRegion.w * 0.5f));
		if (offset.x == 0f && offset.y == 0f) return false;
		target.localPosition = target.localPosition + offset;
		targetBounds.center = targetBounds.center + offset;
		return true;
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int activeHeight { get { return manualHeight; } }

	public void UpdateScale() { }
}

public class UIStretch : MonoBehaviour
{
	public Camera uiCamera;
}

public class UIDrawCall : MonoBehaviour
{
	// Nothing is drawn, so there are no draw calls to clear.
	public static void ClearAll() { }
}
