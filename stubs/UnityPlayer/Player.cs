// The short example that does Unity's part: it makes the start scene with the project's Startup (as Unity does) and
// runs the player loop (stubs/UnityEngine/PlayerLoop.cs), reading commands from standard input, one a line:
//   wait SECONDS   run the loop for that much game time
//   click PATH     the Button's onClick and the pointer down/up/click handlers of the object at PATH (or its parents)
//                  (of same-named siblings on the path, the active one; NAME[k] on the path: the k-th of them shown)
//   drag PATH DX DY  a finger's swipe by DX, DY pixels over the object at PATH (or its parents): pointer down, begin-drag,
//                  6 frames of moves (the touch and the mouse move with it), end-drag, pointer up
//   key NAME       a key pressed and let go in one frame (KeyCode name: `key Escape` is Android's Back)
//   type PATH TEXT  TEXT (no spaces) typed into the InputField at PATH: its text and onValueChanged, then one frame
//   pause, resume  the app goes to the background and comes back (OnApplicationPause), then one frame
//   tree [PATH]    print the active hierarchy (or the part at PATH) with each Text's text; [click] and [drag] mark what takes them
//   quit
// Started with --android, it runs as an Android build (Application.platform), where the Back key works.
// Started with --game monkey|siri|servertest, the start scene holds the developers' MonkeyStartup, SiriStartup or
// ServerTestStartup in place of Startup (Monkey and Siri start in their game's scene, monkeygame/sirigame, with placeholder
// art); `click LABEL` presses an OnGUI button that GUILayout drew.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using com.zalrotor.zenmeria.main.main;
using com.zalrotor.zenmeria.monkey.main;
using com.zalrotor.zenmeria.siri.main;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityPlayer
{
    public static class Player
    {
        const string Usage = "commands: wait SECONDS | click PATH | drag PATH DX DY | key NAME | type PATH TEXT | pause | resume | tree [PATH] | quit";

        public static void Main(string[] args)
        {
            if (args.Contains("--android")) Application.platform = RuntimePlatform.Android;
            bool script = Console.IsInputRedirected;
            if (Environment.GetEnvironmentVariable("ZENMERIA_SERVER") == null)
                Environment.SetEnvironmentVariable("ZENMERIA_SERVER", GameServer.GameServerHost.Start());
            Console.WriteLine("game server: " + Environment.GetEnvironmentVariable("ZENMERIA_SERVER"));
            if (!script) Console.WriteLine(Usage);
            int game = Array.IndexOf(args, "--game");
            Start(game >= 0 && game + 1 < args.Length ? args[game + 1] : null);
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (script) Console.WriteLine("> " + line);
                if (!Execute(line, Console.Out)) break;
            }
        }

        /// <summary>Does what Unity does with the project's start scene: its roots "Main Camera", "NavigatorContainer" (which
        /// MainNavigatorServices looks up) and a GameObject with Startup, which the loop starts at its first frame.</summary>
        public static MonoBehaviour Start(string game = null)
        {
            if (game == "monkey" || game == "siri") // the game's own scene, as the developer opens it: its art is placeholders
            { AssetBundle.LoadFromFile(game + "game").GetAllScenePaths(); UnityEngine.SceneManagement.SceneManager.LoadScene(game + "game"); PlayerLoop.Frame(); }
            else new GameObject("Main Camera").AddComponent<Camera>();
            new GameObject("NavigatorContainer");
            new GameObject("EventSystem").AddComponent<EventSystem>(); // as each Unity scene with a UI has
            var start = new GameObject("Startup");
            switch (game)
            {
                case "monkey": return start.AddComponent<MonkeyStartup>();
                case "siri": return start.AddComponent<SiriStartup>();
                case "servertest": return start.AddComponent<ServerTestStartup>();
                default: return start.AddComponent<Startup>();
            }
        }

        /// <summary>Runs one command line; false for quit.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words.FirstOrDefault())
            {
                case null: break;
                case "quit": return false;
                case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds): PlayerLoop.Run(seconds); break;
                case "click" when !Indexed(arg) && GameObject.Find(arg) == null && PlayerLoop.PressGui(arg): PlayerLoop.Frame(); break;
                case "click" when arg.Length > 0: Click(arg, output); break;
                case "drag" when Regex.Match(arg, @"^(.+) (-?[\d.]+) (-?[\d.]+)$") is { Success: true } m:
                    Drag(m.Groups[1].Value, new Vector2(Number(m.Groups[2].Value), Number(m.Groups[3].Value)), output); break;
                case "pause" or "resume": PlayerLoop.Pause(words[0] == "pause"); PlayerLoop.Frame(); break;
                case "key" when Enum.TryParse<KeyCode>(arg, out var key): Input.keysUp.Add(key); PlayerLoop.Frame(); Input.keysUp.Clear(); break;
                case "type" when Regex.Match(arg, @"^(.+) (\S+)$") is { Success: true } m:
                    Find(m.Groups[1].Value, output, go =>
                    {
                        if (go.GetComponent<InputField>() is not { } field) { output.WriteLine("no InputField at " + m.Groups[1].Value); return; }
                        field.text = m.Groups[2].Value;
                        PlayerLoop.Frame();
                    }); break;
                case "tree" when arg.Length == 0: foreach (var t in Transform.roots.ToArray()) Tree(t, "", output); break;
                case "tree": Find(arg, output, go => Tree(go.transform, "", output)); break;
                default: output.WriteLine(Usage); break;
            }
            return true;
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static void Find(string path, TextWriter output, Action<GameObject> then)
        {
            var go = (Indexed(path) ? null : GameObject.Find(path)) ?? Active(Transform.roots.ToArray(), path.Split('/'), 0)?.gameObject;
            if (go == null) output.WriteLine("no active object at " + path);
            else then(go);
        }

        // A path from a root through active objects only: of same-named siblings (a screen's GenericButtons), the one shown.
        static bool Indexed(string path) => Regex.IsMatch(path, @"\[\d+\](/|$)");

        static Transform Active(System.Collections.Generic.IEnumerable<Transform> level, string[] parts, int i)
        {
            var k = Regex.Match(parts[i], @"^(.+)\[(\d+)\]$"); // NAME[k]: the k-th shown of the siblings so named
            var shown = level.Where(t => t.gameObject.activeSelf && t.name == (k.Success ? k.Groups[1].Value : parts[i]));
            if (k.Success) shown = shown.Skip(int.Parse(k.Groups[2].Value) - 1).Take(1);
            return shown.Select(t => i == parts.Length - 1 ? t : Active(t.children, parts, i + 1)).FirstOrDefault(t => t != null);
        }

        static bool Live(Component c) => c is not Behaviour b || b.isActiveAndEnabled;
        static bool Clickable(GameObject go) => go.components.Any(c => Live(c) && c is Button or IPointerDownHandler or IPointerUpHandler or IPointerClickHandler);
        static bool Draggable(GameObject go) => go.components.Any(c => Live(c) && c is IDragHandler);
        static bool Pressable(GameObject go) => go.components.Any(c => Live(c) && c is IPointerDownHandler or IPointerUpHandler);

        static void Tree(Transform t, string indent, TextWriter output)
        {
            if (!t.gameObject.activeSelf || t.gameObject.hideFlags == HideFlags.HideAndDontSave) return; // as Unity's Hierarchy window
            var text = t.gameObject.components.OfType<Text>().FirstOrDefault();
            output.WriteLine(indent + t.name + (text != null ? " \"" + text.text.Replace("\n", "\\n") + "\"" : "") + (Clickable(t.gameObject) ? " [click]" : "") + (Draggable(t.gameObject) ? " [drag]" : ""));
            foreach (var ch in t.children.ToArray()) Tree(ch, indent + "  ", output);
        }

        // As Unity's event system, for a finger that swipes from the middle of the screen: the press (pointer down, and up where
        // the finger lifts) and the drag go each to the nearest object, up from the one at PATH, that takes them; the touch (and
        // the mouse) moves with the finger.
        static void Drag(string path, Vector2 by, TextWriter output) => Find(path, output, go =>
        {
            const int moves = 6;
            GameObject dragged = Nearest(go, Draggable), pressed = Nearest(go, Pressable);
            if (dragged == null && pressed == null) { output.WriteLine("nothing to drag at " + path); return; }
            var data = new PointerEventData(EventSystem.current) { delta = by / moves };
            var handlers = (dragged?.components ?? new()).Where(Live).ToArray();
            var presses = (pressed?.components ?? new()).Where(Live).ToArray();
            Finger(new Vector2(Screen.width, Screen.height) / 2);
            try
            {
                foreach (var h in presses.OfType<IPointerDownHandler>()) h.OnPointerDown(data);
                foreach (var h in handlers.OfType<IBeginDragHandler>()) h.OnBeginDrag(data);
                for (int i = 0; i < moves; i++)
                {
                    Finger(Input.GetTouch(0).position + data.delta);
                    foreach (var h in handlers.OfType<IDragHandler>()) h.OnDrag(data);
                    PlayerLoop.Frame();
                }
                foreach (var h in handlers.OfType<IEndDragHandler>()) h.OnEndDrag(data);
                foreach (var h in presses.OfType<IPointerUpHandler>()) h.OnPointerUp(data);
            }
            catch (Exception e) { Application.Log(LogType.Exception, e); }
            Input.touches.Clear();
        });

        static GameObject Nearest(GameObject go, Func<GameObject, bool> takes)
        {
            while (go != null && !takes(go)) go = go.transform.parent?.gameObject;
            return go;
        }

        static void Finger(Vector2 at)
        {
            Input.touches.Clear();
            Input.touches.Add(new Touch { position = at });
            Input.mousePosition = at;
        }

        static void Click(string path, TextWriter output) => Find(path, output, go =>
        {
            go = Nearest(go, Clickable);
            if (go == null) { output.WriteLine("nothing to click at " + path); return; }
            var data = new PointerEventData(EventSystem.current);
            var handlers = go.components.Where(Live).ToArray();
            try
            {
                foreach (var h in handlers.OfType<IPointerDownHandler>()) h.OnPointerDown(data);
                foreach (var h in handlers.OfType<IPointerUpHandler>()) h.OnPointerUp(data);
                foreach (var h in handlers.OfType<IPointerClickHandler>()) h.OnPointerClick(data);
                foreach (var b in handlers.OfType<Button>()) if (b.interactable) b.onClick.Invoke();
            }
            catch (Exception e) { Application.Log(LogType.Exception, e); }
        });
    }
}
