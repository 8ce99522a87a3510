// Stand-in for the Unity engine: objects, game objects, components and transforms, with Unity's
// copy (Instantiate), deferred Destroy and "destroyed equals null" rules.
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

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Copies the whole object with its children and components; references into the
        /// original are pointed at the copy's own parts. The copy joins the scene and wakes at once.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map, null);
            foreach (Object part in map.Values)
                Rewire(part, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            Engine.Awake(copy);
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform transform = copy is GameObject go ? go.transform : ((Component)(Object)copy).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(source.name, false);
            go.activeSelf = source.activeSelf;
            map[source] = go;
            foreach (Component component in source.components)
            {
                Component clone = component.Clone();
                clone.gameObject = go;
                go.components.Add(clone);
                map[component] = clone;
                if (clone is Transform transform)
                {
                    go.transform = transform;
                    transform.children = new List<Transform>();
                    transform.parentTransform = parent;
                }
            }
            foreach (Transform child in source.transform.children)
                go.transform.children.Add(Copy(child.gameObject, map, go.transform).transform);
            return go;
        }

        static void Rewire(Object part, Dictionary<Object, Object> map)
        {
            for (Type type = part.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(part);
                    if (value is Object target && map.TryGetValue(target, out Object mapped))
                        field.SetValue(part, mapped);
                    else if (value is Object[] array && Array.Exists(array, x => x is not null && map.ContainsKey(x)))
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] is not null && map.TryGetValue(copy[i], out mapped))
                                copy[i] = mapped;
                        field.SetValue(part, copy);
                    }
                }
            }
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is not null)
                Engine.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keep = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;

        public Transform transform { get; internal set; }
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>A RectTransform among the types becomes the object's transform, as for UI objects.</summary>
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            transform = (Transform)AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components)
                if (type != typeof(RectTransform))
                    AddComponent(type);
        }

        internal GameObject(string name, bool unused)
        {
            this.name = name;
            Engine.Join(this);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was && !value)
                Engine.Deactivated(this);
            else if (!was && activeInHierarchy)
                Engine.Awake(this);
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default(T);
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>The first active object of the scene with that name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Objects)
                if (go.name == name)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        internal virtual Component Clone()
        {
            var clone = (Component)MemberwiseClone();
            clone.destroyed = false;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here; Unity also calls OnEnable or OnDisable when it changes.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Engine.Routine> routines = new List<Engine.Routine>();

        /// <summary>Runs the named method as a coroutine, to its first yield at once.</summary>
        public void StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var routine = new Engine.Routine { body = (IEnumerator)method.Invoke(this, null) };
            if (Engine.Step(routine))
                routines.Add(routine);
        }

        internal override Component Clone()
        {
            var clone = (MonoBehaviour)base.Clone();
            clone.awoken = clone.started = false;
            clone.routines = new List<Engine.Routine>();
            return clone;
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// Rotation is stored as given and never follows the parent here, unlike Unity, where it is
        /// relative to the parent's.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// World position is the parent's position plus the local one; parent rotation and scale
        /// are ignored here, unlike Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        /// <summary>Setting it keeps the world position, as Unity does.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform is not null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is not null)
                    value.children.Add(this);
                position = world;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void Translate(Vector3 translation) { localPosition += translation; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// x and y are always 0 here; in Unity they come from the pivot, e.g. minus half the size
        /// at the default pivot.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }
}
