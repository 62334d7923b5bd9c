// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour, with
// the life cycle the scripts rely on (Awake, Start, deferred Destroy, Instantiate, Find). Nothing
// here draws, simulates or plays anything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return id; }

        public override string ToString() { return name; }

        public static void Destroy(Object obj) { EngineHost.Destroy(obj); }

        public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object obj) { EngineHost.KeepOnLoad(obj); }

        public static Object Instantiate(Object original) { return EngineHost.Clone(original); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here and only the position is applied, unlike
            // Unity, which also sets the clone's rotation.
            Object clone = EngineHost.Clone(original);
            (clone as GameObject ?? ((Component)clone).gameObject).transform.position = position;
            return clone;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            EngineHost.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (activeInHierarchy) EngineHost.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.Attach(this);
            components.Add(c);
            if (c is HingeJoint2D && GetComponent<Rigidbody2D>() == null) AddComponent<Rigidbody2D>();
            if (c is Collider2D collider) collider.FitSprite();
            if (activeInHierarchy) EngineHost.AwakeComponent(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public Component GetComponentInChildren(Type type)
        {
            return Tree(this).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public T[] GetComponentsInChildren<T>() { return Tree(this).SelectMany(g => g.GetComponents<T>()).ToArray(); }

        // The object and its descendants that are active in the hierarchy, depth first.
        static IEnumerable<GameObject> Tree(GameObject root)
        {
            if (!root.activeInHierarchy) yield break;
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) EngineHost.Send(b, methodName, value);
        }

        public static GameObject Find(string name) { return EngineHost.Live().FirstOrDefault(g => g.name == name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.Live().Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject g) { owner = g; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Here enabled is a plain property: setting it calls no OnEnable or OnDisable, which Unity
        /// calls on an active object when the flag changes.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { EngineHost.Schedule(this, methodName, time); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
