// Stands in for Unity's Debug, Input, Application, PlayerPrefs, Resources, Screen, Camera, colliders, assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
    public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
}

public enum KeyCode { Escape = 27 }

public struct Touch
{
    public Vector2 position { get; set; }
    public Vector2 deltaPosition { get; set; }
}

// Host sets the state before a frame; touches, presses and releases are cleared after the frame.
public static class Input
{
    private static readonly bool[] held = new bool[3], down = new bool[3];
    private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

    public static Vector3 mousePosition { get; set; }
    public static bool multiTouchEnabled { get; set; } = true;
    public static Touch[] touches { get; set; } = new Touch[0];
    public static int touchCount => touches.Length;
    public static Touch GetTouch(int index) => touches[index];

    public static bool GetMouseButtonDown(int button) => down[button];
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

    // Host: presses (true) or releases (false) a mouse button; a press is reported for the next frame.
    public static void SetMouseButton(int button, bool pressed)
    {
        if (held[button] == pressed) return;
        held[button] = pressed;
        if (pressed) down[button] = true;
    }

    // Host: GetKeyDown(key) is true for the next frame.
    public static void SetKeyDown(KeyCode key) => keysDown.Add(key);

    internal static void EndFrame()
    {
        Array.Clear(down, 0, 3);
        keysDown.Clear();
        touches = new Touch[0];
    }

    internal static void Clear() { EndFrame(); Array.Clear(held, 0, 3); mousePosition = Vector3.zero; }
}

public static class Application
{
    private static string persistent, streaming;

    public static string persistentDataPath
    {
        get { return Folder(ref persistent, "persistent"); }
        set { persistent = value; }
    }

    public static string streamingAssetsPath
    {
        get { return Folder(ref streaming, "streaming"); }
        set { streaming = value; }
    }

    private static string Folder(ref string path, string name)
    {
        if (path == null)
        {
            path = Path.Combine(Path.GetTempPath(), "unity-standin", name);
            Directory.CreateDirectory(path);
        }
        return path;
    }

    public static string version { get; set; } = "1.0";
    public static int targetFrameRate { get; set; } = -1;
    /// <summary>
    /// Only writes the URL to the console and opens nothing, whereas Unity's OpenURL opens it in
    /// the browser or in the app that handles it.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    /// <summary>
    /// Only writes a line to the console, so the program keeps running, whereas Unity's Quit ends
    /// the player.
    /// </summary>
    public static void Quit() => Console.WriteLine("Quit");
}

// Keys and values kept in PlayerPrefs.json under Application.persistentDataPath.
public static class PlayerPrefs
{
    private static Dictionary<string, string[]> prefs;
    private static string loadedFrom;

    private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

    private static Dictionary<string, string[]> Prefs
    {
        get
        {
            if (prefs == null || loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                prefs = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string[]>();
            }
            return prefs;
        }
    }

    private static string Get(string key, string type) => Prefs.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;
    /// <summary>
    /// Every Set writes the whole file at once, whereas Unity keeps changes in memory until Save is
    /// called or the application quits.
    /// </summary>
    private static void Set(string key, string type, string value) { Prefs[key] = new[] { type, value }; Save(); }

    public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "i"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
    public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, "f"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
    public static string GetString(string key, string defaultValue = "") { return Get(key, "s") ?? defaultValue; }
    public static void SetInt(string key, int value) => Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
    public static void SetFloat(string key, float value) => Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture));
    public static void SetString(string key, string value) => Set(key, "s", value);
    public static bool HasKey(string key) => Prefs.ContainsKey(key);

    public static void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
    }

    internal static void Clear() => prefs = null;
}

public static class Screen
{
    public static int width { get; set; } = 1024;
    public static int height { get; set; } = 768;
    public static float dpi { get; set; } = 160f;
}

public class Camera : Behaviour
{
    public float orthographicSize { get; set; } = 5f;
    public Rect pixelRect { get; set; } = new Rect(0f, 0f, Screen.width, Screen.height);
    public float aspect => pixelRect.width / pixelRect.height;

    public static Camera main
    {
        get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
    }

    /// <summary>
    /// Works for an orthographic camera without rotation only: position, size and pixel rectangle
    /// are used, and rotation and perspective are ignored. Unity's version handles both.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        Rect r = pixelRect;
        float unit = orthographicSize / (r.height / 2f);
        Vector3 p = transform.position;
        return new Vector3(p.x + (position.x - r.x - r.width / 2f) * unit, p.y + (position.y - r.y - r.height / 2f) * unit, p.z + position.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Rect r = pixelRect;
        float unit = orthographicSize / (r.height / 2f);
        Vector3 p = transform.position;
        return new Vector3(r.x + r.width / 2f + (position.x - p.x) / unit, r.y + r.height / 2f + (position.y - p.y) / unit, position.z - p.z);
    }
}

public class Collider : Behaviour { }
public class BoxCollider : Collider
{
    public Vector3 size { get; set; } = Vector3.one;
}
public class BoxCollider2D : Behaviour { }

public class ParticleSystem : Component { }

public class TextAsset : Object
{
    private readonly byte[] data;
    public TextAsset(string text) => data = System.Text.Encoding.UTF8.GetBytes(text);
    public string text => System.Text.Encoding.UTF8.GetString(data);
    public override string ToString() => text;
}

public class GUISkin : Object { }

public class Texture : Object
{
    public virtual int width { get; set; }
    public virtual int height { get; set; }
}

// Holds a size only; LoadImage reads it from a PNG or JPEG header (8x8 for anything else, as Unity's error image).
public class Texture2D : Texture
{
    public Texture2D(int width, int height) { this.width = width; this.height = height; }

    public bool LoadImage(byte[] data)
    {
        int w = 0, h = 0;
        if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
        {
            w = BE(data, 16, 4); h = BE(data, 20, 4);
        }
        else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
        {
            for (int p = 2; p + 9 < data.Length;)
            {
                if (data[p] != 0xFF) { p++; continue; }
                byte m = data[p + 1];
                if (m == 0xFF) { p++; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = BE(data, p + 5, 2); w = BE(data, p + 7, 2); break; }
                if (m == 0x01 || (m >= 0xD0 && m <= 0xD8)) { p += 2; continue; }
                p += 2 + BE(data, p + 2, 2);
            }
        }
        bool ok = w > 0 && h > 0;
        width = ok ? w : 8;
        height = ok ? h : 8;
        return ok;
    }

    private static int BE(byte[] b, int at, int count)
    {
        int v = 0;
        for (int i = 0; i < count; i++) v = (v << 8) | b[at + i];
        return v;
    }
}

public class Sprite : Object
{
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }
    public Vector2 pivot { get; private set; }

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
    {
        return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
    }
}

public class AndroidJavaObject : IDisposable
{
    /// <summary>
    /// The constructor and Call do nothing, and GetStatic always returns the type's default value,
    /// whereas Unity's versions call into the named Java class.
    /// </summary>
    public AndroidJavaObject(string className, params object[] args) { }
    public void Call(string methodName, params object[] args) { }
    public FieldType GetStatic<FieldType>(string fieldName) => default(FieldType);
    public void Dispose() { }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className) { }
}

public static class Resources
{
    private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    // Host: registers an asset under a path; a GameObject leaves the scene and becomes a prefab.
    public static void Register(string path, Object asset)
    {
        if (asset is GameObject go && !go.isAsset)
        {
            go.transform.SetParent(null, false);
            bool was = go.activeInHierarchy;
            FrameLoop.roots.Remove(go);
            go.isAsset = true;
            FrameLoop.HierarchyChanged(go, was);
        }
        assets[path] = asset;
    }

    public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
    public static T Load<T>(string path) where T : Object { return Load(path) as T; }

    public static T[] LoadAll<T>(string path) where T : Object
    {
        string folder = path.Trim('/');
        return assets.Where(p => folder == "" || p.Key == folder || p.Key.StartsWith(folder + "/")).Select(p => p.Value).OfType<T>().ToArray();
    }

    /// <summary>
    /// Returns an operation that is already finished and unloads nothing, whereas Unity unloads
    /// unreferenced assets over the following frames.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

    internal static void Clear()
    {
        foreach (Object o in assets.Values) if (o is GameObject go) go.MarkDestroyed(); else o.destroyed = true;
        assets.Clear();
    }
}
