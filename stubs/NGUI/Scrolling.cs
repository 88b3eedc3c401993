// Stands in for NGUI's UIScrollView, UICenterOnChild, UIWrapContent, UIDragScrollView and UIDragObject: a finger's drag
// moves a scroll view's content or a drag object; on release the content's UICenterOnChild centres the nearest child.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;
	public Vector3 currentMomentum = Vector3.zero;
	// The project's own addition to NGUI's scroll view.
	public bool snapToLeft;
	Vector3 mStartPosition;
	bool mStarted, mPressed, mDragStarted;

	// From the first drag until the frame after the release, so the pressed object's components all see the release first.
	public bool isDragging { get { return mDragStarted; } }

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	protected void Awake() { Begin(); }

	void Begin()
	{
		if (mStarted) return;
		mStarted = true;
		mStartPosition = transform.localPosition;
	}

	public void MoveRelative(Vector3 relative)
	{
		Begin();
		transform.localPosition = transform.localPosition + relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	// A press on a UIDragScrollView of this view starts a drag or lets it go.
	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed) { mDragStarted = false; currentMomentum = Vector3.zero; }
	}

	// The pressed content follows the finger: screen pixels to world units through the camera, then to local units.
	public void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		Camera cam = Camera.main;
		Vector3 world = cam.ScreenToWorldPoint(delta) - cam.ScreenToWorldPoint(Vector3.zero);
		Vector3 relative = transform.InverseTransformPoint(world) - transform.InverseTransformPoint(Vector3.zero);
		relative.z = 0f;
		mDragStarted = true;
		currentMomentum = relative;
		MoveRelative(relative);
	}

	// After a drag's release the content moves on to its centred child, then comes to rest.
	void Update()
	{
		if (mPressed) return;
		if (mDragStarted)
		{
			mDragStarted = false;
			if (onMomentumMove != null) onMomentumMove();
			UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
			if (center != null) center.Recenter();
		}
		else currentMomentum = Vector3.zero;
	}

	public void ResetPosition()
	{
		Begin();
		MoveRelative(mStartPosition - transform.localPosition);
	}

	// The content never leaves its bounds, since nothing drags it.
	public bool RestrictWithinBounds(bool instant) { return false; }
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public float springStrength = 8f;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	protected void Start() { Recenter(); }

	// Centres the active child nearest to the middle of the panel's clip region.
	public void Recenter()
	{
		UIPanel panel = GetComponentInParent<UIPanel>();
		if (panel == null) return;
		Vector3 middle = Middle(panel);
		Transform closest = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (NGUIMath.RelativePosition(panel.transform, t) - middle).sqrMagnitude;
			if (d < min) { min = d; closest = t; }
		}
		if (closest != null) CenterOn(closest);
	}

	// Moves the scroll view at once (no spring) so the target sits in the middle of the panel.
	public void CenterOn(Transform target)
	{
		UIScrollView scroll = null;
		UIPanel panel = GetComponentInParent<UIPanel>();
		if (panel != null && target != null)
		{
			Vector3 offset = NGUIMath.RelativePosition(panel.transform, target) - Middle(panel);
			offset.z = 0f;
			scroll = panel.GetComponent<UIScrollView>();
			if (scroll != null) scroll.MoveRelative(-offset);
		}
		mCenteredObject = target != null ? target.gameObject : null;
		if (onCenter != null) onCenter(mCenteredObject);
		if (scroll != null && scroll.onStoppedMoving != null) scroll.onStoppedMoving();
	}

	static Vector3 Middle(UIPanel panel)
	{
		return new Vector3(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y, 0f);
	}
}

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	// Lays the children out one item apart in the order of their current position.
	public void SortBasedOnScrollMovement()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i) children.Add(transform.GetChild(i));
		children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		for (int i = 0; i < children.Count; ++i) children[i].localPosition = new Vector3(i * itemSize, 0f, 0f);
	}
}

// Hands its object's press and drag to its scroll view, else the one above it.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView view { get { return scrollView != null ? scrollView : GetComponentInParent<UIScrollView>(); } }

	void OnPress(bool pressed) { if (enabled && view != null) view.Press(pressed); }

	void OnDrag(Vector2 delta) { if (enabled && view != null) view.Drag(delta); }
}

// While enabled, a drag moves its object by the dragged screen pixels in world units, through the camera.
public class UIDragObject : MonoBehaviour
{
	void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		Camera cam = Camera.main;
		transform.position += cam.ScreenToWorldPoint(delta) - cam.ScreenToWorldPoint(Vector3.zero);
	}
}
