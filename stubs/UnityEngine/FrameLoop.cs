// Host-side frame loop (not Unity API) that plays the engine's part, plus UnityEngine.Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static float unscaledTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float realtimeSinceStartup { get; internal set; }
    public static float timeSinceLevelLoad { get; internal set; }
    public static int frameCount { get; internal set; }
}

public static class FrameLoop
{
    internal class Invocation { public MonoBehaviour owner; public string method; public double time, repeat; }

    internal static readonly List<GameObject> roots = new List<GameObject>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static readonly List<Invocation> invokes = new List<Invocation>();
    internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
    private static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
    private static int building;
    internal static double clock, levelLoadedAt;

    // One frame of dt seconds: scene loads, Starts, Updates, LateUpdates, coroutines, invokes, animations, destroys.
    public static void Step(float dt)
    {
        Time.frameCount++;
        Time.deltaTime = Time.unscaledDeltaTime = dt;
        clock += dt;
        // Every clock here follows the stepped game clock, so unscaledTime and
        // realtimeSinceStartup always equal time, whereas Unity's realtimeSinceStartup follows
        // real elapsed time.
        Time.time = Time.unscaledTime = Time.realtimeSinceStartup = (float)clock;
        Time.timeSinceLevelLoad = (float)(clock - levelLoadedAt);
        SceneManager.ProcessPending();
        List<MonoBehaviour> list = Behaviours();
        foreach (MonoBehaviour b in list)
            if (b && b.isActiveAndEnabled && !b.started) { b.started = true; Send(b, "Start"); }
        foreach (MonoBehaviour b in list) if (b && b.started && b.isActiveAndEnabled) Send(b, "Update");
        foreach (MonoBehaviour b in list) if (b && b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
        // Coroutines resume here after LateUpdate, whereas Unity resumes yield null and
        // WaitForSeconds after Update and before LateUpdate; a coroutine started during this frame
        // has frame equal to frameCount, so it waits until the next frame.
        foreach (Coroutine c in coroutines.ToList())
            if (c.frame != Time.frameCount && coroutines.Contains(c) && !Waiting(c)) { c.frame = Time.frameCount; Advance(c); }
        foreach (Invocation i in invokes.ToList())
        {
            if (!i.owner) { invokes.Remove(i); continue; }
            if (i.time > clock + 1e-5 || !invokes.Contains(i)) continue;
            if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
            Send(i.owner, i.method);
        }
        foreach (GameObject go in AllObjects().ToList())
            if (go.activeInHierarchy)
                foreach (Animation a in go.components.OfType<Animation>().ToList()) if (a && a.enabled) a.Tick(dt);
        List<KeyValuePair<Object, double>> due;
        while ((due = destroyQueue.Where(d => d.Value <= clock + 1e-5).ToList()).Count > 0)
            foreach (var d in due) { destroyQueue.Remove(d); Object.DestroyImmediate(d.Key); }
        Input.EndFrame();
    }

    // Runs frames of dt seconds until the given game time has passed.
    public static void Run(float seconds, float dt = 0.1f)
    {
        int n = Math.Max(1, (int)Math.Ceiling(seconds / dt - 1e-4));
        for (int i = 0; i < n; i++) Step(dt);
    }

    // The device's Home button and a return: every active behaviour is paused and loses focus, then resumes and
    // regains it, as the platform sends them; no frame runs while away, one runs after the return.
    public static void Away()
    {
        foreach (var message in new[] { ("OnApplicationPause", true), ("OnApplicationFocus", false), ("OnApplicationPause", false), ("OnApplicationFocus", true) })
            foreach (MonoBehaviour b in Behaviours()) if (b && b.isActiveAndEnabled) Send(b, message.Item1, message.Item2, true);
        Step(0.1f);
    }

    // Runs build with Awake/OnEnable held back, then wakes what it made, as a scene's objects wake after loading.
    public static void Build(Action build)
    {
        building++;
        try { build(); }
        finally { building--; }
        if (building == 0) foreach (GameObject go in roots.ToList()) Activate(go);
    }

    // Destroys every object without callbacks and clears engine state: time, scenes, resources, input, prefs cache.
    public static void Reset()
    {
        foreach (GameObject go in roots.ToList()) go.MarkDestroyed();
        roots.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
        Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0f;
        Time.frameCount = 0;
        clock = levelLoadedAt = 0;
        SceneManager.Clear();
        Resources.Clear();
        Input.Clear();
        PlayerPrefs.Clear();
    }

    internal static IEnumerable<GameObject> AllObjects()
    {
        return roots.ToList().SelectMany(r => r.Tree(true));
    }

    private static List<MonoBehaviour> Behaviours()
    {
        return roots.ToList().SelectMany(r => r.Tree(false)).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
    }

    internal static void HierarchyChanged(GameObject go, bool wasActive)
    {
        bool now = go.activeInHierarchy;
        if (now && !wasActive) Activate(go);
        else if (!now && wasActive) Deactivate(go);
    }

    internal static void Activate(GameObject go)
    {
        if (!go.activeInHierarchy) return;
        foreach (Component c in go.components.ToList()) Wake(c);
        foreach (Transform child in go.transform) Activate(child.gameObject);
    }

    internal static void Wake(Component c)
    {
        if (building > 0 || !c || !c.gameObject.activeInHierarchy) return;
        if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
        if (c is Behaviour b && b.enabledField && !b.onEnableCalled && b && c.gameObject.activeInHierarchy)
        {
            b.onEnableCalled = true;
            Send(b, "OnEnable");
        }
    }

    internal static void Deactivate(GameObject go)
    {
        foreach (Component c in go.components.ToList())
        {
            if (c is Behaviour b && b.onEnableCalled) { b.onEnableCalled = false; Send(b, "OnDisable"); }
            coroutines.RemoveAll(r => r.owner == c);
        }
        foreach (Transform child in go.transform) Deactivate(child.gameObject);
    }

    // Calls a message method by name whatever its visibility; an IEnumerator result runs as a coroutine.
    internal static bool Send(Component c, string method, object arg = null, bool hasArg = false)
    {
        MethodInfo best = null;
        foreach (MethodInfo m in Methods(c.GetType(), method))
        {
            int n = m.GetParameters().Length;
            if (n == (hasArg ? 1 : 0)) { best = m; break; }
            if (n <= 1 && best == null) best = m;
        }
        if (best == null) return false;
        object[] args = null;
        ParameterInfo[] ps = best.GetParameters();
        if (ps.Length == 1)
        {
            Type pt = ps[0].ParameterType;
            if (arg is AnimationEvent ev && !pt.IsInstanceOfType(ev))
                arg = pt == typeof(string) ? ev.stringParameter : pt == typeof(int) ? ev.intParameter : pt == typeof(float) ? (object)ev.floatParameter : ev.objectReferenceParameter;
            args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
        }
        try
        {
            object r = best.Invoke(c, args);
            if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
        }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        catch (ArgumentException e) { Debug.LogException(e); }
        return true;
    }

    private static MethodInfo[] Methods(Type type, string name)
    {
        string key = type.AssemblyQualifiedName + ":" + name;
        if (methodCache.TryGetValue(key, out MethodInfo[] found)) return found;
        var list = new List<MethodInfo>();
        for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !m.IsGenericMethodDefinition));
        return methodCache[key] = list.ToArray();
    }

    internal static void Advance(Coroutine c)
    {
        try
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext()) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                if (y is WaitForSeconds w) c.until = clock + w.seconds;
                return;
            }
        }
        catch (Exception e) { Debug.LogException(e); }
        coroutines.Remove(c);
    }

    private static bool Waiting(Coroutine c)
    {
        if (c.wait is WaitForSeconds) return clock + 1e-5 < c.until;
        if (c.wait is AsyncOperation op) return !op.isDone;
        if (c.wait is Coroutine other) return coroutines.Contains(other);
        return false;
    }
}
