// Stand-in for the Unity engine: objects, the hierarchy, components and their messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Destroys at once rather than at the end of the frame as Unity does, and only when given
        /// a GameObject: a component passed here stays in place, whereas Unity removes it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.DestroyTree();
        }

        // Only objects active in hierarchy are found.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in GameObject.all)
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null) return found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.all.Add(behaviour);
                if (!SceneManager.building && activeInHierarchy) behaviour.Wake();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components) if (component is T found) return found;
            return default;
        }

        // Finds an active object by its name or by the end of its path ("Panel/Button").
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(go => go.activeInHierarchy && ("/" + go.transform.path).EndsWith("/" + name));
        }

        public void SetActive(bool value)
        {
            // Unlike Unity, no OnEnable or OnDisable message is sent here; activation only
            // triggers a first Awake.
            if (value == activeSelf) return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive && !value)
            {
                foreach (var behaviour in Tree().SelectMany(go => go.components).OfType<MonoBehaviour>()) behaviour.routines.Clear();
            }
            else if (!wasActive && activeInHierarchy && !SceneManager.building)
            {
                Wake();
            }
        }

        // Awake for every behaviour of this object and its children that is active in hierarchy.
        internal void Wake()
        {
            if (destroyed || !activeInHierarchy) return;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Wake();
            foreach (var child in transform.children.ToArray()) child.gameObject.Wake();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            destroyed = true;
            all.Remove(this);
            transform.parent?.children.Remove(transform);
            foreach (var component in components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour)
                {
                    MonoBehaviour.all.Remove(behaviour);
                    if (behaviour.awake) behaviour.Send("OnDestroy");
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        internal string path { get { return parent == null ? name : parent.path + "/" + name; } }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool awake, started;
        internal readonly List<Routine> routines = new List<Routine>();
        readonly List<(string method, double time)> invokes = new List<(string, double)>();

        internal void Wake()
        {
            if (awake) return;
            awake = true;
            Send("Awake");
        }

        // Calls a message method (Awake, Start, Update, OnDestroy), private ones too.
        internal void Send(string method)
        {
            var key = (GetType(), method);
            if (!messages.TryGetValue(key, out var info))
            {
                messages[key] = info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Runs the routine at once up to its first yield; as in Unity, not on an inactive object.
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) return null;
            var started = new Routine { body = routine };
            routines.Add(started);
            Advance(started);
            return new Coroutine();
        }

        public void StopAllCoroutines() { routines.Clear(); }

        public void Invoke(string methodName, float time) { invokes.Add((methodName, Time.now + time)); }

        void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = Time.frameCount;
            // Any yielded value other than WaitForSeconds waits exactly one frame, whereas Unity
            // waits for a yielded Coroutine or IEnumerator to finish.
            routine.resumeAt = routine.body.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        // Due Invokes, then coroutines that waited a frame or their scaled seconds.
        internal void Tick()
        {
            foreach (var invoke in invokes.ToArray())
            {
                if (destroyed || Time.now < invoke.time) continue;
                invokes.Remove(invoke);
                Send(invoke.method);
            }
            foreach (var routine in routines.ToArray())
            {
                if (routines.Contains(routine) && routine.frame < Time.frameCount && Time.now >= routine.resumeAt) Advance(routine);
            }
        }
    }

    internal class Routine
    {
        public System.Collections.IEnumerator body;
        public int frame;
        public double resumeAt;
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Plain data objects: the renderer and the asset pipeline are not part of the stand-in.
    public class ScriptableObject : Object { }
    public class Texture2D : Object { }
    public class Sprite : Object { }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TextAreaAttribute : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
