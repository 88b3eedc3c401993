// Stands in for NGUI's UIRect, UIWidget and its sprites, labels and textures: they keep their state.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public UIRect parent { get { return transform.parent != null ? transform.parent.GetComponentInParent<UIRect>() : null; } }
	public abstract float alpha { get; set; }

	public void SetAnchor(Transform t)
	{
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		ResetAndUpdateAnchors();
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		leftAnchor.Set(0f, left);
		rightAnchor.Set(1f, right);
		bottomAnchor.Set(0f, bottom);
		topAnchor.Set(1f, top);
		ResetAndUpdateAnchors();
	}

	public void ResetAndUpdateAnchors() { UpdateAnchors(); }
	public void UpdateAnchors() { OnAnchor(); }
	protected virtual void OnAnchor() { }
	/// <summary>
	/// Update does nothing, so anchors move the widget only when SetAnchor or UpdateAnchors is
	/// called, while NGUI by default applies anchors again on every update.
	/// </summary>
	public virtual void Update() { }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public void SetDimensions(int w, int h) { mWidth = w; mHeight = h; }

	// Pivot is the centre, so the widget's own bounds are centred on its origin.
	public Bounds CalculateBounds() { return new Bounds(Vector3.zero, new Vector3(mWidth, mHeight, 0f)); }

	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) box.size = new Vector3(mWidth, mHeight, 0f);
	}

	// Anchors follow a target widget's rectangle; a side without a target keeps the size.
	protected override void OnAnchor()
	{
		float l = Edge(leftAnchor, true), r = Edge(rightAnchor, true);
		float b = Edge(bottomAnchor, false), t = Edge(topAnchor, false);
		Vector3 p = transform.localPosition;
		if (!float.IsNaN(l) && !float.IsNaN(r)) { mWidth = Mathf.RoundToInt(r - l); p.x = (l + r) * 0.5f; }
		else if (!float.IsNaN(l)) p.x = l + mWidth * 0.5f;
		else if (!float.IsNaN(r)) p.x = r - mWidth * 0.5f;
		if (!float.IsNaN(b) && !float.IsNaN(t)) { mHeight = Mathf.RoundToInt(t - b); p.y = (b + t) * 0.5f; }
		else if (!float.IsNaN(b)) p.y = b + mHeight * 0.5f;
		else if (!float.IsNaN(t)) p.y = t - mHeight * 0.5f;
		transform.localPosition = p;
	}

	float Edge(AnchorPoint a, bool horizontal)
	{
		UIWidget w = a.target != null ? a.target.GetComponent<UIWidget>() : null;
		if (w == null || w == this) return float.NaN;
		// The target's rectangle is read from its localPosition, as if in this widget's parent
		// space, or from the origin when it is the parent; NGUI works from the target's world
		// corners.
		Vector3 o = a.target == transform.parent ? Vector3.zero : a.target.localPosition;
		return horizontal ? o.x + (a.relative - 0.5f) * w.width + a.absolute : o.y + (a.relative - 0.5f) * w.height + a.absolute;
	}
}

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName;
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;
	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	public string text { get { return mText; } set { mText = value; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
}
