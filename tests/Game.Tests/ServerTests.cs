using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

// The client's XORed transport with its timeout, and the background sync.
public class ServerTests
{
    static string reply;
    static bool received;

    static void Send(MonoBehaviour caller, string action, object request)
    {
        reply = null;
        UTB_DataTransmissionController.SendCallToServer(caller, action, UTB_JsonController.GetJSONFromObject(request), (ok, text) => { received = ok; reply = text; });
    }

    [Fact]
    public void CallsPostXoredRequestsAndShowTheTimeoutUntilAReply()
    {
        using var w = new World(withServer: true);
        UTB_DataTransmissionController transport = World.Add<UTB_DataTransmissionController>();
        int shown = 0, hidden = 0;
        UTB_DataTransmissionController.ShowTimeoutUI = () => shown++;
        UTB_DataTransmissionController.HideTimeoutUI = () => hidden++;
        UTB_ServerConstants.SessionID = "s-1";
        Send(transport, "login", new UTB_LoginReqBO { name = "Ann", email = "ann@example.com", build_number = 1 });
        Assert.True(World.RunUntil(() => reply != null));
        Assert.True(received);
        Assert.Equal("Commander", (string)JObject.Parse(reply)["data"]["player_info"]["name"]);
        ServerStandIn.GameServer.ReceivedCall call = w.Server.Calls.Last();
        Assert.Equal(("login", "s-1"), (call.Action, call.SessionId));
        Assert.Equal("Ann", (string)JObject.Parse(call.Request)["name"]);
        Assert.Equal((0, 1), (shown, hidden));

        // No reply for 15 s: the timeout shows; the late reply hides it.
        w.Server.HoldReplies = true;
        Send(transport, "sync", new UTB_SyncInfo());
        Engine.Run(14.5f);
        Assert.Equal(0, shown);
        Engine.Run(1f);
        Assert.Equal(1, shown);
        w.Server.HoldReplies = false;
        Assert.True(World.RunUntil(() => reply != null));
        Assert.Equal(2, hidden);

        // A scene load aborts the pending timeouts.
        w.Server.HoldReplies = true;
        Send(transport, "sync", new UTB_SyncInfo());
        Engine.RegisterScene("Next", () => { });
        Application.LoadLevel("Next");
        Engine.Run(16f);
        Assert.Equal(1, shown);
        w.Server.HoldReplies = false;
        Assert.True(World.RunUntil(() => reply != null));

        // A refused connection reaches the callback as an error.
        w.Server.Stop();
        Send(transport, "sync", new UTB_SyncInfo());
        Assert.True(World.RunUntil(() => reply != null));
        Assert.False(received);
    }

    [Fact]
    public void ChangesReachTheServerBySyncAndWaitWhileOneIsInFlight()
    {
        using var w = new World(withServer: true);
        World.StartGame();
        UTB_GameState state = Object.FindObjectOfType<UTB_GameState>();
        JObject player = w.Server.Data.Player;
        int cash = (int)player["current_cash"], gems = (int)player["gems"];
        bool? outcome = null;
        void Force() { outcome = null; state.ForceSync((ok, m) => outcome = ok); }

        UTB_SyncManager.SetCashDeltaInSync(state, 100, 2);
        UTB_SyncManager.SetGemsDeltaInSync(state, -5);
        UTB_SyncManager.SetTutorialStateInSync(3);
        UTB_SyncManager.SetEquipedTankIdInSync(12);
        Force();
        Assert.True(World.RunUntil(() => outcome != null));
        Assert.True(outcome);
        Assert.Equal((cash + 100, gems - 5, 3, 12), ((int)player["current_cash"], (int)player["gems"], (int)player["is_tutorial_completed"], (int)player["player_equiped_tank_id"]));

        // A change made while a sync is in flight waits in the backup for the next one.
        w.Server.HoldReplies = true;
        UTB_SyncManager.SetCashDeltaInSync(state, 10, 2);
        Force();
        UTB_SyncManager.SetCashDeltaInSync(state, 5, 2);
        w.Server.HoldReplies = false;
        Assert.True(World.RunUntil(() => outcome != null));
        Assert.Equal(cash + 110, (int)player["current_cash"]);
        Force();
        Assert.True(World.RunUntil(() => outcome != null));
        Assert.Equal(cash + 115, (int)player["current_cash"]);

        // A failed sync keeps its data for the next try.
        w.Server.Refusals["sync"] = "busy";
        UTB_SyncManager.SetCashDeltaInSync(state, 7, 2);
        Force();
        Assert.True(World.RunUntil(() => outcome != null));
        Assert.False(outcome);
        w.Server.Refusals.Clear();
        Force();
        Assert.True(World.RunUntil(() => outcome != null));
        Assert.Equal(cash + 122, (int)player["current_cash"]);

        // The timer loop syncs on its own, and so does the action limit.
        // (ForceSync's callback stays stored: the timed sync reports to it too.)
        outcome = null;
        UTB_SyncManager.SetCashDeltaInSync(state, 1, 2);
        Assert.True(World.RunUntil(() => outcome != null, UTB_Constants.SYNC_TIME * 2));
        Assert.Equal(cash + 123, (int)player["current_cash"]);
        int calls = w.Server.Calls.Count;
        for (int i = 0; i < UTB_Constants.SYNC_MAX_ACTION_LIMIT; i++)
            UTB_SyncManager.SetGemsDeltaInSync(state, 1);
        Assert.True(World.RunUntil(() => (int)player["gems"] > gems - 5, 5f));
        Assert.Equal(calls + 1, w.Server.Calls.Count);
        // The actions recorded while that sync was in flight go with the next one.
        Force();
        Assert.True(World.RunUntil(() =>
        {
            if (outcome == false) Force(); // answered at once while the limit's sync is still in flight
            return (int)player["gems"] == gems - 5 + UTB_Constants.SYNC_MAX_ACTION_LIMIT;
        }));
    }
}
