// Stand-in for Unity's object model (UnityEngine.Object, Component, Behaviour, MonoBehaviour,
// GameObject): not the engine, only what the game's scripts call, run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal virtual bool IsAlive()
        {
            return !destroyed;
        }

        /// <summary>Only a null reference equals a destroyed object; two references compare by identity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null)
                return (object)b == null || !b.IsAlive();
            if ((object)b == null)
                return !a.IsAlive();
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !IsAlive();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>Copies an asset that is not part of an object tree (a material, say).</summary>
        internal virtual Object CloneAsset()
        {
            return (Object)MemberwiseClone();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if ((object)original == null || !original.IsAlive())
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go)
                return (T)(Object)Cloner.Clone(go);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                Cloner.Clone(c.gameObject, map);
                return (T)map[c];
            }
            var copy = original.CloneAsset();
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }

        public static void Destroy(Object obj)
        {
            if ((object)obj != null)
                EngineLoop.QueueDestroy(obj);
        }

        /// <summary>
        /// This does nothing in this stub, unlike Unity, which keeps the target's root object alive
        /// when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;

        internal override bool IsAlive()
        {
            return !destroyed && (object)owner != null && !owner.destroyed;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (awoken && owner.activeInHierarchy)
                    EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && owner.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.StopCoroutines(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this, null);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        internal bool activeCache;
        private bool _activeSelf = true;
        private RectTransform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            // Every object gets a RectTransform here, unlike Unity, where a new GameObject starts
            // with a plain Transform.
            _transform = new RectTransform();
            _transform.owner = this;
            components.Add(_transform);
            EngineLoop.Created(this);
            EngineLoop.Refresh(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string can be set as a tag in this stub, unlike Unity, which throws for a tag that
        /// is not defined.
        /// </summary>
        public string tag { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !_activeSelf)
                    return false;
                var parent = _transform.parent;
                return (object)parent == null ? !asset : parent.gameObject.activeInHierarchy;
            }
        }

        internal bool inScene
        {
            get
            {
                Transform root = _transform;
                while ((object)root.parent != null)
                    root = root.parent;
                return !root.gameObject.asset && !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            _activeSelf = value;
            EngineLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (var required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(required.m_Type) == null && !required.m_Type.IsAbstract)
                    AddComponent(required.m_Type);
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            EngineLoop.Attached(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t && c.IsAlive())
                    return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.IsAlive());
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c.IsAlive()).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
                Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go._activeSelf)
                return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go._transform)
                Collect(child.gameObject, includeInactive, found);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Split(new[] { '/' }, 2);
                foreach (var root in EngineLoop.SceneObjects().Where(g => g.name == parts[0] && g.activeInHierarchy))
                {
                    var child = root.transform.FindChild(parts[1]);
                    if ((object)child != null && child.gameObject.activeInHierarchy)
                        return child.gameObject;
                }
                return null;
            }
            return EngineLoop.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    /// <summary>Copies an object tree with its components, as Instantiate does.</summary>
    internal static class Cloner
    {
        public static GameObject Clone(GameObject original)
        {
            return Clone(original, new Dictionary<Object, Object>());
        }

        public static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            EngineLoop.suspended++;
            GameObject clone;
            try
            {
                clone = CopyTree(original, null, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, (Component)pair.Value, map);
                }
                clone.name = original.name + "(Clone)";
            }
            finally
            {
                EngineLoop.suspended--;
            }
            EngineLoop.Refresh(clone);
            return clone;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name);
            go.tag = original.tag;
            go.SetActive(original.activeSelf);
            map[original] = go;
            var source = (RectTransform)original.transform;
            var target = (RectTransform)go.transform;
            map[source] = target;
            if ((object)parent != null)
                target.SetParent(parent, false);
            target.CopyFrom(source);
            foreach (var c in original.components)
            {
                if (c is Transform || !c.IsAlive())
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                EngineLoop.Attached(copy);
                map[c] = copy;
            }
            foreach (Transform child in source)
                CopyTree(child.gameObject, target, map);
            return go;
        }

        /// <summary>
        /// Copies the serialized fields: the stand-in's own state, and the game's public or
        /// [SerializeField] fields. Events and delegates start afresh, as runtime listeners do.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                bool own = type.Assembly == typeof(Object).Assembly;
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Skipping every UnityEvent field also drops the listeners saved with the
                    // object, unlike Unity, whose Instantiate copies those persistent listeners
                    // and leaves out only the ones added at runtime.
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || typeof(Events.UnityEventBase).IsAssignableFrom(field.FieldType)
                        || typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;
                    if (!own && !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    // A field holding any other class is copied as the same reference here, while
                    // Unity copies only serializable field types and gives a [Serializable] class
                    // field its own copy in the clone.
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type;

        public RequireComponent(Type requiredComponent)
        {
            m_Type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
