// Stand-in for the Unity engine, not the engine itself: resources, PlayerPrefs, application, scenes and the frame.
// Host is the side that Unity keeps inside the engine: build settings, registered assets, screen, data path,
// the PlayerPrefs file, input for the next frame, and running frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly Dictionary<int, Action> buildSettings = new Dictionary<int, Action>();
        public static bool quit;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<string, Object[]> s_Assets = new Dictionary<string, Object[]>();
        internal static bool s_Building;
        internal static int s_Scene = -1, s_PendingScene = -1;
        static readonly Dictionary<string, MethodInfo> s_Messages = new Dictionary<string, MethodInfo>();

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void SetDataPath(string path) { Application.dataPath = path; }

        public static void SetPrefsPath(string path) { PlayerPrefs.s_Path = path; PlayerPrefs.s_Values = null; }

        public static void SetInput(Vector3 mouse, bool down, bool held, bool up, KeyCode key = KeyCode.None)
        {
            Input.mousePosition = mouse;
            Input.s_Down = down;
            Input.s_Held = held;
            Input.s_Up = up;
            Input.s_Keys.Clear();
            Input.s_Keys.Add(key);
        }

        // Makes objects as one piece: they get Awake and OnEnable once all of them are made; what is registered as an asset gets none.
        public static void Build(Action make)
        {
            int first = s_Objects.Count;
            s_Building = true;
            try { make(); }
            finally { s_Building = false; }
            foreach (GameObject go in s_Objects.Skip(first).ToList()) WakeAll(go);
        }

        public static void RegisterAsset(string path, params Object[] assets)
        {
            foreach (GameObject go in assets.OfType<GameObject>())
                foreach (GameObject part in Tree(go))
                {
                    part.m_Asset = true;
                    s_Objects.Remove(part);
                }
            s_Assets[path] = assets;
        }

        public static void LoadScene(int index)
        {
            s_PendingScene = -1;
            foreach (GameObject go in s_Objects.Where(go => go.transform.parent == null && !go.m_Keep).ToList()) Kill(go);
            s_Scene = index;
            Build(buildSettings[index]);
        }

        public static void Frame()
        {
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour b in all)
                if (!b.m_Started && Running(b))
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            RaycastHit hit;
            if (Input.s_Down && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                foreach (MonoBehaviour b in hit.transform.gameObject.m_Components.OfType<MonoBehaviour>().ToList())
                    if (Running(b)) Send(b, "OnMouseDown");
            foreach (MonoBehaviour b in all)
                if (b.m_Started && Running(b)) Send(b, "Update");
            foreach (MonoBehaviour b in Behaviours())
                foreach (Coroutine c in b.m_Coroutines.ToList())
                    if (b.gameObject.activeInHierarchy) c.Step();
            foreach (KeyValuePair<Object, float> due in s_Destroys.Where(d => d.Value <= Time.time).ToList())
            {
                s_Destroys.Remove(due);
                Kill(due.Key);
            }
            if (s_PendingScene >= 0) LoadScene(s_PendingScene);
            Time.time += Time.deltaTime;
            Time.frameCount++;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return s_Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Running(MonoBehaviour b) { return !b.m_Destroyed && b.m_Enabled && b.m_Awoken && b.gameObject.activeInHierarchy; }

        internal static void Add(GameObject go) { s_Objects.Add(go); }

        internal static void Log(Exception e)
        {
            string where = (e.StackTrace ?? string.Empty).Split('\n')[0].Trim();
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + where);
        }

        internal static void Send(MonoBehaviour b, string message)
        {
            string key = b.GetType().FullName + "." + message;
            MethodInfo method;
            if (!s_Messages.TryGetValue(key, out method))
                s_Messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { method?.Invoke(b, null); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
            }
            if (b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        static void WakeAll(GameObject go)
        {
            foreach (MonoBehaviour b in go.m_Components.OfType<MonoBehaviour>().ToList())
                if (!b.m_Awoken && !go.m_Asset && go.activeInHierarchy) Wake(b);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.m_Children.ToList().SelectMany(t => Tree(t.gameObject)));
        }

        internal static void Activated(GameObject go, bool active)
        {
            if (s_Building || go.m_Asset) return;
            foreach (MonoBehaviour b in go.m_Components.OfType<MonoBehaviour>().ToList())
                if (!active) Disable(b);
                else if (go.activeInHierarchy) Wake(b);
            foreach (Transform t in go.transform)
                if (t.gameObject.m_Active) Activated(t.gameObject, active);
        }

        static void Disable(MonoBehaviour b)
        {
            if (b.m_Awoken && b.m_Enabled) Send(b, "OnDisable");
            b.StopAllCoroutines();
        }

        internal static void Kill(Object obj)
        {
            if (obj == null) return;
            Component c = obj as Component;
            if (c != null)
            {
                if (c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) Disable(mb);
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
                return;
            }
            GameObject go = (GameObject)obj;
            if (go.activeInHierarchy) Activated(go, false);
            go.transform.parent = null;
            foreach (GameObject part in Tree(go).ToList())
            {
                part.m_Components.ForEach(x => x.m_Destroyed = true);
                part.m_Destroyed = true;
                s_Objects.Remove(part);
            }
        }

        /// <summary>
        /// Copies every instance field that is neither NonSerialized nor readonly, private ones
        /// included, and remaps references into the original within objects and arrays; a List or
        /// other collection stays shared with the original. Unity copies only serialized fields and
        /// leaves the rest at their initial values.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3? position)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool building = s_Building;
            s_Building = true;
            GameObject copy = CopyTree(original, null, map);
            s_Building = building;
            foreach (KeyValuePair<Object, Object> pair in map)
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.name = original.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (!building)
                foreach (GameObject part in Tree(copy)) WakeAll(part);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.m_Active = original.m_Active;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.m_Parent = parent;
            if (parent != null) parent.m_Children.Add(copy.transform);
            foreach (Component c in original.m_Components.Where(c => !(c is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.m_Children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if ((object)o != null && map.ContainsKey(o)) return map[o];
            Array a = value as Array;
            if (a == null) return value;
            a = (Array)a.Clone();
            for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
            return a;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, null); }

        public static Object Load(string path, Type type)
        {
            Object[] assets;
            if (Host.s_Assets.TryGetValue(path, out assets))
                foreach (Object a in assets)
                    if (type == null || type.IsInstanceOfType(a)) return a;
            // Any file under Resources with this name and any extension comes back as a TextAsset
            // of its raw bytes, unlike Unity, which makes TextAssets only from text or bytes
            // extensions.
            string dir = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null || (type != null && !type.IsAssignableFrom(typeof(TextAsset)))) return null;
            return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
        }

        /// <summary>
        /// Gives only what was registered under exactly this path, unlike Unity, which loads every
        /// asset in the folder or file at that path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] assets;
            return Host.s_Assets.TryGetValue(path, out assets) ? assets.OfType<T>().ToArray() : new T[0];
        }
    }

    // One plain file, a line a key: its kind (I or S), the key and the value, separated by tabs.
    public static class PlayerPrefs
    {
        internal static string s_Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "Dralavia", "Fassl Wurf", "prefs");
        internal static Dictionary<string, object> s_Values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(s_Path))
                    foreach (string[] p in File.ReadAllLines(s_Path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        s_Values[p[1]] = p[0] == "I" ? (object)int.Parse(p[2]) : p[2];
                return s_Values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteKey(string key) { Values.Remove(key); }

        /// <summary>
        /// Unity also saves PlayerPrefs on its own when the application quits; here they reach the
        /// file only through this call.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_Path)));
            File.WriteAllLines(s_Path, Values.Select(p => (p.Value is int ? "I" : "S") + "\t" + p.Key + "\t" + p.Value));
        }
    }

    public static class Application
    {
        public static bool runInBackground;
        /// <summary>
        /// Plain fields with no effect here; frames run only when Host.Frame is called.
        /// </summary>
        public static int targetFrameRate;
        public static string dataPath { get; internal set; }
        /// <summary>
        /// Only sets Host.quit, which callers must check, while Unity's Quit ends the player.
        /// </summary>
        public static void Quit() { Host.quit = true; }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        /// <summary>
        /// Stored but without effect here, unlike Unity, where they limit screen rotation.
        /// </summary>
        public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait;
    }

    /// <summary>
    /// Empty here, with no isDone or progress as Unity's AsyncOperation has.
    /// </summary>
    public class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Host.s_PendingScene = sceneBuildIndex; }

        /// <summary>
        /// Loads at the end of the current Host.Frame just as LoadScene does, unlike Unity, which
        /// loads in the background over several frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.s_Scene }; }
    }
}
