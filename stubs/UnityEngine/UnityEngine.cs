// Stand-in for the Unity engine: only the members that the game's scripts call, and Player,
// a plain frame loop that does the Unity player's part for the host program.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // This stub makes shallow copies of the object and its components, so reference fields
            // such as the sprite arrays are shared, and the clone keeps its original's name; Unity
            // copies serialized fields and adds "(Clone)" to the name.
            var copy = (GameObject)original.MemberwiseClone();
            copy.components = original.components.Select(component => {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awake = clone.started = clone.seen = false;
                return clone;
            }).ToList();
            copy.transform.position = position;
            Player.Add(copy);
            Player.Awake(copy);
            return copy;
        }

        /// <summary>
        /// This stub removes the object at once; Unity destroys it at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj) => Player.scene.Remove(obj);

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType(typeof(T)).OfType<T>().FirstOrDefault();

        public static Component[] FindObjectsOfType(Type type) =>
            Player.scene.Where(g => g.activeSelf).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        internal bool awake, started, seen;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => Player.invokes.Add((this, methodName, Time.time + time));
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// This stub never sets isPlaying back to false; Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public enum KeyCode { A = 'a', C = 'c', G = 'g', T = 't' }

    public static class Input
    {
        public static string inputString { get; internal set; } = "";
        public static bool anyKeyDown => inputString != "";
        public static bool GetKeyDown(KeyCode key) => inputString.ToLowerInvariant().Contains((char)key);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; }
        public static void Quit() => isPlaying = false;
    }

    public class SerializeField : Attribute { }

    /// The Unity player's part: loads scenes through the host's builder and runs the frames.
    public static class Player
    {
        public const float FrameTime = 0.25f, ViewHalfWidth = 9f;
        public static Action<string> build;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

        public static void Start(string firstScene)
        {
            scene.Clear();
            invokes.Clear();
            Time.timeScale = 1f;
            Time.time = 0f;
            Input.inputString = "";
            Application.isPlaying = true;
            SceneManager.LoadScene(firstScene);
        }

        /// Puts an object that the builder made into the scene.
        public static GameObject Add(GameObject gameObject)
        {
            scene.Add(gameObject);
            return gameObject;
        }

        internal static void Awake(GameObject gameObject)
        {
            if (!Alive(gameObject)) return;
            foreach (var component in gameObject.components.Where(c => !c.awake)) {
                component.awake = true;
                Send(component, "Awake");
            }
        }

        public static void Frame(string keys)
        {
            Input.inputString = keys;
            float deltaTime = FrameTime * Time.timeScale;
            Time.time += deltaTime;
            var live = scene.Where(g => g.activeSelf).ToArray();
            foreach (var body in live.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null)) {
                body.transform.position.x += body.velocity.x * deltaTime;
                body.transform.position.y += body.velocity.y * deltaTime;
            }
            var behaviours = live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var behaviour in behaviours.Where(b => !b.started && Alive(b.gameObject))) {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => Alive(b.gameObject))) {
                Send(behaviour, "Update");
            }
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToArray()) {
                invokes.Remove(invoke);
                if (Alive(invoke.target.gameObject)) Send(invoke.target, invoke.method);
            }
            foreach (SpriteRenderer renderer in Object.FindObjectsOfType(typeof(SpriteRenderer))) {
                // This stub counts a renderer as visible when |x| is at most 9, with no camera
                // check.
                bool seen = Math.Abs(renderer.transform.position.x) <= ViewHalfWidth;
                if (renderer.seen && !seen) {
                    foreach (var component in renderer.gameObject.components) Send(component, "OnBecameInvisible");
                }
                renderer.seen = seen;
            }
            Input.inputString = "";
        }

        static bool Alive(GameObject gameObject) => gameObject.activeSelf && scene.Contains(gameObject);

        static void Send(Component target, string message) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            // This stub loads and builds the scene synchronously inside the call; Unity applies
            // LoadScene later, not in the same call.
            Player.scene.RemoveAll(g => !g.kept);
            active.name = sceneName;
            Player.build(sceneName);
            foreach (var gameObject in Player.scene.ToArray()) Player.Awake(gameObject);
        }
    }
}

namespace UnityEngine.UI { class Placeholder { } }

namespace UnityEngine.Events { class Placeholder { } }

namespace TMPro { class Placeholder { } }
