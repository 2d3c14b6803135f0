// Stand-in for the Unity engine: the members that the game's scripts call, plus the few that the
// host in example/ needs to build scenes and run frames. No rendering, physics or sound.
using System.Collections;
using System.Globalization;
using System.Reflection;
using SkiaSharp;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Only a Texture2D is affected, by freeing its bitmap. Unlike Unity, other objects and
    /// components stay in the scene and keep working.
    /// </summary>
    public static void Destroy(Object obj) => (obj as Texture2D)?.bitmap.Dispose();
}

public class GameObject : Object
{
    // The loaded scene's objects; the host clears it when it loads another scene.
    public static readonly List<GameObject> scene = new();
    readonly List<Component> components = new();
    bool active = true;
    public string tag = "Untagged";
    public readonly Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        // Unity calls Awake on a new script of an active object inside AddComponent. Here nothing
        // is called; the host's next Wake sends Awake and Start.
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>() where T : Component =>
        GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeInHierarchy)
            .Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    public static GameObject Find(string name) => scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    /// <summary>
    /// A tag that no object uses gives an empty array, whereas Unity throws for a tag that is not
    /// defined in the project.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

    // Calls the method, public or private, on each script of this object, as the engine does.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var script in components.OfType<MonoBehaviour>().ToList())
        {
            var method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A script without the method is skipped silently. Unity's SendMessage, by default,
            // reports an error when no script receives the message.
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    // Runs the coroutine through at once; WaitForEndOfFrame is only a marker here.
    public void StartCoroutine(IEnumerator routine)
    {
        while (routine.MoveNext()) { }
    }
}

public class Transform : Component, IEnumerable
{
    /// <summary>
    /// This is a plain world position: unlike in Unity, moving a parent does not move its children.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Transform parent;
    internal readonly List<Transform> children = new();

    public void SetParent(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        parent?.children.Add(this);
    }

    public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;
    public float aspect => (float)Screen.width / Screen.height;
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    // Orthographic: the view is 2 * orthographicSize high and centred on the camera.
    public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
        transform.position.x + (p.x / Screen.width - 0.5f) * orthographicSize * 2 * aspect,
        transform.position.y + (p.y / Screen.height - 0.5f) * orthographicSize * 2,
        transform.position.z);
}

public class Animator : Behaviour
{
    readonly Dictionary<string, bool> bools = new();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class Collider2D : Behaviour { }

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);

    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
    {
        Vector4 moved = Vector4.MoveTowards(new Vector4(current.x, current.y, 0, 0), new Vector4(target.x, target.y, 0, 0), maxDistanceDelta);
        return new Vector2(moved.x, moved.y);
    }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 forward => new Vector3(0, 0, 1);
}

public struct Vector4
{
    public float x, y, z, w;
    public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Vector4 MoveTowards(Vector4 current, Vector4 target, float maxDistanceDelta)
    {
        float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z, dw = target.w - current.w;
        float distance = MathF.Sqrt(dx * dx + dy * dy + dz * dz + dw * dw);
        if (distance <= maxDistanceDelta || distance == 0) return target;
        float k = maxDistanceDelta / distance;
        return new Vector4(current.x + dx * k, current.y + dy * k, current.z + dz * k, current.w + dw * k);
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
    public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        float half = angle * Mathf.PI / 360, s = MathF.Sin(half) / MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
        return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        t = Math.Clamp(t, 0, 1);
        float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
        float theta = MathF.Acos(Math.Min(dot, 1)), sin = MathF.Sin(theta);
        if (sin < 1e-6f) return b;
        float ka = MathF.Sin((1 - t) * theta) / sin, kb = MathF.Sin(t * theta) / sin;
        return new Quaternion(a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb);
    }
}

public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public static class Mathf
{
    public const float PI = MathF.PI;
    public const float Rad2Deg = 180 / PI;
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

// Set by the host each frame.
public static class Time { public static float deltaTime; }
public static class Screen { public static int width, height; }

public enum KeyCode { None, Escape }

public static class Input
{
    public static Vector3 mousePosition;
    public static KeyCode keyDown;
    public static bool GetKeyDown(KeyCode key) => keyDown == key;
}

public enum EventType { MouseDown, MouseDrag, Repaint }

public class Event
{
    public static Event current;
    public EventType type;
}

// Kept in a small file in the temp folder, so the values last from one start to the next.
public static class PlayerPrefs
{
    static readonly string file = Path.Combine(Path.GetTempPath(), "playerprefs.txt");
    static readonly Dictionary<string, float> values = File.Exists(file)
        ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
        : new();

    public static float GetFloat(string key, float defaultValue = 0) => values.GetValueOrDefault(key, defaultValue);

    public static void SetFloat(string key, float value)
    {
        values[key] = value;
        File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
    }
}

public static class Application
{
    public static string temporaryCachePath => Path.GetTempPath();
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
    public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
}

public static class Handheld
{
    public static void Vibrate() => Console.WriteLine("vibrate");
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message ?? "Null");
}

public enum TextureFormat { RGB24 }

public class Texture2D : Object
{
    internal readonly SKBitmap bitmap;
    public Texture2D(int width, int height, TextureFormat format, bool mipChain) => bitmap = new SKBitmap(width, height, SKColorType.Rgb888x, SKAlphaType.Opaque);

    // The screen has no picture here, so the copied area is blank (black).
    public void ReadPixels(Rect source, int destX, int destY) =>
        bitmap.Erase(SKColors.Black, SKRectI.Create(destX, destY, (int)source.width, (int)source.height));

    /// <summary>
    /// Empty here, whereas Unity uploads the pixels to the GPU; the bitmap already holds them for
    /// EncodeToPNG.
    /// </summary>
    public void Apply() { }
    public byte[] EncodeToPNG() => bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
}

public class WaitForEndOfFrame { }

public static class Social
{
    public static SocialPlatforms.ISocialPlatform Active;
    public static SocialPlatforms.ILocalUser localUser => Active.localUser;
    public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
}
