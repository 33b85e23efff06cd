// A plain stand-in for the Unity engine, not Unity itself: only the members that src/ and example/
// call. It keeps a tree of objects, runs a fixed-step frame loop (Awake, Start, Update, coroutines,
// tweens), loads scenes through the host and prints what a player would see and hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Mathf.LerpUnclamped(a.x, b.x, t), Mathf.LerpUnclamped(a.y, b.y, t), Mathf.LerpUnclamped(a.z, b.z, t));
        }

        /// <summary>
        /// Prints x and y only, to two decimals; Unity's Vector3.ToString prints all three
        /// components.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public static class Mathf
    {
        public static int Max(params int[] values) => values.Max();

        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// The upper bound is never returned here, because NextDouble stays below 1, whereas
        /// Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step, so a wait of 1 s is always 50 frames; Unity's deltaTime changes from frame
        /// to frame.
        /// </summary>
        public const float deltaTime = 0.02f;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object with its children and components; fields that point inside the copied
        /// tree are pointed at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            copy((original as Component)?.gameObject ?? original as GameObject, copies);
            foreach (var component in copies.Values.OfType<Component>())
            {
                foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.GetValue(component) is Object value && copies.TryGetValue(value, out var mine))
                    {
                        field.SetValue(component, mine);
                    }
                }
            }
            return (T)copies[original];
        }

        static GameObject copy(GameObject original, Dictionary<Object, Object> copies)
        {
            // The copy keeps the original's name, where Unity appends (Clone).
            var made = new GameObject(original.name) { activeSelf = original.activeSelf };
            copies[original] = made;
            copies[original.transform] = made.transform;
            made.transform.localPosition = original.transform.localPosition;
            made.transform.localScale = original.transform.localScale;
            made.transform.localEulerAngles = original.transform.localEulerAngles;
            foreach (var component in original.components.Skip(1))
            {
                // Shallow clones, with the awoken and started flags included, and no Awake runs
                // here; Unity calls Awake on an active clone during Instantiate.
                var mine = (Component)component.MemberwiseClone();
                mine.gameObject = made;
                made.components.Add(mine);
                copies[component] = mine;
            }
            foreach (var child in original.transform.children)
            {
                copy(child.gameObject, copies).transform.SetParent(made.transform);
            }
            return made;
        }

        /// <summary>
        /// Casts to GameObject, so passing a component throws here, unlike Unity, which keeps that
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public List<Component> components = new List<Component>();
        public bool activeSelf = true;
        internal bool kept, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next frame here; Unity runs a new script's Awake inside
            // AddComponent when its object is active.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>The newest active object of that name.</summary>
        public static GameObject Find(string name) => Engine.active().LastOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual string view => "";
    }

    public class Transform : Component
    {
        public Transform parent;
        public List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        public void SetParent(Transform newParent)
        {
            // localPosition stays as it is; Unity's SetParent(Transform) keeps the world position
            // by default and changes the local one.
            if (parent == null) Engine.roots.Remove(gameObject); else parent.children.Remove(this);
            parent = newParent;
            if (parent == null) Engine.roots.Add(gameObject); else parent.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.start(this, routine);
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        internal override string view => sprite == null ? "" : " sprite " + sprite.name;
    }

    public class Animator : Component
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
            Console.WriteLine(gameObject.name + " plays " + stateName);
        }

        internal override string view => state == null ? "" : " playing " + state;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, mute, isPlaying;

        public void Play()
        {
            isPlaying = true;
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip sound)
        {
            if (!mute && sound != null) Console.WriteLine(gameObject.name + " sounds " + sound.name);
        }

        /// <summary>
        /// isPlaying stays true until Stop; in Unity it turns false once the clip ends.
        /// </summary>
        public void Stop() => isPlaying = false;

        internal override string view => mute ? " muted" : "";
    }

    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Registers a prefab, as the editor's Resources folder would hold it; it leaves the scene.</summary>
        public static void add(string path, GameObject prefab)
        {
            prefabs[path] = prefab;
            Engine.roots.Remove(prefab);
        }

        /// <summary>A registered prefab (or its component), else a sprite or clip from the Resources folder.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (prefabs.TryGetValue(path, out var prefab))
            {
                return prefab as T ?? prefab.GetComponent<T>();
            }
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + (typeof(T) == typeof(AudioClip) ? ".wav" : ".png"));
            if (!File.Exists(file))
            {
                Console.WriteLine("warning: no Resources/" + path);
                return null;
            }
            var loaded = (T)Activator.CreateInstance(typeof(T));
            loaded.name = Path.GetFileName(path);
            return loaded;
        }
    }

    /// <summary>The stand-in's frame loop, which the host drives.</summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;

            public bool next()
            {
                if (!steps.MoveNext()) return false;
                wait = (steps.Current as WaitForSeconds)?.seconds ?? 0;
                return true;
            }
        }

        public static List<GameObject> roots = new List<GameObject>();
        public static Action<string> build;
        internal static string nextScene;
        static List<Routine> routines = new List<Routine>();

        static IEnumerable<GameObject> tree(GameObject g) => g.transform.children.ToList().SelectMany(c => tree(c.gameObject)).Prepend(g);

        public static List<GameObject> active() => roots.ToList().SelectMany(tree).Where(g => g.activeInHierarchy).ToList();

        internal static void start(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (routine.next()) routines.Add(routine);
        }

        /// <summary>Calls a method by name, private too, as Unity does.</summary>
        public static void call(MonoBehaviour script, string method)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
        }

        public static void frame()
        {
            var scripts = active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.awoken))
            {
                script.awoken = true;
                call(script, "Awake");
            }
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                call(script, "Start");
            }
            // Update runs on scripts whose enabled is false too, which Unity skips.
            foreach (var script in scripts)
            {
                call(script, "Update");
            }
            routines.RemoveAll(r => r.owner.gameObject.destroyed);
            foreach (var routine in routines.ToList())
            {
                if (routine.owner.gameObject.activeInHierarchy && (routine.wait -= Time.deltaTime) <= 0 && !routine.next())
                {
                    routines.Remove(routine);
                }
            }
            LeanTween.update();
            if (nextScene != null)
            {
                var scene = nextScene;
                nextScene = null;
                drop(r => !r.kept);
                Console.WriteLine("scene " + scene);
                build(scene);
            }
        }

        static void drop(Func<GameObject, bool> which)
        {
            foreach (var root in roots.Where(which).ToList())
            {
                foreach (var g in tree(root)) g.destroyed = true;
                roots.Remove(root);
            }
        }

        /// <summary>Every object goes, kept ones too, so the host can boot again.</summary>
        public static void reset()
        {
            drop(r => true);
            nextScene = null;
        }

        public static void look()
        {
            foreach (var root in roots) look(root.transform, "");
        }

        static void look(Transform t, string indent)
        {
            if (!t.gameObject.activeSelf) return;
            var line = $"{indent}{t.gameObject.name} at {t.localPosition} scale {t.localScale}";
            if (t.localEulerAngles.z != 0) line += $" rotated {t.localEulerAngles.z:0.#}";
            Console.WriteLine(line + string.Concat(t.gameObject.components.Select(c => c.view)));
            foreach (var child in t.children) look(child, indent + "  ");
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;

        internal override string view => sprite == null ? "" : " sprite " + sprite.name;
    }

    /// <summary>The host wires onClick as the inspector's On Click would be.</summary>
    public class Button : Component
    {
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene changes at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
    }
}
