// Plays Unity's part: sets the folders and the content server, builds the first scene and runs frames on typed commands.
using System;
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
                else if (command == "click")
                {
                    GameObject go = GameObject.Find(arg);
                    if (go == null) Console.WriteLine("no active object at " + arg);
                    else { Input.SetMouseButton(0, true); UICamera.Click(go); FrameLoop.Step(0.1f); Input.SetMouseButton(0, false); FrameLoop.Step(0.1f); }
                }
                else if (command != "") Console.WriteLine("unknown command: " + command + " (click PATH, wait SECONDS, print, back, quit)");
            }
            return 0;
        }

        static string Setting(string[] args, int index, string env)
        {
            string v = args.Length > index && args[index] != "-" ? args[index] : Environment.GetEnvironmentVariable(env);
            return string.IsNullOrEmpty(v) ? null : v;
        }

        // The screen: active, visible objects that show something (label text, toggle, slider, texture) or take taps (*), with their parents.
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.root.gameObject).Distinct().ToList())
                Print(root, 0, sb);
            return sb.ToString();
        }

        static bool Print(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return false;
            UIRect rect = go.GetComponent<UIRect>();
            if (rect != null && rect.alpha <= 0.001f) return false;
            string info = rect == null || rect.enabled ? Info(go) : null;
            var children = new StringBuilder();
            foreach (Transform child in go.transform) Print(child.gameObject, depth + 1, children);
            if (info == null && children.Length == 0) return false;
            sb.Append(new string(' ', depth * 2)).Append(go.name).Append(info ?? "").Append('\n').Append(children);
            return true;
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
