// Plays Unity's part: sets the folders and the content server, builds the first scene and runs frames on typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        // Arguments: [persistent folder] [streaming folder] [content server]; or PERSISTENT_DATA, STREAMING_ASSETS, CONTENT_SERVER.
        public static int Main(string[] args)
        {
            string run = Path.Combine(Path.GetTempPath(), "puzzle-host-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff"));
            string persistent = Setting(args, 0, "PERSISTENT_DATA") ?? Path.Combine(run, "persistent");
            string streaming = Setting(args, 1, "STREAMING_ASSETS") ?? Path.Combine(run, "streaming");
            string server = Setting(args, 2, DLC.Location.SERVER_SETTING) ?? SampleContent.Write(Path.Combine(run, "server"));
            Console.WriteLine("persistent: " + persistent + "\nstreaming: " + streaming + "\nserver: " + server);
            Scenes.RegisterAll(persistent, streaming, server);
            FrameLoop.Step(0.1f);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                int space = line.IndexOf(' ');
                string command = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
                Console.WriteLine("> " + line);
                if (command == "quit") break;
                else if (command == "wait" && float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s)) FrameLoop.Run(s);
                else if (command == "print") Console.Write(Screen());
                else if (command == "back") { Input.SetKeyDown(KeyCode.Escape); FrameLoop.Step(0.1f); }
                else if (command == "click") { if (!Click(arg)) Console.WriteLine("no active object at " + arg); }
                else if (command != "") Console.WriteLine("unknown command: " + command + " (click PATH, wait SECONDS, print, back, quit)");
            }
            return 0;
        }

        // A tap on the active object at path: press, one frame, release and click, one frame.
        public static bool Click(string path)
        {
            GameObject go = Find(path);
            if (go == null) return false;
            Input.SetMouseButton(0, true); UICamera.Press(go); FrameLoop.Step(0.1f);
            Input.SetMouseButton(0, false); UICamera.Release(go); FrameLoop.Step(0.1f);
            return true;
        }

        // As GameObject.Find takes a path; "PATH#N" picks the N-th active match (from 1).
        static GameObject Find(string path)
        {
            int hash = path.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(path.Substring(hash + 1), out int n)) return GameObject.Find(path);
            string[] parts = path.Substring(0, hash).Split('/');
            return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t =>
            {
                Transform p = t;
                for (int i = parts.Length - 1; i >= 0; i--, p = p.parent) if (p == null || p.name != parts[i]) return false;
                return true;
            }).Select(t => t.gameObject).Skip(n - 1).FirstOrDefault();
        }

        static string Setting(string[] args, int index, string env)
        {
            string v = args.Length > index && args[index] != "-" ? args[index] : Environment.GetEnvironmentVariable(env);
            return string.IsNullOrEmpty(v) ? null : v;
        }

        // The screen: active, visible objects that show something (label text, toggle, slider, texture, sprite) or take taps (*),
        // under their parents; a parent showing nothing with one such child shares its line as a path.
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.root.gameObject).Distinct().ToList())
                foreach (string line in Lines(root) ?? new List<string>()) sb.Append(line).Append('\n');
            return sb.ToString();
        }

        static List<string> Lines(GameObject go)
        {
            UIRect rect = go.GetComponent<UIRect>();
            if (!go.activeInHierarchy || go.GetComponents<UIRect>().Any(r => r.alpha <= 0.001f)) return null;
            string info = rect == null || rect.enabled ? Info(go) : null;
            List<List<string>> children = go.transform.Cast<Transform>().Select(t => Lines(t.gameObject)).Where(l => l != null).ToList();
            if (info == null && children.Count == 0) return null;
            if (info == null && children.Count == 1) { children[0][0] = go.name + "/" + children[0][0]; return children[0]; }
            var lines = new List<string> { go.name + info };
            foreach (List<string> child in children) lines.AddRange(child.Select(l => "  " + l));
            return lines;
        }

        static string Info(GameObject go)
        {
            var s = new StringBuilder();
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text)) s.Append(" \"" + label.text + "\"");
            UIToggle toggle = go.GetComponent<UIToggle>();
            if (toggle != null) s.Append(toggle.value ? " [x]" : " [ ]");
            UIProgressBar bar = go.GetComponent<UIProgressBar>();
            if (bar != null) s.Append(" =" + bar.value.ToString("0.##"));
            UITexture texture = go.GetComponent<UITexture>();
            if (texture != null && texture.mainTexture != null) s.Append(" <" + texture.mainTexture.name + " " + texture.mainTexture.width + "x" + texture.mainTexture.height + ">");
            UIButton button = go.GetComponent<UIButton>();
            if (s.Length == 0 && button == null && (go.GetComponent<UISprite>() != null || go.GetComponent<UI2DSprite>() != null)) s.Append(" (sprite)");
            if (button != null || go.GetComponent<Collider>() != null || go.GetComponent<BoxCollider2D>() != null) s.Append(button != null && !button.isEnabled ? " (disabled)" : " *");
            return s.Length > 0 ? s.ToString() : null;
        }
    }
}
