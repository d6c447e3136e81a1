// Stand-in for Unity's player loop and scene loading, and for UniTask, which the NuGet registry
// here doesn't serve: a plain frame loop, not their code.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        // Every object of the loaded scene, children too.
        public static readonly List<GameObject> Scene = new();

        // The build settings: each scene's name and what builds its objects.
        public static readonly Dictionary<string, Action> Scenes = new();

        public static string LoadedScene;
        public static bool Quitting;

        internal static bool Building;
        internal static string PendingScene;
        internal static List<Action> Yields = new();

        private static readonly List<(GameObject obj, float due)> _destroys = new();
        private static readonly FrameContext _context = new();
        private static readonly Stopwatch _clock = Stopwatch.StartNew();
        private static HashSet<(Collider2D, Collider2D)> _touching = new();
        private static float _lastFrame;

        private static float Now => (float)_clock.Elapsed.TotalSeconds;

        private static IEnumerable<MonoBehaviour> ToStart => Scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken && !b.started);

        private static bool Busy => PendingScene != null || Yields.Count > 0 || _destroys.Count > 0 || _context.Busy || ToStart.Any();

        public static void Enter() => SynchronizationContext.SetSynchronizationContext(_context);

        // About 60 frames a second until nothing is pending, or maxFrames have run.
        public static void RunUntilIdle(int maxFrames = 1200)
        {
            _lastFrame = Now;
            for (int i = 0; i < maxFrames && Busy; i++)
            {
                float start = Now;
                Frame();
                Thread.Sleep(Math.Max(0, (int)((start + 1 / 60f - Now) * 1000)));
            }
        }

        private static void Frame()
        {
            Enter();
            Time.deltaTime = Now - _lastFrame;
            _lastFrame = Now;
            if (PendingScene != null)
            {
                LoadPendingScene();
            }
            // Only Awake, Start, OnDestroy and the enter messages are ever sent: there is no
            // Update, OnEnable or OnDisable, unlike Unity's player loop.
            foreach (MonoBehaviour behaviour in ToStart.ToList())
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Physics();
            List<Action> yields = Yields;
            Yields = new();
            yields.ForEach(resume => resume());
            _context.RunPosted();
            _destroys.Where(d => d.due <= Now).ToList().ForEach(d => Remove(d.obj));
            _destroys.RemoveAll(d => !Scene.Contains(d.obj));
        }

        private static void LoadPendingScene()
        {
            Scene.Where(o => o.transform.parent == null).ToList().ForEach(Remove);
            _destroys.Clear();
            Building = true;
            Scenes[PendingScene]();
            Building = false;
            LoadedScene = PendingScene;
            PendingScene = null;
            Scene.ToList().ForEach(Wake);
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = Clone(source, parent);
            clone.name += "(Clone)";
            clone.transform.position = position ?? clone.transform.position;
            clone.transform.rotation = rotation ?? clone.transform.rotation;
            AddToScene(clone);
            Wake(clone);
            return (T)(original is GameObject ? clone : (Object)clone.components[source.components.IndexOf((Component)(Object)original)]);
        }

        // Each component is a new instance with its public and [SerializeField] fields copied.
        private static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject clone = new GameObject(source.name) { tag = source.tag };
            clone.SetActive(source.activeSelf);
            clone.transform.SetParent(parent);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.rotation = source.transform.rotation;
            foreach (Component component in source.components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType());
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).ToList().ForEach(f => f.SetValue(copy, f.GetValue(component)));
                }
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            source.transform.children.ForEach(child => Clone(child.gameObject, clone.transform));
            return clone;
        }

        private static void AddToScene(GameObject obj)
        {
            Scene.Add(obj);
            obj.transform.children.ForEach(child => AddToScene(child.gameObject));
        }

        internal static void Wake(GameObject obj)
        {
            if (Building || !obj.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            obj.transform.children.ToList().ForEach(child => Wake(child.gameObject));
        }

        internal static void Destroy(GameObject obj, float t) => _destroys.Add((obj, Now + t));

        private static void Remove(GameObject obj)
        {
            if (!Scene.Remove(obj))
            {
                return;
            }
            SendAll(obj, "OnDestroy");
            obj.transform.children.ToList().ForEach(child => Remove(child.gameObject));
            obj.transform.SetParent(null);
        }

        // Pairs of colliders that start to overlap get the enter messages on both sides.
        private static void Physics()
        {
            List<Collider2D> colliders = Scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).ToList();
            HashSet<(Collider2D, Collider2D)> touching = new();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    Vector3 distance = a.transform.position - b.transform.position;
                    if (Math.Abs(distance.x) * 2 >= a.size.x + b.size.x || Math.Abs(distance.y) * 2 >= a.size.y + b.size.y
                        || !touching.Add((a, b)) || _touching.Contains((a, b)))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Only enter messages are sent, never Stay or Exit, and no Rigidbody2D is
                    // needed on either side, unlike Unity's 2D physics.
                    SendAll(a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D(b.gameObject));
                    SendAll(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D(a.gameObject));
                }
            }
            _touching = touching;
        }

        private static void SendAll(GameObject obj, string message, object argument = null)
        {
            obj.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList().ForEach(b => Send(b, message, argument));
        }

        private static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }

        // Runs posted work once a frame and counts the async void methods still running.
        private sealed class FrameContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> _posted = new();
            private int _operations;

            public bool Busy => !_posted.IsEmpty || _operations > 0;

            public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue((d, state));

            public override void OperationStarted() => Interlocked.Increment(ref _operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

            public void RunPosted()
            {
                for (int count = _posted.Count; count > 0 && _posted.TryDequeue(out var posted); count--)
                {
                    posted.callback(posted.state);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (!Engine.Scenes.ContainsKey(sceneName))
            {
                // Throws, unlike Unity, which logs an error for a scene not in the build settings
                // and loads nothing.
                throw new ArgumentException($"Scene '{sceneName}' is not in the build");
            }
            Engine.PendingScene = sceneName;
        }
    }
}

namespace Cysharp.Threading.Tasks
{
    public static class UniTask
    {
        /// <summary>
        /// A plain Task on a system timer, unlike UniTask's Delay, which returns a UniTask timed by
        /// the player loop.
        /// </summary>
        public static Task Delay(int millisecondsDelay) => Task.Delay(millisecondsDelay);

        // Resumes next frame, before that frame's other awaited work.
        public static YieldAwaitable Yield() => default;

        public readonly struct YieldAwaitable : INotifyCompletion
        {
            public bool IsCompleted => false;

            public YieldAwaitable GetAwaiter() => this;

            public void OnCompleted(Action continuation) => UnityEngine.Engine.Yields.Add(continuation);

            public void GetResult() { }
        }
    }
}
