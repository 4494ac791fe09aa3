// Stand-in pour Unity : le moteur qui charge les scènes, fait tourner les images (pas fixe de 0,02 s)
// et reçoit les touches. Engine n'existe pas dans Unity : c'est ce dont l'hôte (example/) a besoin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static TextWriter Out = Console.Out;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static string LoadedScene { get; private set; }
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly List<Component> _toStart = new List<Component>();
        internal static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        internal static int _frame = 0;

        public static void Register(string scene, Action build)
        {
            _scenes[scene] = build;
        }

        public static void Print(string line)
        {
            Out.WriteLine($"[{Time.time,6:0.00}] {line}");
        }

        internal static void Call(Component component, string method)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, null);
        }

        // Awake tout de suite, Start avant la prochaine image
        internal static void Awake(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                Call(component, "Awake");
                _toStart.Add(component);
            }
        }

        private static void StartPending()
        {
            while (_toStart.Count > 0)
            {
                Component component = _toStart[0];
                _toStart.RemoveAt(0);
                Call(component, "Start");
            }
        }

        internal static void Load(string scene)
        {
            Unload(LoadedScene);
            LoadedScene = scene;
            _scenes[scene]();
            Print("scène chargée : " + scene);
            foreach (GameObject gameObject in Objects.ToArray())
            {
                Awake(gameObject);
            }
            StartPending();
        }

        internal static void Unload(string scene)
        {
            if (scene == null || scene != LoadedScene)
            {
                return;
            }
            LoadedScene = null;
            _toStart.Clear();
            foreach (GameObject gameObject in Objects.ToArray())
            {
                Object.Destroy(gameObject);
            }
        }

        public static void Press(KeyCode key)
        {
            _keysDown.Add(key);
        }

        public static void Frame()
        {
            _frame++;
            StartPending();
            foreach (GameObject gameObject in Objects.ToArray())
            {
                // Un objet caché ou détruit pendant l'image n'a pas d'Update
                if (gameObject.activeInHierarchy && Objects.Contains(gameObject))
                {
                    foreach (Component component in gameObject.components.ToArray())
                    {
                        // In this stub, Update runs even when a Behaviour's enabled field is
                        // false, unlike Unity, which skips disabled behaviours.
                        Call(component, "Update");
                    }
                }
            }
            _keysDown.Clear();
        }
    }

    public enum KeyCode
    {
        Escape,
        P
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine._keysDown.Contains(key);
    }

    public static class Time
    {
        /// <summary>
        /// In this stub, deltaTime is fixed at 0.02 s, unlike Unity, where it is the measured
        /// duration of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine._frame * 0.02f;
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);

        public static float Range(float min, float max) => min + (max - min) * _random.Next(16777217) / 16777216f;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message.ToString());
    }

    public static class Application
    {
        public static bool isPlaying = true;

        public static void Quit()
        {
            Engine.Print("fin de l'application");
            isPlaying = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// In this stub, the scene is built, awakened and started at once, unlike Unity, which
        /// finishes loading the scene in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);

        public static void UnloadSceneAsync(string sceneName) => Engine.Unload(sceneName);
    }
}
