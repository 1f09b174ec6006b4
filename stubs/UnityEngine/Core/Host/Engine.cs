// Host side of the engine stand-in: frame loop, scenes, prefabs and resources, driven by the start and the tests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Host
{
    public static partial class Engine
    {
        internal static readonly List<Component> behaviours = new List<Component>();
        internal static int deferActivation;
        internal static string pendingScene;
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> sceneNames = new List<string>();
        static bool quitSent;

        public static bool QuitRequested;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static int Frame { get { return Time.frameCount; } }

        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToArray())
                foreach (Component c in g.components)
                {
                    c.OnComponentDestroyed();
                    c.destroyed = true;
                }
            foreach (GameObject g in GameObject.all) g.destroyed = true;
            GameObject.all.Clear();
            behaviours.Clear();
            destroys.Clear();
            builders.Clear();
            sceneNames.Clear();
            Scheduler.Reset();
            Resources.Reset();
            Time.Reset();
            deferActivation = 0;
            pendingScene = null;
            QuitRequested = quitSent = false;
            OpenedUrls.Clear();
            Application.platformValue = RuntimePlatform.WindowsPlayer;
            Application.reachabilityValue = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.levelIndex = 0;
            Application.levelName = "";
            HolderState.Reset();
            Physics.ResetWorld();
        }

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
            if (!sceneNames.Contains(name)) sceneNames.Add(name);
        }

        internal static string SceneName(int index) { return index >= 0 && index < sceneNames.Count ? sceneNames[index] : index.ToString(); }

        public static GameObject Prefab(string name)
        {
            GameObject.creatingAsset = true;
            try { return new GameObject(name); }
            finally { GameObject.creatingAsset = false; }
        }

        public static void RegisterResource(string path, Object asset) { Resources.registered[path] = asset; }

        public static void LoadScene(string name)
        {
            foreach (GameObject g in GameObject.AllLive)
                if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) g.DestroyNow();
            Application.levelName = name;
            Application.levelIndex = Math.Max(0, sceneNames.IndexOf(name));
            Time.levelLoadTime = Time.time;
            if (builders.TryGetValue(name, out Action build)) Build(build);
            foreach (Component c in behaviours.ToArray())
            {
                if (!c.enabledNow) continue;
                Scripts.Call(c, c.Life.LevelLoaded, Application.levelIndex);
                if (c.enabledNow) Scripts.Call(c, c.Life.LevelLoaded0, null);
            }
        }

        public static void Build(Action build)
        {
            deferActivation++;
            try { build(); }
            finally { deferActivation--; }
            if (deferActivation > 0) return;
            foreach (GameObject g in GameObject.AllLive)
                if (!g.destroyed && g.transform.parent == null && g.activeSelf) g.ActivateTree();
        }

        public static void SetPaused(bool paused)
        {
            foreach (Component c in behaviours.ToArray())
                if (c.enabledNow) Scripts.Call(c, c.Life.Pause, paused);
        }

        internal static void QueueDestroy(Object o, float at) { destroys.Add(new KeyValuePair<Object, float>(o, at)); }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0f; t < seconds - dt * 0.001f && !QuitRequested; t += dt) Step(dt);
        }

        public static void Step(float dt)
        {
            Time.frames++;
            Time.unscaledDelta = dt;
            Time.unscaledNow += dt;
            Time.delta = dt * Time.timeScale;
            Time.now += Time.delta;
            behaviours.RemoveAll(c => c.destroyed);

            // Every whole fixed step is caught up with no cap, whereas Unity limits the catch-up
            // through Time.maximumDeltaTime; a dt of 1 with a fixedDeltaTime of 0.02 runs about 50
            // fixed steps in one frame here.
            while (Time.fixedDeltaTime > 0f && Time.fixedNow + Time.fixedDeltaTime <= Time.now)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    RunStarts();
                    ForEachStarted(l => l.FixedUpdate);
                    Physics.Simulate(Time.fixedDeltaTime);
                    Scheduler.FixedPhase();
                }
                finally { Time.inFixed = false; }
            }

            RunStarts();
            ForEachStarted(l => l.Update);
            Scheduler.FramePhase();
            Scheduler.InvokePhase();
            ForEachStarted(l => l.LateUpdate);
            Scheduler.EndOfFramePhase();
            RunDestroys();

            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            if (QuitRequested && !quitSent)
            {
                quitSent = true;
                foreach (Component c in behaviours.ToArray()) if (c.awoken && !c.destroyed) Scripts.Call(c, c.Life.Quit, null);
            }
            Input.EndFrame();
        }

        static void RunStarts()
        {
            foreach (Component c in behaviours.ToArray())
            {
                if (c.started || !c.enabledNow || c.destroyed) continue;
                c.started = true;
                Scripts.Call(c, c.Life.Start, null);
            }
        }

        static void ForEachStarted(Func<Scripts.Life, System.Reflection.MethodInfo> pick)
        {
            foreach (Component c in behaviours.ToArray())
                if (c.started && c.enabledNow && !c.destroyed) Scripts.Call(c, pick(c.Life), null);
        }

        static void RunDestroys()
        {
            while (true)
            {
                var due = destroys.Where(d => d.Value <= Time.time).ToList();
                if (due.Count == 0) return;
                destroys.RemoveAll(d => d.Value <= Time.time);
                foreach (var d in due) if (!Object.IsNull(d.Key)) d.Key.DestroyNow();
            }
        }
    }
}
