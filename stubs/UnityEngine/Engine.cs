// Stand-in for Unity's engine (UnityEngine), not Unity itself: objects and components, their
// Awake/Start/Update/OnDestroy calls, coroutines, Invoke, Instantiate, assets from a Resources
// folder and the frame loop. Only the members the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Copies the whole tree with its components; references among the copied objects point
        /// into the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            // The copy keeps the original's name; Unity adds "(Clone)" to the name of an
            // instantiated object.
            GameObject copy = (original as GameObject ?? (original as Component).gameObject).Copy(copies);

            foreach (Object o in copies.Values)
            {
                (o as Component)?.Remap(copies);
            }

            copy.transform.SetParent(parent);
            copy.Awaken();
            return (T)copies[original];
        }

        /// <summary>
        /// Destruction happens at once here. Unity delays it until after the current Update loop,
        /// so code later in the same frame still sees the object.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.Teardown();
            }
            else
            {
                // A destroyed component here only compares equal to null. It gets no OnDestroy and
                // stays in its object's list, where GetComponent still finds it. Unity calls
                // OnDestroy on an awake script and removes the component from its object.
                obj.destroyed = true;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        private List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>
        /// Every object gets a RectTransform, as the game's objects are all UI.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Add(transform = new RectTransform());
            all.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake is sent, and only once. Unity also calls OnEnable when an object becomes
        /// active and OnDisable when it is deactivated.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            Awaken();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!components.Exists(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }

            var component = (Component)Activator.CreateInstance(type, true);
            Add(component);

            if (activeInHierarchy)
            {
                component.Awaken();
            }

            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }

            return default;
        }

        /// <summary>
        /// Components on inactive children are included here. Unity's GetComponentsInChildren with
        /// no argument skips components on inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }

            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found);
            }
        }

        private void Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);

            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.live.Add(behaviour);
            }
        }

        /// <summary>
        /// Awake runs once per component, when its object is first active in the hierarchy.
        /// </summary>
        internal void Awaken()
        {
            if (!activeInHierarchy)
            {
                return;
            }

            foreach (Component c in components.ToArray())
            {
                c.Awaken();
            }

            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Awaken();
            }
        }

        internal GameObject Copy(Dictionary<Object, Object> copies)
        {
            var copy = (GameObject)MemberwiseClone();
            copies[this] = copy;
            copy.components = new List<Component>();

            foreach (Component c in components)
            {
                Component clone = c.Clone();
                copies[c] = clone;
                copy.Add(clone);
            }

            copy.transform = (Transform)copies[transform];
            copy.transform.parentTransform = null;
            copy.transform.children = new List<Transform>();

            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copies).transform.SetParent(copy.transform);
            }

            all.Add(copy);
            return copy;
        }

        internal void Teardown()
        {
            if (destroyed)
            {
                return;
            }

            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Teardown();
            }

            foreach (Component c in components)
            {
                if (c.awoken)
                {
                    c.Send("OnDestroy");
                }

                c.destroyed = true;
                MonoBehaviour.live.Remove(c as MonoBehaviour);
            }

            destroyed = true;
            transform.SetParent(null);
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal bool Alive => !destroyed && gameObject.activeInHierarchy;

        internal void Awaken()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
        }

        // Unity calls the lifecycle methods by name, private ones too.
        internal void Send(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal Component Clone()
        {
            var clone = (Component)MemberwiseClone();
            clone.awoken = false;
            clone.started = false;
            return clone;
        }

        internal void Remap(Dictionary<Object, Object> copies)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(this) is Object o && copies.TryGetValue(o, out Object copy))
                    {
                        field.SetValue(this, copy);
                    }
                }
            }
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();

        /// <summary>
        /// Runs the routine to its first yield now; Host resumes it each frame while the object
        /// lives and is active.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Host.routines.Add((this, routine));
            }
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add((this, methodName, Time.time + time));
        }
    }

    /// <summary>
    /// Not part of Unity's API: the host program runs the frames and passes the mouse on here.
    /// </summary>
    public static class Host
    {
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

        /// <summary>
        /// The button reads as pressed during the next frame only.
        /// </summary>
        public static void PressMouseButton(int button)
        {
            Input.down[button] = true;
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            foreach (MonoBehaviour b in MonoBehaviour.live.ToArray())
            {
                if (!b.started && b.Alive)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }

            foreach (MonoBehaviour b in MonoBehaviour.live.ToArray())
            {
                if (b.started && b.Alive)
                {
                    b.Send("Update");
                }
            }

            foreach (var r in routines.ToArray())
            {
                if (!r.owner.Alive || (Ready(r.routine.Current) && !r.routine.MoveNext()))
                {
                    routines.Remove(r);
                }
            }

            foreach (var i in invokes.ToArray())
            {
                if (Time.time >= i.time)
                {
                    invokes.Remove(i);

                    if (i.owner != null)
                    {
                        i.owner.Send(i.method);
                    }
                }
            }

            Array.Clear(Input.down);
            SceneManager.EndFrame();
        }

        private static bool Ready(object wait) => wait switch
        {
            WaitForSeconds w => Time.time >= w.until,
            WaitUntil u => u.predicate(),
            _ => true
        };
    }

    public class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds(float seconds)
        {
            until = Time.time + seconds;
        }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly bool[] down = new bool[3];

        public static bool GetMouseButtonDown(int button) => down[button];
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>
        /// Never reaches 1, since NextDouble stays below 1. Unity's Random.value and float Range
        /// can return their upper bound.
        /// </summary>
        public static float value => (float)generator.NextDouble();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void LogWarning(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        // No browser here: the address is printed.
        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// Plays nothing aloud: a clip counts as playing until its length has passed, or while it
    /// loops.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        private bool playing;
        private float playedAt;

        public bool isPlaying => playing && clip != null && (loop || Time.time < playedAt + clip.length);

        public void Play()
        {
            playing = true;
            playedAt = Time.time;
        }

        public void Pause()
        {
            playing = false;
        }
    }

    /// <summary>
    /// Loads from the Resources folder beside the build: sprites are .png files, text assets and
    /// ScriptableObjects .json files. The same path gives the same object.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue((typeof(T), path), out Object asset))
            {
                loaded[(typeof(T), path)] = asset = Read(typeof(T), Path.Combine(AppContext.BaseDirectory, "Resources", path));
            }

            return (T)asset;
        }

        private static Object Read(Type type, string file)
        {
            file += type == typeof(Sprite) ? ".png" : ".json";

            if (!File.Exists(file))
            {
                return null;
            }

            string name = Path.GetFileNameWithoutExtension(file);

            if (type == typeof(Sprite))
            {
                return new Sprite { name = name };
            }

            if (type == typeof(TextAsset))
            {
                return new TextAsset { name = name, text = File.ReadAllText(file) };
            }

            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            return asset;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter(), new SpritePath() }
        };

        /// <summary>
        /// Sets each field the JSON names, public or private, and leaves the others.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            foreach (JsonProperty property in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                // A JSON key with no matching field makes GetField give null and SetValue throw.
                // Unity's FromJsonOverwrite skips unknown keys and writes only public or
                // [SerializeField] fields.
                FieldInfo field = objectToOverwrite.GetType().GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType, options));
            }
        }

        /// <summary>
        /// A sprite reference is written as its path under Resources.
        /// </summary>
        private class SpritePath : JsonConverter<Sprite>
        {
            public override Sprite Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => Resources.Load<Sprite>(reader.GetString());

            public override void Write(Utf8JsonWriter writer, Sprite value, JsonSerializerOptions options) => throw new NotSupportedException();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The tooltip text is dropped here; Unity keeps it in the attribute's tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }
}
