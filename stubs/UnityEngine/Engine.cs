// Stand-in for Unity's engine (own code, not Unity's): the frame loop, scenes, contacts, time and
// input. The host registers scene builders, then drives frames with the input held in each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Contact> contacts = new List<Contact>();
        static readonly Dictionary<string, int> buildIndex = new Dictionary<string, int>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static bool building;
        static float physicsDue;
        internal static string pendingScene;
        internal static Scene activeScene;

        public static bool QuitRequested { get; internal set; }
        public static event Action<string> SceneLoaded;
        /// <summary>Every object in the loaded scenes, active or not, in the order made.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public float until; public bool done; }
        class Contact { public GameObject a, b; public string phase = "Enter"; }

        public static void RegisterScene(string name, int index, Action build)
        {
            buildIndex[name] = index;
            builders[name] = build;
        }

        /// <summary>Removes every object and starts time and input again.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) g.Kill();
            doomed.Clear();
            routines.Clear();
            contacts.Clear();
            pendingScene = null;
            Time.time = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = Time.frame;
            physicsDue = 0;
            Input.Hold();
            Input.Hold();
            QuitRequested = false;
        }

        /// <summary>Removes every root object not kept by DontDestroyOnLoad, builds the scene, then awakens what it made.</summary>
        public static void Load(string name)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) g.Kill();
            activeScene = new Scene { name = name, buildIndex = buildIndex[name] };
            var before = objects.ToList();
            building = true;
            try { builders[name](); }
            finally { building = false; }
            // Awaken walks each tree, so only the tops of what was made are handed to it.
            var made = objects.Except(before).ToList();
            foreach (var g in made.Where(g => !made.Contains(g.transform.parent?.gameObject))) Awaken(g);
            SceneLoaded?.Invoke(name);
        }

        /// <summary>A prefab asset: in no scene, so never awakened, updated or found.</summary>
        public static GameObject Prefab(GameObject g)
        {
            foreach (var part in g.Tree())
            {
                part.asset = true;
                objects.Remove(part);
            }
            return g;
        }

        /// <summary>Starts a contact between two objects with colliders; it lasts until Leave.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            if (a.GetComponent<Collider2D>() && b.GetComponent<Collider2D>() && !contacts.Any(c => c.a == a && c.b == b))
                contacts.Add(new Contact { a = a, b = b });
        }

        public static void Leave(GameObject a, string otherName)
        {
            foreach (var c in contacts.Where(c => c.a == a && c.b.name == otherName)) c.phase = "Exit";
        }

        /// <summary>One frame of 1/60 s, holding the named buttons and keys, and axes given as Name=value.</summary>
        public static void Frame(params string[] held) => Frame(null, held);

        /// <summary>A frame in which the host acts (a UI click) after Start and contacts, before Update.</summary>
        public static void Frame(Action during, params string[] held)
        {
            Input.Hold(held);
            Time.deltaTime = Time.frame * Time.timeScale;
            Time.time += Time.deltaTime;
            StartAll();
            // Physics steps of fixedDeltaTime, as many as the scaled time has reached: FixedUpdate, then contacts.
            for (physicsDue += Time.deltaTime; physicsDue >= Time.fixedDeltaTime; physicsDue -= Time.fixedDeltaTime)
            {
                CallStarted("FixedUpdate");
                SendContacts();
            }
            during?.Invoke();
            CallStarted("Update");
            foreach (var r in routines.ToList()) if (!r.done && Time.time >= r.until) Step(r);
            routines.RemoveAll(r => r.done);
            CallStarted("LateUpdate");
            foreach (var g in doomed.ToList()) g.Kill();
            doomed.Clear();
            if (pendingScene != null)
            {
                var next = pendingScene;
                pendingScene = null;
                Load(next);
            }
        }

        static void CallStarted(string method)
        {
            foreach (var b in Behaviours()) if (b.started && Live(b)) Call(b, method);
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        static List<MonoBehaviour> Behaviours() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        // Objects made during a Start are started in the same frame.
        static void StartAll()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Behaviours().Where(b => !b.started && b.enabled).ToList()).Count > 0)
                foreach (var b in waiting)
                    if (!b.started && Live(b))
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
        }

        // Triggers when either collider is one (Enter, then Stay in the same frame), else collisions;
        // a destroyed object's contacts end.
        static void SendContacts()
        {
            foreach (var c in contacts.ToList())
            {
                if (!c.a || !c.b)
                {
                    contacts.Remove(c);
                    continue;
                }
                Collider2D ca = c.a.GetComponent<Collider2D>(), cb = c.b.GetComponent<Collider2D>();
                if (ca.isTrigger || cb.isTrigger)
                    foreach (var phase in c.phase == "Enter" ? new[] { "Enter", "Stay" } : new[] { c.phase })
                    {
                        Send(c.a, "OnTrigger" + phase + "2D", cb);
                        Send(c.b, "OnTrigger" + phase + "2D", ca);
                    }
                else if (c.phase != "Stay")
                {
                    Send(c.a, "OnCollision" + c.phase + "2D", new Collision2D { gameObject = c.b });
                    Send(c.b, "OnCollision" + c.phase + "2D", new Collision2D { gameObject = c.a });
                }
                if (c.phase == "Exit") contacts.Remove(c);
                else c.phase = "Stay";
            }
        }

        static void Send(GameObject g, string message, object argument)
        {
            foreach (var b in g.GetComponents<MonoBehaviour>()) Call(b, message, argument);
        }

        /// <summary>Awake, once, then OnEnable, for each behaviour of an object that became active in a scene.</summary>
        internal static void Awaken(GameObject root)
        {
            if (building || !root.activeInHierarchy) return;
            foreach (var g in root.Tree().Where(g => g.activeInHierarchy))
                foreach (var b in g.GetComponents<MonoBehaviour>())
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
                    Call(b, "OnEnable");
                }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => routines.ForEach(r => r.done |= r.owner == owner);

        // Runs a coroutine to its next yield; it ends with its object.
        static void Step(Routine r)
        {
            if (!r.owner || !r.owner.gameObject.activeInHierarchy || !r.body.MoveNext()) r.done = true;
            else r.until = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        }

        // As in Unity, a script's exception is logged and the frame goes on.
        static void Call(object target, string method, params object[] arguments)
        {
            try { target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, arguments); }
            catch (TargetInvocationException e) { Console.Error.WriteLine($"{target.GetType().Name}.{method}: {e.InnerException}"); }
        }
    }

    public static class Time
    {
        internal const float frame = 1f / 60;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        /// <summary>Time between physics steps; one step a frame unless the host sets another.</summary>
        public static float fixedDeltaTime = frame;
    }

    /// <summary>Buttons, keys and axes as the host holds them in the current frame.</summary>
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Hold(params string[] names)
        {
            before = held;
            held = new HashSet<string>();
            axes.Clear();
            foreach (var n in names)
            {
                var parts = n.Split('=');
                if (parts.Length == 2) axes[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
                else held.Add(n);
            }
        }

        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => held.Contains(name) && !before.Contains(name);
        public static bool GetKeyDown(string name) => GetButtonDown(name);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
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
        public static void LoadScene(string name) => Engine.pendingScene = name;
        public static Scene GetActiveScene() => Engine.activeScene;
    }
}
