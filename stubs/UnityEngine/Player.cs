// Stand-in for the Unity engine (Unity can't be had here): the device, the scenes and the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width, height;
    }

    // The device's accelerometer and touch screen, fed by the host.
    public static class Input
    {
        public static Vector3 acceleration;
        // A tap at a screen point (pixels from the top left) for the next frame.
        public static Vector3? tap;
        internal static Vector3? touch;
    }

    // Frames run one fixed step apart.
    public static class Time
    {
        public static float deltaTime = 1 / 60f;
        public static float time;
        public static int frameCount;
    }

    // Kept for the life of the process.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static int GetInt(string key)
        {
            int value;
            ints.TryGetValue(key, out value);
            return value;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // The max is excluded.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        class Routine
        {
            public IEnumerator steps;
            public int frame;
            public float time;
        }

        // The scene builders that the host registers by name, and the root objects of the loaded scene.
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<GameObject> scene = new List<GameObject>();
        public static string loadedLevelName;
        static string loading;
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        // Loads at the end of the frame; static fields keep their values.
        public static void LoadLevel(string name)
        {
            loading = name;
        }

        // The host's load: empties the scene and builds the scene of that name.
        public static void Load(string name)
        {
            Console.WriteLine("load: " + name);
            loading = null;
            loadedLevelName = name;
            scene.Clear();
            started.Clear();
            routines.Clear();
            touching.Clear();
            scenes[name]();
        }

        internal static List<GameObject> Objects()
        {
            List<GameObject> all = new List<GameObject>(scene);
            for (int i = 0; i < all.Count; i++)
            {
                foreach (Transform child in all[i].transform.children)
                    all.Add(child.gameObject);
            }
            return all;
        }

        // One frame in Unity's order: Start, Update, coroutines, physics, OnGUI, then a pending level load.
        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Input.touch = Input.tap;
            Input.tap = null;
            List<MonoBehaviour> scripts = Objects().SelectMany(found => found.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts)
            {
                if (started.Add(script))
                    Send(script, "Start");
            }
            foreach (MonoBehaviour script in scripts)
                Send(script, "Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.frame < Time.frameCount && routine.time <= Time.time)
                    Step(routine);
            }
            Collide();
            GUI.draws.Clear();
            GUI.color = new Color(1, 1, 1, 1);
            foreach (MonoBehaviour script in scripts)
                Send(script, "OnGUI");
            if (loading != null)
                Load(loading);
        }

        // Finds the method on the script by name, as Unity does; one that returns IEnumerator runs as a coroutine.
        static void Send(MonoBehaviour script, string message, params object[] parameters)
        {
            System.Reflection.MethodInfo method = script.GetType().GetMethod(message);
            if (method != null && method.Invoke(script, parameters) is IEnumerator routine)
                StartCoroutine(routine);
        }

        internal static void StartCoroutine(IEnumerator steps)
        {
            Routine routine = new Routine { steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        // `yield return null` waits one frame, WaitForSeconds that much game time.
        static void Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.frame = Time.frameCount;
            routine.time = Time.time + (wait == null ? 0 : wait.seconds);
        }

        // On the frame when two boxes begin to overlap, each object's scripts get OnCollisionEnter with the other.
        static void Collide()
        {
            List<BoxCollider> boxes = Objects().Select(found => found.GetComponent<BoxCollider>()).Where(box => box != null).ToList();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (BoxCollider box in boxes)
            {
                foreach (BoxCollider other in boxes)
                {
                    if (box == other || !Overlap(box, other) || !now.Add((box, other)) || touching.Contains((box, other)))
                        continue;
                    foreach (MonoBehaviour script in box.gameObject.components.OfType<MonoBehaviour>())
                        Send(script, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
                }
            }
            touching = now;
        }

        static bool Overlap(BoxCollider box, BoxCollider other)
        {
            Vector3 apart = box.transform.position - other.transform.position;
            Vector3 reach = (box.size + other.size) * 0.5f;
            return Math.Abs(apart.x) < reach.x && Math.Abs(apart.y) < reach.y && Math.Abs(apart.z) < reach.z;
        }
    }
}
