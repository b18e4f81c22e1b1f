/*
 * Stand-in for the Unity engine (not a rebuild): the few engine types the scripts call, a
 * simulated clock for Invoke and LeanTween, and the scene's habit of filling public fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike UnityEngine.Object, this class overloads no operators, so == null is true only for a
    /// null reference, and there is no Destroy.
    /// </summary>
    public class Object { public string name; }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Scripts here have no enabled property and turn on and off only with their object's
        /// activeInHierarchy; Unity also lets one script be disabled alone.
        /// </summary>
        internal bool awoken, enabledNow, started;
        public void Invoke(string method, float time) => Clock.Add(this, method, time, 0, () => Call(method));
        public void InvokeRepeating(string method, float time, float repeat) => Clock.Add(this, method, time, repeat, () => Call(method));
        public void CancelInvoke() => Clock.timers.RemoveAll(t => t.owner == this);
        public void CancelInvoke(string method) => Clock.timers.RemoveAll(t => t.owner == this && t.method == method);
        public bool IsInvoking(string method) => Clock.timers.Any(t => t.owner == this && t.method == method);
        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    }

    /// <summary>The simulated clock: timers fire in time order as it advances.</summary>
    public static class Clock
    {
        public class Timer { public float due, every; public object owner; public string method; public Action act; }
        public static float now;
        internal static List<Timer> timers = new List<Timer>();
        internal static Timer Add(object owner, string method, float delay, float every, Action act)
        {
            Timer t = new Timer { due = now + delay, every = every, owner = owner, method = method, act = act };
            timers.Add(t);
            return t;
        }
        public static void Advance(float seconds)
        {
            float end = now + seconds;
            while (timers.Count > 0)
            {
                Timer t = timers.OrderBy(x => x.due).First();
                if (t.due > end) break;
                now = t.due;
                if (t.every > 0) t.due += t.every; else timers.Remove(t);
                t.act();
            }
            now = end;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> roots = new List<GameObject>();
        static int filling;
        static List<MonoBehaviour> waking = new List<MonoBehaviour>();
        internal List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform { get; }

        public GameObject gameObject => this;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object here gets a RectTransform, where Unity gives a plain Transform unless
            // the object is UI.
            transform = new RectTransform { gameObject = this, name = name };
            components.Add(transform);
            roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Fills the new component's null public fields the way a scene would, then wakes it and
        /// the components made for it, the outermost first.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            int at = waking.Count;
            filling++;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(Sprite)) f.SetValue(c, new Sprite { name = f.Name });
                if (f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
                GameObject child = new GameObject(f.Name);
                child.transform.SetParent(transform);
                if (f.FieldType == typeof(UI.Button)) child.AddComponent<UI.Image>();
                f.SetValue(c, f.FieldType == typeof(GameObject) ? child
                    : typeof(Transform).IsAssignableFrom(f.FieldType) ? child.transform : child.AddComponent(f.FieldType));
            }
            filling--;
            if (c is MonoBehaviour m) waking.Insert(at, m);
            if (filling == 0)
            {
                List<MonoBehaviour> list = waking.ToList();
                waking.Clear();
                foreach (MonoBehaviour w in list) if (w.gameObject.activeInHierarchy) Enable(w, true);
            }
            return c;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Changed(this, !was);
        }

        static void Changed(GameObject go, bool on)
        {
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList()) Enable(m, on);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Changed(child.gameObject, on);
        }

        static void Enable(MonoBehaviour m, bool on)
        {
            if (m.enabledNow == on) return;
            m.enabledNow = on;
            if (on && !m.awoken)
            {
                m.awoken = true;
                m.Call("Awake");
            }
            m.Call(on ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// One frame: Start for each enabled script that has not started, then the clock, then Start
        /// for the scripts that its timers enabled.
        /// </summary>
        public static void Frame(float seconds)
        {
            StartAll();
            Clock.Advance(seconds);
            StartAll();
        }

        static void StartAll()
        {
            foreach (MonoBehaviour m in All().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!m.enabledNow || m.started) continue;
                m.started = true;
                m.Call("Start");
            }
        }

        public static IEnumerable<GameObject> All() => roots.SelectMany(r => r.transform.Walk()).Select(t => t.gameObject);

        public static void Reset()
        {
            roots.Clear();
            Clock.timers.Clear();
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Unity also applies the parents' rotation and scale; this only sums local positions.
        /// </summary>
        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

        /// <summary>
        /// Unlike Unity, the old parent keeps this transform among its children, localPosition is
        /// kept instead of the world position, and a null parent throws rather than making a root.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent = p;
            p.children.Add(this);
            GameObject.roots.Remove(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.gameObject.name == part);
            }
            return t;
        }

        internal IEnumerable<Transform> Walk() => new[] { this }.Concat(children.SelectMany(c => c.Walk()));
    }

    public class RectTransform : Transform { public Vector2 anchoredPosition; }
    public class Canvas : Component { }
    public class Sprite : Object { }
    public class TextAsset : Object { public string text; }
    public struct Color { public float r, g, b, a; }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Unity's float Range can return max; NextDouble stays below 1, so max is never returned
        /// here.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed value here; Unity reports the actual screen height.
        /// </summary>
        public static int height = 1920;
    }

    /// <summary>Kept in PlayerPrefs.json in the working folder, read and written on each call.</summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.json";
        static Dictionary<string, int> Read() => System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, int>();
        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> all = Read();
            all[key] = value;
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(all));
        }
    }

    /// <summary>Reads the project's Resources folder, copied beside the program.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Any T other than TextAsset gives null here, where Unity also loads sprites and other
            // assets; the first file with the name and any extension is read as text.
            return file == null ? null : new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } as T;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;
        public void AddListener(UnityAction call) => listeners += call;
        public void RemoveAllListeners() => listeners = null;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public bool raycastTarget = true;
        /// <summary>
        /// An empty body: Unity resizes the RectTransform to the sprite, here nothing changes; the
        /// same holds for the layout calls below.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Scrollbar : Component { public float size; }

    public class ContentSizeFitter : Component { public void SetLayoutHorizontal() { } }

    public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform rect) { } }
}

namespace Kawaii { }
namespace TigerForge { }
