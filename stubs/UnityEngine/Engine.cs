/*
 * Stand-in for the engine's runtime: the frame loop at a fixed 1/60 s step (Start, Update, Invoke,
 * coroutines, deferred Destroy, LoadLevel at the end of the frame), scenes, time,
 * Application, Screen, Input, Random, Debug, PlayerPrefs and Resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // What the player (the program that does the engine's part) drives.
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float due, repeat; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> destroys = new List<Object>();
        static string pendingLevel;

        public static Action<string> Print = Console.WriteLine;
        public static List<Assembly> assemblies = new List<Assembly>();
        public static List<string> scenes = new List<string>();
        public static string sceneFolder;
        public static bool quit;

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        // Busy while a level load, a Start, a coroutine or a one-off Invoke is pending.
        public static bool Busy => pendingLevel != null || coroutines.Count > 0 || invokes.Any(i => i.repeat < 0)
            || behaviours.Any(b => !b.started && !b.destroyed && b.isActiveAndEnabled);

        public static void Reset(params Assembly[] game)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear();
            pendingLevel = null; quit = false;
            Time.time = 0;
            Application.loadedLevel = -1; Application.loadedLevelName = null;
            Input.mousePosition = Vector3.zero; Input.EndFrame();
            PlayerPrefs.folder = null;
            assemblies = game.Append(typeof(Engine).Assembly).ToList();
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(go);
            Application.loadedLevel = scenes.IndexOf(name);
            Application.loadedLevelName = name;
            Print("[scene] " + name);
            Prefab.LoadScene(Path.Combine(sceneFolder, name + ".xml"));
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            for (bool more = true; more;)
            {
                more = false;
                foreach (MonoBehaviour mb in behaviours.ToList())
                    if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled) { mb.started = more = true; mb.Call("Start"); }
            }
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) mb.Call("Update");
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat < 0) invokes.Remove(i); else i.due += Math.Max(i.repeat, Time.deltaTime);
                if (i.target.destroyed) continue;
                if (MonoBehaviour.Find(i.target.GetType(), i.method) == null)
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else i.target.Call(i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
                if (coroutines.Contains(c) && Time.time >= c.resumeAt) Step(c);
            foreach (Object d in destroys.ToList()) { destroys.Remove(d); DestroyNow(d); }
            if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
            Input.EndFrame();
        }

        internal static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e.ToString()); break; }
                if (!moved) { c.stack.Pop(); continue; }
                if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.resumeAt = Time.time + (top.Current is WaitForSeconds w ? w.seconds : 1e-4f);
                return;
            }
            coroutines.Remove(c);
        }

        internal static void LoadLevel(string name) => pendingLevel = name;

        // Awake once and OnEnable, for a component whose object is active.
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; mb.Call("Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) mb.Call("OnEnable");
        }

        internal static void WakeTree(GameObject root)
        {
            foreach (Transform t in root.transform.Tree())
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components.ToList()) Wake(c);
        }

        internal static void Activate(GameObject root, bool active)
        {
            if (active) { WakeTree(root); return; }
            foreach (MonoBehaviour mb in root.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.enabled && mb.awoken) mb.Call("OnDisable");
                coroutines.RemoveAll(c => c.owner == mb);
            }
            foreach (Transform child in root.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject, false);
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is null) && !obj.destroyed) destroys.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Component comp && !(obj is Transform))
            {
                Kill(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.parent?.children.Remove(go.transform);
            foreach (Transform t in go.transform.Tree().ToList())
            {
                foreach (Component c in t.gameObject.components.ToList()) Kill(c);
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.isActiveAndEnabled && mb.awoken) mb.Call("OnDisable");
                if (mb.awoken) mb.Call("OnDestroy");
                behaviours.Remove(mb);
                invokes.RemoveAll(i => i.target == mb);
                coroutines.RemoveAll(co => co.owner == mb);
            }
            c.destroyed = true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 1/60 s for every frame, unlike Unity, where deltaTime is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
    }

    public enum RuntimePlatform { Android }

    public enum KeyCode { Escape }

    public static class Application
    {
        public static int targetFrameRate;
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Always Android here, whatever machine runs it, where Unity reports the actual platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                // Unity picks a fixed folder for each platform. Here it is GAME_DATA_DIR or a
                // GameData folder beside the executable's folder, and it is created on each read.
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(dataPath, "..", "GameData");
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void LoadLevel(string name) => Engine.LoadLevel(name);
        public static void LoadLevel(int index) => Engine.LoadLevel(Engine.scenes[index]);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280, where Unity reports the real screen or window size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Input
    {
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        /// <summary>
        /// Settable here so the player can place the pointer; Unity's mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static bool GetButtonDown(string button) => down.Contains(button);
        public static bool GetButtonUp(string button) => up.Contains(button);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        // Set by the player for the next frame only.
        public static void SetButtonDown(string button) => down.Add(button);
        public static void SetButtonUp(string button) => up.Add(button);
        public static void SetKeyUp(KeyCode key) => keysUp.Add(key);
        internal static void EndFrame() { down.Clear(); up.Clear(); keysUp.Clear(); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// Never returns max, unlike Unity's float Range, which includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
        public static float value => (float)rng.NextDouble();
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
        /// <summary>
        /// Goes to the same Print as Log, marked only by the "error: " prefix.
        /// </summary>
        public static void LogError(object message) => Engine.Print("error: " + message);
    }

    public static class PlayerPrefs
    {
        internal static string folder;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values()
        {
            string dir = Application.persistentDataPath;
            if (values == null || folder != dir)
            {
                folder = dir;
                string file = Path.Combine(dir, "playerprefs.txt");
                values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
            }
            return values;
        }

        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value)
        {
            Values()[key] = value.ToString(CultureInfo.InvariantCulture);
            // Writes the whole file at every SetInt, where Unity writes preferences to disk on
            // PlayerPrefs.Save or when the application quits.
            File.WriteAllLines(Path.Combine(folder, "playerprefs.txt"), values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        // .prefab gives a GameObject template, .xml/.txt/.bytes a TextAsset, .wav an AudioClip.
        public static Object Load(string path)
        {
            // Reads loose files under a Resources folder beside the executable at each call; Unity
            // loads from assets built into the game.
            string file = Path.Combine(Application.dataPath, "Resources", path);
            if (File.Exists(file + ".prefab")) return Prefab.Template(file + ".prefab");
            foreach (string ext in new[] { ".xml", ".txt", ".bytes" })
                if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file + ext) };
            if (File.Exists(file + ".wav")) return new AudioClip { name = Path.GetFileName(path) };
            return null;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    public class AudioClip : Object { }

    public class Texture2D : Object { }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
