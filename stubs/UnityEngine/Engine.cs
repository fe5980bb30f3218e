// Stand-in for the Unity engine: the frame loop with its coroutines, time, input, quitting and
// PlayerPrefs, with only the members that the game's scripts and the console example call.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: loads a scene, advances its frames and presses keys.
    /// </summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public int frame;
            public float time;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        /// <summary>
        /// Set by Application.Quit: the host's loop ends.
        /// </summary>
        public static bool Quitted { get; internal set; }

        /// <summary>
        /// Replaces the scene with these objects and their children, whose fields are already set, as
        /// when Unity loads a scene. Objects in no loaded tree, such as a row to copy, stay out of it.
        /// </summary>
        public static void Load(params GameObject[] sceneRoots)
        {
            roots.Clear();
            roots.AddRange(sceneRoots);
            destroys.Clear();
            routines.Clear();
            Input.pressed.Clear();
            Time.time = 0;
            Quitted = false;
        }

        /// <summary>
        /// The key is down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) => Input.pressed.Add(key);

        /// <summary>
        /// One frame, in Unity's order: Awake, then Start of every behaviour not yet started, Update,
        /// the coroutines due, then the destroys due.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.down.Clear();
            Input.down.UnionWith(Input.pressed);
            Input.pressed.Clear();

            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started))
                Call(behaviour, "Update");
            foreach (Routine routine in routines.ToArray())
                if (routines.Contains(routine) && frame >= routine.frame && Time.time >= routine.time)
                    Resume(routine);

            foreach (var destroy in destroys.Where(d => d.time <= Time.time).ToArray())
            {
                destroys.Remove(destroy);
                destroy.target.transform.parent = null;
                roots.Remove(destroy.target);
            }
            var alive = new HashSet<GameObject>(Scene());
            routines.RemoveAll(r => !alive.Contains(r.owner.gameObject));
        }

        internal static IEnumerable<GameObject> Scene() => roots.ToArray().SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.Cast<Transform>().SelectMany(child => Tree(child.gameObject)));

        /// <summary>
        /// Calls the behaviour's method of that name, private or not, if it has one.
        /// </summary>
        internal static object Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?
                .Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);

        /// <summary>
        /// Runs the coroutine at once up to its first yield, as Unity does.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            var routine = new Routine { owner = owner, body = body, name = name };
            routines.Add(routine);
            Resume(routine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name) =>
            routines.RemoveAll(r => r.owner == owner && r.name == name);

        /// <summary>
        /// Null waits one frame; WaitForSeconds waits that much game time.
        /// </summary>
        static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame + 1;
            routine.time = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Application
    {
        public static void Quit() => Engine.Quitted = true;
    }

    /// <summary>
    /// Kept as key=value lines in a plain file: playerprefs.txt in the folder that the program starts
    /// from, unless Load names another.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    Load(file);
                return values;
            }
        }

        public static void Load(string path)
        {
            file = path;
            values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : 0;

        public static float GetFloat(string key) => HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : 0;

        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }
}
