// Stand-in for the Unity engine: the members the game's scripts, the example host and the tests
// call, written from those callers. Plain, but it runs the scripts as the engine does: objects in
// a hierarchy, message methods by name, a frame loop the host steps, scenes, PlayerPrefs in a file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Engine.Copy(original, parent);
            Engine.Activate(copy);
            return copy;
        }
        /// <summary>
        /// The rotation is ignored in this stub; Unity gives the copy that rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy(original, null);
            copy.transform.position = position;
            Engine.Activate(copy);
            return copy;
        }
        public static void Destroy(Object obj, float t = 0) { Engine.destroyAt.Add((obj, Time.time + t)); }
        public static void DontDestroyOnLoad(Object obj) { ((obj as Component)?.gameObject ?? (GameObject)obj).keep = true; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        internal bool awoken, started;

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal virtual Component Clone()
        {
            Component c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string method, float time) { InvokeRepeating(method, time, -1); }
        public void InvokeRepeating(string method, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, at = Time.time + time, repeat = repeatRate });
        }
        public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == method); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            // The local position is kept, so the world position moves with the new parent; Unity's
            // parent setter keeps the world position instead.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
        /// <summary>
        /// Sums local positions up the parent chain only; Unity also applies each parent's rotation
        /// and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentTransform is null ? 0 : parentTransform.children.IndexOf(this); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t is null) return null;
            }
            return t;
        }
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        bool kinematic;

        /// <summary>Turning kinematic on stops the body.</summary>
        public bool isKinematic
        {
            get { return kinematic; }
            set { kinematic = value; if (value) velocity = Vector3.zero; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!kinematic) velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.deltaTime);
        }

        /// <summary>
        /// The radius and the distance are ignored here: every body gets the full force along the
        /// line from the centre, as a Force-mode push, while Unity scales the force down with
        /// distance and skips bodies beyond the radius.
        /// </summary>
        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            AddForce(Vector3.Normalize(transform.position - position) * force);
        }
    }

    public class Collider : Component { }

    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        /// <summary>
        /// Only records the name; Unity's animator also fires transitions in its state machine.
        /// </summary>
        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class TextAsset : Object { public string text; }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        internal override Component Clone()
        {
            Renderer r = (Renderer)base.Clone();
            r.material = new Material(material);
            return r;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        Color startColor = Color.white;
        public MainModule main { get { return new MainModule { system = this }; } }

        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxGradient startColor
            {
                get { return system.startColor; }
                set { system.startColor = value.color; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient { color = color }; }
        }
    }

    public static class RenderSettings { public static Material skybox; }

    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }

        /// <summary>A plain top-down projection: 20 pixels a unit around the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2 + d.x * 20, Screen.height / 2 + d.z * 20, d.magnitude);
        }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class Input
    {
        public static bool held;
        public static Vector3 mousePosition;
        public static bool GetMouseButton(int button) { return button == 0 && held; }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs here; on a device Unity vibrates it.
        /// </summary>
        public static void Vibrate() { Debug.Log("Vibrate"); }
    }

    public enum SystemLanguage { English, ChineseSimplified, Japanese }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Read from the LANG environment variable in this stub; Unity asks the operating
                // system.
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified : lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
            }
        }
        /// <summary>
        /// Only logs the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Social
    {
        public static void ShowLeaderboardUI() { Debug.Log("Leaderboard shown"); }
    }

    public static class Resources
    {
        static string Dir(string path) { return Path.Combine(AppContext.BaseDirectory, "Resources", path); }

        public static T Load<T>(string path) where T : TextAsset, new()
        {
            string full = Dir(path);
            string[] files = Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*");
            return files.Length == 0 ? null : new T { name = Path.GetFileName(full), text = File.ReadAllText(files[0]) };
        }

        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            // Each object carries only its file name, not the file's content; Unity loads the
            // assets themselves.
            return Directory.GetFiles(Dir(path)).OrderBy(f => f, StringComparer.Ordinal).Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    /// <summary>Keeps keys in PlayerPrefs.txt in the working folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, string>();
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file))
                            prefs[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
                }
                return prefs;
            }
        }

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(prefs[key]) : defaultValue; }
        public static string GetString(string key) { return HasKey(key) ? prefs[key] : ""; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void DeleteAll()
        {
            prefs = new Dictionary<string, string>();
            File.Delete(file);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        /// <summary>
        /// The straight-line distance in this stub; Unity measures along the agent's path.
        /// </summary>
        public float remainingDistance { get { return (destination - transform.position).magnitude; } }
    }
}
