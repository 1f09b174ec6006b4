using System;
using System.Threading;
using ServerStandIn;
using UnityEngine;
using UnityEngine.Host;

// Each test starts from a fresh engine world; with a server, the game's settings point at a stand-in
// started in-process on a free port of this machine.
public sealed class World : IDisposable
{
    public readonly GameServer Server;

    public World(bool withServer = false)
    {
        Engine.Reset();
        if (withServer)
        {
            Server = new GameServer();
            Server.Start(GameServer.FreePort());
            UTB_ServerConstants.CONTROLLER_URL = Server.ControllerUrl;
            UTB_ServerConstants.CONNECTION_CHECK_URL = Server.BaseUrl;
        }
        Scenes.Register();
    }

    // Steps frames (with real time for the network to answer) until the condition holds or the
    // game time runs out; returns the condition.
    public static bool RunUntil(Func<bool> done, float seconds = 20f, float dt = 1f / 30f)
    {
        for (float t = 0f; t < seconds && !done(); t += dt)
        {
            Engine.Step(dt);
            Thread.Sleep(1);
        }
        return done();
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
