// Stand-in for the Unity engine: the player loop that Unity runs. The host registers a builder for
// each scene, then runs frames; objects, messages, coroutines, physics and the console live here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Runtime
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> doomed = new List<Object>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static bool building;
        static string pendingScene;
        public static string SceneName { get; private set; }
        public static int SceneLoads { get; private set; }

        /// <summary>Every object of the scene, inactive ones included, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void AddScene(string name, Action builder) => builders[name] = builder;

        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Drops the current scene and builds the named one at once.</summary>
        public static void LoadScene(string name)
        {
            if (!builders.TryGetValue(name, out Action builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                go.MarkDestroyed();
            objects.Clear();
            coroutines.Clear();
            invocations.Clear();
            doomed.Clear();
            SceneName = name;
            SceneLoads++;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    go.Wake();
        }

        /// <summary>Keeps a built object out of the scene, as a prefab that Instantiate copies.</summary>
        public static T Prefab<T>(T go) where T : GameObject
        {
            foreach (GameObject o in go.Hierarchy())
                objects.Remove(o);
            return go;
        }

        public static void Press(KeyCode key) => pressed.Add(key);

        /// <summary>One frame of 0.02 s of real time; the host's input is handled after the Starts.</summary>
        public static void Frame(Action input = null)
        {
            down.UnionWith(pressed);
            pressed.Clear();
            // Every frame lasts the fixed 0.02 s here, where Unity's deltaTime follows real frame
            // time.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Send("Start");
                }
            // An error in the host's input (a button's handler) is logged, and the frame goes on.
            if (input != null)
                try { input(); }
                catch (Exception e) { Report(e); }
            // FixedUpdate and the physics step run once in every frame while timeScale is above
            // zero; in Unity a timeScale of 0.5 would run them about every second frame, so here
            // physics keeps full speed under slow motion.
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour b in Behaviours())
                    if (b.started && b.isActiveAndEnabled)
                        b.Send("FixedUpdate");
                Physics.Step();
            }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled)
                    b.Send("Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (coroutines.Contains(c) && c.Due())
                    c.Resume();
            foreach (Invocation i in invocations.ToArray())
                if (!i.owner)
                    invocations.Remove(i);
                else if (Time.time >= i.next)
                {
                    i.next += i.rate;
                    i.owner.Send(i.method);
                }
            foreach (Object o in doomed.ToArray())
                o.Remove();
            doomed.Clear();
            down.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour m)
                        list.Add(m);
            return list;
        }

        internal static void Destroy(Object o)
        {
            if (o != null && !doomed.Contains(o))
                doomed.Add(o);
        }

        // The console: as Unity's Collapse does, identical lines printed until the next Flush are
        // shown once, with their count.
        public static Action<string> Output = Console.WriteLine;
        static readonly List<string> lines = new List<string>();
        static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        internal static void Log(string line)
        {
            if (counts.ContainsKey(line))
                counts[line]++;
            else
            {
                lines.Add(line);
                counts[line] = 1;
            }
        }

        public static void Flush()
        {
            foreach (string line in lines)
                Output(counts[line] > 1 ? line + "  (x" + counts[line] + ")" : line);
            lines.Clear();
            counts.Clear();
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }
    }

    internal class Invocation
    {
        public MonoBehaviour owner;
        public string method;
        public float next, rate;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        IEnumerator routine;
        float resumeAt;
        int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            this.owner = owner;
            this.routine = routine;
            this.name = name;
        }

        internal bool Due() => Time.frameCount >= resumeFrame && Time.time >= resumeAt;

        internal void Resume()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Runtime.Report(e); more = false; }
            if (!more)
            {
                Runtime.coroutines.Remove(this);
                return;
            }
            resumeFrame = Time.frameCount + 1;
            // Yielding a Coroutine or any other value waits just one frame, unlike Unity, which
            // holds the caller until the nested coroutine ends.
            resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }
}
