using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Starts the game from a clean slate for one test, as a new process would: the engine's objects,
// the game's static state, and fresh persistent, streaming and content-server folders.
public static class GameRun
{
    private const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private static List<KeyValuePair<FieldInfo, object>> _initial;

    public static string Folder { get; private set; }

    // The game's static state is recorded before any test runs, so no test's leftovers become the start.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Record()
    {
        Fresh();
        // The store's static constructor read the content while recording; the content loads anew per start.
        typeof(DLC.Content).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(DLC.Content).GetField("_myImages", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        _initial = null;
        Fresh();
    }

    // Clears engine and game state and points the app at new empty folders.
    public static void Fresh()
    {
        FrameLoop.Reset();
        Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        Application.persistentDataPath = Path.Combine(Folder, "persistent");
        Application.streamingAssetsPath = Path.Combine(Folder, "streaming");
        Directory.CreateDirectory(Application.persistentDataPath);
        Directory.CreateDirectory(Application.streamingAssetsPath);
        if (_initial == null)
        {
            Type[] types = typeof(UIManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
            foreach (Type t in types) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            _initial = types.SelectMany(t => t.GetFields(Statics)).Where(f => !f.IsLiteral)
                .Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null)))).ToList();
        }
        foreach (var pair in _initial)
        {
            object now = pair.Key.GetValue(null);
            if (pair.Key.IsInitOnly)
            {
                if (now is IList list && !(now is Array)) { list.Clear(); foreach (object o in (IList)pair.Value) list.Add(o); }
                else if (now is IDictionary map) { map.Clear(); foreach (DictionaryEntry e in (IDictionary)pair.Value) map.Add(e.Key, e.Value); }
            }
            else pair.Key.SetValue(null, Copy(pair.Value));
        }
    }

    // Starts the game as the host does, on the sample content server, and runs the given game time.
    public static void Start(float seconds = 6f)
    {
        Fresh();
        string server = Host.SampleContent.Write(Path.Combine(Folder, "server"));
        Host.Scenes.RegisterAll(Application.persistentDataPath, Application.streamingAssetsPath, server);
        FrameLoop.Step(0.1f);
        FrameLoop.Run(seconds);
    }

    // As Start, on the sample content with its content.json changed by edit.
    public static void StartEdited(Func<string, string> edit, float seconds = 6f)
    {
        Fresh();
        string server = Host.SampleContent.Write(Path.Combine(Folder, "server"));
        string json = Path.Combine(server, "content.json");
        File.WriteAllText(json, edit(File.ReadAllText(json)));
        Host.Scenes.RegisterAll(Application.persistentDataPath, Application.streamingAssetsPath, server);
        FrameLoop.Step(0.1f);
        FrameLoop.Run(seconds);
    }

    // Starts the game again on the last start's folders, as a second launch of the app does.
    public static void Restart(float seconds = 6f)
    {
        RestartWithServer(Path.Combine(Folder, "server"), seconds);
    }

    // As Restart, with the content server at another folder.
    public static void RestartWithServer(string server, float seconds = 6f)
    {
        string folder = Folder;
        Fresh();
        Directory.Delete(Folder, true);
        Folder = folder;
        Host.Scenes.RegisterAll(Path.Combine(folder, "persistent"), Path.Combine(folder, "streaming"), server);
        FrameLoop.Step(0.1f);
        FrameLoop.Run(seconds);
    }

    // The host's commands, as a user types them; each fails the test when nothing tappable is there.
    public static void Click(string path) { Must(Host.Program.Click(path), path); }
    public static void Hold(string path, float seconds) { Must(Host.Program.Hold(path, seconds), path); }
    public static void Drag(string path, float dx, float dy) { Must(Host.Program.Drag(path, dx, dy), path); }
    public static void Pinch(string path, float scale) { Must(Host.Program.Pinch(path, scale), path); }
    public static void Slide(string path, float value) { Must(Host.Program.Slide(path, value), path); }
    public static void Show(string name) { Must(Host.Program.Show(name), name); }

    private static void Must(bool done, string what)
    {
        if (!done) throw new InvalidOperationException("nothing to tap at " + what);
    }

    public static string Screen { get { return Host.Program.Screen(); } }

    private static object Copy(object value)
    {
        if (value is IList list && !(value is Array) && value.GetType().GetConstructor(Type.EmptyTypes) != null)
        {
            var copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object o in list) copy.Add(o);
            return copy;
        }
        if (value is IDictionary map && value.GetType().GetConstructor(Type.EmptyTypes) != null)
        {
            var copy = (IDictionary)Activator.CreateInstance(value.GetType());
            foreach (DictionaryEntry e in map) copy.Add(e.Key, e.Value);
            return copy;
        }
        return value;
    }
}
