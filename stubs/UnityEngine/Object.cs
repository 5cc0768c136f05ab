// Stand-in for the Unity engine: objects, game objects and their components, with only the
// members that the project's code calls. A destroyed object compares equal to null, as in Unity.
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
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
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
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies the whole hierarchy with its components' fields; references inside the copied
        /// hierarchy point at the copies, and events start with no listeners.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneHierarchy(original, null, map);
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type t = component.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Events.UnityEventBase)
                            field.SetValue(component, Activator.CreateInstance(field.FieldType));
                        else if (value is Object o && map.TryGetValue(o, out Object copy))
                            field.SetValue(component, copy);
                    }
                }
            }
            clone.Wake();
            return clone;
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = go;
            foreach (Component component in source.components)
            {
                var copy = (Component)component.MemberwiseClone();
                copy.awoken = false;
                go.Attach(copy);
                map[component] = copy;
            }
            // Attached without waking: Awake runs once the whole copy and its references are done.
            go.transform.children = new List<Transform>();
            go.transform.parentTransform = parent;
            parent?.children.Add(go.transform);
            foreach (Transform child in source.transform.children)
                CloneHierarchy(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>
        /// Takes effect at once: the object and its children leave the hierarchy and compare equal
        /// to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject is accepted here: passing a component throws InvalidCastException,
            // whereas Unity's Destroy removes just that component.
            var go = (GameObject)obj;
            go.transform.parentTransform?.children.Remove(go.transform);
            MarkDestroyed(go);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            Host.objects.Remove(go);
            foreach (Component component in go.components)
                component.destroyed = true;
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public GameObject(string name) : this(name, true)
        {
        }

        /// <summary>
        /// Every object is given a RectTransform, since all objects of this project are UI.
        /// </summary>
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            Host.objects.Add(this);
            if (withTransform)
                Attach(new RectTransform());
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
                return transform as T;
            T component = Activator.CreateInstance<T>();
            Attach(component);
            Wake();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The options are ignored in this stub, so no error is ever reported for a missing
        /// receiver. Unity logs one for RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            foreach (Component component in components.ToArray())
                Host.Invoke(component, methodName);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Transform t)
                transform = t;
        }

        /// <summary>
        /// Calls Awake once on each component that is active in the hierarchy, children included.
        /// </summary>
        internal void Wake()
        {
            if (!activeInHierarchy)
                return;
            foreach (Component component in components.ToArray())
            {
                if (component.awoken)
                    continue;
                component.awoken = true;
                Host.Invoke(component, "Awake");
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Wake();
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, options);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = this };
            Host.coroutines.Add(coroutine);
            Host.Step(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int resumeFrame;
        internal bool endOfFrame;
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentTransform;

        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform parent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            gameObject.Wake();
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                if (t == parent)
                    return true;
            }
            return false;
        }

        public Transform Find(string name)
        {
            // This stub matches only a direct child by its exact name, so a path containing "/"
            // finds nothing. Unity's Find follows such paths down the hierarchy.
            return children.Find(child => child.name == name);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 anchoredPosition;
    }
}
