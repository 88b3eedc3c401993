// Plays Unity's part: sets the folders and the content server, builds the first scene and runs frames on typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts.Shared.Engine.UI;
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
            string server = Setting(args, 2, "CONTENT_SERVER") ?? SampleContent.Write(Path.Combine(run, "server"));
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
                else if (command == "click") Report(Click(arg), arg);
                else if (command == "hold" && Numbers(arg, 1, out string path, out float[] v)) Report(Hold(path, v[0]), path);
                else if (command == "drag" && Numbers(arg, 2, out path, out v)) Report(Drag(path, v[0], v[1]), path);
                else if (command == "pinch" && Numbers(arg, 1, out path, out v)) Report(Pinch(path, v[0]), path);
                else if (command == "slide" && Numbers(arg, 1, out path, out v)) Report(Slide(path, v[0]), path);
                else if (command == "away") FrameLoop.Away();
                else if (command == "gallery") { if (!Gallery(arg)) Console.WriteLine("no picture " + arg + " or no menu to hand it to"); }
                else if (command == "show") { if (!Show(arg)) Console.WriteLine("cannot show " + arg + " here; the screens: " + string.Join(", ", Unopened.Select(u => u.Item1.Name + " (" + u.Item2 + ")"))); }
                else if (command != "") Console.WriteLine("unknown command: " + line + " (click PATH, hold PATH SECONDS, drag PATH DX DY, pinch PATH SCALE, slide PATH VALUE, gallery FILE, show NAME, away, wait SECONDS, print, back, quit)");
            }
            return 0;
        }

        static void Report(bool done, string path)
        {
            if (!done) Console.WriteLine("nothing to tap at " + path);
        }

        // The last count words of arg as numbers, the words before them as the path.
        static bool Numbers(string arg, int count, out string path, out float[] values)
        {
            string[] words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            path = string.Join(" ", words.Take(words.Length - count));
            values = words.Skip(words.Length - count).Select(w => float.TryParse(w, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
            return words.Length > count && !values.Any(float.IsNaN);
        }

        // A tap on what print shows as tappable at path: press, one frame, release and click, one frame.
        public static bool Click(string path) { return Hold(path, 0.1f); }

        // A press held for seconds of game time, then released and clicked.
        public static bool Hold(string path, float seconds)
        {
            GameObject go = Tappable(path);
            if (go == null) return false;
            Down(go); FrameLoop.Run(seconds);
            Up(go, true); FrameLoop.Step(0.1f);
            return true;
        }

        // A press, a drag of dx, dy screen pixels over five frames, and a release (no click after a drag).
        public static bool Drag(string path, float dx, float dy)
        {
            GameObject go = Tappable(path);
            if (go == null) return false;
            Down(go); FrameLoop.Step(0.1f);
            Vector2 step = new Vector2(dx, dy) / 5f;
            for (int i = 0; i < 5; i++)
            {
                Input.mousePosition += (Vector3)step;
                UICamera.Drag(go, step);
                if (go) go.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
                FrameLoop.Step(0.1f);
            }
            Up(go, false); FrameLoop.Step(0.1f);
            return true;
        }

        // Two touches 200 pixels apart around the object that end scale times as far apart, over five frames.
        public static bool Pinch(string path, float scale)
        {
            GameObject go = Tappable(path);
            if (go == null) return false;
            Vector2 at = ScreenPoint(go);
            float half = 100f;
            for (int i = 1; i <= 5; i++)
            {
                float now = 100f * (1f + (scale - 1f) * i / 5f), d = now - half;
                half = now;
                Input.touches = new[] { new Touch { position = at - new Vector2(now, 0f), deltaPosition = new Vector2(-d, 0f) },
                    new Touch { position = at + new Vector2(now, 0f), deltaPosition = new Vector2(d, 0f) } };
                Input.mousePosition = Input.touches[0].position;
                FrameLoop.Step(0.1f);
            }
            FrameLoop.Step(0.1f);
            return true;
        }

        // The slider's thumb dragged to value: press, the value, release.
        public static bool Slide(string path, float value)
        {
            GameObject go = Tappable(path);
            UIProgressBar bar = go != null ? go.GetComponent<UIProgressBar>() : null;
            if (bar == null) return false;
            Down(go);
            bar.value = value;
            FrameLoop.Step(0.1f);
            Up(go, false);
            if (bar.onDragFinished != null) bar.onDragFinished();
            FrameLoop.Step(0.1f);
            return true;
        }

        // The device's photo picker: leaves the chosen picture where the game reads it and tells the menu, as the platform does.
        public static bool Gallery(string file)
        {
            GameObject menu = GameObject.Find("UI Root/Menu");
            if (menu == null || !File.Exists(file)) return false;
            File.Copy(file, MyImagesGallery.ChosenImagePath, true);
            menu.SendMessage("IsImageFromGalleryChosen", "true");
            FrameLoop.Step(0.1f);
            return true;
        }

        // The screens that nothing in the program opens, with the scene they belong to; show pushes one as their missing caller would.
        static readonly (Type, string)[] Unopened = { (typeof(Game.UI.FriendsViewController), "menu"),
            (typeof(FinishGameViewController), "game"), (typeof(Game.UI.MagnetViewController), "game") };

        public static bool Show(string name)
        {
            Type type = Unopened.FirstOrDefault(u => u.Item1.Name == name && u.Item2 == UnityEngine.SceneManagement.SceneManager.GetActiveScene().name).Item1;
            if (type == null) return false;
            NavigationController.PushViewControllerPopUp((ViewControllerBase)Activator.CreateInstance(type));
            FrameLoop.Step(0.1f);
            return true;
        }

        static void Down(GameObject go)
        {
            Input.mousePosition = ScreenPoint(go);
            Input.SetMouseButton(0, true);
            go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            UICamera.Press(go);
        }

        static void Up(GameObject go, bool click)
        {
            Input.SetMouseButton(0, false);
            if (go) go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            UICamera.Release(go, click);
        }

        static Vector3 ScreenPoint(GameObject go)
        {
            Camera camera = Camera.main;
            return camera != null ? camera.WorldToScreenPoint(go.transform.position) : Vector3.zero;
        }

        // What print marks * at path: active, visible, with a collider, all its colliders enabled and, for a button, enabled.
        static GameObject Tappable(string path)
        {
            GameObject go = Find(path);
            if (go == null || !go.activeInHierarchy) return null;
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<UIRect>().Any(r => r.alpha <= 0.001f)) return null;
            return Takes(go) == true ? go : null;
        }

        // True when the object takes taps, false when its collider or button is disabled, null when it has neither.
        static bool? Takes(GameObject go)
        {
            Behaviour[] colliders = go.GetComponents<Behaviour>().Where(c => c is Collider || c is BoxCollider2D).ToArray();
            UIButton button = go.GetComponent<UIButton>();
            if (colliders.Length == 0 && button == null) return null;
            return colliders.Length > 0 && colliders.All(c => c.enabled) && (button == null || button.isEnabled);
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
            UI2DSprite sprite = go.GetComponent<UI2DSprite>();
            if (button != null && sprite != null && sprite.sprite2D != null) s.Append(" (" + sprite.sprite2D.name + ")");
            else if (s.Length == 0 && button == null && (go.GetComponent<UISprite>() != null || sprite != null)) s.Append(" (sprite)");
            bool? takes = Takes(go);
            if (takes != null) s.Append(takes == true ? " *" : " (disabled)");
            return s.Length > 0 ? s.ToString() : null;
        }
    }
}
