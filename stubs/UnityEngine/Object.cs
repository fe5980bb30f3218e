// Stand-in for the Unity engine: objects, components and transforms, with only the members that the
// game's scripts, AudioControler and the console example call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object with its children and components. A public field that points at a component
        /// of the original's tree points at the copy's own; the other fields start as a new component's do.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            foreach (var pair in copies)
                for (System.Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object part && copies.ContainsKey(part) ? copies[part] : value);
                    }
            if (parent == null)
                Engine.roots.Add(copy);
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name, original.components.Select(c => c.GetType()).ToArray());
            for (int i = 0; i < copy.components.Count; i++)
                copies[original.components[i]] = copy.components[i];
            foreach (Transform child in original.transform)
                Copy(child.gameObject, copies).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>
        /// Takes the object out of the scene at the end of the frame in which t seconds of game time have passed.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.destroys.Add(((GameObject)obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Scene().SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        /// <summary>
        /// With RectTransform among the types, the object's transform is a RectTransform, as for a UI object.
        /// </summary>
        public GameObject(string name, params System.Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (System.Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(System.Type type)
        {
            var component = (Component)System.Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// This object's component first, then its children's, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null)
                    found = child.GetComponentInChildren<T>();
            return found;
        }
    }

    /// <summary>
    /// Enumerates its direct children, as Unity's does.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Setting it keeps the local position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// <summary>
    /// The anchored position is the local position's x and y.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public void StartCoroutine(string methodName) =>
            Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);

        public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);
    }
}
