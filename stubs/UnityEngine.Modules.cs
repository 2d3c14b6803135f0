// Stand-in for the Unity engine's modules that the game's scripts use: social platform, scenes,
// events and UI (see UnityEngine.cs).
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool, string> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    // LoadScene only asks; the host loads the scene at the end of the frame.
    public static class SceneManager
    {
        static string active, requested;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string name) => requested = name;

        public static string TakeRequest()
        {
            string name = requested;
            requested = null;
            if (name != null) active = name;
            return name;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action calls;
        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = new Color(1, 1, 1, 1); }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { }
    public class Button : Behaviour { public readonly Events.UnityEvent onClick = new(); }
}
