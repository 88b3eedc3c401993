// Stands in for UnityEngine.GameObject: name, tag, active flag, components, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool selfActive = true, keepOnLoad, isAsset;

    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }

    public GameObject() : this("New Game Object") { }

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        Transform t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
        t.gameObject = this;
        this.components.Add(t);
        FrameLoop.roots.Add(this);
        foreach (Type c in components)
            if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
    }

    public Transform transform => (Transform)components[0];
    public GameObject gameObject => this;
    public bool activeSelf => selfActive;

    public bool activeInHierarchy
    {
        get
        {
            Transform p = transform.parentField;
            return selfActive && !destroyed && (p == null ? !isAsset : p.gameObject.activeInHierarchy);
        }
    }

    public void SetActive(bool value)
    {
        if (selfActive == value) return;
        bool was = activeInHierarchy;
        selfActive = value;
        FrameLoop.HierarchyChanged(this, was);
    }

    /// <summary>
    /// A tag that is not defined simply compares unequal here, whereas Unity logs an error for an
    /// undefined tag.
    /// </summary>
    public bool CompareTag(string tag) => this.tag == tag;

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    public Component AddComponent(Type componentType)
    {
        if (typeof(Transform).IsAssignableFrom(componentType)) return transform;
        foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (Type req in new[] { r.m_Type0, r.m_Type1 })
                if (req != null && GetComponent(req) == null) AddComponent(req);
        var c = (Component)Activator.CreateInstance(componentType, true);
        c.gameObject = this;
        components.Add(c);
        FrameLoop.Wake(c);
        return c;
    }

    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    internal IEnumerable<GameObject> Tree(bool includeInactive)
    {
        if (!includeInactive && !activeInHierarchy) yield break;
        yield return this;
        foreach (Transform child in transform)
            foreach (GameObject go in child.gameObject.Tree(includeInactive))
                yield return go;
    }

    public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
    public T GetComponentInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();

    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; t != null; t = t.parentField)
            foreach (Component c in t.gameObject.components)
                if (c is T found) return found;
        return default(T);
    }

    public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
    public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        Deliver(new[] { this }, methodName, value, options);
    }

    public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
    public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
    public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        Deliver(Tree(false).ToList(), methodName, parameter, options);
    }

    private void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
    {
        bool received = false;
        foreach (GameObject go in targets)
            if (go.activeInHierarchy)
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour && c) received |= FrameLoop.Send(c, methodName, value, value != null);
        if (!received && options == SendMessageOptions.RequireReceiver)
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    public static GameObject Find(string name)
    {
        bool rooted = name.StartsWith("/");
        string[] path = name.Trim('/').Split('/');
        foreach (GameObject go in FrameLoop.AllObjects())
        {
            if (!go.activeInHierarchy) continue;
            Transform t = go.transform;
            int i = path.Length - 1;
            while (i >= 0 && t != null && t.gameObject.name == path[i]) { t = t.parentField; i--; }
            if (i < 0 && (!rooted || t == null)) return go;
        }
        return null;
    }

    public static GameObject FindGameObjectWithTag(string tag)
    {
        // A tag that is not defined gives null here, whereas Unity throws a UnityException.
        return FrameLoop.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    internal void DestroyNow()
    {
        if (destroyed) return;
        FrameLoop.Deactivate(this);
        DestroyTree();
        Transform p = transform.parentField;
        if (p == null) FrameLoop.roots.Remove(this);
        else p.children.Remove(transform);
        transform.parentField = null;
    }

    internal void MarkDestroyed()
    {
        foreach (Transform child in transform) child.gameObject.MarkDestroyed();
        foreach (Component c in components) c.destroyed = true;
        destroyed = true;
    }

    private void DestroyTree()
    {
        if (destroyed) return;
        foreach (Component c in components.ToList())
        {
            if (c.awoken) FrameLoop.Send(c, "OnDestroy");
            c.destroyed = true;
            FrameLoop.coroutines.RemoveAll(r => r.owner == c);
        }
        foreach (Transform child in transform) child.gameObject.DestroyTree();
        destroyed = true;
    }
}
