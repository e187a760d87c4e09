// Stand-in for the Unity engine: SceneManagement, iOS notifications, Experimental.Director, and marker types for
// namespaces that the project imports without using (Assertions, SocialPlatforms).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string name;
        public GameObject[] GetRootGameObjects() =>
            Transform.roots.Select(t => t.gameObject).Where(g => !Object.persistent.Contains(g)).ToArray();
    }

    // The player loop loads the requested scene at its next frame.
    public static class SceneManager
    {
        internal static string active = "";
        internal static string requested;
        internal static readonly HashSet<string> bundled = new HashSet<string>(); // scenes of asset bundles
        internal static bool placeholder; // the active scene is one of them: its art is placeholders
        internal static AsyncOperation loading;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) { requested = sceneName; loading = null; }
        public static AsyncOperation LoadSceneAsync(string sceneName) { requested = sceneName; return loading = new AsyncOperation { isDone = false }; }
    }
}

namespace UnityEngine.iOS
{
    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public static class NotificationServices
    {
        public static byte[] deviceToken => null;
        public static void RegisterForNotifications(NotificationType notificationTypes) { }
        public static void ClearRemoteNotifications() { }
        public static void ClearLocalNotifications() { }
    }
}

namespace UnityEngine.Experimental.Director
{
    public class DirectorPlayer : Behaviour
    {
        public void Stop() { }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
