// Stand-in of Unity's script messaging: finds lifecycle and message methods by name and calls them, for running the scripts off-engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scripts
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            return cache[(type, name)] = list.ToArray();
        }

        internal static MethodInfo Find(Type type, string name, int parameters, Type parameterType)
        {
            foreach (MethodInfo m in Methods(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == parameters && (parameters == 0 || ps[0].ParameterType == parameterType)) return m;
            }
            return null;
        }

        internal static MethodInfo FindForArg(Type type, string name, object arg)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Methods(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) none = none ?? m;
                else if (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)) return m;
            }
            return none;
        }

        internal static object Call(Component target, MethodInfo m, object arg)
        {
            if (m == null) return null;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any called method that returns an enumerator is started as a coroutine,
                // including Awake, Update, FixedUpdate and LateUpdate, which Unity refuses to run
                // as coroutines.
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                return null;
            }
        }

        internal sealed class Life
        {
            static readonly Dictionary<Type, Life> lives = new Dictionary<Type, Life>();
            internal MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
            internal MethodInfo LevelLoaded, LevelLoaded0, Pause, Quit;
            internal bool Listed { get { return Start != null || Update != null || FixedUpdate != null || LateUpdate != null || LevelLoaded != null || LevelLoaded0 != null || Pause != null || Quit != null; } }

            internal static Life Of(Type t)
            {
                if (lives.TryGetValue(t, out Life l)) return l;
                return lives[t] = new Life
                {
                    Awake = Find(t, "Awake", 0, null),
                    OnEnable = Find(t, "OnEnable", 0, null),
                    Start = Find(t, "Start", 0, null),
                    Update = Find(t, "Update", 0, null),
                    FixedUpdate = Find(t, "FixedUpdate", 0, null),
                    LateUpdate = Find(t, "LateUpdate", 0, null),
                    OnDisable = Find(t, "OnDisable", 0, null),
                    OnDestroy = Find(t, "OnDestroy", 0, null),
                    LevelLoaded = Find(t, "OnLevelWasLoaded", 1, typeof(int)),
                    LevelLoaded0 = Find(t, "OnLevelWasLoaded", 0, null),
                    Pause = Find(t, "OnApplicationPause", 1, typeof(bool)),
                    Quit = Find(t, "OnApplicationQuit", 0, null),
                };
            }
        }
    }
}
