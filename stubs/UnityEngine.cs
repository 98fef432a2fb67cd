// Stand-in for the Unity engine (namespace UnityEngine), not Unity's code: a plain simulated engine
// written from what this project calls, so that its scripts run on the console host and in tests.
// Frames are simulated at a fixed 1/60 s; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        // False for null and for destroyed objects, as in Unity.
        public static implicit operator bool(Object obj) => !(obj is null) && !obj._destroyed;

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => EngineLoop.Destroy(obj);

        // Clones the object with its children and components; for a component, returns the clone's.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is Component component)
            {
                GameObject owner = Instantiate(component.gameObject, parent);
                return (T)(Object)owner.components[component.gameObject.components.IndexOf(component)];
            }
            GameObject clone = ((GameObject)(Object)original).Clone();
            clone.transform.SetParent(parent);
            clone.SetActive(((GameObject)(Object)original).activeSelf);
            return (T)(Object)clone;
        }

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !_destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every object carries a RectTransform, so UI and plain objects are built the same way.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            EngineLoop.Roots.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
                behaviour.Activate();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
                PropagateActivation(activeInHierarchy);
        }

        // Awake the first time, OnEnable at each activation; coroutines stop at deactivation.
        internal void PropagateActivation(bool active)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                // Unity also calls OnDisable on each enabled behaviour when its object goes
                // inactive; this stub only stops the coroutines.
                if (active)
                    behaviour.Activate();
                else
                    EngineLoop.Coroutines.RemoveAll(c => c.owner == behaviour);
            }
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf)
                    child.gameObject.PropagateActivation(active);
        }

        // The active object of that name, as Unity's GameObject.Find.
        public static GameObject Find(string name) =>
            EngineLoop.AllObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal GameObject Clone()
        {
            // The clone keeps the original's name, where Unity's Instantiate appends "(Clone)" to
            // it.
            GameObject clone = new GameObject(name);
            clone.SetActive(false);
            foreach (Component component in components.Skip(1))
            {
                // Every field is copied shallowly, including ones Unity does not serialize and
                // would leave at their defaults; arrays and lists are shared with the original,
                // and references to objects inside the copied hierarchy still point at the
                // originals, where Unity remaps them to the clones.
                Component copy = (Component)component.ShallowCopy();
                copy.gameObject = clone;
                if (copy is MonoBehaviour behaviour)
                    behaviour._awoken = behaviour._started = false;
                clone.components.Add(copy);
            }
            clone.transform.CopyFrom(transform);
            foreach (Transform child in transform)
            {
                GameObject childClone = child.gameObject.Clone();
                childClone.transform.SetParent(clone.transform);
                childClone.SetActive(child.gameObject.activeSelf);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here calls nothing, whereas Unity calls OnEnable or OnDisable when it
        /// changes on an active object.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool _awoken;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartRoutine(this, routine);

        public void StopCoroutine(Coroutine routine) => EngineLoop.Coroutines.Remove(routine);

        internal void Activate()
        {
            if (!_awoken)
            {
                _awoken = true;
                Call("Awake");
            }
            if (enabled)
                Call("OnEnable");
        }

        // The lifecycle methods are private and found by reflection, as Unity does.
        internal void Call(string method)
        {
            if (!_methods.TryGetValue((GetType(), method), out MethodInfo info))
            {
                for (Type type = GetType(); info == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _methods[(GetType(), method)] = info;
            }
            info?.Invoke(this, null);
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent => _parent;
        public int childCount => _children.Count;

        // Positions add up without rotation or scale; rotations compose.
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Transform GetChild(int index) => _children[index];

        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent; Unity's
        /// one-argument SetParent keeps the world position and adjusts the local one.
        /// </summary>
        public void SetParent(Transform parent)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Detach();
            _parent = parent;
            if (parent == null)
                EngineLoop.Roots.Add(gameObject);
            else
                parent._children.Add(this);
            if (wasActive != gameObject.activeInHierarchy)
                gameObject.PropagateActivation(!wasActive);
        }

        internal void Detach()
        {
            if (_parent == null)
                EngineLoop.Roots.Remove(gameObject);
            else
                _parent._children.Remove(this);
            _parent = null;
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; } = Vector2.one;

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            anchorMin = ((RectTransform)other).anchorMin;
            anchorMax = ((RectTransform)other).anchorMax;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;

        // Runs to the next yield; false once the routine has ended.
        internal bool MoveNext()
        {
            frame = Time.frameCount;
            return routine.MoveNext();
        }

        /// <summary>
        /// Every yield other than WaitForSecondsRealtime resumes on the next frame,
        /// WaitForEndOfFrame included, where Unity resumes that one later in the same frame and
        /// waits for a yielded Coroutine to finish.
        /// </summary>
        internal bool Ready => routine.Current is WaitForSecondsRealtime wait
            ? Time.realtimeSinceStartup >= wait.until
            : Time.frameCount > frame;
    }

    public class WaitForEndOfFrame { }

    public class WaitForSecondsRealtime
    {
        internal readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
        /// <summary>
        /// This is simulated game time, not wall-clock time as in Unity, so WaitForSecondsRealtime
        /// counts frames of 1/60 s.
        /// </summary>
        public static float realtimeSinceStartup => time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// The stand-in's own control, which Unity does not have: the host runs frames with it and tests
    /// start again from an empty world at time zero.
    /// </summary>
    public static class EngineLoop
    {
        public static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Object> _toDestroy = new List<Object>();

        public static void Reset()
        {
            Roots.Clear();
            Coroutines.Clear();
            _toDestroy.Clear();
            Time.frameCount = 0;
        }

        // Every pending Start, then every Update, then the coroutines that may resume, then Destroy.
        public static void RunFrame()
        {
            Time.frameCount++;
            List<MonoBehaviour> behaviours = AllObjects().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b._started).ToList())
            {
                if (!behaviour.isActiveAndEnabled)
                    continue;
                behaviour._started = true;
                behaviour.Call("Start");
            }
            // No FixedUpdate or LateUpdate is called in a frame.
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b._started).ToList())
                if (behaviour.isActiveAndEnabled && !behaviour._destroyed)
                    behaviour.Call("Update");
            foreach (Coroutine coroutine in Coroutines.ToList())
                if (Coroutines.Contains(coroutine) && coroutine.Ready && !coroutine.MoveNext())
                    Coroutines.Remove(coroutine);
            foreach (Object obj in _toDestroy.ToList())
                DestroyNow(obj);
            _toDestroy.Clear();
        }

        public static IEnumerable<GameObject> AllObjects() => Roots.ToList().SelectMany(Descendants);

        private static IEnumerable<GameObject> Descendants(GameObject obj) =>
            new[] { obj }.Concat(obj.transform.Cast<Transform>().SelectMany(t => Descendants(t.gameObject)));

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            if (coroutine.MoveNext())
                Coroutines.Add(coroutine);
            return coroutine;
        }

        internal static void Destroy(Object obj) => _toDestroy.Add(obj);

        private static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform)
                    DestroyNow(child.gameObject);
                foreach (Component component in gameObject.components.ToList())
                    DestroyNow(component);
                gameObject.transform.Detach();
            }
            else if (obj is Component component)
            {
                // Only OnDestroy runs; Unity calls OnDisable first on a behaviour that was enabled
                // and active.
                if (component is MonoBehaviour behaviour && behaviour._awoken)
                    behaviour.Call("OnDestroy");
                Coroutines.RemoveAll(c => c.owner == component);
                component.gameObject.components.Remove(component);
            }
            obj._destroyed = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    /// <summary>
    /// These attributes are inert here; Unity's RequireComponent makes AddComponent add the
    /// required component as well.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteAlways : Attribute { }
}
