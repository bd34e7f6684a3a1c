// Stand-in for the Unity engine (UnityEngine.GameObject): a tree of components, activation and the Unity messages it sends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool inScene;
        internal bool keepOnLoad;
        private readonly Transform transformValue;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene) : this(name, inScene, typeof(Transform))
        {
        }

        /// <summary>A UI object is made with a RectTransform.</summary>
        internal GameObject(string name, bool inScene, Type transformType)
        {
            this.name = name;
            this.inScene = inScene;
            transformValue = (Transform)AttachComponent(transformType);
            if (inScene) all.Add(this);
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transformValue.parent;
                // A destroyed object, or one under a destroyed parent, reads here as inactive;
                // Unity instead throws MissingReferenceException when a destroyed GameObject's
                // properties are read.
                return activeSelfValue && !destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was && !activeInHierarchy) Sleep();
            else if (!was && activeInHierarchy) Wake();
        }

        internal Component AttachComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = AttachComponent(type);
            if (inScene && activeInHierarchy) WakeComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components)
            {
                if (c is T t && !c.destroyed) found.Add(t);
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, found);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in all)
            {
                if (go.activeInHierarchy && (go.name == name || Path(go).EndsWith("/" + name.TrimStart('/')))) return go;
            }
            return null;
        }

        private static string Path(GameObject go)
        {
            Transform t = go.transform;
            string path = "";
            for (; t != null; t = t.parent) path = "/" + t.gameObject.name + path;
            return path;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                received |= Host.Send(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>Puts an instantiated tree into the scene and wakes it.</summary>
        internal void Activate()
        {
            foreach (Transform t in transform.SelfAndDescendants())
            {
                if (!t.gameObject.inScene)
                {
                    t.gameObject.inScene = true;
                    all.Add(t.gameObject);
                }
            }
            if (activeInHierarchy) Wake();
        }

        internal void Wake()
        {
            if (!inScene || !activeInHierarchy) return;
            foreach (Component c in components.ToArray()) WakeComponent(c);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Wake();
        }

        private static void WakeComponent(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Host.Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !b.enableSent && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                b.enableSent = true;
                Host.Send(c, "OnEnable");
            }
        }

        internal void Sleep()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && b.enableSent)
                {
                    b.enableSent = false;
                    Host.Send(c, "OnDisable");
                }
                if (c is MonoBehaviour m) m.StopAllCoroutines();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.Sleep();
            }
        }
    }
}
