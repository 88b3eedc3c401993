// Stands in for Unity's legacy Animation: clips by name, AnimationState, AnimationEvents sent to the object, float curves set on
// a component's field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum WrapMode { Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

[Serializable]
public class AnimationEvent
{
    public string functionName = "";
    public float time;
    public string stringParameter = "";
    public float floatParameter;
    public int intParameter;
    public Object objectReferenceParameter;
    public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
}

public class AnimationClip : Object
{
    private readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
    private readonly List<(string path, Type type, string field, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
    public float length { get; set; }
    public WrapMode wrapMode { get; set; }
    public AnimationEvent[] events
    {
        get { return eventList.ToArray(); }
        set { eventList.Clear(); eventList.AddRange(value); eventList.Sort((a, b) => a.time.CompareTo(b.time)); }
    }
    public void AddEvent(AnimationEvent evt) { events = events.Concat(new[] { evt }).ToArray(); }
    /// <summary>
    /// Curves here drive only public instance fields named exactly by propertyName, set through
    /// reflection at each Sample, whereas Unity also binds properties and member paths such as
    /// "localPosition.x".
    /// </summary>
    public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { curves.Add((relativePath, type, propertyName, curve)); }

    // Sets each curve's value at time on its component of the object at its path under root.
    internal void Sample(GameObject root, float time)
    {
        foreach (var c in curves)
        {
            Transform t = root.transform.Find(c.path);
            Component target = t != null ? t.gameObject.GetComponent(c.type) : null;
            if (target) c.type.GetField(c.field, BindingFlags.Public | BindingFlags.Instance).SetValue(target, c.curve.Evaluate(time));
        }
    }
}

[Serializable]
public class AnimationState
{
    public AnimationClip clip;
    public string name;
    public float speed = 1f, weight = 1f, time;
    public int layer;
    public bool enabled;
    public WrapMode wrapMode;
    public float length => clip.length;
}

public sealed class Animation : Behaviour, IEnumerable
{
    private List<AnimationState> states = new List<AnimationState>();
    public AnimationClip clip;
    public bool playAutomatically = true;
    public WrapMode wrapMode;

    public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
    public bool isPlaying => states.Any(s => s.enabled);
    public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();

    public void AddClip(AnimationClip clip, string newName)
    {
        states.RemoveAll(s => s.name == newName);
        states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
    }

    public bool Play() => clip != null && Play(states.FirstOrDefault(s => s.clip == clip)?.name ?? clip.name);

    public bool Play(string animation)
    {
        AnimationState st = this[animation];
        if (st == null) return false;
        foreach (AnimationState s in states) if (s.layer == st.layer) s.enabled = false;
        st.enabled = true;
        st.time = st.speed < 0f && st.time <= 0f ? st.length : st.speed < 0f ? st.time : 0f;
        if (st.speed >= 0f) Fire(st, -1f, 0f);
        return true;
    }

    private void OnEnable()
    {
        if (playAutomatically && clip != null && !isPlaying) Play();
    }

    internal void Tick(float dt)
    {
        foreach (AnimationState s in states.ToList())
        {
            if (!s.enabled) continue;
            float from = s.time, to = from + dt * s.speed, len = s.length;
            WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
            // PingPong is handled as Loop here, so the time wraps back to the start (or to the end
            // when reversed), whereas Unity plays the clip forward and then backward.
            bool loop = mode == WrapMode.Loop || mode == WrapMode.PingPong;
            if (s.speed >= 0f)
            {
                s.clip.Sample(gameObject, Math.Min(to, len));
                Fire(s, from, Math.Min(to, len));
                if (to >= len) { if (loop && len > 0f) { s.time = to % len; Fire(s, -1f, s.time); } else End(s, len); }
                else s.time = to;
            }
            else
            {
                s.clip.Sample(gameObject, Math.Max(to, 0f));
                Fire(s, Math.Max(to, 0f), from, true);
                if (to <= 0f) { if (loop && len > 0f) s.time = len + to % len; else End(s, 0f); }
                else s.time = to;
            }
            if (!this) return;
        }
    }

    private void End(AnimationState s, float at)
    {
        if (s.wrapMode == WrapMode.ClampForever || wrapMode == WrapMode.ClampForever) { s.time = at; return; }
        s.enabled = false;
        s.time = 0f;
    }

    // Sends every event with from < time <= to (from <= time <= to when reversed) to the object.
    private void Fire(AnimationState s, float from, float to, bool reverse = false)
    {
        foreach (AnimationEvent e in s.clip.events)
        {
            bool hit = reverse ? e.time >= from && e.time < to : e.time > from && e.time <= to;
            if (!hit || !this || !s.enabled) continue;
            bool received = false;
            foreach (Component c in gameObject.components.ToList())
                if (c is MonoBehaviour && c) received |= FrameLoop.Send(c, e.functionName, e, true);
            if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + s.name + "' has no receiver!");
        }
    }
}

[Serializable]
public struct Keyframe
{
    public float time, value;
}

// Linear between keys (Unity's are Hermite); no keys give 0.
[Serializable]
public class AnimationCurve
{
    public Keyframe[] keys;

    public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
        new AnimationCurve { keys = new[] { new Keyframe { time = timeStart, value = valueStart }, new Keyframe { time = timeEnd, value = valueEnd } } };

    public float Evaluate(float time)
    {
        if (keys.Length == 0) return 0f;
        int i = Array.FindIndex(keys, k => time <= k.time);
        if (i <= 0) return keys[i < 0 ? keys.Length - 1 : 0].value;
        Keyframe a = keys[i - 1], b = keys[i];
        return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
    }
}
