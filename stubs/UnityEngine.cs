// Stand-in for the Unity engine (UnityEngine): only what the game's scripts call, with Unity's behaviour where the
// game depends on it: objects and their lifetime, the hierarchy, frames, timers, coroutines and scenes.
// Engine is for the host alone: it registers scenes and prefabs, runs frames and resets between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool Gone { get { return destroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Gone, bNull = b is null || b.Gone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// Only a GameObject can be destroyed here: a component fails the cast, unlike Unity, which
        /// removes just that component.
        /// </summary>
        public static void Destroy(Object obj) { Engine.doomed.Add((GameObject)obj); }
        /// <summary>
        /// A component fails the cast here, unlike Unity, which keeps the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

        /// <summary>
        /// Only public instance fields of each component are copied, unlike Unity, which also
        /// copies private fields marked for serialization.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy((GameObject)(Object)original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(pair.Key);
                    if (value is Object o && map.ContainsKey(o)) value = map[o];
                    else if (value is UnityEvent e) value = e.Copy(map);
                    field.SetValue(pair.Value, value);
                }
            }
            copy.name += "(Clone)";
            Engine.Wake(copy);
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            copy.transform.Attach(parent);
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component n = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType());
                if (!(c is Transform)) copy.components.Add(n);
                n.go = copy;
                map[c] = n;
            }
            foreach (Transform child in source.transform) Copy(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null ? Engine.Roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new RectTransform { go = this });
            Engine.Roots.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { go = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// A plain name matches only root objects here, unlike Unity, which finds an active object
        /// of that name anywhere in the hierarchy.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            GameObject found = Engine.Roots.FirstOrDefault(g => g.name == parts[0]);
            if (found is object && parts.Length > 1) found = found.transform.Find(parts[1])?.gameObject;
            return found is object && found.activeInHierarchy ? found : null;
        }

        // How the publisher's bridges answer the game: the named method of each component, private ones too.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                // A message that no component takes does nothing here, unlike Unity, which logs an
                // error by default.
                if (method != null) method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        internal override bool Gone { get { return go.destroyed; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal object Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            float left = time;
            Engine.Every(this, methodName, () =>
            {
                if ((left -= Time.deltaTime) > 0) return true;
                Call(methodName);
                left += repeatRate;
                return repeatRate > 0;
            });
        }

        public void CancelInvoke(string methodName) { Engine.tickers.RemoveAll(t => t.owner == this && t.name == methodName); }

        /// <summary>
        /// Returns nothing, unlike Unity, which returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)Call(methodName)); }

        public void StartCoroutine(IEnumerator routine)
        {
            float wait = 0;
            Func<bool> step = () =>
            {
                if ((wait -= Time.deltaTime) > 0) return true;
                if (!routine.MoveNext()) return false;
                wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                return true;
            };
            if (step()) Engine.Every(this, null, step);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Every GameObject carries a RectTransform, as every object of the game's canvases does.
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;
        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        Vector3 lossyScale { get { return parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            // Rotation plays no part in world position here, unlike Unity, where a parent's
            // rotation turns its children's offsets.
            get { return parent is null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                Vector3 scale = parent is null ? Vector3.one : parent.lossyScale, offset = parent is null ? value : value - parent.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.name == part);
                if (found is null) return null;
            }
            return found;
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        /// <summary>
        /// Only the world position is kept, unlike Unity, which also keeps world rotation and scale
        /// when worldPositionStays is true.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Attach(newParent);
            if (worldPositionStays) position = world;
            Engine.Wake(gameObject);
        }

        internal void Attach(Transform newParent)
        {
            if (parent is null) Engine.Roots.Remove(gameObject); else parent.children.Remove(this);
            parent = newParent;
            if (parent is null) Engine.Roots.Add(gameObject); else parent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax;
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    // Holds the Euler angles that the game rotates by.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 position { get { return new Vector2(x, y); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    // The art, fonts and sounds are not in the project: Resources hands out blank placeholders named after them.
    public class Sprite : Object { }
    public class Font : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public void Play() { PlayDelayed(0); }
        /// <summary>
        /// The delay is ignored and the clip is only logged, unlike Unity, which starts playback
        /// after the delay.
        /// </summary>
        public void PlayDelayed(float delay) { Debug.Log("sound: " + clip.name + (loop ? " (loop)" : "")); }
        public void Stop() { }
    }

    public class Animator : Component
    {
        /// <summary>
        /// Only logs the state, unlike Unity, which blends into it over transitionDuration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Debug.Log(name + " plays " + stateName); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// Values live in memory only and Save does nothing, unlike Unity, which keeps them between
        /// runs.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void Save() { }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return Engine.prefabs.TryGetValue(path, out GameObject prefab) ? (T)(Object)prefab : null;
            T asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return asset;
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese, ChineseSimplified, English }

    // The game's target is a phone, so the ad and billing code runs through the bridges' stand-ins.
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string identifier { get { return "com.lorrofen.dinofood"; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static SystemLanguage systemLanguage
        {
            // Only Chinese Simplified or English can come back, unlike Unity, which reports many
            // languages.
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.ChineseSimplified : SystemLanguage.English; }
        }
        public static void OpenURL(string url) { Debug.Log("open URL: " + url); }
        public static void Quit()
        {
            Debug.Log("quit");
            Environment.Exit(0);
        }
    }

    public static class Engine
    {
        public static readonly List<GameObject> Roots = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<(Object owner, string name, Func<bool> step)> tickers = new List<(Object, string, Func<bool>)>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static List<string> sceneNames = new List<string>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene, pendingScene;
        static bool loading;

        public static IDictionary<string, object> Prefs { get { return PlayerPrefs.values; } }

        public static void Scene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneNames.Add(name);
            scenes[name] = build;
        }

        public static void Prefab(string path, Func<GameObject> build)
        {
            loading = true;
            GameObject prefab = build();
            Roots.Remove(prefab);
            prefabs[path] = prefab;
            loading = false;
        }

        // One frame: Start or Update of each active script, then timers, coroutines and tweens, then what was
        // destroyed or loaded during the frame.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour b in Roots.ToArray().SelectMany(Behaviours).ToArray())
            {
                if (b.Gone || !b.gameObject.activeInHierarchy) continue;
                // A script's first frame runs Start alone, unlike Unity, which calls Start and
                // then Update in that same frame.
                if (b.started) b.Call("Update");
                else
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (var ticker in tickers.ToArray())
            {
                if (tickers.Contains(ticker) && (ticker.owner is object && ticker.owner.Gone || !ticker.step())) tickers.Remove(ticker);
            }
            while (doomed.Count > 0)
            {
                GameObject g = doomed[0];
                doomed.RemoveAt(0);
                Kill(g, true);
            }
            if (pendingScene != null) Load();
        }

        public static void Reset()
        {
            foreach (GameObject g in Roots.ToArray()) Kill(g, false);
            doomed.Clear();
            tickers.Clear();
            PlayerPrefs.values.Clear();
            pendingScene = null;
        }

        internal static void Every(Object owner, string name, Func<bool> step) { tickers.Add((owner, name, step)); }

        internal static void Wake(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.awoken) continue;
                b.awoken = true;
                b.Call("Awake");
            }
            foreach (Transform child in g.transform) Wake(child.gameObject);
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject g)
        {
            if (!g.activeSelf) return Enumerable.Empty<MonoBehaviour>();
            return g.components.OfType<MonoBehaviour>().Concat(g.transform.children.SelectMany(c => Behaviours(c.gameObject)));
        }

        static void Kill(GameObject g, bool notify)
        {
            if (g.destroyed) return;
            if (notify)
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken)) b.Call("OnDestroy");
            }
            g.destroyed = true;
            if (g.transform.parent is null) Roots.Remove(g); else if (!g.transform.parent.gameObject.destroyed) g.transform.parent.children.Remove(g.transform);
            foreach (Transform child in g.transform) Kill(child.gameObject, notify);
        }

        static void Load()
        {
            activeScene = pendingScene;
            pendingScene = null;
            foreach (GameObject g in Roots.ToArray().Where(g => !g.kept)) Kill(g, true);
            loading = true;
            // A name that was never registered throws here at the end of the frame, unlike Unity,
            // which logs an error when LoadScene is called.
            scenes[activeScene]();
            loading = false;
            foreach (GameObject g in Roots.ToArray()) Wake(g);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.sceneNames.IndexOf(Engine.activeScene) }; }
    }
}
