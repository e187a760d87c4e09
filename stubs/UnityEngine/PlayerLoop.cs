// Stand-in for the Unity engine: the player loop, which Unity runs and the UnityPlayer example (or a test) drives here.
// Each Frame advances game time by a fixed step, loads a requested scene, hands finished downloads over on the main
// thread, and sends the messages (found by reflection), Invokes and coroutines in Unity's order. An exception thrown
// in one of them is logged, as Unity does, and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("UnityPlayer")]

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float step = 1 / 30f;
        static int frame;
        static bool endOfFrame;
        static float levelLoaded;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const float failAfter = 2; // game seconds before a fetch that reached no server ends with its error
        static readonly List<(Task task, Action done, float due)> pending = new List<(Task, Action, float)>();
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        /// <summary>Runs frames for <paramref name="seconds"/> of game time (or until Application.Quit).</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / step); n > 0 && !Application.quitRequested; n--) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = step;
            Time.time = frame * step;
            if (SceneManager.requested != null) LoadScene();
            Time.timeSinceLevelLoad = Time.time - levelLoaded;
            HandOver();
            var all = MonoBehaviour.live.ToArray();
            foreach (var mb in all) Sync(mb);
            foreach (var mb in all)
                if (Ready(mb) && !mb.started) { mb.started = true; if (Send(mb, "Start") is IEnumerator e) mb.StartCoroutine(e); }
            foreach (var mb in all) if (Ready(mb)) Send(mb, "Update");
            foreach (var mb in all) { Invokes(mb); Coroutines(mb); }
            foreach (var mb in all) if (Ready(mb)) Send(mb, "LateUpdate");
            GUILayout.drawn.Clear();
            foreach (var mb in all) if (Ready(mb)) Send(mb, "OnGUI");
            endOfFrame = true;
            foreach (var mb in all) Coroutines(mb);
            endOfFrame = false;
        }

        /// <summary>Presses the OnGUI button with that label, if GUILayout drew one in the last frame: the next OnGUI sees it.</summary>
        public static bool PressGui(string label)
        {
            if (!GUILayout.drawn.Contains(label)) return false;
            GUILayout.pressed = label;
            return true;
        }

        /// <summary>Sends OnApplicationPause(paused) to every behaviour, as Unity does when the app goes to the background and back.</summary>
        public static void Pause(bool paused)
        {
            foreach (var mb in MonoBehaviour.live.ToArray()) if (mb.awoken && !mb.destroyed) Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>Hands the end of a background task (a request) to the main thread: the next frame waits for it, then runs
        /// <paramref name="done"/>; a task that failed (no server reached) is handed over once a short timeout of game time passed.</summary>
        public static void Await(Task task, Action done) => pending.Add((task, done, Time.time + failAfter));

        static void HandOver()
        {
            try { Task.WaitAll(pending.Select(p => p.task).ToArray()); } catch (AggregateException) { }
            var now = pending.Where(p => p.task.IsCompletedSuccessfully || Time.time >= p.due - 1e-4f).ToArray();
            pending.RemoveAll(p => now.Contains(p));
            foreach (var p in now) try { p.done(); } catch (Exception e) { LogException(e); }
        }

        // A bundle URL needs no server: it gives a placeholder bundle named after it. Other URLs go to ZENMERIA_SERVER.
        internal static void Fetch(WWW www, int version)
        {
            if (version >= 0)
            {
                Await(Task.CompletedTask, () =>
                {
                    Caching.cached.Add(www.url + "#" + version);
                    www.assetBundle = new AssetBundle { name = Path.GetFileName(www.url.Split('?')[0]) };
                    www.progress = 1; www.isDone = true;
                });
                return;
            }
            var server = Environment.GetEnvironmentVariable("ZENMERIA_SERVER");
            var task = string.IsNullOrEmpty(server) ? Task.FromException<HttpResponseMessage>(new HttpRequestException("no server"))
                : http.GetAsync(server.TrimEnd('/') + new Uri(www.url).PathAndQuery);
            Await(task, () =>
            {
                if (!task.IsCompletedSuccessfully) www.error = task.Exception?.InnerException is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
                else if (!task.Result.IsSuccessStatusCode) www.error = (int)task.Result.StatusCode + " " + task.Result.ReasonPhrase;
                else
                {
                    www.text = task.Result.Content.ReadAsStringAsync().Result;
                    www.texture = new Texture2D { name = Path.GetFileName(www.url.Split('?')[0]) };
                }
                www.progress = 1; www.isDone = true;
            });
        }

        // An empty scene with a "Main Camera"; a scene of an asset bundle stands for its art: its camera is a placeholder, and
        // GameObject.Find gives its other roots, and it has an EventSystem, as each scene with a UI. Objects kept with DontDestroyOnLoad, or kept out of the scene (HideAndDontSave), stay.
        static void LoadScene()
        {
            foreach (var t in Transform.roots.ToArray())
                if (!Object.persistent.Contains(t.gameObject) && t.gameObject.hideFlags != HideFlags.HideAndDontSave) Object.Destroy(t.gameObject);
            SceneManager.active = SceneManager.requested;
            SceneManager.placeholder = SceneManager.bundled.Contains(SceneManager.active);
            (SceneManager.placeholder ? GameObject.Placeholder("Main Camera") : new GameObject("Main Camera")).AddComponent<Camera>();
            if (SceneManager.placeholder) GameObject.Placeholder("EventSystem").AddComponent<EventSystems.EventSystem>();
            SceneManager.requested = null;
            if (SceneManager.loading != null) SceneManager.loading.isDone = true;
            levelLoaded = Time.time;
        }

        static bool Ready(MonoBehaviour mb) => mb.awoken && !mb.destroyed && mb.isActiveAndEnabled;
        static bool InScene(GameObject go) => Transform.roots.Contains(go.transform.root);

        // Awake once the object is active in the scene, OnEnable when it turns active and enabled; inactive objects lose their coroutines.
        internal static void Sync(MonoBehaviour mb)
        {
            if (mb.destroyed || !InScene(mb.gameObject)) return;
            if (!mb.awoken && mb.gameObject.activeInHierarchy) { mb.awoken = true; Send(mb, "Awake"); }
            bool on = mb.awoken && !mb.destroyed && mb.isActiveAndEnabled;
            if (on != mb.enableSent && (mb.enableSent = on)) Send(mb, "OnEnable");
            if (!mb.destroyed && !mb.gameObject.activeInHierarchy) mb.coroutines.Clear();
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) Sync(mb);
            foreach (var ch in go.transform.children.ToArray()) SyncTree(ch.gameObject);
        }

        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            if (!methods.TryGetValue((mb.GetType(), message), out var m))
            {
                for (var t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                methods[(mb.GetType(), message)] = m;
            }
            try { return m?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        static void LogException(Exception e) => Application.Log(LogType.Exception, e);

        static void Invokes(MonoBehaviour mb)
        {
            foreach (var r in mb.invokes.ToArray())
            {
                if (mb.destroyed || !mb.invokes.Contains(r) || Time.time < r.at - 1e-4f) continue;
                if (r.repeat > 0) r.at += r.repeat; else mb.invokes.Remove(r);
                Send(mb, r.method);
            }
        }

        static void Coroutines(MonoBehaviour mb)
        {
            foreach (var r in mb.coroutines.ToArray())
                if (!mb.destroyed && mb.coroutines.Contains(r) && frame >= r.after && (r.wait is WaitForEndOfFrame) == endOfFrame && Done(r)) Resume(mb, r);
        }

        static bool Done(MonoBehaviour.CoroutineRequest r) => r.wait switch
        {
            WaitForSeconds => Time.time >= r.until - 1e-4f,
            AsyncOperation a => a.isDone,
            WWW w => w.isDone,
            Coroutine c => c.done,
            _ => true
        };

        // Runs the routine (and the routines it yields) up to its next yield; a finished routine releases its waiters.
        internal static void Resume(MonoBehaviour mb, MonoBehaviour.CoroutineRequest r)
        {
            while (r.stack.Count > 0)
            {
                var e = r.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); break; }
                if (!more) { r.stack.Pop(); continue; }
                if (e.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = e.Current;
                r.until = Time.time + (r.wait is WaitForSeconds w ? w.seconds : 0);
                r.after = r.wait is WaitForEndOfFrame && !endOfFrame ? frame : frame + 1;
                return;
            }
            r.handle.done = true;
            mb.coroutines.Remove(r);
        }
    }
}
