using System;
using System.Reflection;
using System.Reflection.Emit;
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
    // the value a new process gives it (default, then the type's own initialisers run again; a
    // read-only collection is emptied).
    static void FreshStatics()
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (Assembly assembly in new[] { typeof(UTB_SyncManager).Assembly, typeof(LeanTween).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.ContainsGenericParameters || type.IsDefined(typeof(CompilerGeneratedAttribute), true)) continue;
                foreach (FieldInfo f in type.GetFields(statics))
                {
                    if (f.IsLiteral) continue;
                    if (f.IsInitOnly)
                    {
                        f.FieldType.GetMethod("Clear", Type.EmptyTypes)?.Invoke(f.GetValue(null), null);
                        continue;
                    }
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
                RunTypeInitializer(type);
            }
        }
    }

    // Runs the type's static initialisers again: reflection's Invoke of a type initialiser that has run
    // already does nothing on this runtime, a call of it from emitted code does.
    static void RunTypeInitializer(Type type)
    {
        if (type.TypeInitializer == null) return;
        DynamicMethod again = new DynamicMethod("Again", null, Type.EmptyTypes, type.Module, true);
        ILGenerator il = again.GetILGenerator();
        il.Emit(OpCodes.Call, type.TypeInitializer);
        il.Emit(OpCodes.Ret);
        again.Invoke(null, null);
    }

    // Starts the game as a player does: splash, login against the server stand-in, loading, home.
    public static UTB_MainHud StartGame()
    {
        Engine.LoadScene(Scenes.First);
        Assert.True(RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.MENU, 30));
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
