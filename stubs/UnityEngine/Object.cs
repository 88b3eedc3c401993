// Stands in for UnityEngine.Object (null semantics, Destroy, Instantiate, Find) and the engine's attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    private string _name = "";

    public virtual string name { get { return _name; } set { _name = value; } }

    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

    public static bool operator ==(Object x, Object y)
    {
        bool xn = ReferenceEquals(x, null), yn = ReferenceEquals(y, null);
        if (xn && yn) return true;
        if (yn) return x.destroyed;
        if (xn) return y.destroyed;
        return ReferenceEquals(x, y);
    }

    public static bool operator !=(Object x, Object y) { return !(x == y); }

    public override bool Equals(object other)
    {
        if (other is Object o) return this == o;
        return other == null && destroyed;
    }

    public override int GetHashCode() => base.GetHashCode();

    public static void Destroy(Object obj, float t = 0f)
    {
        if (obj) FrameLoop.destroyQueue.Add(new KeyValuePair<Object, double>(obj, FrameLoop.clock + t));
    }

    /// <summary>
    /// allowDestroyingAssets is ignored, so a registered asset is destroyed here as well, whereas
    /// Unity refuses to destroy an asset unless this argument is true.
    /// </summary>
    public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
    {
        if (!obj) return;
        if (obj is GameObject go) go.DestroyNow();
        else if (obj is Component c) c.DestroyNow();
        else obj.destroyed = true;
    }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.gameObject;
        if (go) go.transform.root.gameObject.keepOnLoad = true;
    }

    public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

    public static Object[] FindObjectsOfType(Type type)
    {
        var list = new List<Object>();
        foreach (GameObject go in FrameLoop.AllObjects())
        {
            if (!go.activeInHierarchy) continue;
            if (type.IsInstanceOfType(go)) list.Add(go);
            list.AddRange(go.components.Where(type.IsInstanceOfType));
        }
        return list.ToArray();
    }

    public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
    public static Object Instantiate(Object original) => Instantiate(original, null);

    public static Object Instantiate(Object original, Transform parent)
    {
        GameObject src = original as GameObject ?? (original as Component)?.gameObject;
        // A null original reaches original.GetType() and throws NullReferenceException, whereas
        // Unity's Instantiate throws ArgumentException for a null original.
        if (src == null)
        {
            Type ot = original.GetType();
            var copy = (Object)(ot.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(ot, true) : RuntimeHelpers.GetUninitializedObject(ot));
            Cloner.CopyFields(original, copy, original.GetType(), typeof(Object), new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }
        var map = new Dictionary<Object, Object>();
        GameObject clone = Cloner.CloneTree(src, map);
        foreach (var pair in map.ToList())
            if (pair.Key is Component c && !(c is Transform))
                Cloner.CopyFields(c, pair.Value, c.GetType(), typeof(Component), map);
        clone.name = src.name + "(Clone)";
        clone.transform.SetParent(parent, false);
        FrameLoop.Activate(clone);
        return original is GameObject ? clone : map[original];
    }
}

// Copies a hierarchy as Unity's Instantiate does: serializable field values, references into the copy remapped.
internal static class Cloner
{
    internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
        go.tag = src.tag; go.layer = src.layer; go.selfActive = src.selfActive;
        Transform st = src.transform, t = go.transform;
        t.localPosition = st.localPosition; t.localScale = st.localScale;
        if (st is RectTransform sr) ((RectTransform)t).sizeDelta = sr.sizeDelta;
        map[src] = go; map[st] = t;
        foreach (Component c in src.components)
        {
            if (c is Transform) continue;
            var nc = (Component)Activator.CreateInstance(c.GetType(), true);
            nc.gameObject = go;
            if (c is Behaviour b) ((Behaviour)nc).enabledField = b.enabledField;
            go.components.Add(nc);
            map[c] = nc;
        }
        foreach (Transform child in st)
            CloneTree(child.gameObject, map).transform.SetParent(t, false);
        return go;
    }

    internal static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map)
    {
        for (Type ty = type; ty != null && ty != stop && ty != typeof(Behaviour) && ty != typeof(MonoBehaviour) && ty != typeof(object); ty = ty.BaseType)
            foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
    }

    // Unity's rule: public or [SerializeField], not readonly or [NonSerialized]; the engine's own types keep all.
    private static bool Serialized(FieldInfo f)
    {
        if (f.IsNotSerialized || !Copyable(f.FieldType)) return false;
        return f.DeclaringType.Namespace == "UnityEngine" || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
    }

    private static bool Copyable(Type t)
    {
        if (t.IsArray || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        return (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || ValueClass(t);
    }

    private static bool ValueClass(Type t)
    {
        if (!t.IsClass || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || typeof(IEnumerable).IsAssignableFrom(t)) return false;
        return t.IsSerializable || t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.IsDefined(typeof(SerializeField), false));
    }

    private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
    {
        if (v == null || depth > 8) return v;
        if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
        Type t = v.GetType();
        if (t.IsValueType || v is string) return v;
        if (v is Array a)
        {
            Array na = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
            return na;
        }
        if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var nl = (IList)Activator.CreateInstance(t);
            foreach (object e in l) nl.Add(CopyValue(e, map, depth + 1));
            return nl;
        }
        if (!ValueClass(t)) return v;
        object copy = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
        for (Type ty = t; ty != null && ty != typeof(object); ty = ty.BaseType)
            foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
        return copy;
    }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1;
    public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) => m_Type1 = requiredComponent2;
}
