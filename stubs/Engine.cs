// Stand-in for the Unity engine's player loop and scene manager. The host (example/) registers the
// build list, steps frames and hands in clicks and physics reports through Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;
        const float epsilon = 0.0001f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(Object obj, float at)> destroyAt = new List<(Object, float)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int frame;
        static GameObject selected;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeat;
        }

        /// <summary>Calls a message method by name, private ones too; an exception is logged, as the engine does.</summary>
        static void Send(Component c, string message, params object[] args)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
                methods[(type, message)] = m = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        /// <summary>
        /// Only active, enabled behaviours get the message; Unity also sends collision and trigger
        /// messages to disabled behaviours.
        /// </summary>
        static void SendAll(GameObject g, string message, object arg)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (b.isActiveAndEnabled) Send(b, message, arg);
        }

        /// <summary>Awake (once) and OnEnable for an object that has become active, then its active children.</summary>
        internal static void Activate(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!g.activeInHierarchy) return;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled) Send(b, "OnEnable");
            }
            foreach (Transform t in g.transform.children.ToList())
                if (t.gameObject.activeSelf) Activate(t.gameObject);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (b.awoken && b.enabled) Send(b, "OnDisable");
            foreach (Transform t in g.transform.children.ToList())
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
        }

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag };
            g.transform.parent = parent;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localScale = source.transform.localScale;
            if (!source.activeSelf) g.SetActive(false);
            foreach (Component c in source.components)
                if (!(c is Transform)) g.Attach(c.Clone());
            foreach (Transform t in source.transform.children)
                Copy(t.gameObject, g.transform);
            return g;
        }

        /// <summary>
        /// Destroying sends no OnDisable or OnDestroy, which Unity calls on the behaviours it
        /// destroys.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                components.Remove(c);
                return;
            }
            GameObject g = (GameObject)obj;
            foreach (Transform t in g.transform.children.ToList()) DestroyNow(t.gameObject);
            foreach (Component gc in g.components)
            {
                gc.destroyed = true;
                components.Remove(gc);
            }
            g.transform.parent = null;
            objects.Remove(g);
        }

        internal static void Advance(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            // Any yielded value other than WaitForSeconds resumes one frame later; Unity waits for
            // a yielded coroutine to finish.
            c.resumeAt = Time.time + ((c.routine.Current as WaitForSeconds)?.seconds ?? frameTime);
        }

        /// <summary>One frame: Start, Update, invokes, coroutines, physics, LateUpdate, tweens, destroys, scene load. True when a scene loaded.</summary>
        public static bool Step()
        {
            Time.deltaTime = frameTime;
            Time.time = ++frame * frameTime;
            List<MonoBehaviour> live = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in live)
                if (!b.destroyed && b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in live)
                if (!b.destroyed && b.isActiveAndEnabled && b.started) Send(b, "Update");
            foreach (Invocation i in invokes.ToList())
            {
                if (i.owner.destroyed) invokes.Remove(i);
                if (!invokes.Contains(i) || Time.time < i.at - epsilon) continue;
                if (i.repeat < 0) invokes.Remove(i);
                else i.at += i.repeat;
                Send(i.owner, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
                if (Time.time >= c.resumeAt - epsilon) Advance(c);
            // Movement runs here, after Update and coroutines; Unity runs its physics step before
            // Update.
            foreach (Component c in components.ToList())
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
                // A body moves by its velocity alone, with no gravity, drag or contact response,
                // which Unity's physics would apply.
                if (c is Rigidbody body && !body.isKinematic) body.transform.position += body.velocity * frameTime;
                // An agent walks straight to its destination at constant speed, with no mesh, path
                // or acceleration as in Unity.
                if (c is NavMeshAgent nav && nav.enabled)
                {
                    Vector3 way = nav.destination - nav.transform.position;
                    float step = nav.speed * frameTime;
                    nav.transform.position = way.magnitude <= step ? nav.destination : nav.transform.position + Vector3.Normalize(way) * step;
                }
            }
            foreach (MonoBehaviour b in live)
                if (!b.destroyed && b.isActiveAndEnabled && b.started) Send(b, "LateUpdate");
            // Tweens advance after LateUpdate here, while DOTween by default updates them during
            // Update.
            DG.Tweening.DOTween.Step(frameTime);
            foreach (var d in destroyAt.ToList())
                if (Time.time >= d.at - epsilon)
                {
                    destroyAt.Remove(d);
                    DestroyNow(d.obj);
                }
            if (SceneManager.pending >= 0)
            {
                foreach (GameObject g in objects.Where(g => g.transform.parent is null && !g.keep).ToList()) DestroyNow(g);
                SceneManager.active = SceneManager.pending;
                SceneManager.pending = -1;
                int first = objects.Count;
                loading = true;
                SceneManager.buildList[SceneManager.active].build();
                loading = false;
                foreach (GameObject g in objects.Skip(first).Where(g => g.transform.parent is null).ToList()) Activate(g);
                return true;
            }
            return false;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / frameTime); n > 0; n--) Step();
        }

        /// <summary>A root object by name, then a path below it; inactive objects too.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            GameObject root = objects.FirstOrDefault(g => g.transform.parent is null && g.name == parts[0]);
            return root is null || parts.Length == 1 ? root : root.transform.Find(parts[1])?.gameObject;
        }

        public static GameObject[] Roots() { return objects.Where(g => g.transform.parent is null).ToArray(); }

        /// <summary>The event system's click: selects the button (the one selected before gets OnDeselect) and runs onClick.</summary>
        public static void Click(GameObject g)
        {
            // There is no ray test: any active, enabled button takes the click even when covered,
            // and interactable is not checked, unlike Unity's event system.
            Button button = g.GetComponent<Button>();
            if (button == null || !button.isActiveAndEnabled) return;
            if (selected != null && selected != g)
                foreach (IDeselectHandler h in selected.GetComponents<IDeselectHandler>()) h.OnDeselect(new BaseEventData());
            selected = g;
            try { button.onClick.Invoke(); }
            catch (Exception e) { Debug.LogError(e); }
        }

        /// <summary>The physics engine's report that two colliders touched.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            // Any two objects with colliders get the message; Unity reports a collision only when
            // a non-kinematic Rigidbody is involved.
            if (a.GetComponent<Collider>() == null || b.GetComponent<Collider>() == null) return;
            ContactPoint[] contacts = { new ContactPoint { point = (a.transform.position + b.transform.position) / 2 } };
            SendAll(a, "OnCollisionEnter", new Collision { gameObject = b, contacts = contacts });
            SendAll(b, "OnCollisionEnter", new Collision { gameObject = a, contacts = contacts });
        }

        /// <summary>The physics engine's report that a collider left a trigger.</summary>
        public static void TriggerExit(GameObject g, Collider trigger)
        {
            if (g.GetComponent<Collider>() != null) SendAll(g, "OnTriggerExit", trigger);
        }

        /// <summary>Ends everything, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Roots()) DestroyNow(g);
            destroyAt.Clear();
            invokes.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.KillAll();
            frame = 0;
            Time.time = 0;
            selected = null;
            Input.held = false;
            SceneManager.pending = -1;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>The build list: each scene a method that creates its objects.</summary>
        public static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        internal static int pending = -1, active;

        public static Scene GetActiveScene() { return new Scene { name = buildList[active].name, buildIndex = active }; }
        public static void LoadScene(int index) { pending = index; }
        /// <summary>
        /// A name not in the list gives -1, so nothing loads, where Unity logs an error.
        /// </summary>
        public static void LoadScene(string name) { pending = buildList.FindIndex(s => s.name == name); }
    }
}
