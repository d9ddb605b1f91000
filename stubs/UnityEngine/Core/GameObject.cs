// Stands in for the Unity engine's GameObject (components, active state, tags, lookups, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        // A prefab asset (Engine.Prefab, Engine.RegisterPrefab): outside every scene, no messages;
        // set on the root of the asset's hierarchy.
        internal bool isAsset;
        Transform cachedTransform;
        string objectTag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        // The Transform is the first component; a Transform subclass among the given types (RectTransform)
        // is made in its place.
        public GameObject(string name, params Type[] components)
        {
            base.name = name;
            Type transformType = typeof(Transform);
            foreach (Type t in components)
            {
                if (t != null && typeof(Transform).IsAssignableFrom(t))
                    transformType = t;
            }
            Engine.RegisterGameObject(this);
            cachedTransform = (Transform)Engine.CreateComponent(this, transformType);
            foreach (Type t in components)
            {
                if (t != null && !typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
            }
        }

        // Used by Instantiate: the transform is made by the cloner.
        internal GameObject(string name, bool bare)
        {
            base.name = name;
            Engine.RegisterGameObject(this);
        }

        internal void SetTransform(Transform t)
        {
            cachedTransform = t;
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return cachedTransform; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = cachedTransform;
                while (t != null)
                {
                    if (!t.gameObject.active)
                        return false;
                    t = t.parentTransform;
                }
                return true;
            }
        }

        internal bool inScene
        {
            get { return !destroyed && !transform.root.gameObject.isAsset; }
        }

        public string tag
        {
            get { return objectTag; }
            // Any string is accepted as a tag here, and null becomes Untagged; Unity throws when
            // the tag is not defined in the project's tag list.
            set { objectTag = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any int is stored here; Unity takes only layers 0 to 31 and logs an error for any other
        /// value.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public bool CompareTag(string tag)
        {
            // A plain string comparison, so a tag that is not defined simply gives false here;
            // Unity reports such a tag as not defined.
            return objectTag == tag;
        }

        public void SetActive(bool value)
        {
            // On a destroyed object this stub returns without a word; Unity throws a
            // MissingReferenceException.
            if (destroyed || active == value)
                return;
            active = value;
            Engine.RefreshHierarchy(transform);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Components a [RequireComponent] names are added first. Adding a Transform subclass (RectTransform)
        // puts it in the place of the current Transform, which keeps its parent, children and local pose.
        public Component AddComponent(Type componentType)
        {
            // Gives null for a destroyed object in this stub; Unity throws a
            // MissingReferenceException instead.
            if (destroyed)
                return null;
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(cachedTransform))
                    return null;
                Transform old = cachedTransform;
                Transform replacement = (Transform)Engine.CreateComponent(this, componentType, false);
                components.Remove(replacement);
                components[0] = replacement;
                replacement.TakeOver(old);
                cachedTransform = replacement;
                old.destroyed = true;
                return replacement;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
                        AddComponent(needed);
                }
            }
            return Engine.CreateComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            Collect(type, result);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        // Depth first, this object first; inactive objects (and what is under them) only with includeInactive.
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            if (includeInactive || activeInHierarchy)
                CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            Collect(type, result);
            foreach (Transform child in transform.childList.ToArray())
            {
                if (includeInactive || child.gameObject.active)
                    child.gameObject.CollectInChildren(type, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            Component[] all = GetComponentsInParent(type, false);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInParent(typeof(T), includeInactive));
        }

        public Component[] GetComponentsInParent(Type type)
        {
            return GetComponentsInParent(type, false);
        }

        // This object first, then up to the root; inactive objects only with includeInactive.
        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                    t.gameObject.Collect(type, result);
            }
            return result.ToArray();
        }

        void Collect(Type type, List<Component> result)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                    result.Add(c);
            }
        }

        static T[] Cast<T>(Component[] found)
        {
            T[] result = new T[found.Length];
            for (int i = 0; i < found.Length; i++)
                result[i] = (T)(object)found[i];
            return result;
        }

        // Calls the method of that name on every MonoBehaviour of this object (disabled ones too);
        // an active object only. A method without parameters takes a message with a value too.
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Deliver(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Deliver(string methodName, object value)
        {
            if (destroyed || !activeInHierarchy)
                return false;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                    continue;
                if (Messages.Send(mb, methodName, value))
                    received = true;
            }
            return received;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    int slash = path.IndexOf('/');
                    if (go.transform.parentTransform == null && go.name == path.Substring(0, slash))
                    {
                        Transform found = go.transform.Find(path.Substring(slash + 1));
                        if (found != null && found.gameObject.activeInHierarchy)
                            return found.gameObject;
                    }
                }
                else if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && go.objectTag == tag)
                    result.Add(go);
            }
            return result.ToArray();
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

    }
}
