// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with Unity's lifecycle (run by Engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool destroyed;

        public virtual string name { get => m_name; set => m_name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Only prefabs from Resources are instantiated: their recipe builds a fresh copy.</summary>
        public static Object Instantiate(Object original)
        {
            var prefab = original as GameObject;
            // Anything but a prefab with a recipe throws here, unlike Unity, which can clone any
            // object.
            if (prefab == null || prefab.recipe == null)
                throw new NotSupportedException("only Resources prefabs can be instantiated");
            GameObject copy = null;
            Engine.Build(() => copy = prefab.recipe());
            return copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject go) go.keep = true;
            else if (target is Component c) c.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> recipe;
        internal bool keep;
        internal bool inBuild;
        bool m_active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Register(this);
        }

        /// <summary>A prefab: not part of any scene, only copied by Instantiate.</summary>
        internal GameObject(string name, Func<GameObject> recipe)
        {
            this.name = name;
            this.recipe = recipe;
            m_active = false;
            transform = new Transform { gameObject = this };
        }

        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == m_active) return;
            bool was = activeInHierarchy;
            if (!value && was && !inBuild) Engine.Deactivate(this);
            m_active = value;
            if (value && activeInHierarchy && !inBuild) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool awoken, started, onEnabled;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (value == m_enabled) return;
                m_enabled = value;
                if (!gameObject.activeInHierarchy || gameObject.inBuild) return;
                if (value) Engine.Enable(this);
                else Engine.Disable(this);
            }
        }

        /// <summary>Engine hook when the behaviour becomes enabled and active (animators restart).</summary>
        internal virtual void OnEngineEnable() { }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Nothing is ever invoked later here, so there is nothing to cancel.</summary>
        public void CancelInvoke() { }
    }

    public class Transform : Component
    {
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// A plain field that is not combined with the parent's rotation, unlike Unity's world
        /// rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        /// <summary>The parent's position plus the local position: children follow their parent.</summary>
        public Vector3 position
        {
            // Only positions add up the chain, ignoring the parents' rotation and scale, unlike
            // Unity, which applies each parent's full transform.
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Transform parent { get => m_parent; set => SetParent(value); }

        /// <summary>Keeps the world position, as Unity does by default.</summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            m_parent?.children.Remove(this);
            m_parent = p;
            p?.children.Add(this);
            position = world;
        }

        /// <summary>Moves by v in world space.</summary>
        public void Translate(Vector3 v) { position = position + v; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
