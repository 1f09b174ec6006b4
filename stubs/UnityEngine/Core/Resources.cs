// Stand-in of Unity's Resources (host-registered assets, blank art placeholders) and ScriptableObject for running the scripts off-engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out Object o) && o)
            {
                if (systemTypeInstance.IsInstanceOfType(o)) return o;
                if (o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance)) return g.GetComponent(systemTypeInstance);
            }
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance)
                || systemTypeInstance.IsAbstract || systemTypeInstance.GetConstructor(Type.EmptyTypes) == null) return null;
            // Unity returns null for a missing path; this stub instead creates a blank instance,
            // named after the path and cached per path and type.
            if (!blanks.TryGetValue((path, systemTypeInstance), out Object blank) || !blank)
            {
                blank = (Object)Activator.CreateInstance(systemTypeInstance);
                blank.name = path;
                blanks[(path, systemTypeInstance)] = blank;
            }
            return blank;
        }

        internal static void Reset()
        {
            registered.Clear();
            blanks.Clear();
        }
    }

    public class ScriptableObject : Object { }
}
