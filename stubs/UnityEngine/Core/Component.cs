// Stand-in of Unity's Component and Behaviour (lifecycle state of a script or part) for running the scripts off-engine.
using System;
using System.Collections.Generic;
using UnityEngine.Host;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledNow, started;
        Scripts.Life life;
        internal Scripts.Life Life { get { return life ?? (life = Scripts.Life.Of(GetType())); } }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        internal override string GetName() { return go != null ? go.name : base.GetName(); }
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return go.GetComponentInChildren(type, includeInactive); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public Component GetComponentInParent(Type type) { return go.GetComponentInParent(type); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return go.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return go.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }

        internal virtual void OnComponentAwake() { }
        internal virtual void OnComponentDestroyed() { }
        internal virtual bool IsEnabled { get { return true; } }

        internal void Activate()
        {
            if (destroyed || go == null || go.isAsset || Engine.deferActivation > 0 || !go.activeInHierarchy) return;
            if (!awoken)
            {
                awoken = true;
                if (Life.Listed) Engine.behaviours.Add(this);
                OnComponentAwake();
                Scripts.Call(this, Life.Awake, null);
                if (destroyed || !go.activeInHierarchy) return;
            }
            if (!enabledNow && IsEnabled)
            {
                enabledNow = true;
                Scripts.Call(this, Life.OnEnable, null);
            }
        }

        internal void Deactivate()
        {
            if (!enabledNow) return;
            enabledNow = false;
            Scripts.Call(this, Life.OnDisable, null);
        }

        internal void Teardown()
        {
            if (awoken) Scripts.Call(this, Life.OnDestroy, null);
            OnComponentDestroyed();
            destroyed = true;
            Scheduler.Forget(this);
        }

        internal override void DestroyNow()
        {
            // Destroying a Transform does nothing here and gives no message, while Unity refuses
            // it with an error.
            if (destroyed || this is Transform) return;
            Deactivate();
            Teardown();
            if (go != null) go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (value) Activate(); else Deactivate();
            }
        }
        internal override bool IsEnabled { get { return enabledValue; } }
        public bool isActiveAndEnabled { get { return enabledValue && go != null && !go.isAsset && go.activeInHierarchy; } }
    }
}
