using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using ServerStandIn;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

// Each test starts from a fresh engine world; with a server, the game's settings point at a stand-in
// started in-process on a free port of this machine.
public sealed class World : IDisposable
{
    public readonly GameServer Server;

    public World(bool withServer = false)
    {
        Engine.Reset();
        FreshStatics();
        if (withServer)
        {
            Server = new GameServer();
            Server.Start(GameServer.FreePort());
            UTB_ServerConstants.CONTROLLER_URL = Server.ControllerUrl;
            UTB_ServerConstants.CONNECTION_CHECK_URL = Server.BaseUrl;
        }
        Scenes.Register();
    }

    // Steps frames until the condition holds or the game time runs out; returns the condition. The
    // game runs at four times real time, so the network has time to answer.
    public static bool RunUntil(Func<bool> done, float seconds = 20f, float dt = 1f / 30f)
    {
        for (float t = 0f; t < seconds && !done(); t += dt)
        {
            Engine.Step(dt);
            Thread.Sleep((int)(dt * 250));
        }
        return done();
    }

    // As at a new start of the game: every static field of the game's scripts and of the plug-ins back at
    // the value a new process gives it: default, then the type's static initialisers run again (called
    // directly: reflection runs a type initializer only once). A read-only field is not assigned again
    // (compiled code may hold its first value); a read-only collection is emptied.
    static unsafe void FreshStatics()
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (Assembly assembly in new[] { typeof(UTB_SyncManager).Assembly, typeof(LeanTween).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.ContainsGenericParameters || type.IsDefined(typeof(CompilerGeneratedAttribute), true)) continue;
                bool readOnlyFields = false;
                foreach (FieldInfo f in type.GetFields(statics))
                {
                    if (f.IsLiteral) continue;
                    if (f.IsInitOnly)
                    {
                        readOnlyFields = true;
                        f.FieldType.GetMethod("Clear", Type.EmptyTypes)?.Invoke(f.GetValue(null), null);
                        continue;
                    }
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
                if (type.TypeInitializer != null && !readOnlyFields)
                {
                    ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
                }
            }
        }
    }

    // Starts the game as a player does: splash, login against the server stand-in, loading, home; there the
    // first start signs in with Google, and the login with that e-mail opens home again.
    public static UTB_MainHud StartGame()
    {
        Engine.LoadScene(Scenes.First);
        Assert.True(RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.MENU && UTB_SceneManager.LastScene == UTB_Constants.SceneNames.MENU, 30));
        Engine.Step(1f / 30f); // the home scene's scripts start
        return UnityEngine.Object.FindObjectOfType<UTB_MainHud>();
    }

    public static T Add<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }

    public void Dispose()
    {
        Engine.Reset();
        Server?.Stop();
    }
}
