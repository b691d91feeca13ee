// Stand-in for the core of the Unity engine (UnityEngine): objects, components, their life cycle,
// coroutines and frames. Unity can't be had or run here, so this is a plain replacement with only the
// members that the project calls; EngineHost is the host's side of it, not a part of Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Base of all that the engine holds; a destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Destroys the object at once, children included, whereas Unity waits until the end of the
        /// current frame. A check made right after this call already sees null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj?.DestroyNow();
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            return GameObject.all.Where(o => includeInactive || o.activeInHierarchy)
                .Select(o => o.GetComponent<T>()).FirstOrDefault(c => c is not null);
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();
    }

    /// <summary>
    /// An object of the scene: a transform, components and an active flag. Components wake when the
    /// object is first active with all its parents.
    /// </summary>
    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal string sceneName;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy =>
            activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Enable();
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return components.OfType<T>()
                .Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive)))
                .ToArray();
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy) Propagate(value);
        }

        private void Propagate(bool active)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                if (destroyed) return;
                if (active) behaviour.Enable();
                else behaviour.Send("OnDisable");
            }
            foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf).ToList())
            {
                child.gameObject.Propagate(active);
            }
        }

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>().Where(b => b.Alive))
            {
                received |= behaviour.Send(methodName);
            }
            if (!received)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy reaches the object's scripts here, unlike Unity, which calls
        /// both when a game object is destroyed.
        /// </summary>
        internal override void DestroyNow()
        {
            base.DestroyNow();
            all.Remove(this);
            components.ForEach(c => c.destroyed = true);
            transform.parent = null;
            transform.children.ToList().ForEach(c => c.gameObject.DestroyNow());
        }
    }

    /// <summary>A part of a game object.</summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    /// <summary>The place of a game object in the hierarchy, and its rotation.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Quaternion rotation;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        /// <summary>
        /// Only a direct child's name matches here. Unity's Transform.Find also accepts a path of
        /// names separated by slashes.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
    }

    /// <summary>A component that can be enabled.</summary>
    public class Behaviour : Component
    {
    }

    /// <summary>
    /// A script: the engine calls its Awake, OnEnable, Start, Update and OnDisable by name, and runs
    /// its coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private bool _awake;
        internal bool started;

        /// <summary>
        /// This stub's Behaviour has no enabled flag, so every script on an active object counts as
        /// enabled and gets Start and Update. In Unity, a disabled script gets neither.
        /// </summary>
        internal bool Alive => !destroyed && gameObject.activeInHierarchy;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            EngineHost.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        internal void Enable()
        {
            if (!_awake)
            {
                _awake = true;
                Send("Awake");
            }
            if (!destroyed) Send("OnEnable");
        }

        internal bool Send(string methodName)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, EngineHost.Declared);
                if (method == null) continue;
                object[] arguments = method.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray();
                try
                {
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
                }
                catch (Exception e)
                {
                    EngineHost.LogException(e);
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A running coroutine: a stack of iterators, the top one waiting on what it yielded last.
    /// </summary>
    public sealed class Coroutine
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        internal readonly MonoBehaviour owner;
        internal readonly int startFrame = EngineHost.frameCount;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _stack.Push(routine);
        }

        /// <summary>
        /// Any other yielded value, a Coroutine included, resumes on the next frame. Unity waits
        /// for a yielded Coroutine to finish.
        /// </summary>
        internal bool Ready => _wait switch
        {
            double until => EngineHost.time >= until,
            AsyncOperation operation => operation.isDone,
            _ => true
        };

        internal void Step()
        {
            while (!done && _stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineHost.LogException(e);
                    break;
                }
                if (!more)
                {
                    _stack.Pop();
                }
                else if (top.Current is IEnumerator nested)
                {
                    _stack.Push(nested);
                }
                else
                {
                    _wait = top.Current is WaitForSeconds wait ? EngineHost.time + wait.seconds : top.Current;
                    return;
                }
            }
            done = true;
        }
    }

    /// <summary>Yielded by a coroutine to wait that many seconds of game time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Work that the engine finishes over frames; a coroutine yielding it waits until it is done.
    /// </summary>
    public class AsyncOperation
    {
        internal int doneFrame;

        public bool isDone => EngineHost.frameCount >= doneFrame;
    }

    /// <summary>Prints what the scripts log; errors are also kept in EngineHost.Errors.</summary>
    public static class Debug
    {
        public static void LogError(object message)
        {
            EngineHost.Errors.Add(message.ToString());
            Console.WriteLine($"error: {message}");
        }
    }

    /// <summary>
    /// Not a part of Unity: the host's side of the stand-in. The host runs frames with it, sets
    /// serialized fields as loading a scene does, reads logged errors and clears the scene.
    /// </summary>
    public static class EngineHost
    {
        internal const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        internal static double time;

        public static readonly List<string> Errors = new List<string>();

        public static void RunFrame(float deltaTime)
        {
            frameCount++;
            time += deltaTime;
            List<MonoBehaviour> behaviours = GameObject.all.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.Alive))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && b.Alive))
            {
                behaviour.Send("Update");
            }
            coroutines.RemoveAll(c => c.done || !c.owner.Alive);
            foreach (Coroutine coroutine in coroutines.Where(c => c.startFrame < frameCount && c.Ready).ToList())
            {
                coroutine.Step();
            }
            DOTween.Update(deltaTime);
        }

        public static void SetField(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Declared);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException($"{target.GetType().Name} has no field {field}");
        }

        public static void Clear()
        {
            GameObject.all.ToList().ForEach(o => o.DestroyNow());
            coroutines.Clear();
            DOTween.Clear();
            SceneManager.Clear();
            Errors.Clear();
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError($"{e.GetType().Name}: {e.Message}");
        }
    }
}
