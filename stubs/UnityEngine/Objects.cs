// Stand-in for the Unity engine's object model: objects, components, transforms and scripts.
// Plain, but it really runs the scripts: EngineHost.Loop calls their messages in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EngineHost;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        [SerializeField] string _name = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : _name; }
            set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else _name = value; }
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Cloner.Clone(go);
            if (original is Component c)
            {
                var copy = Cloner.Clone(c.gameObject);
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            // Any other kind of Object comes back as the same instance, not a copy, unlike Unity,
            // which clones it.
            return original;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static void Destroy(Object obj) { Loop.Destroy(obj); }

        /// <summary>
        /// Acts at once, the same as Destroy in this stub.
        /// </summary>
        public static void DestroyImmediate(Object obj) { Loop.Destroy(obj); }

        /// <summary>Like Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Loop.AddRoot(this);
        }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue) return false;
                var p = transform.parent;
                return p == null ? Loop.IsLoaded(this) : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) Loop.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Loop.Attach(this, c);
            if (c is Behaviour b) Loop.Sync(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.children.ToArray()) Collect(child, includeInactive, list);
        }

        public void SendMessage(string methodName) { Loop.SendMessage(this, methodName, null, false); }

        public void SendMessage(string methodName, object value) { Loop.SendMessage(this, methodName, value, true); }

        /// <summary>
        /// A plain string comparison here, so an undefined tag just gives false, while Unity logs
        /// an error for it.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        /// <summary>The first active object of that name in the loaded scenes.</summary>
        public static GameObject Find(string name) { return Loop.Find(name); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string t) { return gameObject.tag == t; }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
    }

    /// <summary>Position and scale only; position = parent position + parent scale × local position.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentValue; } set { SetParent(value, true); } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == parentValue) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            if (parentValue != null) parentValue.children.Remove(this); else Loop.RemoveRoot(gameObject);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this); else Loop.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                localScale = newParent == null ? scale : Vector3.Divide(scale, newParent.lossyScale);
            }
            if (was != gameObject.activeInHierarchy) Loop.SyncTree(gameObject);
        }

        public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPosition); }
            set { localPosition = parentValue == null ? value : Vector3.Divide(value - parentValue.position, parentValue.lossyScale); }
        }

        /// <summary>Moves by that distance in world units (no rotation here).</summary>
        public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;
        internal bool awoken, live, started, visible;

        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled == value) return; _enabled = value; if (gameObject != null) Loop.Sync(this); }
        }

        public bool isActiveAndEnabled { get { return live; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Loop.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Loop.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator routine) { Loop.StopCoroutines(this, c => c.Routine == routine); }

        public void StopCoroutine(Coroutine routine) { Loop.StopCoroutines(this, c => c == routine); }

        public void StopAllCoroutines() { Loop.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Loop.Invoke(this, methodName, time); }

        public void CancelInvoke() { Loop.CancelInvoke(this); }
    }
}
