// Stands in for UnityEngine.Component, Behaviour, MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    internal bool awoken;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>(false);
    public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

    public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(methodName, parameter, options); }

    internal void DestroyNow()
    {
        // A Transform is silently left in place here, whereas Unity logs an error that a Transform
        // can't be destroyed and that the game object should be destroyed instead.
        if (destroyed || this is Transform) return;
        if (this is Behaviour b && b.onEnableCalled) { b.onEnableCalled = false; FrameLoop.Send(this, "OnDisable"); }
        if (awoken) FrameLoop.Send(this, "OnDestroy");
        destroyed = true;
        gameObject.components.Remove(this);
        FrameLoop.coroutines.RemoveAll(r => r.owner == this);
    }
}

public class Behaviour : Component
{
    internal bool enabledField = true, onEnableCalled, started;

    public bool enabled
    {
        get { return enabledField; }
        set
        {
            if (enabledField == value) return;
            enabledField = value;
            if (value) FrameLoop.Wake(this);
            else if (onEnableCalled) { onEnableCalled = false; FrameLoop.Send(this, "OnDisable"); }
        }
    }

    public bool isActiveAndEnabled => enabledField && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = this, routine = routine, frame = Time.frameCount };
        c.stack.Push(routine);
        FrameLoop.coroutines.Add(c);
        FrameLoop.Advance(c);
        return c;
    }

    public void StopAllCoroutines() => FrameLoop.coroutines.RemoveAll(c => c.owner == this);

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        FrameLoop.invokes.Add(new FrameLoop.Invocation { owner = this, method = methodName, time = FrameLoop.clock + time, repeat = repeatRate });
    }
    public void CancelInvoke() => FrameLoop.invokes.RemoveAll(i => i.owner == this);
    public void CancelInvoke(string methodName) => FrameLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
}

public class YieldInstruction { }

public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public void Reset() { }
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal object wait;
    internal double until;
    internal int frame;
}

public class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

/// <summary>
/// Here both of these resume a coroutine only in the next frame's coroutine pass, because Waiting
/// treats them as plain yields; Unity resumes WaitForEndOfFrame at the end of the same frame and
/// WaitForFixedUpdate after the next physics step.
/// </summary>
public sealed class WaitForEndOfFrame : YieldInstruction { }
public sealed class WaitForFixedUpdate : YieldInstruction { }

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
    public float progress { get; internal set; }
    public bool allowSceneActivation { get; set; } = true;
}
