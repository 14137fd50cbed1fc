// Stand-in for the Unity engine: objects, components, transforms and Unity's null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { }

    public enum Space { World, Self }

    /// <summary>Base of every engine object. A destroyed object compares equal to null, as in Unity.</summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Host.Clone(original, null, (position, rotation));

        /// <summary>Destroys at the end of the frame, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f) => Host.Destroy(obj, t);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        string _name;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            _name = name;
            var t = new Transform();
            t.go = this;
            components.Add(t);
            Host.Created(this);
        }

        public override string name { get => _name; set => _name = value; }
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes on deactivation; Unity would also run OnDisable on the object's
        /// enabled behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Host.Activated(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new System.Collections.Generic.List<T>();
            foreach (var c in components)
                if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.go = this;
            components.Add(c);
            Host.Added(c);
            return c;
        }

        /// <summary>
        /// Names are compared whole, so a slash is just part of the name; Unity's Find reads a
        /// slash-separated path.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Host.ActiveObjects())
                if (go.name == name) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws a UnityException.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (var go in Host.ActiveObjects())
                if (go.tag == tag) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        /// <summary>
        /// Setting enabled only stores the flag; on a MonoBehaviour Unity would also run OnEnable
        /// or OnDisable.
        /// </summary>
        public bool enabled { get => _enabled; set => _enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Host.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, new[] { value }));
        }

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>Position is the parent's position plus localPosition; rotation is kept per transform.</summary>
    public sealed class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // Unity also turns and scales localPosition by the parent's rotation and scale; here a
            // parent's rotation never moves its children.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            Host.Reparent(this, p);
            if (worldPositionStays) position = world;
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        /// <summary>
        /// Only direct children match, by exact name; Unity's Transform.Find also follows a
        /// slash-separated path down the hierarchy.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (var c in children)
                if (c.name == n) return c;
            return null;
        }

        public void SetSiblingIndex(int index)
        {
            var list = _parent == null ? Host.roots : (IList)_parent.children;
            var self = _parent == null ? (object)gameObject : this;
            list.Remove(self);
            list.Insert(Math.Clamp(index, 0, list.Count), self);
        }

        public int GetSiblingIndex() => _parent == null ? Host.roots.IndexOf(gameObject) : _parent.children.IndexOf(this);

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            if (relativeTo == Space.World) rotation = Quaternion.Euler(x, y, z) * rotation;
            else Rotate(x, y, z);
        }

        /// <summary>The old overload: turns about an axis through the transform, the angle in radians.</summary>
        public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;

        /// <summary>
        /// Unity also applies the transform's scale, which this stub does not have.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
