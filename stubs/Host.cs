// Stand-in for Unity (UnityEngine): the player's frame loop, time, input, screen, saved preferences
// and the device calls. The example program plays the Unity player's part through Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Game time that one frame adds, times Time.timeScale.
        /// </summary>
        public const float step = 0.02f;

        /// <summary>
        /// Set by Application.Quit: the frame loop has ended.
        /// </summary>
        public static bool quit { get; internal set; }

        /// <summary>
        /// Starts the player: the scenes in build order, each a function that builds its objects;
        /// scene 0 is loaded at once.
        /// </summary>
        public static void Start(params (string name, Action build)[] scenes)
        {
            quit = false;
            Time.timeScale = 1;
            PlayerPrefs.Load();
            SceneManager.scenes = scenes;
            SceneManager.Load(0);
        }

        /// <summary>
        /// Keeps an object and its children out of the scene, to be copied by Instantiate.
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (var gameObject in prefab.Tree().ToList())
                SceneManager.objects.Remove(gameObject);
        }

        public static void Frame()
        {
            if (quit)
                return;
            Time.frameCount++;
            Time.clock += step * Time.timeScale;
            // What a frame adds to the scene starts in the next one.
            var behaviours = Behaviours();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                if (behaviour.live)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (var behaviour in behaviours.Where(b => b.started))
            {
                if (behaviour.live)
                    behaviour.Call("Update");
            }
            foreach (var behaviour in behaviours)
                behaviour.StepCoroutines();
            Object.EndOfFrame();
            SceneManager.EndOfFrame();
        }

        /// <summary>
        /// A finger goes down on the screen point in one frame and up in the next.
        /// </summary>
        public static void Tap(Vector3 point)
        {
            Input.mousePosition = point;
            Hold(ref Input.mouseDown);
            Hold(ref Input.mouseUp);
        }

        /// <summary>
        /// The phone's back key, down in one frame and up in the next.
        /// </summary>
        public static void Back()
        {
            Hold(ref Input.escape);
            Hold(ref Input.escapeUp);
        }

        /// <summary>
        /// The app goes to the background for a frame and comes back.
        /// </summary>
        public static void Background()
        {
            foreach (var paused in new[] { true, false })
            {
                foreach (var behaviour in Behaviours().Where(b => b.awoken && b.gameObject.activeInHierarchy))
                    behaviour.Call("OnApplicationPause", paused);
                Frame();
            }
        }

        private static void Hold(ref bool input)
        {
            input = true;
            Frame();
            input = false;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return SceneManager.objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }
    }

    public static class Time
    {
        internal static double clock;

        public static float time => (float)clock;
        public static float timeScale = 1;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only the first mouse button (a finger) and the Escape key (the phone's back key).
    /// </summary>
    public static class Input
    {
        internal static bool mouseDown;
        internal static bool mouseUp;
        internal static bool escape;
        internal static bool escapeUp;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => mouseDown;
        public static bool GetMouseButtonUp(int button) => mouseUp;
        public static bool GetKey(KeyCode key) => escape;
        public static bool GetKeyUp(KeyCode key) => escapeUp;
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>
    /// A portrait phone.
    /// </summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>
    /// Kept in playerprefs.txt in the working folder, so that a later start sees what an earlier
    /// one saved.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string file = "playerprefs.txt";
        private static Dictionary<string, int> values = new Dictionary<string, int>();

        internal static void Load()
        {
            values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        private static void Save()
        {
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        /// <summary>
        /// The phone this game is made for.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static void OpenURL(string url)
        {
            Console.WriteLine("(opens " + url + ")");
        }

        public static void Quit()
        {
            Host.quit = true;
        }
    }

    /// <summary>
    /// There is no device here: vibrating prints a line.
    /// </summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("(the phone vibrates)");
        }
    }
}
