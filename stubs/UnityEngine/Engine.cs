// Stand-in for the Unity engine (the host, not rebuilt): the frame loop, the lifecycle messages,
// coroutines, scenes and instantiation. Engine is the host's side: the example and the tests
// register scenes, load one and run frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
            public bool dead;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        /// <summary>
        /// Holds int values only, whereas Unity's PlayerPrefs also stores floats and strings.
        /// </summary>
        internal static readonly SortedDictionary<string, int> prefs = new SortedDictionary<string, int>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static bool loading;
        static string prefsFile;
        internal static string activeScene, pendingLoad, pressedButton;
        internal static KeyCode pressedKey;
        internal static int frame;
        internal static double time, realtime;

        /// <summary>The active objects of the scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => g.activeInHierarchy).ToArray();

        public static IReadOnlyDictionary<string, int> Prefs => prefs;

        /// <summary>Where PlayerPrefs.Save writes; setting it reads what the last run saved.</summary>
        public static string PrefsFile
        {
            set
            {
                prefsFile = value;
                if (!File.Exists(value)) return;
                // Prefs are read from a text file of key=value lines when PrefsFile is set, unlike
                // Unity, which keeps PlayerPrefs in the platform's own storage.
                foreach (string[] pair in File.ReadAllLines(value).Select(l => l.Split('=')))
                    prefs[pair[0]] = int.Parse(pair[1]);
            }
        }

        internal static void SavePrefs()
        {
            if (prefsFile != null) File.WriteAllLines(prefsFile, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void Register(string scene, Action build) => scenes[scene] = build;

        /// <summary>Marks a built object as a template outside the scene, as a prefab is.</summary>
        public static GameObject Prefab(GameObject root)
        {
            objects.Remove(root);
            root.isPrefab = true;
            foreach (Transform child in root.transform.children) Prefab(child.gameObject);
            return root;
        }

        public static void Press(KeyCode key) => pressedKey = key;

        public static void PressButton(string label) => pressedButton = label;

        /// <summary>Destroys everything and starts the clock and the prefs afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) Kill(g);
            routines.Clear();
            operations.Clear();
            doomed.Clear();
            prefs.Clear();
            Physics.touching.Clear();
            GUILayout.shown.Clear();
            prefsFile = pendingLoad = activeScene = null;
            frame = 0;
            time = realtime = 0;
            Time.timeScale = 1f;
        }

        public static void Load(string scene)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.transform.root.gameObject.kept) Kill(g);
            activeScene = scene;
            loading = true;
            scenes[scene]();
            loading = false;
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null) Refresh(g);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            // Every frame advances a fixed 1/60 s, scaled by timeScale, unlike Unity, where
            // deltaTime is the measured length of the last frame. At timeScale 0 the game clock
            // stops, while realtime still advances.
            Time.deltaTime = Time.timeScale / 60f;
            time += Time.deltaTime;
            realtime += 1 / 60.0;
            foreach (Behaviour b in Live())
                if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
            // Physics steps exactly once per frame, before Update, unlike Unity, whose
            // fixed-timestep physics may run zero or more times a frame.
            Physics.Step();
            foreach (Behaviour b in Live()) if (b.live) Send(b, "Update");
            // A wait is over in the first frame after its time has passed.
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) r.dead = true;
                else if (!r.dead && r.frame < frame && time > r.until + 1e-6) Step(r);
            }
            routines.RemoveAll(r => r.dead);
            foreach (Behaviour b in Live()) if (b.live) Send(b, "LateUpdate");
            foreach (Behaviour b in Live()) if (b.live) Send(b, "OnGUI");
            GUILayout.EndFrame();
            pressedKey = KeyCode.None;
            pressedButton = null;
            foreach (Object o in doomed.ToArray())
            {
                if (o is GameObject g) { Kill(g); g.transform.SetParent(null); }
                else if (o is Component c && !c.destroyed) { Disable(c); c.destroyed = true; c.gameObject.components.Remove(c); }
            }
            doomed.Clear();
            foreach (AsyncOperation op in operations.ToArray())
            {
                if (op.frame == frame) continue;
                op.progress = 0.9f;
                if (!op.allowSceneActivation) continue;
                operations.Remove(op);
                Load(op.scene);
                op.progress = 1f;
                op.isDone = true;
            }
            if (pendingLoad != null)
            {
                string scene = pendingLoad;
                pendingLoad = null;
                Load(scene);
            }
        }

        static Behaviour[] Live() => Objects.SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.live).ToArray();

        /// <summary>Sends Awake, OnEnable and OnDisable as the object and its children come and go.</summary>
        internal static void Refresh(GameObject go)
        {
            if (loading || go.isPrefab || !go) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                if (!b) continue;
                if (go.activeInHierarchy && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                bool live = go.activeInHierarchy && b.enabled && b.awoken;
                if (live != b.live) { b.live = live; Send(b, live ? "OnEnable" : "OnDisable"); }
            }
            if (!go.activeInHierarchy)
                foreach (Routine r in routines) if (r.owner.gameObject == go) r.dead = true;
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        static void Disable(Component c)
        {
            if (c is Behaviour b && b.live) { b.live = false; Send(b, "OnDisable"); }
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Disable(c);
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
        }

        /// <summary>Calls a script's message method, public or private, if it has one.</summary>
        internal static void Send(Component c, string message, object arg = null)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
                messages[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            // An exception in a message is printed and the frame goes on, much as Unity logs it
            // and carries on.
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine { routine = r };
        }

        static void Step(Routine r)
        {
            try { r.dead = !r.body.MoveNext(); }
            catch (Exception e) { Console.WriteLine(e); r.dead = true; }
            r.frame = frame;
            r.until = !r.dead && r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        /// <summary>A deep copy of the hierarchy whose references inside it point into the copy.</summary>
        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject root = Copy(source, map);
            foreach (Object copy in map.Values.ToArray())
            {
                if (!(copy is Component)) continue;
                foreach (FieldInfo f in Fields(copy.GetType()))
                {
                    object value = f.GetValue(copy);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(copy, mapped);
                    else if (value is Object[] array)
                    {
                        var fresh = (Object[])array.Clone();
                        for (int i = 0; i < fresh.Length; i++)
                            if (fresh[i] != null && map.TryGetValue(fresh[i], out mapped)) fresh[i] = mapped;
                        f.SetValue(copy, fresh);
                    }
                }
            }
            return root;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, active = source.active };
            map[source] = go;
            foreach (Component c in source.components)
            {
                var copy = (Component)c.Copy();
                copy.gameObject = go;
                copy.OnCloned();
                go.components.Add(copy);
                if (copy is Transform t) go.transform = t;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out FieldInfo[] found))
            {
                var all = new List<FieldInfo>();
                for (Type t = type; t != typeof(Object); t = t.BaseType)
                    all.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fields[type] = found = all.ToArray();
            }
            return found;
        }
    }

    public class Coroutine { internal Engine.Routine routine; }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal string scene;
        internal int frame;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }
}
