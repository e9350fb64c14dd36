// Stand-in for the Unity engine, written from what src/ calls: objects, components and the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here, and a component passed in throws
            // InvalidCastException; Unity also accepts a component, cloning its whole object and
            // returning the copied component.
            GameObject source = (GameObject)original;
            return Clone(source, source.transform.position);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation is ignored here, whereas Unity gives the copy this rotation.
            return Clone((GameObject)original, position);
        }

        // The copy's Awake waits until its whole tree is built and placed.
        private static GameObject Clone(GameObject source, Vector3 position)
        {
            PlayerLoop.deferAwake++;
            GameObject copy = source.CloneTree(null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            PlayerLoop.deferAwake--;
            PlayerLoop.FlushAwake();
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            PlayerLoop.pendingDestroy.Add(obj);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object") { }

        // A RectTransform among the types takes the place of the Transform, as on UI objects.
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Type transformType = Array.Find(types, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach((Component)Activator.CreateInstance(transformType));
            PlayerLoop.objects.Add(this);
            foreach (Type type in types) {
                if (type != transformType) {
                    Attach((Component)Activator.CreateInstance(type, true));
                }
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components) {
                if (component is T found) {
                    return found;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive == activeInHierarchy) {
                return;
            }
            // Awake the first time an object is active; deactivating stops its coroutines.
            foreach (MonoBehaviour behaviour in BehavioursInTree(value)) {
                if (value) {
                    // No OnEnable or OnDisable is sent here, unlike Unity.
                    PlayerLoop.Awake(behaviour);
                } else {
                    PlayerLoop.StopCoroutines(behaviour, null);
                }
            }
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in BehavioursInTree(true)) {
                MethodInfo method = PlayerLoop.FindMethod(behaviour.GetType(), methodName);
                if (method != null) {
                    PlayerLoop.Call(behaviour, method);
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver) {
                Console.Error.WriteLine("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            // The name is matched against each whole object name, whereas Unity reads a name
            // containing "/" as a path through the hierarchy.
            return PlayerLoop.objects.Find(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        }

        // Behaviours of this object and its children, a copy; activeOnly skips inactive objects.
        internal List<MonoBehaviour> BehavioursInTree(bool activeOnly)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            if (activeOnly && !activeInHierarchy) {
                return found;
            }
            foreach (Component component in components) {
                if (component is MonoBehaviour behaviour) {
                    found.Add(behaviour);
                }
            }
            foreach (Transform child in transform) {
                found.AddRange(child.gameObject.BehavioursInTree(activeOnly));
            }
            return found;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) {
                PlayerLoop.Added(behaviour);
            }
            return component;
        }

        // Copies this object and its children under parent, with each component's serialized fields
        // (public ones on the game's scripts, all on the engine's own components).
        internal GameObject CloneTree(Transform parent)
        {
            GameObject copy = new GameObject(name, transform.GetType());
            copy.activeSelf = activeSelf;
            copy.transform.Attach(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            foreach (Component component in components) {
                if (component is Transform) {
                    continue;
                }
                // Field values are copied as they are, so a reference to an object or component
                // inside the copied tree still points into the original; Unity points such a
                // reference at the matching part of the copy.
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType) {
                    if (type == typeof(MonoBehaviour)) {
                        continue;
                    }
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        // Private fields marked [SerializeField] on game scripts are not copied
                        // here, unlike Unity, which copies them.
                        if (field.IsPublic || type.Assembly == typeof(Component).Assembly) {
                            field.SetValue(clone, field.GetValue(component));
                        }
                    }
                }
                copy.Attach(clone);
            }
            foreach (Transform child in transform) {
                child.gameObject.CloneTree(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            gameObject.BroadcastMessage(methodName, options);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    // World position = parent's position + parent's scale x localPosition; rotation is not carried
    // to children.
    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get { return parentTransform; } }

        private Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) {
                    return localScale;
                }
                Vector3 up = parentTransform.lossyScale;
                return new Vector3(up.x * localScale.x, up.y * localScale.y, up.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) {
                    return localPosition;
                }
                Vector3 scale = parentTransform.lossyScale;
                return parentTransform.position + new Vector3(scale.x * localPosition.x, scale.y * localPosition.y, scale.z * localPosition.z);
            }
            set
            {
                if (parentTransform == null) {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parentTransform.lossyScale;
                Vector3 offset = value - parentTransform.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        // Keeps the world position.
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            Attach(parent);
            position = world;
        }

        internal void Attach(Transform parent)
        {
            if (parentTransform != null) {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if (parent != null) {
                parent.children.Add(this);
            }
        }

        // A direct child by name.
        public Transform FindChild(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }

        internal List<Transform> Children()
        {
            return new List<Transform>(children);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) {
                yield return children[i];
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
