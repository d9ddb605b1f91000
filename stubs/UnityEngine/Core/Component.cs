// Stands in for the Unity engine's Component and Behaviour (a part of a GameObject; enabled state).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        // Life-cycle state kept by Engine: Awake ran, OnEnable ran (and no OnDisable since), Start ran / queued.
        internal bool awoken;
        internal bool enabledState;
        internal bool started;
        internal bool startQueued;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner == null ? null : owner.transform; } }

        public override string name
        {
            get { return owner == null ? base.name : owner.name; }
            set
            {
                if (owner != null)
                    owner.name = value;
                else
                    base.name = value;
            }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        // Engine hooks for engine components (physics, navigation): called by the frame loop on every
        // component whose GameObject is active in the hierarchy (a Behaviour only while enabled).
        internal virtual void EngineFixedUpdate()
        {
        }

        internal virtual void EngineUpdate()
        {
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type t) { return owner.GetComponentInChildren(t); }
        public Component GetComponentInChildren(Type t, bool includeInactive) { return owner.GetComponentInChildren(t, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type t) { return owner.GetComponentsInChildren(t); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return owner.GetComponentsInChildren(t, includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type t) { return owner.GetComponentInParent(t); }
        public T[] GetComponentsInParent<T>() { return owner.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return owner.GetComponentsInParent<T>(includeInactive); }
        public Component[] GetComponentsInParent(Type t) { return owner.GetComponentsInParent(t); }
        public Component[] GetComponentsInParent(Type t, bool includeInactive) { return owner.GetComponentsInParent(t, includeInactive); }

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            // On a destroyed behaviour this stub only stores the new flag and sends nothing; Unity
            // throws a MissingReferenceException when a destroyed object is used.
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (!destroyed && owner != null)
                    Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return !destroyed && enabledState; }
        }
    }
}
