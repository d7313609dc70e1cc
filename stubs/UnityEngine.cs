// Stand-in for the Unity engine: the members the game's scripts call, and Engine, a small frame
// loop that sends their messages, runs their coroutines and the ad stand-ins' callbacks. It is not
// Unity: nothing is rendered and one scene is all there is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // One scene here: nothing unloads, so there is nothing to keep.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Send(component, "Awake");
            if (activeSelf && component is Behaviour behaviour && behaviour.enabled) Engine.Send(component, "OnEnable");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            foreach (var behaviour in components.OfType<Behaviour>().Where(b => b.enabled).ToList())
                Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
            if (!value) Engine.coroutines.ForEach(c => c.done |= c.owner.gameObject == this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion localRotation;
    }

    public record struct Vector3(float x, float y, float z);

    public record struct Quaternion(float x, float y, float z, float w);

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject.activeSelf) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        Coroutine inner, waiting;
        float wakeAt;
        int frame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Runs the routine to its next yield once what it waits for is over, at most once a frame:
        // a WaitForSeconds, a nested coroutine (resumed in the frame that one ends), else a frame.
        internal void Step()
        {
            if (done || frame == Engine.frame || Time.realtimeSinceStartup < wakeAt || inner != null && !inner.done) return;
            frame = Engine.frame;
            do
            {
                bool more = false;
                Engine.Guard(() => more = routine.MoveNext());
                if (!more)
                {
                    done = true;
                    waiting?.Step();
                    return;
                }
                wakeAt = routine.Current is WaitForSeconds wait ? Time.realtimeSinceStartup + wait.seconds : 0;
                inner = routine.Current as Coroutine;
                if (inner != null) inner.waiting = this;
            } while (inner != null && inner.done);
        }
    }

    /// <summary>
    /// Stand-in only: what Unity's player does around the scripts. Frames of FrameTime seconds,
    /// the host pausing the app, and a fresh scene.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.01f;
        internal static int frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(int frame, Action action)> scheduled = new List<(int, Action)>();

        /// <summary>Raised by Reset, for the ad stand-ins to drop their state.</summary>
        public static event Action OnReset;

        static IEnumerable<Behaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<Behaviour>()).ToList();

        /// <summary>Runs action on a later frame, delay seconds from now.</summary>
        public static void Schedule(float delay, Action action) =>
            scheduled.Add((frame + Math.Max(1, (int)MathF.Round(delay / FrameTime)), action));

        /// <summary>
        /// Each frame: pending Starts, due scheduled callbacks, then coroutines; Time moves with it.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int n = (int)MathF.Round(seconds / FrameTime); n > 0; n--)
            {
                frame++;
                foreach (var behaviour in Behaviours())
                {
                    if (behaviour.started || !behaviour.enabled || !behaviour.gameObject.activeSelf) continue;
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                var due = scheduled.FindAll(s => s.frame <= frame);
                scheduled.RemoveAll(s => s.frame <= frame);
                due.ForEach(s => Guard(s.action));
                coroutines.ToList().ForEach(c => c.Step());
                coroutines.RemoveAll(c => c.done);
            }
        }

        /// <summary>The host pausing or resuming the app.</summary>
        public static void Pause(bool paused)
        {
            foreach (var behaviour in Behaviours()) Send(behaviour, "OnApplicationPause", paused);
        }

        /// <summary>
        /// Destroys every object (OnDisable runs), then starts from frame 0 with empty PlayerPrefs.
        /// As a new play session reloads the scripts, their static events lose their subscribers.
        /// </summary>
        public static void Reset()
        {
            var types = Behaviours().Select(b => b.GetType()).Distinct().ToList();
            objects.ForEach(o => o.SetActive(false));
            objects.Clear();
            coroutines.Clear();
            scheduled.Clear();
            frame = 0;
            PlayerPrefs.values.Clear();
            foreach (var field in types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
            OnReset?.Invoke();
        }

        /// <summary>Logs an exception as Unity does and goes on with the frame.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }

        // Messages are methods found by name, private ones too.
        internal static void Send(Component target, string message, params object[] args)
        {
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) Guard(() => method.Invoke(target, args));
        }
    }

    public static class Time
    {
        // The frame loop's clock, not the wall clock, so runs are quick and repeatable.
        public static float realtimeSinceStartup => Engine.frame * Engine.FrameTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        // No sound is made here; this counts what would have played.
        public int oneShotsPlayed;
        public void PlayOneShot(AudioClip clip) => oneShotsPlayed++;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
