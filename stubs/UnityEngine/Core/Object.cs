// Stand-in of Unity's Object (identity, destroy, instantiate, find) for running the scripts off-engine.
using System;
using System.Collections.Generic;
using UnityEngine.Host;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return id; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Engine.QueueDestroy(obj, Time.time + t);
        }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }
        /// <summary>
        /// The allowDestroyingAssets flag is ignored, so assets are destroyed either way; Unity
        /// refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
        internal virtual void DestroyNow() { destroyed = true; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
        internal Object CloneAsset() { var c = (Object)MemberwiseClone(); c.id = ++nextId; c.destroyed = false; return c; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindAll(type, true)) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return FindAll(type, false).ToArray(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }

        static List<Object> FindAll(Type type, bool first)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.AllLive)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
                if (first && found.Count > 0) break;
            }
            return found;
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
