// Stands in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in a scene. A destroyed or null object tests false.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>
        /// Clones the prefab with its children and components as "Name(Clone)"; its behaviours
        /// start next frame.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here and the rotation is ignored; Unity also clones
            // from a component and returns the clone's component.
            GameObject clone = ((GameObject)original).Copy(null);
            clone.name += "(Clone)";
            clone.transform.position = position;
            return clone;
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject clone = ((GameObject)original).Copy(parent);
            clone.name += "(Clone)";
            // The prefab's position is added as a plain offset, ignoring the parent's scale,
            // whereas Unity keeps it as a local position under the parent.
            clone.transform.position = parent.position + ((GameObject)original).transform.position;
            return clone;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.doomed.Add(obj);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject o in Engine.objects)
            {
                foreach (Component c in o.components)
                {
                    if (c is T t && c)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live;

        /// <summary>
        /// Any string is accepted, unlike Unity, which throws on a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public Transform transform { get; }

        /// <summary>
        /// A new object is live in the current scene until Resources.Add keeps it aside as a prefab.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            live = true;
            Engine.objects.Add(this);
            Add(transform);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        public Component AddComponent(Type type) => Add((Component)Activator.CreateInstance(type));

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        /// <summary>
        /// Calls the method on each behaviour of this object that has it, as a UI button would.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no behaviour has is dropped silently, whereas Unity's SendMessage
            // logs an error by default.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    b.Message(methodName, value);
                }
            }
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(o => o.tag == tag).ToArray();

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                b.Init();
            }
            if (live)
            {
                Engine.Register(c);
            }
            return c;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag };
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copy.transform.SetParent(parent);
            foreach (Component c in components)
            {
                if (!(c is Transform))
                {
                    // This is a shallow copy, so fields that refer to the prefab's own objects
                    // still point to the prefab, unlike Unity, which redirects them to the clone.
                    copy.Add(c.Copy());
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    /// <summary>
    /// World position, scale and a turn about z. Children move with their parent.
    /// </summary>
    public class Transform : Component
    {
        private Vector3 worldPosition;
        internal float angle;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => worldPosition;
            set
            {
                Vector3 shift = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children)
                {
                    child.position += shift;
                }
            }
        }

        public Vector3 lossyScale => parent
            ? new Vector3(localScale.x * parent.lossyScale.x, localScale.y * parent.lossyScale.y, localScale.z * parent.lossyScale.z)
            : localScale;

        public Vector3 up => new Vector3(-(float)Math.Sin(angle), (float)Math.Cos(angle), 0);

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }
}
