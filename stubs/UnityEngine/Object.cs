// Stand-in for the game engine (UnityEngine): objects, game objects and components, kept plain
// enough for the game's scripts to run without the engine. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId = 1;

        readonly int instanceId = nextInstanceId++;
        internal bool isDestroyed;

        public string name { get; set; }

        /// <summary>
        /// As in the engine, a destroyed object compares equal to null and tests false.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            // Only the name is returned here; Unity adds the object's type in parentheses after
            // it.
            return name;
        }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.isDestroyed;
        }

        /// <summary>
        /// Destruction happens at the end of the current frame, as in the engine.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                Engine.ScheduleDestroy(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // There is a single scene here, so every object outlives it already.
        }

        public static Object Instantiate(Object original)
        {
            return original.CloneObject();
        }

        /// <summary>
        /// The rotation is ignored here, while Unity sets the copy's rotation from it. The position
        /// is set only when the original is a GameObject, whereas Unity also places a copy made
        /// from a component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = original.CloneObject();
            if (clone is GameObject go)
            {
                go.transform.position = position;
            }
            return clone;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)original.CloneObject();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        internal virtual Object CloneObject()
        {
            var clone = (Object)MemberwiseClone();
            clone.name = name + "(Clone)";
            return clone;
        }

        internal virtual void DestroyNow()
        {
            isDestroyed = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent)
        {
            m_Type1 = requiredComponent2;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2)
        {
            m_Type2 = requiredComponent3;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool activeSelf_ = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, where Unity gives a plain Transform
            // to objects that are not UI.
            AddComponent<RectTransform>();
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return activeSelf_; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelf_ && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Turning an object off calls OnDisable and stops the coroutines of its behaviours and
        /// those of its children; turning it on wakes and enables them.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf_ == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelf_ = value;
            if (wasActive != activeInHierarchy)
            {
                Engine.OnActiveChanged(this, activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds first what [RequireComponent] names, then wakes the new component if this object is
        /// active.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.AttachTo(this);
            components.Add(component);
            Engine.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && c)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && c)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && c)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// Depth first, this object first; inactive objects are skipped unless asked for.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform)
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }

        /// <summary>
        /// Calls the named method on every behaviour of this object that has it; logs an error when
        /// none has.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // Inactive objects still receive the message in this stub; Unity sends no messages to
            // inactive objects.
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || !c)
                {
                    continue;
                }
                MethodInfo method = Engine.FindMethod(c.GetType(), methodName, value == null ? 0 : 1);
                if (method == null)
                {
                    continue;
                }
                received = true;
                Engine.Invoke(c, method, value == null ? null : new[] { value });
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Copies this object, its components and its children. References inside the copied tree
        /// are pointed at the copies, and UI events start without listeners, as in the engine.
        /// </summary>
        internal override Object CloneObject()
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(map, null);
            foreach (Object copy in map.Values)
            {
                if (copy is Component component)
                {
                    Engine.RemapReferences(component, map);
                }
            }
            clone.name = name + "(Clone)";
            Engine.OnCloned(clone);
            return clone;
        }

        GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
        {
            var clone = (GameObject)MemberwiseClone();
            clone.components = new List<Component>();
            map[this] = clone;
            foreach (Component c in components)
            {
                Component copy = c.CloneFor(clone);
                clone.components.Add(copy);
                map[c] = copy;
            }
            clone.transform.Attach(parent);
            foreach (Transform child in transform)
            {
                child.gameObject.CloneTree(map, clone.transform);
            }
            return clone;
        }

        internal override void DestroyNow()
        {
            foreach (Transform child in transform)
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component c in components.ToArray())
            {
                if (!(c is Transform))
                {
                    Engine.DestroyComponent(c);
                }
            }
            transform.Attach(null);
            transform.isDestroyed = true;
            isDestroyed = true;
        }
    }

    public class Component : Object
    {
        GameObject gameObject_;

        public GameObject gameObject
        {
            get { return gameObject_; }
        }

        public Transform transform
        {
            get { return gameObject_.transform; }
        }

        internal void AttachTo(GameObject owner)
        {
            gameObject_ = owner;
            name = owner.name;
        }

        public T GetComponent<T>()
        {
            return gameObject_.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject_.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject_.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject_.GetComponentsInChildren<T>(includeInactive);
        }

        internal virtual Component CloneFor(GameObject owner)
        {
            // Every field is copied here, serialized or not; Unity's Instantiate copies only
            // serialized fields.
            var copy = (Component)MemberwiseClone();
            copy.gameObject_ = owner;
            return copy;
        }

        internal override Object CloneObject()
        {
            return ((GameObject)gameObject_.CloneObject()).components[gameObject_.components.IndexOf(this)];
        }
    }

    public class Behaviour : Component
    {
        bool enabled_ = true;

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (enabled_ == value)
                {
                    return;
                }
                enabled_ = value;
                if (gameObject.activeInHierarchy && this is MonoBehaviour behaviour)
                {
                    Engine.OnEnabledChanged(behaviour, value);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabled_ && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// Base of the scripts. The engine calls their Awake, OnEnable, Start, Update, OnDisable and
    /// OnDestroy methods, whatever their access, and runs their coroutines on the frame loop.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName, 0);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, c => c.root == routine);
        }

    }
}
