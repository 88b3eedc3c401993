// Stands in for UnityEngine.Transform and RectTransform: hierarchy, positions and scale (no rotation maths).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// Keeps a parent/child tree and derives world position and scale through the parent chain; unlike
/// Unity, there is no rotation, so TransformPoint only scales and offsets and lossyScale is a plain
/// product of scales.
/// </summary>
public class Transform : Component, IEnumerable
{
    internal Transform parentField;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;

    public Transform parent { get { return parentField; } set { SetParent(value, true); } }
    public Transform root => parentField == null ? this : parentField.root;
    public int childCount => children.Count;

    public Vector3 position
    {
        get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
        set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
    }

    public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);

    public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
    public Vector3 InverseTransformPoint(Vector3 p) => Div(p - position, lossyScale);

    private static Vector3 Div(Vector3 a, Vector3 b)
    {
        return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }

    public void SetParent(Transform p) => SetParent(p, true);

    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (ReferenceEquals(p, parentField)) return;
        bool was = gameObject.activeInHierarchy;
        Vector3 pos = position, scale = lossyScale;
        if (parentField == null) FrameLoop.roots.Remove(gameObject); else parentField.children.Remove(this);
        parentField = p;
        if (p == null) FrameLoop.roots.Add(gameObject); else p.children.Add(this);
        if (worldPositionStays)
        {
            position = pos;
            localScale = p == null ? scale : Div(scale, p.lossyScale);
        }
        FrameLoop.HierarchyChanged(gameObject, was);
    }

    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

    public Transform Find(string n)
    {
        Transform t = this;
        foreach (string part in n.Split('/'))
        {
            t = t.children.FirstOrDefault(c => c.gameObject.name == part);
            if (t == null) return null;
        }
        return t;
    }

    private IList Siblings => parentField != null ? (IList)parentField.children : FrameLoop.roots;
    private object Self => parentField != null ? (object)this : gameObject;

    public int GetSiblingIndex() => Siblings.IndexOf(Self);
    public void SetSiblingIndex(int index)
    {
        IList s = Siblings;
        s.Remove(Self);
        s.Insert(Math.Max(0, Math.Min(index, s.Count)), Self);
    }
    public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
}

public sealed class RectTransform : Transform
{
    public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    /// <summary>
    /// With no pivot kept, rect is always centred on the origin, which matches Unity only for its
    /// default pivot of 0.5, 0.5.
    /// </summary>
    public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);

    public void GetWorldCorners(Vector3[] fourCornersArray)
    {
        Rect r = rect;
        fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
        fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
        fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
        fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
    }
}
