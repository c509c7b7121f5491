// Stand-in for the Unity engine, which can't run here: the frame loop that Unity runs, time, input,
// randomness, logging and scene loading. The host (example/) loads a scene and calls Engine.Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float resume)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// Starts afresh: time and input reset, the scene registered under its name and built.
        /// </summary>
        public static void Load(string scene, Action build)
        {
            Time.time = 0;
            Time.timeScale = 1;
            Input.Hold(new string[0], new Dictionary<string, float>());
            coroutines.Clear();
            Object.pendingDestroy.Clear();
            SceneManager.scenes[scene] = build;
            SceneManager.Load(scene);
        }

        /// <summary>
        /// One frame: Start for the behaviours not yet started (and for those that their Start makes), Update,
        /// the coroutines, the triggers, then the destroys.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours;
            while ((behaviours = InScene<MonoBehaviour>()).Any(b => !b.started && Runs(b)))
            {
                foreach (var behaviour in behaviours.Where(b => !b.started && Runs(b)).ToList())
                {
                    behaviour.started = true;
                    GameObject.Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in behaviours.Where(b => b.started))
            {
                if (Runs(behaviour))
                {
                    GameObject.Call(behaviour, "Update");
                }
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (Time.time >= coroutine.resume)
                {
                    coroutines.Remove(coroutine);
                    StartCoroutine(coroutine.owner, coroutine.routine);
                }
            }
            Triggers();
            foreach (var obj in Object.pendingDestroy.ToList())
            {
                obj.DestroyNow();
            }
            Object.pendingDestroy.Clear();
            Input.EndFrame();
            SceneManager.EndFrame();
        }

        static List<T> InScene<T>()
        {
            return GameObject.all.Where(g => g.InScene).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.InScene;
        }

        /// <summary>
        /// Runs the routine up to its next yield; a WaitForSeconds is counted in game time.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.destroyed && routine.MoveNext())
            {
                coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        /// <summary>
        /// OnTriggerEnter2D on both objects when two enabled colliders start to overlap.
        /// </summary>
        static void Triggers()
        {
            var colliders = InScene<BoxCollider2D>();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].enabled && colliders[j].enabled && Overlap(colliders[i], colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                if (a.enabled && b.enabled)
                {
                    a.gameObject.Send("OnTriggerEnter2D", b);
                    b.gameObject.Send("OnTriggerEnter2D", a);
                }
            }
            touching = now;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 p = a.transform.position, q = b.transform.position, s = a.transform.localScale, t = b.transform.localScale;
            return Math.Abs(p.x - q.x) * 2 < a.size.x * s.x + b.size.x * t.x && Math.Abs(p.y - q.y) * 2 < a.size.y * s.y + b.size.y * t.y;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> heldLastFrame = new HashSet<string>();

        /// <summary>
        /// The host's: these buttons and axes are held from the next frame on, the buttons pressed anew.
        /// </summary>
        public static void Hold(IEnumerable<string> buttons, Dictionary<string, float> axisValues)
        {
            held = new HashSet<string>(buttons);
            heldLastFrame = new HashSet<string>();
            axes = axisValues;
        }

        internal static void EndFrame()
        {
            heldLastFrame = new HashSet<string>(held);
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out var value) ? value : 0;
        }

        public static bool GetButton(string buttonName)
        {
            return held.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return held.Contains(buttonName) && !heldLastFrame.Contains(buttonName);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string active;
        static string loading;

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        /// <summary>
        /// At the end of the frame every object of the scene is destroyed and the scene is built again.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            loading = sceneName;
        }

        internal static void EndFrame()
        {
            if (loading != null)
            {
                Load(loading);
            }
        }

        internal static void Load(string sceneName)
        {
            loading = null;
            GameObject.all.ToList().ForEach(g => g.DestroyNow());
            active = sceneName;
            scenes[sceneName]();
        }
    }
}
