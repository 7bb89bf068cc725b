// Stand-in for the Unity engine (UnityEngine.dll): the frame loop, scene loading, plain physics,
// input, the game clock and the log, with only the members that the game's scripts call, and the
// host's side (Engine), through which a host program registers scenes, runs frames and feeds input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary> The host's side of the engine. </summary>
    public static class Engine
    {
        public const float DeltaTime = 0.02f;
        const float Gravity = -9.81f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();
        internal static string pendingLevel;

        /// <summary> Set by Application.Quit: the host ends. </summary>
        public static bool QuitRequested;

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary> Drops every scene object, runs the scene's builder, then Awake on every behaviour. </summary>
        public static void LoadScene(string name)
        {
            objects.Clear();
            touching.Clear();
            pendingLevel = null;
            Application.loadedLevelName = name;
            scenes[name]();
            foreach (MonoBehaviour script in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                Call(script, "Awake");
            }
        }

        /// <summary> Keeps an object out of the scene, to be copied by Instantiate. </summary>
        public static GameObject Prefab(GameObject obj)
        {
            objects.Remove(obj);
            return obj;
        }

        public static IEnumerable<GameObject> Active()
        {
            return objects.Where(o => o.activeInHierarchy);
        }

        /// <summary> Physics, Start, Update, LateUpdate, due destroys, then a pending scene load. </summary>
        public static void Frame()
        {
            Time.time += DeltaTime;
            Step();
            List<MonoBehaviour> scripts = Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour script in scripts.Where(s => s.enabled && s.gameObject.activeInHierarchy))
                {
                    Call(script, message);
                }
            }
            foreach (GameObject obj in objects.Where(o => o.destroyAt <= Time.time).ToList())
            {
                Remove(obj);
            }
            if (pendingLevel != null)
            {
                LoadScene(pendingLevel);
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / DeltaTime); i++)
            {
                Frame();
            }
        }

        /// <summary> A touch at that screen point: down for one frame, up the next, then a frame without it. </summary>
        public static void Tap(Vector2 screen)
        {
            Touch(TouchPhase.Began, screen);
            Touch(TouchPhase.Ended, screen);
            Frame();
        }

        /// <summary> One frame with a touch in that phase at that screen point. </summary>
        public static void Touch(TouchPhase phase, Vector2 screen)
        {
            Input.mousePosition = screen;
            Input.touches = new[] { new UnityEngine.Touch(phase, screen) };
            Frame();
            Input.touches = new UnityEngine.Touch[0];
        }

        public static void Key(KeyCode key)
        {
            Input.keyUp = key;
            Frame();
            Input.keyUp = null;
            Frame();
        }

        static void Remove(GameObject obj)
        {
            objects.Remove(obj);
            if (obj.transform.parent != null)
            {
                obj.transform.parent.children.Remove(obj.transform);
            }
            foreach (Transform child in obj.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
        }

        /// <summary> Calls a script's method by name, as the engine does; an exception is logged and play goes on. </summary>
        internal static void Call(MonoBehaviour script, string method, params object[] args)
        {
            MethodInfo found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                found?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + script.GetType().Name + "." + method + ")");
            }
        }

        static void Send(GameObject target, string method, object arg)
        {
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, method, arg);
            }
        }

        /// <summary>
        /// Moves the bodies, then tells both objects of each pair of colliders that starts to overlap,
        /// where at least one of them has a body: OnTriggerEnter2D if either is a trigger, else
        /// OnCollisionEnter2D. A trigger pair that parts gets OnTriggerExit2D.
        /// </summary>
        static void Step()
        {
            List<GameObject> live = Active().ToList();
            foreach (Rigidbody2D body in live.Select(o => o.rigidbody2D).Where(b => b != null))
            {
                body.velocity.y += Gravity * body.gravityScale * DeltaTime;
                body.transform.position = body.transform.position + (Vector3)(body.velocity * DeltaTime);
            }
            List<Collider2D> colliders = live.Select(o => o.collider2D).Where(c => c != null && c.enabled).ToList();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.gameObject.rigidbody2D == null && b.gameObject.rigidbody2D == null) || !Overlap(a, b))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    now[(a, b)] = trigger;
                    // An object already destroyed this frame takes part in no new contact.
                    if (touching.ContainsKey((a, b)) || a.gameObject.destroyAt <= Time.time || b.gameObject.destroyAt <= Time.time)
                    {
                        continue;
                    }
                    if (trigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                }
            }
            foreach (var pair in touching.Where(p => p.Value && !now.ContainsKey(p.Key)))
            {
                if (objects.Contains(pair.Key.Item1.gameObject) && objects.Contains(pair.Key.Item2.gameObject))
                {
                    Send(pair.Key.Item1.gameObject, "OnTriggerExit2D", pair.Key.Item2);
                    Send(pair.Key.Item2.gameObject, "OnTriggerExit2D", pair.Key.Item1);
                }
            }
            touching = now;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) < (a.size.x + b.size.x) / 2 && Math.Abs(d.y) < (a.size.y + b.size.y) / 2;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static bool isEditor { get { return false; } }

        /// <summary> The save folder, set by the host; by default the current directory. </summary>
        public static string persistentDataPath { get; set; } = System.IO.Directory.GetCurrentDirectory();

        /// <summary> Loads the scene at the end of the frame. </summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return Engine.DeltaTime; } }

        /// <summary> The game clock: the frames that the host has run. </summary>
        public static float time { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape }

    public struct Touch
    {
        internal Touch(TouchPhase phase, Vector2 position)
        {
            this.phase = phase;
            this.position = position;
        }

        public TouchPhase phase { get; private set; }
        public Vector2 position { get; private set; }
    }

    /// <summary> The input of the current frame, set by the host. </summary>
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static KeyCode? keyUp;

        public static int touchCount { get { return touches.Length; } }
        public static Vector3 mousePosition { get; internal set; }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keyUp == key;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin { get; private set; }
        public Vector3 direction { get; private set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary> A point query: the first active, enabled collider that holds the origin. </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Engine.Active().Select(o => o.collider2D).FirstOrDefault(c => c != null && c.enabled && c.Holds(origin)) };
        }
    }
}
