// Stand-in of Unity's GameObject (components, activity, tags, messages, finding) for running the scripts off-engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Host;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static bool creatingAsset;
        internal static IEnumerable<GameObject> AllLive { get { return all.Where(g => !g.isAsset && !g.destroyed).ToArray(); } }

        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, keepOnLoad;
        bool activeValue = true;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            isAsset = creatingAsset;
            all.Add(this);
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            components.Add(tr);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag and CompareTag just compares strings, whereas Unity
        /// throws when an undefined tag is set and reports an error when CompareTag is given one.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeValue; } }
        public bool activeInHierarchy { get { return activeValue && (tr.parent == null || tr.parent.go.activeInHierarchy); } }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (activeValue == value) return;
            bool was = activeInHierarchy;
            activeValue = value;
            if (was != activeInHierarchy) ActivityChanged();
        }

        internal void ActivityChanged()
        {
            if (activeInHierarchy) ActivateTree(); else DeactivateTree();
        }

        internal void ActivateTree()
        {
            foreach (Component c in components.ToArray())
            {
                if (!activeInHierarchy) return;
                c.Activate();
            }
            foreach (Transform child in tr.children.ToArray())
                if (child.go.activeValue) child.go.ActivateTree();
        }

        internal void DeactivateTree()
        {
            foreach (Component c in components.ToArray())
            {
                c.Deactivate();
                Scheduler.StopCoroutines(c);
            }
            foreach (Transform child in tr.children.ToArray())
                if (child.go.activeValue) child.go.DeactivateTree();
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (!isAsset && activeInHierarchy) DeactivateTree();
            Teardown();
            if (tr.parent != null) tr.parent.children.Remove(tr);
        }

        void Teardown()
        {
            foreach (Transform child in tr.children.ToArray()) child.go.Teardown();
            foreach (Component c in components.ToArray()) c.Teardown();
            destroyed = true;
            all.Remove(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) && !(tr is RectTransform)) UseRectTransform();
            if (typeof(Transform).IsAssignableFrom(componentType)) return tr;
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            c.Activate();
            return c;
        }

        void UseRectTransform()
        {
            var rt = new RectTransform { go = this, parentT = tr.parentT, localPosition = tr.localPosition, localRotation = tr.localRotation, localScale = tr.localScale };
            if (tr.parentT != null) tr.parentT.children[tr.parentT.children.IndexOf(tr)] = rt;
            rt.children.AddRange(tr.children);
            foreach (Transform c in rt.children) c.parentT = rt;
            tr.destroyed = true;
            components[components.IndexOf(tr)] = tr = rt;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in tr.children.ToArray())
                foreach (GameObject g in child.go.Descendants(includeInactive)) yield return g;
        }
        IEnumerable<GameObject> Ancestors(bool includeInactive)
        {
            for (Transform t = tr; t != null; t = t.parent)
                if (includeInactive || t.go.activeInHierarchy) yield return t.go;
        }
        static IEnumerable<Component> Of(IEnumerable<GameObject> gos, Type type)
        {
            return gos.SelectMany(g => g.components.ToArray()).Where(type.IsInstanceOfType);
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return Of(Descendants(includeInactive), type).FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Of(Descendants(includeInactive), type).ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Of(Descendants(includeInactive), typeof(T)).Cast<T>().ToArray(); }
        public Component GetComponentInParent(Type type) { return Of(Ancestors(false), type).FirstOrDefault(); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return Of(Ancestors(includeInactive), typeof(T)).Cast<T>().ToArray(); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Deliver(new[] { this }, methodName, value, options); }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Deliver(Descendants(false).ToArray(), methodName, value, options); }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Deliver(Ancestors(false).ToArray(), methodName, value, options); }

        void Deliver(GameObject[] targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in targets)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    var m = Scripts.FindForArg(c.GetType(), methodName, value);
                    if (m == null || c.destroyed) continue;
                    received = true;
                    Scripts.Call(c, m, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string path = name.TrimStart('/');
            foreach (GameObject g in AllLive)
            {
                if (!g.activeInHierarchy) continue;
                string full = g.tr.Path();
                if (rooted ? full == path : full == path || full.EndsWith("/" + path)) return g;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives null here, or an empty array in FindGameObjectsWithTag,
        /// where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return AllLive.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return AllLive.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
    }
}
