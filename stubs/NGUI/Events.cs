// Stands in for NGUI's EventDelegate, UIEventListener and UICamera (with Press, Drag and Release for the host's touches).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot;
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }
	// As the editor wires it: a method of the target, found by name.
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, flags, null, System.Type.EmptyTypes, null);
			if (m != null) { m.Invoke(mTarget, null); return true; }
		}
		// A method with parameters gets what the editor's unset parameter fields give: defaults, else null.
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = System.Array.Find(t.GetMethods(flags), x => x.Name == mMethodName);
			if (m != null) { m.Invoke(mTarget, System.Array.ConvertAll(m.GetParameters(), p => p.HasDefaultValue ? p.DefaultValue : null)); return true; }
		}
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (!list.Contains(ev)) list.Add(ev);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UICamera : MonoBehaviour
{
	public delegate void BoolDelegate(GameObject go, bool state);

	public static BoolDelegate onPress;
	static GameObject mLastClicked;
	static float mLastClickTime = -1f;

	// For the host: the press alone, so frames can pass before the release.
	public static void Press(GameObject go) { if (go != null && go.activeInHierarchy) Press(go, true); }
	// For the host: the release and the click that follows it (none after a drag); a second click within 0.35 s is a double click.
	public static void Release(GameObject go, bool click = true)
	{
		if (go == null || !go.activeInHierarchy) return;
		Press(go, false);
		if (!click) return;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		if (mLastClicked == go && Time.time - mLastClickTime < 0.35f)
		{
			go.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
			mLastClicked = null;
		}
		else
		{
			mLastClicked = go;
			mLastClickTime = Time.time;
		}
	}

	// For the host: the pressed object dragged by delta screen pixels.
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	static void Press(GameObject go, bool pressed)
	{
		if (onPress != null) onPress(go, pressed);
		go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}
}
