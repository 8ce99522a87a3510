// Stand-in for the Unity engine: the player loop that the host drives (scenes, frames, messages,
// coroutines, trigger overlaps, deferred destruction), with Time, Input, SceneManager, Application,
// Debug, PlayerPrefs and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The engine's player loop, driven by the host.</summary>
    public static class Engine
    {
        internal class Routine
        {
            public IEnumerator body;
            public double resumeAt;
            public long resumeFrame;
        }

        /// <summary>The host's builder: makes the objects of the named scene.</summary>
        public static Action<string> Build;
        public static bool Quit;

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(Object target, double time)> doomed = new List<(Object, double)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static string pendingScene;
        internal static string sceneName = "";
        internal static double time;
        static long frame;

        /// <summary>The active objects of the scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return scene.ToArray().Where(x => !x.destroyed && x.activeInHierarchy); }
        }

        /// <summary>Drops every object, kept ones too, and rereads PlayerPrefs: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray())
                Kill(go);
            doomed.Clear();
            touching.Clear();
            pressed.Clear();
            pendingScene = null;
            Quit = false;
            PlayerPrefs.Reload();
        }

        /// <summary>Takes an object, with its children, out of the scene: a template (prefab).</summary>
        public static void Template(GameObject go)
        {
            scene.Remove(go);
            foreach (Transform child in go.transform.children)
                Template(child.gameObject);
        }

        /// <summary>Loads a scene now, as opening it and pressing Play.</summary>
        public static void Load(string name)
        {
            pendingScene = name;
            LoadPending();
        }

        public static void Press(KeyCode key) { pressed.Add(key); }

        /// <summary>Sends a message to every active behaviour of the scene.</summary>
        public static void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                Call(behaviour, message, args);
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float deltaTime)
        {
            // The host chooses each frame's length, while Unity measures it from real time.
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frame++;
            Input.down = new HashSet<KeyCode>(pressed);
            pressed.Clear();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            Triggers();
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started)
                    Call(behaviour, "Update");
            // Only enabled behaviours are listed, so the coroutines of a disabled behaviour pause
            // here, whereas Unity keeps running them until the object is deactivated.
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                foreach (Routine routine in behaviour.routines.ToArray())
                    if (frame >= routine.resumeFrame && time >= routine.resumeAt - 1e-6 && !Step(routine))
                        behaviour.routines.Remove(routine);
            }
            foreach (var entry in doomed.ToArray())
            {
                if (entry.time <= time + 1e-6)
                {
                    doomed.Remove(entry);
                    Kill(entry.target);
                }
            }
            Input.down.Clear();
            LoadPending();
        }

        static void LoadPending()
        {
            if (pendingScene == null)
                return;
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent is null && !go.keep)
                    Kill(go);
            touching.Clear();
            sceneName = name;
            Console.WriteLine("scene: " + name);
            Build(name);
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent is null)
                    Awake(go);
        }

        internal static void RequestLoad(string name) { pendingScene = name; }

        internal static void Join(GameObject go) { scene.Add(go); }

        internal static void QueueDestroy(Object target, float t) { doomed.Add((target, time + t)); }

        /// <summary>Awake for the active behaviours of an object and its children that have not had it.</summary>
        internal static void Awake(GameObject go)
        {
            if (!scene.Contains(go) || !go.activeInHierarchy)
                return;
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Awake(child.gameObject);
        }

        /// <summary>Deactivation ends the coroutines of the object and its children.</summary>
        internal static void Deactivated(GameObject go)
        {
            foreach (Component component in go.components)
                if (component is MonoBehaviour behaviour)
                    behaviour.routines.Clear();
            foreach (Transform child in go.transform.children)
                Deactivated(child.gameObject);
        }

        static void Kill(Object target)
        {
            if (target.destroyed)
                return;
            target.destroyed = true;
            if (target is GameObject go)
            {
                scene.Remove(go);
                Deactivated(go);
                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.awoken)
                        Call(behaviour, "OnDestroy");
                    component.destroyed = true;
                }
                foreach (Transform child in go.transform.children.ToArray())
                    Kill(child.gameObject);
                if (go.transform.parent is not null)
                    go.transform.parent.children.Remove(go.transform);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        /// <summary>Advances a coroutine to its next yield; false when it has ended.</summary>
        internal static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            routine.resumeFrame = frame + 1;
            // Any other yielded value waits one frame, a nested coroutine included, while Unity
            // waits for a yielded coroutine until it ends.
            routine.resumeAt = routine.body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            return true;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in Objects)
                foreach (Component component in go.components.ToArray())
                    if (component is MonoBehaviour behaviour && behaviour.enabled)
                        yield return behaviour;
        }

        /// <summary>OnTriggerEnter2D to both sides when two colliders' boxes start to overlap.</summary>
        static void Triggers()
        {
            // Any two enabled colliders whose boxes meet get OnTriggerEnter2D, with no trigger
            // flag or Rigidbody2D needed as in Unity, and no OnTriggerStay2D or OnTriggerExit2D is
            // ever sent.
            var colliders = Objects.Select(x => x.GetComponent<Collider2D>()).Where(x => x is not null && x.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (!colliders[i].Box.Intersects(colliders[j].Box))
                        continue;
                    now.Add(pair);
                    if (!touching.Contains(pair))
                        entered.Add(pair);
                }
            }
            touching = now;
            foreach (var (a, b) in entered)
            {
                SendTo(a.gameObject, "OnTriggerEnter2D", b);
                SendTo(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        static void SendTo(GameObject go, string message, params object[] args)
        {
            foreach (Component component in go.components.ToArray())
                if (component is MonoBehaviour behaviour && behaviour.enabled && !go.destroyed)
                    Call(behaviour, message, args);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls the message's method if the script has one; an exception is logged, as the engine does.</summary>
        static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only three keys exist, against Unity's full keyboard list.
    /// </summary>
    public enum KeyCode { Space, A, F }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class Application
    {
        /// <summary>
        /// A fixed version, where Unity returns the one set in the project's player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }

        /// <summary>The data folder: setting GAME_DATA, else "data" in the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity picks this folder by platform and product; here it comes from GAME_DATA or
                // the working folder, and reading the property creates the folder.
                string path = Environment.GetEnvironmentVariable("GAME_DATA");
                path = string.IsNullOrEmpty(path) ? Path.Combine(Environment.CurrentDirectory, "data") : path;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open: " + url); }

        public static void Quit()
        {
            Console.WriteLine("quit");
            // Unity ends the player; here only a flag is raised for the host to read.
            Engine.Quit = true;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Both write to standard output with a prefix, not to Unity's console or log file.
        /// </summary>
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    /// <summary>Kept in PlayerPrefs.json in the data folder, written by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string value) ? value : defaultValue; }
        /// <summary>
        /// Values stay in memory until Save, with no write on quit as Unity does, so Engine.Reset
        /// drops whatever was not saved.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; }
        /// <summary>
        /// Every value is kept as a string, so GetInt reads a number stored by SetString, where
        /// Unity keeps the types apart and gives the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values)); }
    }

    /// <summary>Reads the Resources folder beside the program: .json/.txt as TextAsset, .png as Sprite.</summary>
    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static Object Read(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(Sprite) && file.EndsWith(".png"))
                return new Sprite { name = name };
            if (type == typeof(TextAsset) && (file.EndsWith(".json") || file.EndsWith(".txt")))
                return new TextAsset { name = name, text = System.IO.File.ReadAllText(file) };
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, Path.GetDirectoryName(path));
            if (!Directory.Exists(folder))
                return null;
            return Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Select(x => Read(x, typeof(T)) as T).FirstOrDefault(x => x is not null);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder).OrderBy(x => x).Select(x => Read(x, typeof(T)) as T).Where(x => x is not null).ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }
    }
}
