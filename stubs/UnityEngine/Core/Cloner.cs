// Stand-in of Unity's Instantiate: clones a hierarchy and its serialised fields for running the scripts off-engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Host;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly object Keep = new object();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            Engine.deferActivation++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                clone.name = source.name + "(Clone)";
                Transform t = clone.transform, st = source.transform;
                if (position.HasValue)
                {
                    if (parent != null) t.SetParent(parent, false);
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (parent != null && !worldSpace) t.SetParent(parent, false);
                else
                {
                    t.localPosition = st.position;
                    t.localRotation = st.rotation;
                    if (parent != null) t.SetParent(parent, true);
                }
            }
            finally { Engine.deferActivation--; }
            if (Engine.deferActivation == 0 && clone.activeInHierarchy) clone.ActivateTree();
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, Object> map)
        {
            var g = new GameObject(source.name, source.transform is RectTransform) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) g.SetActive(false);
            map[source] = g;
            foreach (Component c in source.components)
            {
                if (c is Transform) { map[c] = g.transform; continue; }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.go, map).transform.SetParent(g.transform, false);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, Object> map)
        {
            if (from is Transform ft)
            {
                to.transform.localPosition = ft.localPosition;
                to.transform.localRotation = ft.localRotation;
                to.transform.localScale = ft.localScale;
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                CopyDeclared(t, from, to, map, 0);
        }

        static void CopyDeclared(Type t, object from, object to, Dictionary<object, Object> map, int depth)
        {
            bool all = t.Assembly == engine;
            foreach (FieldInfo f in t.GetFields(Flags))
            {
                if (f.IsLiteral || !all && (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)
                    || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                object v = CopyValue(f.GetValue(from), f.FieldType, map, depth);
                if (v != Keep) f.SetValue(to, v);
            }
        }

        static object CopyValue(object v, Type type, Dictionary<object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type)) return v != null && map.TryGetValue(v, out Object m) ? m : v;
            // Any value type or string is copied as it is, so a null string stays null and a
            // struct without [Serializable] is copied too, while Unity turns a null string into an
            // empty one and does not copy such structs.
            if (type.IsValueType || type == typeof(string)) return v;
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                if (v == null) return null;
                Delegate result = null;
                foreach (Delegate d in ((Delegate)v).GetInvocationList())
                    result = Delegate.Combine(result, d.Target != null && map.TryGetValue(d.Target, out Object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
                return result;
            }
            if (depth > 7) return Keep;
            Type element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                // A null array or list stays null in the clone, whereas Unity's serializer gives
                // an empty one.
                if (v == null) return null;
                var items = new List<object>();
                foreach (object item in (IEnumerable)v)
                {
                    object c = CopyValue(item, element, map, depth + 1);
                    if (c == Keep) return Keep;
                    items.Add(c);
                }
                IList result = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                    if (type.IsArray) result[i] = items[i]; else result.Add(items[i]);
                return result;
            }
            if (type.IsClass && !type.IsAbstract && (type.Assembly == engine || type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false)) && type.GetConstructor(Flags & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null)
            {
                // A null value stays null and the copy keeps the value's own runtime type, while
                // Unity's serializer has no null for such fields and builds them by the field's
                // declared type.
                if (v == null) return null;
                object copy = Activator.CreateInstance(v.GetType(), true);
                for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType) CopyDeclared(t, v, copy, map, depth + 1);
                return copy;
            }
            return Keep;
        }
    }
}
